using UnityEngine;

public class Boss : Enemy
{
    #region Unity Methods
    // Initializes the boss
    public override void Start()
    {
        base.Start();

        // Set after base.Start(), which gives every enemy 2 health; swapping the order would leave
        // the boss at 2.
        health = 80f;
    }

    // Controls the boss' major functions
    public override void Update()
    {
        // First, the boss will move into position
        if (isMoving)
        {
            Move();
        }
        // Once it's in position, it'll start firing bullets
        else  
        {
            counter += Time.deltaTime;
            if(counter >= fireBulletLimit)
            {
                FireBullet();
                counter = 0;
            }
        }
        
    }
    #endregion

    #region Functions
    // Used to move the boss onto the screen, no offscreen despawn
    protected override void Move()
    {
        // The boss spawns at viewport x 1.2 and stops at or left of 0.87, so it only arrives if
        // its speed is negative.
        if (Camera.main.WorldToViewportPoint(transform.position).x > 0.87f)
            transform.Translate(new Vector2(speed * Time.deltaTime, 0));
        else  // Once in position, don't move anymore
        {
            isMoving = false;
            FireBullet();
        }
    }

    // Spawns three enemy bullets per shot
    protected override void FireBullet()
    {
        audioSource.clip = soundManager.fireEnemy;
        audioSource.Play();

        // Spawns 3 bullets
        for (int i = 0; i < 3; ++i)
        {
            GameObject newBullet = Instantiate(bullet, transform.position + new Vector3(speed / Mathf.Abs(speed), 0, 0), Quaternion.identity);
            // We need to tell them who the owner is so they don't hurt their maker
            newBullet.GetComponent<Projectile>().owner = this.gameObject;

            // With i = 0, 1, 2 the velocities are (-3,-1), (-3,0) and (-3,1), a three-way fan.
            Vector2 changedSpeed = new Vector2(-3, -1) + i * (new Vector2(0, 1));
            newBullet.GetComponent<Projectile>().SpeedVec = changedSpeed;
        }
    }

    // Tells the game the player won
    private void OnDestroy()
    {
        // Only a kill counts as a win; DespawnBoss also destroys the boss without its health
        // reaching zero.
        if(health <= 0)
            Singleton<GameStats>.Instance.EndGame(true);
    }
    #endregion
}
