using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    #region Variables

    // Reference for the game manager, which knows when the player is back at the beginning
    [SerializeField] private GameManager gameManager;
    // The card's image, lit up while the player can reincarnate
    [SerializeField] private Image cardImage;

    #endregion


    #region Unity Methods
    // Changes the card's color when the player is back at the beginning
    private void Update()
    {
        if (gameManager.backAtBeginning)
        {
            cardImage.color = Color.white;
        }
        else
        {
            cardImage.color = Color.gray;
        }
    }
    #endregion
    #region Functions
    // Called by the card's button: reincarnates the player and starts the next loop once they are back at the beginning
    public void Reincarnate()
    {
        if (gameManager.backAtBeginning)
        {
            gameManager.player.GetComponent<Player>().ReincarnateSFX();
            gameManager.StartNextLoop();
        }
    }
    #endregion
}
