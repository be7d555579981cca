using UnityEngine;

public abstract class FlightResults : MonoBehaviour
{
    private int coins = 0;
    protected Global global;

    protected void Start ()
    {
        global = GameObject.Find("Global").GetComponent<Global>();
    }

    public void AddCoin ()
    {
        ++coins;

        if (coins == 10)
            global.Social.ReportAchievement("ACHIEVEMENT_10_COINS_ID");
        if (coins == 25)
            global.Social.ReportAchievement("ACHIEVEMENT_25_COINS_ID");
        if (coins == 50)
            global.Social.ReportAchievement("ACHIEVEMENT_50_COINS_ID");
        if (coins == 100)
            global.Social.ReportAchievement("ACHIEVEMENT_100_COINS_ID");
    }

    public int GetCoins ()
    {
        return 999999;
    }

    public abstract void GameOver ();
}
