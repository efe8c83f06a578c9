/*
 * Starts a new game: clears all event listeners, loads GamePlay through the fader, and resets
 * Revive and Score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr:MonoBehaviour {
    public void NewGame()
    {
        EventManager.EventDispatcher.ClearAllListener();
        SceneFader.Instance.LoadScene("GamePlay");
        GameDataMgr.Revive = 0;
        GameDataMgr.Score = 0;
    }
}
