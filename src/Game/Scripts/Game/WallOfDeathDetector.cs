using UnityEngine;

public class WallOfDeathDetector : MonoBehaviour
{
    // Start is called before the first frame update

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Fires when the detector leaves the wall trigger while left of it. It requires a Player on
    /// the parent.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Wall of Death" )
        {
            if (transform.position.x < collision.transform.position.x)
            {
                gameObject.transform.parent.GetComponent<Player>().CurrentHp = 0;
            }
        }
    }
}
