using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    #region Variables

    // Used to check what direction to parallax
    [SerializeField] private bool goingRight;
    // The list of all backgrounds
    [SerializeField] private List<Parallax> listOfBackgroundPieces;
    // Reference for wall of death
    [SerializeField] private GameObject wallOfDeath;
    // Reference for enemy manager
    private EnemyController enemyController;

    // Reference for player
    public GameObject player;

    // How long to allow for parallax scrolling
    private float scrollTimer;
    private float scrollLength;

    // Makes walk off screen
    private float wallSpeed; // The speed at which the wall moves
    private float bossFightTimer; // How long to allow fighting before pushing player offscreen
    private Vector3 wallStartingPos; // Where the wall starts, used for reset

    // Used to trigger boss fight
    private bool isFightingBoss;

    // Used to increment loop counts after every loop
    [SerializeField] private int numOfLoops;

    // Used for card system to change colors
    public bool backAtBeginning;

    #endregion


    #region Unity Methods
    private void Start()
    {
        // Set up parallax logic
        scrollLength = 40;
        goingRight = true;

        // Set up boss logic
        isFightingBoss = false;

        // Sets up wall variables
        wallSpeed = 2f;
        wallStartingPos = wallOfDeath.transform.position;

        backAtBeginning = false;

        // Pulls up enemy manager
        enemyController = GetComponent<EnemyController>();
    }

    // This function coordinates the parallax scrolling and boss fights
    private void Update()
    {
        if (goingRight)
        {
            if (isFightingBoss)
            {
                GetComponent<SoundManager>().PlayBGMBoss();
            }
            else
            {
                GetComponent<SoundManager>().PlayBGMGame();
            }
        }
        else
        {
            // Loop 0 uses the first reverse track, every later loop the second.
            if (numOfLoops < 1)
            {
                GetComponent<SoundManager>().PlayBGMGameReverse();
            }
            else
            {
                GetComponent<SoundManager>().PlayBGMGameReverse2();
            }
        }

        //  When it's time to scroll away, the boss fight begins because the level is over
        if (scrollTimer >= scrollLength)
        {
            // Used to determine boss fight timing
            if(goingRight)
            {
                // This runs every frame while scrollTimer stays at or past scrollLength; the flag
                // makes the boss spawn only once.
                if (!isFightingBoss)
                {
                    GetComponent<EnemyController>().SpawnBoss();
                    isFightingBoss = true;
                    player.GetComponent<Player>().roadMoving = false;
                    // Starts at 1, so background piece 0 keeps scrolling during the boss fight;
                    // the reset loops below start at 0.
                    for(int i = 1; i < listOfBackgroundPieces.Count; ++i)
                    {
                        listOfBackgroundPieces[i].shouldMove = false;
                    }
                }
            }
            else
            {
                // scrollTimer keeps growing on the way back, so this block repeats every frame
                // until StartNextLoop resets the timer.
                for (int i = 1; i < listOfBackgroundPieces.Count; ++i)
                {
                    listOfBackgroundPieces[i].shouldMove = false;
                }
                // Ends the game if the player has no hp left, otherwise marks that the player is back at the start
                if (player.GetComponent<Player>().CurrentHp <= 0)
                {
                    Singleton<GameStats>.Instance.EndGame(false);
                }
                else backAtBeginning = true;
            }
        }
        
        if(isFightingBoss)
        {
            /* Makes boss fight difficult by pushing the player along
             * Also gets them to the fight faster
             */
            if(bossFightTimer >= 20)
            {
                // After 20 s of boss fight the wall advances 2 units per second.
                wallOfDeath.transform.Translate(new Vector3(wallSpeed * Time.deltaTime, 0, 0));
            }
            // Ends game if player dies
            if (player.GetComponent<Player>().CurrentHp <= 0)
            {
                // numOfLoops only rises in StartNextLoop, so dying to the boss is survived on
                // loops 0 and 1 and ends the game from loop 2.
                if(numOfLoops >= 2)
                {
                    Singleton<GameStats>.Instance.EndGame(false);
                }
                else
                {
                    // Despawns boss
                    GetComponent<EnemyController>().DespawnBoss();

                    // Resets wall of death
                    wallOfDeath.transform.position = wallStartingPos;

                    // Resets certain variables so the game starts back up correctly
                    bossFightTimer = 0;
                    player.GetComponent<Player>().MaxHp = 60;
                    isFightingBoss = false;

                    // Gets backgrounds ready for scrolling back to the start
                    for (int i = 0; i < listOfBackgroundPieces.Count; ++i)
                    {
                        listOfBackgroundPieces[i].shouldMove = true;
                    }

                    // Sets the player to 1 HP so they don't instantly die again
                    player.GetComponent<Player>().CurrentHp = 1;
                    player.GetComponent<Player>().facingRight = false;
                    player.GetComponent<Animator>().enabled = false;

                    // Flips the parallax direction
                    SwitchParallaxDirection();

                    // Lets ghosts prepare to haunt the player again, despawns existing enemies and ghosts so they don't carry over
                    enemyController.EnemiesAlive = false;
                    enemyController.ClearEnemies();
                    // FindObjectsOfType returns only active objects, so inactive projectiles stay
                    // in place.
                    Projectile[] projectilesToDestroy = FindObjectsOfType<Projectile>();
                    foreach(Projectile projectile in projectilesToDestroy)
                    {
                        Destroy(projectile.gameObject);
                    }
                }


            }
            // Counted after the checks, and reset to 0 on a boss death so the wall waits another
            // 20 s in the next fight.
            bossFightTimer += Time.deltaTime;
        }
        else
        {
            // Since players lose if they die, they are knocked down to 1 hp when they get to the end of the level
            if(goingRight && player.GetComponent<Player>().CurrentHp <= 1)
            {
                // Going forward the player cannot drop below 1 HP outside the boss fight, so death
                // is only possible during it.
                player.GetComponent<Player>().CurrentHp = 1;
            }
            scrollTimer += Time.deltaTime;
        }
        
        // This situation should never happen since the game should end if hp is 0, but just for some extra security
        if (player.GetComponent<Player>().CurrentHp <= 0)
        {
            // Runs last in the frame, so the checks above may see a negative value before this
            // clamp.
            player.GetComponent<Player>().CurrentHp = 0;
        }
    }
    #endregion
    #region Functions
    // Changes parallax direction and resets counter
    private void SwitchParallaxDirection()
    {
        for (int i = 0; i < listOfBackgroundPieces.Count; ++i)
        {
            // Negating every speed reverses the scroll without changing its magnitude.
            listOfBackgroundPieces[i].ParallaxSpeed *= -1;
        }
        goingRight = !goingRight;
        scrollTimer = 0;
    }

    public void StartNextLoop()
    {
        // Game manager functions needed for preparing the game for back-scrolling
        numOfLoops++;
        player.GetComponent<Player>().Respawn();

        for (int i = 0; i < listOfBackgroundPieces.Count; ++i)
        {
            listOfBackgroundPieces[i].shouldMove = true;
        }

        SwitchParallaxDirection();
        // Card script needs a reference for this variable so the color can change when the player is back at the beginning
        backAtBeginning = false;
        // Enemy manager preparation
        enemyController.EnemiesAlive = true;
        // Zeroed so the next ghost pass counts only kills from the coming forward pass.
        enemyController.DefeatedEnemies = 0;
        enemyController.ClearEnemies();
        Projectile[] projectilesToDestroy = FindObjectsOfType<Projectile>();
        foreach (Projectile projectile in projectilesToDestroy)
        {
            Destroy(projectile.gameObject);
        }
    }
    #endregion
}
