/*
 * Drives UIAudioManager according to the active scene at start, and its public methods play the
 * decision sound, then load a scene asynchronously or quit. It also holds the clip array that
 * UIAudioManager.Initialize reads from the UICanvas object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionController : MonoBehaviour
{
    [SerializeField] AudioSource decisionSound;
    [SerializeField] AudioClip[] gameResultSounds;
    [SerializeField] AudioSource gameResultAudioSource;

    [SerializeField] AudioClip[] uiAudioClips;

    // 인스펙터 창에서는 보이지 않으나 get 프로퍼티로 우리가 들고올 수 있다.
    public AudioClip[] UIAudioClips
    {
        get { return uiAudioClips; }
    }

    // Start is called before the first frame update
    void Start()
    {
        var scene = SceneManager.GetActiveScene();

        // Title builds the clip dictionary before playing title music, and Initialize fills it
        // only once across reloads; Game stops that music.
        switch(scene.name)
        {

            case "Title":
                {
                    UIAudioManager.Instance.Initialize();
                    UIAudioManager.Instance.PlayTitle();
                }
                break;

            case "Game":
                UIAudioManager.Instance.StopTitle();
                break;                
                
            case "GameResult":
                {
                    // Unlocks and shows the cursor, then picks the clear or fail sound from
                    // GameStats.didPlayerWin, which survives the scene load.
                    Time.timeScale = 1.0f;
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;

                    UIAudioManager.Instance.PlayResultSound();
                }
                break;
        }
    }

    public void ToGameScene()
    {
        UIAudioManager.Instance.PlayDecision();
        SceneManager.LoadSceneAsync("Game");
        // Resetting timeScale means the next scene does not inherit a scaled or stopped clock.
        Time.timeScale = 1.0f;
    }

    public void QuitGame()
    {
        // 사운드 재생
        UIAudioManager.Instance.PlayDecision();
        Debug.Log("Application Quits!");
        Application.Quit();
    }

    public void RestartGame()
    {
        UIAudioManager.Instance.PlayDecision();
        // Reloads whichever scene is active, looked up by name.
        string name = SceneManager.GetActiveScene().name;
        SceneManager.LoadSceneAsync(name);
        Time.timeScale = 1.0f;
    }

    public void ToTitleScreen()
    {
        UIAudioManager.Instance.PlayDecision();
        SceneManager.LoadSceneAsync("Title");
        Time.timeScale = 1.0f;
    }

    public void ToHowToPlayScreen()
    {
        UIAudioManager.Instance.PlayDecision();
        SceneManager.LoadSceneAsync("HowToPlay");
        Time.timeScale = 1.0f;
    }
}
