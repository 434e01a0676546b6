/*
 * In the Game or UITestNew scenes, each frame makes exactly one of two post-process volume objects
 * active, following GameStats.IsPlayerGhost as Player toggles it; other scenes leave the volumes
 * untouched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PostProcessManager : MonoBehaviour
{
    [SerializeField] GameObject aliveVolume;
    [SerializeField] GameObject ghostVolume;

    // Update is called once per frame
    void Update()
    {
        var scene = SceneManager.GetActiveScene();

        switch(scene.name)
        {
            case "UITestNew":
            case "Game":
                UpdateActivePostProcessVolume();
                break;
        }
    }

    private void UpdateActivePostProcessVolume()
    {
        if (Singleton<GameStats>.Instance.IsPlayerGhost)
        {
            aliveVolume.SetActive(false);
            ghostVolume.SetActive(true);
        }
        else
        {
            aliveVolume.SetActive(true);
            ghostVolume.SetActive(false);
        }
    }
}
