/*
 * Runs one round's score and end flow. OnEnable resets the score and subscribes to Started and
 * UpdateCoin. Started switches to the game page and begins counting the score each frame. Die
 * stops the count, records the high score and shows the game-over page. It offers a timed continue
 * button when no revive has been used and a reward video is ready. Continuing plays the video, and
 * its ReviveGame callback reloads GamePlay with Revive incremented.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameMgr : SingletonMonoBehaviour<GameMgr>
{
    [SerializeField]
    private Text gameOverCurrentScore;
    [SerializeField]
    private Text gameOverBestScore;
    [SerializeField]
    private Text txtCurrentScore;
    [SerializeField]
    private Text txtCurrentCoin;
    [SerializeField]
    private Text txtBestScore;
    [SerializeField]
    private GameObject buttonsObj;
    [SerializeField]
    private GameObject continueButton;
    [SerializeField]
    private Image spriteTime;
    [SerializeField]
    private float rateScore;

    private float countScore;
    private bool startCount;
    /// <summary>
    /// Kept in fields so that OnDisable removes the same delegate instances OnEnable registered.
    /// </summary>
    private System.Action<Component, object> onStartedListener;
    private System.Action<Component, object> onUpdateCoinListener;

    void OnEnable()
    {
        countScore = 0f;
        txtCurrentCoin.text = GameDataMgr.Coin.ToString();
        txtBestScore.text = GameDataMgr.HighScore.ToString();
        onStartedListener = (sender, param) => OnStarted();
        onUpdateCoinListener = (sender, param) => UpdateCoin();
        this.RegisterListener(EventID.Started, onStartedListener);
        this.RegisterListener(EventID.UpdateCoin, onUpdateCoinListener);

    }

    private void OnDisable()
    {
        this.RemoveListener(EventID.Started, onStartedListener);
        this.RemoveListener(EventID.UpdateCoin, onUpdateCoinListener);
    }

    private void OnStarted()
    {
        UIManager.Instance.ShowPage("GamePage");
        CharacterManager.Instance.isReady = true;
        startCount = true;
    }

    private void Update()
    {
        if (!startCount)
            return;

        // Score grows by rateScore per second; e.g. rateScore 10 for 2.5 seconds gives 25, shown
        // truncated to an int.
        countScore += Time.deltaTime * rateScore;
        txtCurrentScore.text = ((int)countScore).ToString();
    }

    public void Die()
    {
        CharacterManager.Instance.isAlive = false;
        UIManager.Instance.ShowPage("GameOverPage");
        SetValueEndGame();
        AudioManager.Instance.Shot("Dead");
        // Revive is incremented by ReviveGame and reset to 0 by SceneMgr.NewGame, so the continue
        // offer appears only while it is still 0.
        if (GameDataMgr.Revive < 1 && AdAssistant.Instance.IsRewardVideoReady())
        {
            buttonsObj.SetActive(false);
            continueButton.SetActive(true);
            // The radial timer starts at 0.9 and empties over 5 seconds; when it finishes, the
            // normal buttons return and the continue offer disappears.
            spriteTime.fillAmount = 0.9f;
            spriteTime.DOFillAmount(0, 5).OnComplete(() =>
            {
                buttonsObj.SetActive(true);
                continueButton.SetActive(false);
            });
        }
        else
        {
            buttonsObj.SetActive(true);
            continueButton.SetActive(false);
        }
        startCount = false;
    }

    public void OnContinueButton()
    {
        // Stops the countdown tween so its OnComplete cannot swap the buttons back later.
        spriteTime.DOKill();
        buttonsObj.SetActive(true);
        continueButton.SetActive(false);
        AdAssistant.Instance.ShowVideoReward(ReviveGame);
    }

    public void ReviveGame()
    {
        GameDataMgr.Revive++;
        // Clears every event listener before reloading GamePlay, as NewGame does.
        EventManager.EventDispatcher.ClearAllListener();
        SceneFader.Instance.LoadScene("GamePlay");
    }

    private void SetValueEndGame()
    {
        gameOverCurrentScore.text = ((int)countScore).ToString();
        // Keeps the larger of the stored high score and this round's truncated score.
        GameDataMgr.HighScore = GameDataMgr.HighScore < (int)countScore ? (int)countScore : GameDataMgr.HighScore;
        gameOverBestScore.text = GameDataMgr.HighScore.ToString();
    }

    private void UpdateCoin()
    {
        txtCurrentCoin.text = GameDataMgr.Coin.ToString();
    }
}
