/*
 * Drives the results screen shown after a round, based on the GameStatus and reward values that
 * the gameplay scene left in PlayerPrefs. On a won round, Start applies XP and score through
 * GameController and animates the XP bar in Update. The collect button is hidden until the bar
 * reaches the reward. On a lost round, only the bonus and score are shown and the button is
 * available at once. collectReward and Continue pay out through GameController and clear isOver,
 * then reset broadcasts record updates, deletes the round's keys, may show a review popup and
 * destroys this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUp : MonoBehaviour {

    public GameController GameC;
    public Text LevelRewardCash, LevelRewardGold,BonusRewardCash, XPReward,XPNeededTxt, LvLTxt,ScoreTxt;

    public int cashreward, goldreward, bonus, xp, score;
    string series;
    public Image xpBar;
    public GameObject CollectButtton;
    public ParticleSystem LvLParticles;


    /// <summary>
    /// Current animated XP value. It climbs toward targetXp in Update.
    /// </summary>
    public int xpBoost;
    public int targetXp;
    bool isBoost;
    GoogleAnalyticsV4 googleAnalytics;
    public GameObject DeerModelCam;
    public Camera ModelCamera;
    void OnEnable()
    {
        // Keeps the level-up particles from playing until the XP bar fills.
        LvLParticles.Stop(true);
    }
    void Start()
    {
        if (!PlayerPrefs.HasKey("Review"))
            PlayerPrefs.SetString("Review", "NotDone");
        if (!PlayerPrefs.HasKey("ReviewCount"))
            PlayerPrefs.SetInt("ReviewCount", 0);
        GameC = FindObjectOfType<GameController>();
        DeerModelCam = GameObject.FindWithTag("CameraAnimal");
        ModelCamera = DeerModelCam.GetComponent<Camera>();
        ModelCamera.enabled = false;
        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            LevelRewardCash.text = PlayerPrefs.GetInt("CashReward").ToString();
            LevelRewardGold.text = PlayerPrefs.GetInt("GoldReward").ToString();
            BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
            ScoreTxt.text = PlayerPrefs.GetInt("PlayerGameScore").ToString();
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game Completed  " + PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString()).SetEventAction("Completed"));
            GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
            GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
            isBoost = true;
            targetXp = PlayerPrefs.GetInt("XpReward");
            XPNeededTxt.text = PlayerPrefs.GetInt("XpReward").ToString()+"/"+GameC.nextTargetXp.ToString();
            CollectButtton.SetActive(false);
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
            ScoreTxt.text = PlayerPrefs.GetInt("PlayerGameScore").ToString();
            CollectButtton.SetActive(true);
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game Over  " + PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString()).SetEventAction("Failed"));
        }
        // Counts every results screen shown, won or lost. reset uses this count to decide when to
        // offer the review popup.
        PlayerPrefs.SetInt("ReviewCount", PlayerPrefs.GetInt("ReviewCount")+1);
    }
    float timer;
    void Update()
    {
        if (isBoost)
        {
            timer += Time.deltaTime;
            // timer is never reset, so after the first half second xpBoost rises by one on every
            // frame. For example, with nextTargetXp 120, an xpBoost of 30 fills the bar to 0.25.
            if (timer >= .5f)
            {
                xpBoost ++;
                xpBar.fillAmount = (float)xpBoost / GameC.nextTargetXp;
                XPReward.text = "LvL " + GameC.currentLvl.ToString();
                XPNeededTxt.text = xpBoost.ToString()+"/"+GameC.nextTargetXp.ToString();
                // Reaching the next level's XP stops the animation and plays the level-up
                // particles.
                if (xpBoost >= GameC.nextTargetXp)
                {
                    xpBar.fillAmount = 1;
                    isBoost = false;
                    LvLParticles.Play(true);
                    XPReward.text = "LvL " + GameC.currentLvl.ToString();
                }

                // Reaching the awarded XP clamps the value, stops the animation and shows the
                // collect button.
                if (xpBoost >= targetXp)
                {
                    xpBoost = targetXp;
                    isBoost = false;
                    CollectButtton.SetActive(true);
                    
                }


            }
        }
    }
    public void collectReward()
    {
        // Collecting pays the level cash plus the accumulated bonus, along with the gold reward.
        GameC.UpdateCash(PlayerPrefs.GetInt("CashReward") + PlayerPrefs.GetInt("LevelBonus"));
        GameC.UpdateGold(PlayerPrefs.GetInt("GoldReward"));
        GamePlayController.isOver = false;
  
        reset();

    }

    public void Continue()
    {
        // This path pays only the bonus cash and records the score.
        GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
        GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
        GamePlayController.isOver = false;

        reset();
    }

    private void reset()
    {
        // Runs before the round's keys are deleted, so any receiver that reads them still sees
        // this round's values.
        updateAchAndTasks();
        PlayerPrefs.DeleteKey("CashReward");
        PlayerPrefs.DeleteKey("GoldReward");
        PlayerPrefs.DeleteKey("LevelBonus");
        PlayerPrefs.DeleteKey("GameStatus");
        PlayerPrefs.DeleteKey("XpReward");
        PlayerPrefs.DeleteKey("PlayerGameScore");
        // After more than two results screens, while no review has been recorded, a review popup
        // is shown and the counter starts over.
        if (PlayerPrefs.GetString("Review") == "NotDone" && PlayerPrefs.GetInt("ReviewCount") > 2)
        {
            GameObject a = Instantiate(GameC.popup) as GameObject;
            a.GetComponent<PopUp>().setPopUp("Do you like the game?", "Please take a minute of your time to Review our game on the Google Playstore!", "REVIEW", "review");
            a.gameObject.transform.SetParent(GameC.gameObject.transform, false);
            PlayerPrefs.SetInt("ReviewCount", 0);
        }
        // Re-enables the animal model camera that Start disabled, but only when the menu has
        // returned to level selection.
        if (FindObjectOfType<GameController>().CurrentMenuName == "LevelSelection" && ModelCamera != null)
            ModelCamera.enabled = true;
        Destroy(gameObject);
    }

    private void updateAchAndTasks()
    {
        // RequireReceiver makes Unity log an error if no component on GameController's object or
        // its children has an UpdateRecords method.
        GameC.gameObject.BroadcastMessage("UpdateRecords", SendMessageOptions.RequireReceiver);
    }
            
  
}
