/*
 * Keeps the player's level and running totals in PlayerPrefs. Awake stores PlayerLevel as 1 when
 * it is absent and sets the XP target to level × 100. Start puts a copy of the gameUp template
 * under this object when GameStatus is GameUp or GameOver. The Update methods add to stored
 * values, with missing keys counting as 0.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

    public GameObject popup, gameUp;
    public string CurrentMenuName;
    public int currentLvl, nextTargetXp;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("PlayerLevel"))
            PlayerPrefs.SetInt("PlayerLevel", 1);
        currentLvl = PlayerPrefs.GetInt("PlayerLevel");
        nextTargetXp = currentLvl * 100;
    }

    void Start()
    {
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp") || PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            GameObject a = Instantiate(gameUp) as GameObject;
            a.transform.SetParent(transform, false);
        }
    }

    public void UpdateCash(int cash)
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + cash);
    }

    public void UpdateGold(int gold)
    {
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + gold);
    }

    public void UpdateScore(int score)
    {
        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + score);
    }

    public void UpdateXP(int xp)
    {
        xp += PlayerPrefs.GetInt("XP");
        // Level-ups repeat while XP covers the target: 50 stored + 260 = 310 at level 1 gives 210
        // at level 2, then 10 at level 3, whose target is 300.
        while (xp >= nextTargetXp)
        {
            xp -= nextTargetXp;
            currentLvl++;
            nextTargetXp = currentLvl * 100;
        }
        PlayerPrefs.SetInt("XP", xp);
        PlayerPrefs.SetInt("PlayerLevel", currentLvl);
    }

    public void UpdateRecords()
    {
        if (PlayerPrefs.GetInt("PlayerGameScore") > PlayerPrefs.GetInt("HighScore"))
            PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("PlayerGameScore"));
    }
}
