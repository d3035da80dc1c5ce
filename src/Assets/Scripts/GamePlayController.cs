/*
 * Runs one timed hunting round. Awake sets up music, the one-time hint popup and the NavMeshAgent.
 * Start then reads the round settings from PlayerPrefs, which sets the countdown and target counts
 * and begins chained spawning of animals at random reachable NavMesh points. Update counts the
 * timer down while the game is not paused. The getTarget/getTargetKilledShotgun and getScore
 * callbacks track progress. Either the timer running out (OnGameOver) or reaching the target count
 * (OnGameUp) writes GameStatus, fades to black and loads the "Main" scene through a Loading
 * object. The static isOver flag stays set until something resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class GamePlayController : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every instance and survives scene loads. GameUp clears it in
    /// collectReward and Continue.
    /// </summary>
    public static bool isOver = false;
    [Serializable]
    public class levels {
        public int deer
        {
            get;
            set;
        }
        public int stag
        {
            get;
            set;
        }
        public int bear
        {
            get;
            set;
        }
        public int boar
        {
            get;
            set;
        }
        public int rabit
        {
            get;
            set;
        }
        public float timer
        {
            get;
            set;
        }
    }
    public int size;
    public AudioClip click;
    /// <summary>
    /// Reused by each spawn attempt to check that the sampled point can be reached from this
    /// object.
    /// </summary>
    NavMeshPath path;
    public GameObject pauseMenu, BearObj, DeerObj, RabitObj, BoarObj;
    public NavMeshAgent agent;
    /// <summary>
    /// Used both as the radius of the random offset and as the maximum distance
    /// NavMesh.SamplePosition may search.
    /// </summary>
    public float walkRadius = 25;
    /// <summary>
    /// deer, bear, boar and rabit are spawn counters that spawningIt decrements. total_Animal is
    /// recomputed from them after each spawn.
    /// </summary>
    public int total_Animal, deer, bear, stag, boar, rabit;
    public float time;
    public GoogleAnalyticsV4 googleAnalytics;
    public AudioSource Musics;
    public GameObject PopObj;

    void Awake()
    {
        // The preference is compared to the literal "True", so a missing key reads as "" and music
        // stays off.
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            Musics.Play();
        }
        else {
            Musics.Stop();
        }
        blacky.CrossFadeAlpha(0, .01f, true);
        // The key is written at once, so the sensitivity hint appears only on the very first
        // round. isPause is set so the countdown does not run while the popup is open.
        if (!PlayerPrefs.HasKey("Hint"))
        {
            PlayerPrefs.SetString("Hint", "NotDone");
            GameObject a = Instantiate(PopObj) as GameObject;
            a.name = "Hint";
            a.GetComponent<PopUp>().setPopUp("Sensitivity Option", "*You can change the Aiming Sensitivity in Pause Menu", "OK", "sens");
            a.gameObject.transform.SetParent(CanvasObj.gameObject.transform, false);
            isPause = true;
        }
        else {
            isPause = false;
        }
        // Fetched here because Start → getCountForAnimal calls agent.SetDestination, and Awake
        // always runs before Start.
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
	}

    bool isGameStarted;
	public void Start () {
        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
        if (googleAnalytics != null)
        {
            googleAnalytics.LogScreen("Game Play Screen");
            // The level number is read from a key built as GPSeason + GPSeries + "_Level", the
            // same key layout OnGameUp uses.
            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game Play  " + PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString()).SetEventAction("Playing"));
        }
        getCountForAnimal();
        print("==========================================");
        print("Season "+ PlayerPrefs.GetString("GPSeason"));
        print("Series " + PlayerPrefs.GetString("GPSeries"));
        print("Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString());
        print("Level Completed " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp").ToString());
        print("Deer " + PlayerPrefs.GetInt("GPDeers"));
        print("Bear " + PlayerPrefs.GetInt("GPBears"));
        print("Rhino " + PlayerPrefs.GetInt("GPRhinos"));
        print("Rabits " + PlayerPrefs.GetInt("GPRabits"));
        print("==========================================");
        // Resets the accumulated bonus for this round. addBonus adds to it and GameUp reads it
        // afterwards.
        PlayerPrefs.SetInt("LevelBonus", 0);
        if (AllAds.Instance)
        {
            AllAds.Instance.hideBanner();
        }
        // Restores normal time in case a previous scene left it changed.
        Time.timeScale = 1;
    }
	void Update () {
        // Pausing freezes the countdown. Spawning coroutines keep running, because they do not
        // check this flag.
        if (isPause) return;
        if (isGameStarted)
        {
            if (!isOver)
            {
                time -= Time.deltaTime;
                int min = Mathf.FloorToInt(time / 60);
                // For example, time 125.7 gives min 2 and sec FloorToInt(5.7) = 5, shown as
                // "2:05".
                int sec = Mathf.FloorToInt(time - min * 60);
                GameTimerTxt.text = string.Format("{0:0}:{1:00}", min, sec);
                // The round ends when less than one second remains, so the display never ticks to
                // a negative value. isGameStarted is cleared so OnGameOver starts only once.
                if (time < 1)
                {
                    time = 0;
                    isGameStarted = false;

                    StartCoroutine(OnGameOver());
                }
            }
        }
    }

    public void getCountForAnimal() {
        time = PlayerPrefs.GetFloat("GPTime");
        isGameStarted = true;
        // For example, 3 deer, 2 bears, 4 rabbits and 1 rhino give a total of 10. In the Rifle
        // series the target excludes rabbits, giving 6.
        total_Animal = PlayerPrefs.GetInt("GPDeers") + PlayerPrefs.GetInt("GPBears") + PlayerPrefs.GetInt("GPRabits") + PlayerPrefs.GetInt("GPRhinos");
        deer = PlayerPrefs.GetInt("GPDeers");
        bear = PlayerPrefs.GetInt("GPBears");
        boar = PlayerPrefs.GetInt("GPRhinos");
        rabit = PlayerPrefs.GetInt("GPRabits");
        if (PlayerPrefs.GetString("GPSeries").Equals("Rifle"))
        {
            targetText.text = (total_Animal - PlayerPrefs.GetInt("GPRabits")).ToString();
            progressTxt.text = "Animal(s) Remaining";
            total_target = total_Animal - PlayerPrefs.GetInt("GPRabits");
        }
        else if (PlayerPrefs.GetString("GPSeries").Equals("Sniper")) {
            targetText.text = (PlayerPrefs.GetInt("GPDeers") - targetKilled).ToString();
            progressTxt.text = "Deer(s) Remaining";
            total_target = PlayerPrefs.GetInt("GPDeers");
        }
        agent.SetDestination(gameObject.transform.position);
        StartCoroutine(spawn());
    }
    /// <summary>
    /// Each call tries one random point within walkRadius of this object. If no NavMesh point is
    /// found nearby, or the path to it is only partial, it starts a new attempt. On success,
    /// spawningIt places one animal and chains the next attempt, so animals appear one per
    /// successful attempt until every counter is zero.
    /// </summary>
    IEnumerator spawn()
    {
        yield return new WaitForSeconds(0f);
        Vector3 randomDirection = UnityEngine.Random.insideUnitSphere * walkRadius;
        randomDirection += transform.position;
        NavMeshHit hit;

        path = new NavMeshPath();
        if (NavMesh.SamplePosition(randomDirection, out hit, walkRadius, NavMesh.AllAreas))
        {

            NavMesh.CalculatePath(transform.position, hit.position, NavMesh.AllAreas, path);

            if (path != null)
            {
                if (path.status != NavMeshPathStatus.PathPartial)
                {
                    spawningIt(hit.position);
                }
                else
                {
                    StartCoroutine(spawn());
                }
            }
        }
        else
        {
            StartCoroutine(spawn());
        }
    }
    private void spawningIt(Vector3 point) {

    	// Species are drained in a fixed order: all rabbits first, then deer, bears, stags (using
    	// the deer prefab) and boars. Each spawned animal gets a random Y rotation.
    	if (rabit>0)
    	{
    		rabit--;
    		 Instantiate(RabitObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));
    	}
    	else if (deer>0)
    	{
    		deer--;
    		 Instantiate(DeerObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));
    	}else if (bear>0)
    	{
    		bear--;
    		 Instantiate(BearObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));
    	}
    	else if (stag>0)
    	{
    		stag--;
    		 Instantiate(DeerObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));
    	}else if (boar>0)
    	{
    		boar--;
    		 Instantiate(BoarObj, point, Quaternion.Euler(0, UnityEngine.Random.Range(-360, 360), 0));
    	}
        total_Animal = rabit+bear+deer+boar+stag; 
    	// Stops the spawn chain once every counter has reached zero.
    	if (total_Animal<=0) return;
        StartCoroutine(spawn());
    }
    public GameObject CanvasObj;

    public bool isPause;
    /// <summary>
    /// Writes the GameOver status that GameUp.Start reads. It disables the player controls, fades
    /// the blacky overlay to opaque over two seconds and, after one more second, loads the main
    /// scene.
    /// </summary>
    public IEnumerator OnGameOver()
    {
        PlayerPrefs.SetString("GameStatus", "GameOver");
        isOver = true;
        ControllerObj.SetActive(false);
        yield return new WaitForSeconds(1f);
        blacky.CrossFadeAlpha(1, 2, true);
        yield return new WaitForSeconds(1f);
        showLoadingBar("gameover");
    }
    public void addBonus(int value)
    {
        // Accumulated in PlayerPrefs rather than a field, so the total outlives the scene change
        // to the results screen.
        PlayerPrefs.SetInt("LevelBonus", PlayerPrefs.GetInt("LevelBonus") + value);
    }

    public Text GameTimerTxt;

    //SERIES CONTROLLER
    public int total_target;
    bool isLoading;
    public GameObject LoadingObj;
    public GameObject ControllerObj;
    public Text hitText;
    public void getHitPoint(string name)
    {
        hitText.text = name + " Shot";
        hitText.CrossFadeAlpha(1, .2f, true);

        StartCoroutine(hideHitText());
    }
    IEnumerator hideHitText()
    {
        yield return new WaitForSeconds(2);
        hitText.CrossFadeAlpha(0, .2f, true);
    }


    /// <summary>
    /// The game is won as soon as the cumulative kills reach total_target, unless isTimeUp is set.
    /// </summary>
    public void getTarget(int count)
    {
        targetKilled += count;
        targetText.text = (total_target - targetKilled).ToString();
        progressTxt.text = "Deer(s) Remaining";
        if (targetKilled >= total_target)
        {
            if (!isTimeUp)
            {
                StartCoroutine(OnGameUp());

            }
        }
    }

    public Text targetText;
    public Text scoreTxt;
    public Image blacky;

    string action;

    public Text attackTXT;
    int targetKilled;
    bool isTimeUp;
    public Text progressTxt;

    /// <summary>
    /// A separate counter from targetKilled, so kills reported through each method are compared to
    /// total_target independently.
    /// </summary>
    int targetKilledShotgun;

    public void getTargetKilledShotgun(int kills)
    {
        targetKilledShotgun += kills;
        targetText.text = (total_target - targetKilledShotgun).ToString();
        progressTxt.text = "Animal(s) Remaining";
        if (targetKilledShotgun >= total_target)
        {
            if (!isTimeUp)
            {
                StartCoroutine(OnGameUp());

            }
        }
    }

    int myScore;
    public void getScore(int score)
    {
        myScore += score;
        scoreTxt.text = myScore.ToString();
        // Persisted on every change, so the results screen sees the latest score.
        PlayerPrefs.SetInt("PlayerGameScore", myScore);
    }

    IEnumerator OnGameUp()
    {
        isOver = true;
        ControllerObj.SetActive(false);
        PlayerPrefs.SetString("GameStatus", "GameUp");
        isGameStarted = false;
        // The completed-level counter advances only when it is exactly one ahead of the level just
        // played. For example, Level 3 with LevelComp 4 becomes LevelComp 5, while replaying Level
        // 3 with LevelComp 6 leaves it unchanged.
        if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") == 1)
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
        }
        yield return new WaitForSeconds(1f);
        blacky.CrossFadeAlpha(1, 2f, true);
        yield return new WaitForSeconds(2);
        showLoadingBar("gameup");

    }




    /// <summary>
    /// "paused" uses the action stored by pauseButtonsAction: "replay" reloads the current scene,
    /// and "main" loads "Main" and sets GameStatus to "NONE". "gameover" and "gameup" always load
    /// "Main". Every branch that picks a scene first adds this level's play time to the cumulative
    /// "Timer" preference.
    /// </summary>
    public void showLoadingBar(string gameStatus) {
        if (gameStatus.Equals("paused"))
        {
            GameObject a = Instantiate(LoadingObj) as GameObject;
            a.name = "Loading...";
            if (action.Equals("replay"))
            {
                PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                a.GetComponent<Loading>().levelName(Application.loadedLevelName);

            }
            else if (action.Equals("main"))
            {
                PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                a.GetComponent<Loading>().levelName("Main");
                PlayerPrefs.SetString("GameStatus", "NONE");
            }
            a.gameObject.transform.SetParent(CanvasObj.transform, false);
        }
        else if (gameStatus.Equals("gameover") || gameStatus.Equals("gameup")) {
            action = gameStatus;
            GameObject a = Instantiate(LoadingObj) as GameObject;
            a.name = "Loading...";
            PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
            a.GetComponent<Loading>().levelName("Main");
            a.gameObject.transform.SetParent(CanvasObj.transform, false);

        }

    }
    public void pauseButtonsAction(string type)
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            // Requires an AudioSource on this same GameObject.
            GetComponent<AudioSource>().PlayOneShot(click);
        }
        if (type.Equals("replay"))
        {
            action = type;
            showLoadingBar("paused");
        }
        else if (type.Equals("main"))
        {
            action = type;
            showLoadingBar("paused");

        }
        }
    public void setPauseStatus(bool status) {
        isPause = status;
    }

    public bool getPauseStatus() {
        return isPause;
    }

    /// <summary>
    /// Only "pause" is handled: the game is marked paused and a pause menu is created under the
    /// canvas.
    /// </summary>
    public void Hud(string name) {
        if (name.Equals("pause")) {
            if (PlayerPrefs.GetString("Sounds").Equals("True")) {
                GetComponent<AudioSource>().PlayOneShot(click);
            }
            isPause = true;
            GameObject a = Instantiate(pauseMenu) as GameObject;
            a.transform.SetParent(CanvasObj.transform, false);
            a.name = "PauseMenu";
        }

    }
}
