using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.UI;
using TMPro;
/**
 * Implementation of a UI overlay manager on top of 
 * (1) Playing Scene - deriving health and instruction UI info from other Singleton.
 * (2) Game Result Scene - deriving player clear/failure condition and health from other Singleton.
 */
public class UICanvasController : MonoBehaviour {
    [Header("Player")]
    public Player player;

    /* Health-related Fields */
    [Header("Health")]
    [SerializeField] GameObject healthUIParent;
    [SerializeField] Sprite halfHeartSprite;
    [SerializeField] Sprite fullHeartSprite;
    [SerializeField] GameObject extraHealthUI;
    [SerializeField] TextMeshProUGUI extraHealthNumText;


    /* Instruction-related Fields */
    [Header("Game Instructions")]
    [SerializeField] GameObject leftInstruction;
    [SerializeField] GameObject rightInstruction;
   
    /* GameResultScene-related Fields */
    [Header("Game Result Scene ONLY")]
    [SerializeField] GameObject gameClearScreen;
    [SerializeField] GameObject gameOverScreen;    
    [SerializeField] TextMeshProUGUI gameClearScore;

    /* Health Bar UI = a list of small images */
    List<Image> heartImages = null;

    void Start(){
        Scene currScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();

        switch(currScene.name){

            // heartImages is filled only in these scenes. It stays null elsewhere, or when
            // healthUIParent has no children.
            case "UITestNew": case "Game": {
                /* Initialize stuff for health bar UI: at the beginning we retrieve all small images from Health Bar UI */
                if(healthUIParent.transform.childCount > 0){
                    // Includes an Image on healthUIParent itself and skips inactive children, in
                    // hierarchy order. Indices 0-29 must be the main hearts and 30 onward the
                    // extra hearts.
                    heartImages = healthUIParent.GetComponentsInChildren<Image>().ToList();
                }
                else{
                    Debug.LogError("The number of heart UI has to be greater than 0!");    
                }
                break;
            }

            case "GameResult": {
                // Both screens read the same flag, so exactly one of them is shown.
                gameClearScreen.SetActive(Singleton<GameStats>.Instance.didPlayerWin);
                gameOverScreen.SetActive(!Singleton<GameStats>.Instance.didPlayerWin);

                // got player info of the game in the Singleton: score to tell what hp left was the player upon winning
                if(Singleton<GameStats>.Instance.didPlayerWin){
                    gameClearScore.text = Singleton<GameStats>.Instance.hpLeft.ToString();
                }
                break;
            }
            default: {
                break;
            }
        }

    }

    void Update(){

        Scene currScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        switch(currScene.name){
            case "UITestNew": case "Game": {
                UpdateInstructionUI();
                break;
            }
            default: {
                break;
            }
        }

    }

    void OnEnable(){
        // subscribe to health change event
        if(player != null){
            // Paired with OnDisable so a disabled canvas is never left subscribed to the player.
            player.OnHealthChange += WhenPlayerHealthChanges;
        }

    }

    void OnDisable(){
        // unsubscribe to health change event
        if(player != null){
            player.OnHealthChange -= WhenPlayerHealthChanges;
        }
    }

    /**
     * @brief When player health changes, this function is called.
     * @param currHealth, maxHealth: current/max health
     * Whenever this function is called, a singleton is updated so that the first screen after the game can use it.
     */
    void WhenPlayerHealthChanges(int currHealth, int maxHealth){
        // Stored before the UI update so the result scene can read hp even after this scene
        // unloads.
        Singleton<GameStats>.Instance.hpLeft = currHealth;
        UpdateHeartImages(currHealth);

    }

    /** Update sprites of the Heart UI in the top of the screen */
    void UpdateHeartImages(int currHealth){
        // 30 steps for at most 30 hearts

        /* health above 60 is shown with extra hearts, or with an "x" counter if needed */
        int extraHealth = 0;
        // Each heart is 2 hp, so 30 hearts cover 60. For example, 67 gives 7 extra and clamps to
        // 60.
        if(currHealth > 60){
            extraHealth = currHealth - 60;
        }

        // Negative health clamps to 0, so every main heart is hidden.
        currHealth = Mathf.Clamp(currHealth, 0, 60);
        // if it's 1 (number of health is odd), it means the last half heart is there
        int numHalf = currHealth % 2;

        // num of full hearts = currHearlth / 2
        for(int i = 0; i < currHealth / 2; ++i){
            heartImages[i].enabled = true;
            heartImages[i].sprite = fullHeartSprite;
        }

        // show half heart 
        if(numHalf == 1){
            // For example, 7 hp gives full hearts at 0-2, a half heart at 3, and 4-29 hidden.
            heartImages[currHealth / 2].enabled = true;
            heartImages[currHealth / 2].sprite = halfHeartSprite;
        }

        // now, remaining ones are dead hearts
        for(int i = currHealth / 2 + numHalf; i < 30; ++i){
            heartImages[i].enabled = false;
        }

        if(extraHealth > 0){
            // Up to 10 extra hp shows one image each from index 30. For example, 7 enables 30-36.
            if(extraHealth <= 10){
                extraHealthUI.SetActive(false);
                for(int i = 30; i < heartImages.Count; ++i){
                    heartImages[i].enabled = extraHealth > i-30;
                }
            }
            else{
                // Over 10 is shown only as a counter. For example, 75 hp shows "x15".
                for(int i = 30; i < heartImages.Count; ++i){
                    heartImages[i].enabled = false;
                }
                extraHealthUI.SetActive(true);
                extraHealthNumText.text = "x" + extraHealth;
            }
        }
        else{
            extraHealthUI.SetActive(false);
            for(int i = 30; i < heartImages.Count; ++i){
                heartImages[i].enabled = false;
            }
        }
    }

    void UpdateInstructionUI(){
        bool shouldLeftBeActive = Singleton<GameStats>.Instance.IsPlayerGhost;
        bool shouldRightBeActive = !shouldLeftBeActive;

        // SetActive is only called when the state differs, not every frame.
        if(leftInstruction.activeSelf != shouldLeftBeActive){
            leftInstruction.SetActive(shouldLeftBeActive);
        }       

        if(rightInstruction.activeSelf != shouldRightBeActive){
            rightInstruction.SetActive(shouldRightBeActive);
        }            
    }

}
