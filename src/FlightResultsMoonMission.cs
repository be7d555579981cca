/*
 * Shows the moon mission results once GameOver starts them. Update steps through the distance,
 * coins and combo popups, each waiting until the info popup is free, and then shows the full
 * summary. The awarded-coins label grows at each step toward CoinsAwarded. SetDistance and
 * SetComboHit keep the highest values reported during the flight, and SaveToUserData adds the
 * award and the record to the user data.
 */
using UnityEngine;

public class FlightResultsMoonMission : FlightResults
{
    private static string PopUpSound = "Ufo000Shield004";

    private enum Result
    {
        Distance,
        Collected,
        ComboHit,
        Summary
    };

    private int distance = 0;
    private int comboHit = 0;
    private PopUp infoPopUp;
    private GameObject summary;
    private Result resultState;
    private bool newRecord = false;
    private int enemiesShootCount = 0;
    /// <summary>
    /// -1 means the results sequence has not started; GameOver sets it to 0.
    /// </summary>
    private float resultsTime = -1;

    void Start ()
    {
        // This Start hides the base one, so this call is needed to assign global.
        base.Start();
        infoPopUp = transform.parent.FindChild("InfoPopUp").GetComponent<PopUp>();
        // Marking the first launch as a record already keeps SetDistance from showing the New
        // record! popup on that launch.
        newRecord = (global.UserData.LaunchNumber == 1);
        summary = transform.FindChild("Summary").gameObject;
        summary.SetActive(false);
    }

    void Update ()
    {
        if (resultsTime == -1)
            return;

        resultsTime += Time.deltaTime;

        switch (resultState)
        {
            case Result.Distance:
                if (infoPopUp.IsAvailable())
                {
                    global.AudioMgr.PlaySound(PopUpSound);
                    summary.SetActive(true);
                    RefreshCoinsAwarded(GetDistance() / 1000);
                    infoPopUp.SetOrigPosition(infoPopUp.transform.localPosition + Vector3.up);
                    infoPopUp.QueuedPopUp(string.Format ("Distance\n{0:n0} miles", distance));
                    // States with nothing to show are skipped: with no coins it goes straight to
                    // ComboHit, and a combo of 0 or 1 goes to Summary.
                    resultState = (GetCoins() != 0 ? Result.Collected : (comboHit > 1 ? Result.ComboHit : Result.Summary));
                }
                break;
            case Result.Collected:
                if (infoPopUp.IsAvailable())
                {
                    global.AudioMgr.PlaySound(PopUpSound);
                    // Example: 12,345 miles and 5 coins show +12 in the Distance step and +17
                    // here, and a combo of 3 makes ComboHit show +51.
                    RefreshCoinsAwarded(GetDistance() / 1000 + GetCoins());
                    infoPopUp.QueuedPopUp(string.Format("Collected\n{0:n0} coins", GetCoins()));
                    resultState = (comboHit > 1 ? Result.ComboHit : Result.Summary);
                }
                break;
            case Result.ComboHit:
                if (infoPopUp.IsAvailable())
                {
                    global.AudioMgr.PlaySound(PopUpSound);
                    RefreshCoinsAwarded(CoinsAwarded());
                    infoPopUp.QueuedPopUp("Combo Hit\nx " + comboHit);
                    resultState = Result.Summary;
                }
                break;
            case Result.Summary:
                // Full becomes active inside ShowFullResults, so this branch runs once.
                if (infoPopUp.IsAvailable() && summary.transform.FindChild("Full").gameObject.activeSelf == false)
                {
                    ShowFullResults();
                    if (global.UserData.LaunchNumber >= 1)
                        global.Social.ReportAchievement(Soc.AchievementRocketLaunch);
                }
                break;
        }
    }

    private void RefreshCoinsAwarded (int coins)
    {
        tk2dTextMesh coinsAwarded = summary.transform.FindChild("Awarded/Value").GetComponent<tk2dTextMesh>();
        Renderer coinsSprite = summary.transform.FindChild("Awarded/CoinSprite").GetComponent<Renderer>();
        coinsAwarded.text = "+" + coins;
        // The coin sprite sits to the right of the number, offset by half the text width plus 65%
        // of the sprite's width, so it follows the label as its digits grow.
        coinsSprite.transform.localPosition = coinsAwarded.transform.localPosition + (Vector3.right * (coinsAwarded.GetEstimatedMeshBoundsForString(coinsAwarded.text).size.x * 0.5f + coinsSprite.bounds.size.x * 0.65f));
    }

    public void SetDistance (int distance)
    {
        this.distance = Mathf.Max(this.distance, distance);
        // The check uses the incoming value, and newRecord limits the popup to at most once per
        // flight.
        if (newRecord == false && distance > global.UserData.RecordDistance)
        {
            infoPopUp.Pop("New record!");
            newRecord = true;
        }
    }

    public int GetDistance ()
    {
        return distance;
    }

    public void SetComboHit (int comboHit)
    {
        this.comboHit = Mathf.Max(this.comboHit, comboHit);
    }

    public int GetComboHit ()
    {
        return comboHit;
    }

    public int IncreaseEnemiesShootCount ()
    {
        return ++enemiesShootCount;
    }

    public override void GameOver ()
    {
        GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().ClearQueue();
        GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().QueuedPopUp("Mission\nFailed", 1.5f);
        resultsTime = 0;
        infoPopUp.duration = 1.2f;
    }

    public int CoinsAwarded ()
    {
        // Distance gives one coin per full 1000. The combo multiplies the sum and is floored at 1,
        // so a flight without combos keeps its coins.
        return ((GetDistance() / 1000) + GetCoins()) * Mathf.Max(1, GetComboHit());
    }

    public void SaveToUserData (bool moonReached)
    {
        UserData ud = global.UserData;

        if (moonReached && ud.MoonReachedAt == 0)
            ud.MoonReachedAt = ud.LaunchNumber;
        ud.Coins += CoinsAwarded();
        ud.RecordDistance = Mathf.Max(ud.RecordDistance, GetDistance());
        ++ud.LaunchNumber;
        ud.SaveMissionGameplay();
    }

    private void ShowFullResults ()
    {
        Transform summaryFull = summary.transform.FindChild("Full");
        summaryFull.gameObject.SetActive(true);
        summaryFull.FindChild("Launch").GetComponent<tk2dTextMesh>().text = "Launch " + global.UserData.LaunchNumber;
        summaryFull.FindChild("Distance/Value").GetComponent<tk2dTextMesh>().text = string.Format("{0:n0}", distance);
        summaryFull.FindChild("Coins/Value").GetComponent<tk2dTextMesh>().text = string.Format("{0:n0}", GetCoins());
        summaryFull.FindChild("ComboHit/Value").GetComponent<tk2dTextMesh>().text = "x " + comboHit;
        GameObject.Find("/HudCanvas").GetComponent<HudCanvas>().BackButtonVisible = true;
        GameObject.Find("/HudCanvas").GetComponent<HudCanvas>().TweetButtonVisible = true;
    }
}
