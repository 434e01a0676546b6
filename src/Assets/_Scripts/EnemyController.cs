using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    #region Enemy Manager Variables
    private List<GameObject> enemies = new List<GameObject>(); // My list of enemies
    [SerializeField] private GameObject enemyPrefab; // The enemy in a form that can be copied at will
    [SerializeField] private GameObject bossPrefab;
    private GameObject spawnedBoss; // Spawns the boss using the prefab and reference
    private float counter; // Counter to know when to spawn enemies
    private int enemyCounter;
    [SerializeField] GameObject player;
    private bool bossOut;
    private bool enemiesAlive = true;
    private int defeatedEnemies;
    #endregion

    #region Unity Methods
    // Updating processes such as counters and enemy spawning logic to determine certain things
    private void Update()
    {
        // Used to count when to spawn enemies, boss blocks spawning
        if(!bossOut)
        {
            // The timer pauses while the boss is out, so nothing spawns then.
            counter += Time.deltaTime;
        }
        // Used to determine when to spawn enemies
        // total number of enemies maximum in first loop is 40
        // total number of ghost enemies is determined by how many enemies in loop 1 were killed
        // counter for ghosts is decreased by factor of every enemy killed
        if ((counter >= 1 && enemyCounter < 40 && enemiesAlive) || ((defeatedEnemies > 0) 
            && counter >= 40/defeatedEnemies && enemyCounter < defeatedEnemies && !enemiesAlive)) 
        { 
            // The ghost interval uses integer division: 10 kills give one ghost every 4 s, 30
            // kills every 1 s, and more than 40 kills every frame. The defeatedEnemies > 0 check
            // keeps this from dividing by zero.
            SpawnEnemy(enemiesAlive); 
            counter = 0; 
        }
        
    }
    #endregion

    #region Enemy Manager Methods
    // Used to actually spawn enemies
    private void SpawnEnemy(bool alive) // 0.65 and 0.05 are chosen because they're lowest and highest place is goes
    {
        // Controls the height enemy spawns at
        float randomHeight = Random.Range(
            Camera.main.ViewportToWorldPoint(new Vector3(0, 0.05f, Camera.main.transform.position.z)).y,
            Camera.main.ViewportToWorldPoint(new Vector3(0, 0.65f, Camera.main.transform.position.z)).y
            );

        // Spawns the enemy, variable declared outside of if because C# said make it so
        var spawnedEnemy = new GameObject();

        if (alive)
        {
            // The empty placeholder is destroyed before being replaced so it does not stay in the
            // scene.
            Destroy(spawnedEnemy);
            // Living enemies enter at the right edge (viewport x 1), ghosts at the left (x 0),
            // both between viewport heights 0.05 and 0.65.
            spawnedEnemy = Instantiate(enemyPrefab, new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.transform.position.z)).x, randomHeight, 0), Quaternion.identity);
        }
        else // If the enemy is ghosted, they spawn on the opposite side and fire automatically
        {
            Destroy(spawnedEnemy);
            spawnedEnemy = Instantiate(enemyPrefab, new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.transform.position.z)).x, randomHeight, 0), Quaternion.identity);
            spawnedEnemy.GetComponent<Enemy>().BecomeGhost(); // Flip the direction of ghost enemies
            // Living enemies keep the prefab's fireBulletLimit.
            spawnedEnemy.GetComponent<Enemy>().fireBulletLimit = Random.Range(1.5f, 2.5f); // To stagger enemies firing at player, every enemy has a different fire rate
        }

        // Set after Instantiate; Enemy.Start does not touch isDead, so this value holds.
        spawnedEnemy.GetComponent<Enemy>().IsDead = !alive; // Declaredthis way due to constant referencing
        // Matches ManageEnemyLayerOrder for enemies at or below the player; others keep the
        // prefab's order until that method runs.
        if(randomHeight <= player.transform.position.y) // Decides which sorting layer the enemies are on
        {
            spawnedEnemy.GetComponent<SpriteRenderer>().sortingOrder = 11;
        }
        enemies.Add(spawnedEnemy); // Adds a reference of the enemy to the list
        enemyCounter++; // COunts how many enemies have been spawned, to know when to spawn ghosts
    }

    /// <summary>
    /// Resetting enemyCounter restarts the spawn cap, letting the next pass spawn its 40 enemies or
    /// its ghosts.
    /// </summary>
    public void ClearEnemies()
    {
        // Resets the count, clears the existing enemies
        enemyCounter = 0;
        foreach (GameObject enemy in enemies)
        {
            Destroy(enemy);
        }
        enemies.Clear();
    }

    public void SpawnBoss()
    {
        // Prevents enemy spawning while the boss is out, spawns boss
        bossOut = true;
        // Spawned off the right edge at viewport x 1.2, world y 0; Boss.Move brings it into view.
        spawnedBoss = Instantiate(bossPrefab, new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(1.2f, 0, Camera.main.transform.position.z)).x, 0, 0), Quaternion.identity);
    }

    public void DespawnBoss()
    {
        // Allows for the next loop to start by allowing other enemies to be killed, destroying boss
        bossOut = false;
        Destroy(spawnedBoss);
    }

    public void DespawnEnemy(GameObject enemy)
    {
        // Destroys an enemy that has disappeared/hit the player/kills a ghost, unless it's already a ghost
        if(enemy.GetComponent<Enemy>().IsDead && !enemy.GetComponent<Enemy>().hitPlayer)
        {
            // Counts a dodge for any ghost removed without hitting the player, including ghosts
            // that leave the screen or are shot down.
            player.GetComponent<Player>().DodgedEnemyGhostComboCounter++;
        }
        // Removed from the list before being destroyed so the list does not keep it.
        enemies.Remove(enemy);
        Destroy(enemy);
    }

   public void ManageEnemyLayerOrder() // Used to switch an enemy's sorting layer depending on where it is along the y-axis, for the player
    {
        foreach (GameObject enemy in enemies)
        {
            if (enemy.transform.position.y <= player.transform.position.y)
            {
                enemy.GetComponent<SpriteRenderer>().sortingOrder = 11;
            }
            else
            {
                enemy.GetComponent<SpriteRenderer>().sortingOrder = 9;
            }
        }
    }
    #endregion
    #region Getters and Setters
    /*
     * All of the below are used to determine how many enemies have been killed when the player sends the ghosts off to be destroyed.
     * What the defeated enemies says how many ghosts to send out, EnemiesAlive checks which enemies should be combated by the player, particularly giving priority/control to the ghosts after all other enemies are destroyed.
     */
    public int DefeatedEnemies
    {
        get
        {
            return defeatedEnemies;
        }
        set
        {
            defeatedEnemies = value;
        }
    }
    public bool EnemiesAlive
    {
        get
        {
            return enemiesAlive;
        }
        set
        {
            enemiesAlive = value;
        }
    }

    public GameObject Player
    {
        get
        {
            return player;
        }
    }
    #endregion
}
