/*
 * Cross-scene player state singleton: EndGame records the outcome, loads the GameResult scene and
 * restores normal time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStats : Singleton<GameStats>
{
    public int hpLeft = 15;

    public bool IsPlayerGhost = false;
    public bool didPlayerWin = false;

    public void EndGame(bool win)
    {
        didPlayerWin = win;
        SceneManager.LoadSceneAsync("GameResult");
        Time.timeScale = 1.0f;
    }
}
