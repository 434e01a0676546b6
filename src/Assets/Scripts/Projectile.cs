/*
 * Moves a bullet each frame by its speed vector times frame time, and destroys it once its
 * collider lies completely beyond the left or right edge of the main camera. Before it is
 * destroyed, the Player's DefeatedEnemyComboCounter is reset to 0 through that setter; Speed reads
 * and writes only the x component.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private BoxCollider2D collider;
    public GameObject owner;
    [SerializeField] private Vector2 speed = new Vector2(0, 0);
    public float Speed { get { return speed.x; } set { speed.x = value; } }
    public Vector2 SpeedVec { get { return speed; } set { speed = value; } }

    private void Start()
    {
        collider = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        Move();
    }

    private void Move()
    {
        transform.Translate(speed * Time.deltaTime);

        if (Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.transform.position.z)).x > collider.bounds.max.x
            || Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.transform.position.z)).x < collider.bounds.min.x)
        {
            GameObject.Find("Player").GetComponent<Player>().DefeatedEnemyComboCounter = 0;
            Destroy(gameObject);
        }
    }
}
