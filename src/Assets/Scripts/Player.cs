/*
 * Runs the player character every frame: it moves within the camera view, fires bullets that cost
 * one hit point each, and switches between alive and ghost forms depending on facingRight. The
 * ghost flag is written to GameStats.IsPlayerGhost and also picks the movement mode. Health
 * changes are reported through OnHealthChange, and the two combo counter setters heal the player
 * or raise its maximum when other code assigns them.
 */
using UnityEngine;

public class Player : MonoBehaviour, IDamageable
{
	[SerializeField] private float speed;
	[SerializeField] private Camera camera;
	[SerializeField] private GameObject bulletPrefab;
	[SerializeField] private Sprite alive, ghost, attack;
	[SerializeField] private GameObject bulletSpawnPoint;
	public bool facingRight;
	public bool roadMoving = true;
	private GameObject bulletCopy;
	private BoxCollider2D collider;
	public bool axisMovement = false;
	/// <summary>
	/// previousHp is the last value sent through OnHealthChange; Update compares currentHp with it
	/// to decide when to raise the event.
	/// </summary>
	[SerializeField] private int previousHp, maxHp, currentHp;
	[SerializeField] private float shootRecoveryTime;

	private float shootTimer; // 장전을 하고있는지 나타내는 변수.

	AudioSource audioSource;
	[SerializeField] SoundManager soundManager;

	#region health
	int defeatedEnemyComboCounter;
	int dodgedEnemyGhostComboCounter;
	public int CurrentHp { get { return currentHp; } set { currentHp = value; } }
	public int MaxHp { set { maxHp = value; } }

	/// <summary>
	/// Any assignment of 2 or more heals one point, up to maxHp, and plays the recovery clip:
	/// setting 2 at 5/15 gives 6/15, and then setting 3 gives 7/15. Projectile assigns 0 whenever a
	/// bullet leaves the screen sideways.
	/// </summary>
	public int DefeatedEnemyComboCounter
	{
		get { return defeatedEnemyComboCounter; }
		set
		{
			defeatedEnemyComboCounter = value;
			if(defeatedEnemyComboCounter >= 2)
			{
				if(currentHp < maxHp)
				{
					currentHp += 1;
					audioSource.clip = soundManager.recovery;
					audioSource.Play();
				}
			}
		}
	}
	/// <summary>
	/// Every assignment, whatever the value, adds 2 to both maxHp and currentHp and plays the
	/// recovery clip; values of 2 or more add one more to each, so setting 2 at 10/15 gives 13/18.
	/// OnTriggerEnter2D resets the backing field directly, so that reset grants nothing.
	/// </summary>
	public int DodgedEnemyGhostComboCounter
	{
		get { return dodgedEnemyGhostComboCounter; }
		set
		{
			dodgedEnemyGhostComboCounter = value;

			maxHp += 2;
			currentHp += 2;

			audioSource.clip = soundManager.recovery;
			audioSource.Play();


			if (dodgedEnemyGhostComboCounter >= 2)
			{
				maxHp += 1;
				currentHp += 1;
			}
		}
	}

	public delegate void OnHealthChangeDelegate(int currentHealth, int maxHealth);
	public event OnHealthChangeDelegate OnHealthChange;
	#endregion


	/// <summary>
	/// The animator must be fetched before Respawn, which enables it; previousHp is synced
	/// afterwards so the starting health is not reported as a change.
	/// </summary>
	private void Start()
	{
		collider = GetComponent<BoxCollider2D>();
		animator = GetComponent<Animator>();
		Respawn();
		previousHp = currentHp;
		audioSource = GetComponent<AudioSource>();
	}

	private void Update()
	{
		// Choose your movement,  axisMovement = input axes | directMovement = WASD keys
		if(axisMovement)
		{
			// Because the ghost branch below sets axisMovement, a ghost moves with input axes and
			// the living player moves with WASD; in both cases enemy sorting is refreshed after
			// the move.
			MovePlayer();
			FindObjectOfType<EnemyController>().ManageEnemyLayerOrder();
		}
		else
		{
			MovePlayerDirect();
			FindObjectOfType<EnemyController>().ManageEnemyLayerOrder();
		}


		// Caps any excess from combo bonuses or CurrentHp writes before the shot check uses the
		// value.
		if(currentHp > maxHp)
		{
			currentHp = maxHp;
		}

		// Shot input detection.
		if(facingRight && Input.GetMouseButton(0) && shootTimer >= shootRecoveryTime && currentHp > 1)
		{
			// A shot needs the alive form, the left button held, a finished reload and more than
			// one hit point, so its cost of one never reaches zero: at 2 HP one shot leaves 1 and
			// blocks further shots.
			Shoot();
			animator.SetBool("ShootState", true);
			animator.SetInteger("WalkState", 0);
			shootTimer = 0;
		}

		// Revive detection ( Ghost -> Alive )
		else if (facingRight == true && Input.GetMouseButton(0) == false)
		{
			// If the button is held while reloading, neither this branch nor the ghost branch
			// runs, so the attack sprite stays until the button is released.
			axisMovement = false;

			// The idle animation is set only without WASD input, so the walking states from
			// MovePlayerDirect are kept.
			if(!Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D))
            {
				if (roadMoving)
				{
					animator.SetBool("ShootState", false);
					animator.SetInteger("WalkState", 1);
					animator.speed = 1.0f;
				}
				else
				{
					animator.SetBool("ShootState", false);
					animator.SetInteger("WalkState", 0);
					animator.speed = 1.0f;
				}
			}

			GetComponent<SpriteRenderer>().sprite = alive;
			axisMovement = Singleton<GameStats>.Instance.IsPlayerGhost = false;
		}

		// Alive -> Ghost
		else if(facingRight == false)
		{
			// Whenever facingRight is false, the ghost sprite and axis movement apply whatever the
			// mouse state.
			GetComponent<SpriteRenderer>().sprite = ghost;
			axisMovement = Singleton<GameStats>.Instance.IsPlayerGhost = true;
		}

		// Mirrorring by direction.
		GetComponent<SpriteRenderer>().flipX = !facingRight; 

		shootTimer += Time.deltaTime;

		// previousHp updates only when a subscriber exists, so a change made before anyone
		// subscribes is still delivered later.
		if (currentHp != previousHp)
		{
			if (OnHealthChange != null)
			{
				previousHp = currentHp;
				OnHealthChange(currentHp, maxHp);
			}
		}

		// 플레이어 무적 시간에 깜빡이
		if (redTimer >= graceFrames)
		{
			// redTimer sums Time.deltaTime, so graceFrames is measured in seconds; TakeDamage sets
			// the red tint, and this restores white once the window ends.
			GetComponent<SpriteRenderer>().color = Color.white;
		}
		redTimer += Time.deltaTime;
	}

	/// <summary>
	/// Restores full health and the alive form without changing maxHp, so earlier dodge bonuses are
	/// kept.
	/// </summary>
	public void Respawn()
	{
		currentHp = maxHp;
		facingRight = true;
		


		animator.enabled = true;
		roadMoving = true;
	}

	private void Shoot()
	{
		bulletCopy = Instantiate(bulletPrefab);
		bulletCopy.transform.position = bulletSpawnPoint.transform.position;
		audioSource.clip = soundManager.firePlayer;
		audioSource.Play();

		GetComponent<SpriteRenderer>().sprite = attack;

		currentHp -= 1;
	}

	public void ReincarnateSFX()
    {
		audioSource.clip = soundManager.reincarnation;
		audioSource.Play();
	}

	/// <summary>
	/// For each direction, it moves only while input points that way and that collider edge is
	/// still inside the view; otherwise, if the edge is outside, it snaps back by half the collider
	/// size. Example: a left border at world x -8 and a collider width of 1 give x -7.5. The top
	/// limit is viewport height 0.825, not 1.
	/// </summary>
	private void MovePlayer()
	{
		if(Input.GetAxis("Horizontal") < 0 && camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).x < collider.bounds.min.x)
		{
			transform.Translate(new Vector2(Input.GetAxis("Horizontal") * speed * Time.deltaTime, 0));
		}
		else if (camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).x > collider.bounds.min.x)
		{
			transform.position = new Vector3(camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).x + (collider.bounds.size.x / 2), transform.position.y, transform.position.z);
		}
		if(Input.GetAxis("Horizontal") > 0 && camera.ViewportToWorldPoint(new Vector3(1, 0, camera.transform.position.z)).x > collider.bounds.max.x)
		{
			transform.Translate(new Vector2(Input.GetAxis("Horizontal") * speed * Time.deltaTime, 0));
		}
		else if (camera.ViewportToWorldPoint(new Vector3(1, 0, camera.transform.position.z)).x < collider.bounds.max.x)
		{
			transform.position = new Vector3(camera.ViewportToWorldPoint(new Vector3(1, 0, camera.transform.position.z)).x - (collider.bounds.size.x / 2), transform.position.y, transform.position.z);
		}
		if(Input.GetAxis("Vertical") > 0 && camera.ViewportToWorldPoint(new Vector3(0, 0.825f, camera.transform.position.z)).y > collider.bounds.max.y)
		{
			transform.Translate(new Vector2(0, Input.GetAxis("Vertical") * speed * Time.deltaTime));
		}
		else if (camera.ViewportToWorldPoint(new Vector3(0, 0.825f, camera.transform.position.z)).y < collider.bounds.max.y)
		{
			transform.position = new Vector3(transform.position.x, camera.ViewportToWorldPoint(new Vector3(0, 0.825f, camera.transform.position.z)).y - (collider.bounds.size.y / 2), transform.position.z);
		}
		if(Input.GetAxis("Vertical") < 0 && camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).y < collider.bounds.min.y)
		{
			transform.Translate(new Vector2(0, Input.GetAxis("Vertical") * speed * Time.deltaTime));
		}
		else if (camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).y > collider.bounds.min.y)
		{
			transform.position = new Vector3(transform.position.x, camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).y + (collider.bounds.size.y / 2), transform.position.z);
		}
	}

	/// <summary>
	/// Uses the same clamping as MovePlayer at a fixed speed, and changes the walking animation
	/// only while the left button is up; A uses WalkState 2, and D doubles the animation speed
	/// while roadMoving.
	/// </summary>
	private void MovePlayerDirect()
	{
		if(Input.GetKey(KeyCode.A) && camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).x < collider.bounds.min.x)
		{
			transform.Translate(new Vector2(-speed * Time.deltaTime, 0));
			if(!Input.GetMouseButton(0))
			{
				animator.SetBool("ShootState", false);
				animator.SetInteger("WalkState", 2);
				animator.speed = 1.0f;
			}
		}
		else if (camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).x > collider.bounds.min.x)
		{
			transform.position = new Vector3(camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).x + (collider.bounds.size.x / 2), transform.position.y, transform.position.z);
		}
		if(Input.GetKey(KeyCode.D) && camera.ViewportToWorldPoint(new Vector3(1, 0, camera.transform.position.z)).x > collider.bounds.max.x)
		{
			transform.Translate(new Vector2(speed * Time.deltaTime, 0));
			if (!Input.GetMouseButton(0))
			{
				animator.SetBool("ShootState", false);
				animator.SetInteger("WalkState", 1);
				if (roadMoving)
					animator.speed = 2.0f;
				else
					animator.speed = 1.0f;
				GetComponent<SpriteRenderer>().flipX = false;
			}
		}
		else if (camera.ViewportToWorldPoint(new Vector3(1, 0, camera.transform.position.z)).x < collider.bounds.max.x)
		{
			transform.position = new Vector3(camera.ViewportToWorldPoint(new Vector3(1, 0, camera.transform.position.z)).x - (collider.bounds.size.x / 2), transform.position.y, transform.position.z);
		}
		if(Input.GetKey(KeyCode.W) && camera.ViewportToWorldPoint(new Vector3(0, 0.825f, camera.transform.position.z)).y > collider.bounds.max.y)
		{
			transform.Translate(new Vector2(0, speed * Time.deltaTime));
			if(!Input.GetMouseButton(0))
			{
				animator.SetBool("ShootState", false);
				animator.SetInteger("WalkState", 1);
				animator.speed = 1.0f;
				GetComponent<SpriteRenderer>().flipX = false;
			}
		}
		else if (camera.ViewportToWorldPoint(new Vector3(0, 0.825f, camera.transform.position.z)).y < collider.bounds.max.y)
		{
			transform.position = new Vector3(transform.position.x, camera.ViewportToWorldPoint(new Vector3(0, 0.825f, camera.transform.position.z)).y - (collider.bounds.size.y / 2), transform.position.z);
		}
		if(Input.GetKey(KeyCode.S) && camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).y < collider.bounds.min.y)
		{
			transform.Translate(new Vector2(0, -speed * Time.deltaTime));
			if(!Input.GetMouseButton(0))
			{
				animator.SetBool("ShootState", false);
				animator.SetInteger("WalkState", 1);
				animator.speed = 1.0f;
				GetComponent<SpriteRenderer>().flipX = false;
			}
		}
		else if (camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).y > collider.bounds.min.y)
		{
			transform.position = new Vector3(transform.position.x, camera.ViewportToWorldPoint(new Vector3(0, 0, camera.transform.position.z)).y + (collider.bounds.size.y / 2), transform.position.z);
		}
	}


    #region OLD CODE
	private float redTimer = 0;
	[SerializeField] private float graceFrames;

	/// <summary>
	/// Damage inside the grace window is ignored; otherwise it is truncated to int (1.7 removes 1),
	/// the dead clip plays once health is 0 or below, and the window restarts.
	/// </summary>
	public virtual void TakeDamage(float damage)
    {
		if (redTimer >= graceFrames)
		{
			currentHp -= (int)damage;
			if (currentHp > 0)
			{
				audioSource.clip = soundManager.damage;
			}
			else
			{
				audioSource.clip = soundManager.dead;
			}
			
			audioSource.Play();

			GetComponent<SpriteRenderer>().color = Color.red;

			redTimer = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
		if (collision.gameObject.tag == "EnemyBullet")
		{
			// Flags the firing enemy and clears the dodge counter through its field, which skips
			// the setter's bonus.
			collision.gameObject.GetComponent<Projectile>().owner.GetComponent<Enemy>().hitPlayer = true;
			dodgedEnemyGhostComboCounter = 0;
			TakeDamage(1);
			Destroy(collision.gameObject);
		}
		if(collision.gameObject.tag == "Enemy")
		{
			// An enemy with IsDead set is despawned through its EnemyController, but every enemy
			// contact still deals one damage, subject to grace.
			if (collision.gameObject.GetComponent<Enemy>().IsDead)
			{
				collision.gameObject.GetComponent<Enemy>().hitPlayer = true;
				dodgedEnemyGhostComboCounter = 0;
				collision.gameObject.GetComponent<Enemy>().EnemyController.DespawnEnemy(collision.gameObject);
			}
			TakeDamage(1);
		}
	}

    private void OnTriggerStay2D(Collider2D collision)
    {
		if (collision.gameObject.tag == "Boss")
		{
			// This runs on every physics step while touching the boss, and the grace window limits
			// it to one hit per window.
			TakeDamage(9999);
		}
    }
	private Animator animator;
    #endregion

}
