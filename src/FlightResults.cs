/*
 * Counts the coins collected during a flight and reports the coin achievements. Each threshold is
 * tested with equality and coins only grow, so each achievement is reported once per flight.
 * AddCoin needs global, which Start assigns.
 */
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
            global.Social.ReportAchievement(Soc.AchievementCollect10Coins);
        if (coins == 25)
            global.Social.ReportAchievement(Soc.AchievementCollect25Coins);
        if (coins == 50)
            global.Social.ReportAchievement(Soc.AchievementCollect50Coins);
        if (coins == 100)
            global.Social.ReportAchievement(Soc.AchievementCollect100Coins);
    }

    public int GetCoins ()
    {
        return coins;
    }

    public abstract void GameOver ();
}
