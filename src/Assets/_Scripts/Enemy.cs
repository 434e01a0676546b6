using UnityEngine;

public class Enemy : MonoBehaviour, IDamageable
{
    #region Enemy Variables

    // To determine how strong/influential an enemy is
    [SerializeField] protected float health;
    protected float damage;
    [SerializeField] private bool isDead; // Used to determine color/behavior of enemy
    protected bool isMoving;
    protected float counter; // Used to determine when the enemy should fire
    private BoxCollider2D collider;

    // To determine enemy behaviors
    [SerializeField] public float fireBulletLimit;
    [SerializeField] protected float speed;
    [SerializeField] protected GameObject bullet;
    protected AudioSource audioSource;
    [SerializeField] protected SoundManager soundManager;
    private EnemyController enemyController;
    [SerializeField] private Sprite alive;
    [SerializeField] private Sprite ghost;
    public bool hitPlayer;

    public bool IsDead
    {
        get
        {
            return isDead;
        }
        set
        {
            isDead = value; 
        }
    }
    public EnemyController EnemyController
    {
        get
        {
            return enemyController;
        }
    }
    #endregion

    #region Unity Methods

    // This sets up the enemy and subject's needed behaviors
    public virtual void Start()
    {
        // Defaults for every enemy; subclasses set their own values after calling this.
        health = 2;
        damage = 1;
        counter = 0;

        isMoving = true;

        // Move reads this collider, so it must be fetched before the first Update.
        collider = GetComponent<BoxCollider2D>();
        audioSource = GetComponent<AudioSource>();
        enemyController = FindObjectOfType<EnemyController>();
    }

    // This controls the enemy actions
    public virtual void Update()
    {
        if (isMoving) 
        {
            Move();
        }
        // The sprite is reapplied every frame from isDead, so setting IsDead after spawning is
        // enough to switch it.
        if (isDead)
        {
            GetComponent<SpriteRenderer>().sprite = ghost;
            counter += Time.deltaTime;
            if(counter >= fireBulletLimit) 
            {
                FireBullet();
                counter = 0;
            }
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = alive;
        }
    }
    #endregion

    #region Enemy Methods
    protected virtual void FireBullet()  // Ghosts fire, living enemies don't
    {
        // speed / |speed| is +1 or -1, placing the bullet one unit ahead in the direction of
        // travel.
        GameObject newBullet = Instantiate(bullet, transform.position + new Vector3(speed / Mathf.Abs(speed), 0, 0), Quaternion.identity);
        // We need to tell them who the owner is so they don't hurt their maker
        newBullet.GetComponent<Projectile>().owner = this.gameObject;
        audioSource.clip = soundManager.fireEnemy;
        audioSource.Play();


        // Bullets move 4 faster than the enemy in the same direction: speed -3 gives -7, speed 2
        // gives 6.
        float moreSpeed = speed;
        if (moreSpeed < 0)
        {
            moreSpeed -= 4;
        }
        else moreSpeed += 4;
        newBullet.GetComponent<Projectile>().Speed = moreSpeed;
    }

    public virtual void TakeDamage(float damage)
    {
        health -= damage;
        audioSource.clip = soundManager.damage;
        audioSource.Play();

        if (health <= 0)
        {
            enemyController.Player.GetComponent<Player>().DefeatedEnemyComboCounter++;
            enemyController.DefeatedEnemies++;
            enemyController.DespawnEnemy(gameObject);
        }
    }
  
    protected virtual void Move() // Moves enemies horizontally, despawns offscreen
    {
        transform.Translate(new Vector2(speed * Time.deltaTime, 0));
        // An enemy despawns only once its collider is fully past the edge it is heading toward:
        // the left edge when moving left, the right edge when moving right. The edge it enters
        // from is never tested.
        if ((Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.transform.position.z)).x > collider.bounds.max.x && speed < 0 &&isMoving)  // Disappears off sides when left/right and overrides mess-up in despawn
            || (Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.transform.position.z)).x < collider.bounds.min.x && speed > 0 && isMoving))   // Outer statement checks leftmost x, inner statement checks rightmost x
        {
            enemyController.DespawnEnemy(gameObject);
        }
    }

    /// <summary>
    /// Reversing speed sends ghosts, which spawn on the left edge, across to the right.
    /// </summary>
    public void BecomeGhost() // For enemies that are trying to kill you after being revived
    {
        speed *= -1;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Each player bullet deals 1, so a default enemy takes two hits and the boss 80.
        if (collision.gameObject.tag == "PlayerBullet")
        {
            TakeDamage(1);
            Destroy(collision.gameObject);
        }
    }
    #endregion
}
