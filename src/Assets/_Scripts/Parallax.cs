using System.Collections.Generic;
using UnityEngine;

public class Parallax : MonoBehaviour
{
    #region Variables
    // A list of all the stuff that needs to parallax
    [SerializeField] private List <GameObject> parallaxPieces; 


    // In case it's too fast for cards. Not that big of a deal.
    [SerializeField] private float parallaxSpeed;

    // Lets me know when to cycle parallax pieces and the length of each background piece

    private Vector3 leftStartPos;
    private Vector3 centerStartPos;
    private Vector3 rightStartPos;
    private float length;

    // Easy way to stop parallaxing
    public bool shouldMove;
    #endregion

    #region Unity Methods
    private void Start()
    {

            // Pulls and divides the sprite to determine the size for cycling.
        centerStartPos = parallaxPieces[1].transform.position;
        length = parallaxPieces[1].GetComponent<SpriteRenderer>().size.x;
           
        // Parallax sprites is only going to work with a 3 piece background
        leftStartPos = parallaxPieces[0].transform.position;
        rightStartPos = parallaxPieces[2].transform.position;

        
        // Fixes bug in parallaxing allowing for multiple backgrounds to be repeated. Centers background making the edges match up
        leftStartPos = new Vector3((centerStartPos.x - length), leftStartPos.y, leftStartPos.z);
        rightStartPos = new Vector3((centerStartPos.x + length), rightStartPos.y, rightStartPos.z);

        shouldMove = true;
    }

    // More consistent movement
    private void FixedUpdate()
    {
        // Moves pieces along with global speed
        if (shouldMove)
        {
            for (int i = 0; i < parallaxPieces.Count; ++i)
            {
                    // Translate moves in local space; Time.deltaTime inside FixedUpdate is the
                    // fixed step.
                    parallaxPieces[i].transform.Translate(new Vector3(parallaxSpeed * Time.deltaTime, 0, 0));



                // These statements check if you're at the back on a certain piece and prepares you to go to the front
                // I thought I could just use length, but thanks to having 3 backgrounds, it doesn't work
                if (parallaxPieces[i].transform.position.x > rightStartPos.x)
            {
                parallaxPieces[i].transform.position = new Vector3(leftStartPos.x, leftStartPos.y, parallaxPieces[i].transform.position.z);

                
            }
            // These statements check if you're at the front on a certain piece and prepares you to go to the back
            else if (parallaxPieces[i].transform.position.x < leftStartPos.x)
            {
                parallaxPieces[i].transform.position = new Vector3(rightStartPos.x, rightStartPos.y, parallaxPieces[i].transform.position.z);
            }
            }
        }
    }
    #endregion

    #region Getters and Setters
    // Used for switching the direction and speed of the parallax, this is easier to understand than the equation.
    public float ParallaxSpeed
    {
        get
        {
            return parallaxSpeed;
        }
        set
        {
            parallaxSpeed = value;
        }
    }
    #endregion
}
