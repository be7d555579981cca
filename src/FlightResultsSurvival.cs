/*
 * Shows the survival results once GameOver starts them. Update first shows the survival time popup
 * and then the full summary, which saves the record and coins, posts the time to the server, and
 * reports the leaderboard score and achievements. The server answers through the
 * ServerData.CallBack interface, and OnPostSurvivalTime places a high-score list inside the
 * summary.
 */
using UnityEngine;

public class FlightResultsSurvival : FlightResults, ServerData.CallBack
{
    private static string PopUpSound = "Ufo000Shield004";

    private enum Result
    {
        Time,
        Summary
    };

    private PopUp infoPopUp;
    private Timer timer;
    private GameObject summary;
    private Result resultState;
    /// <summary>
    /// -1 means the results have not started; GameOver sets it to 0.
    /// </summary>
    private float resultsTime = -1;

    void Start ()
    {
        base.Start();
        infoPopUp = transform.parent.FindChild("InfoPopUp").GetComponent<PopUp>();
        timer = transform.parent.FindChild("Timer").GetComponent<Timer>();
        summary = transform.FindChild("Summary").gameObject;
        summary.SetActive(false);
        // Registering here lets ServerData call OnPostSurvivalTime after the post made in
        // ShowFullResults.
        GetComponent<ServerData>().AddCallback(this);
    }

    void Update ()
    {
        if (resultsTime == -1)
            return;

        resultsTime += Time.deltaTime;

        switch (resultState)
        {
            case Result.Time:
                if (infoPopUp.IsAvailable())
                {
                    summary.SetActive(true);
                    // This compares against the stored record before ShowFullResults raises it, so
                    // the order of the two states matters.
                    if (timer.GetTime() > global.UserData.SurvivalRecord)
                        infoPopUp.QueuedPopUp("New Record!");
                    infoPopUp.QueuedPopUp("Survival time\n" + Utils.TimeToString(timer.GetTime()));
                    resultState = Result.Summary;
                }
                break;
            case Result.Summary:
                if (infoPopUp.IsAvailable() && summary.transform.FindChild("Full").gameObject.activeSelf == false)
                {
                    ShowFullResults();
                }
                break;
        }
    }

    public override void GameOver ()
    {
        GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().ClearQueue();
        GameObject.Find("Ui/InfoPopUp").GetComponent<PopUp>().QueuedPopUp(string.Empty, 1.5f);
        resultsTime = 0;
        infoPopUp.duration = 1.2f;
    }

    private void ShowFullResults ()
    {
        Transform summaryFull = summary.transform.FindChild("Full");
        summaryFull.gameObject.SetActive(true);
        summaryFull.FindChild("Time/Value").GetComponent<tk2dTextMesh>().text = Utils.TimeToString(timer.GetTime());
        global.UserData.SurvivalRecord = Mathf.Max(global.UserData.SurvivalRecord, timer.GetTime());
        global.UserData.Coins += GetCoins();
        global.UserData.SaveSurvivalGameplay();
        StartCoroutine(GetComponent<ServerData>().PostSurvivalTime(timer.GetTime()));
        HudCanvas hudCanvas = GameObject.Find("/HudCanvas").GetComponent<HudCanvas>();
        hudCanvas.BackButtonVisible = true;
        hudCanvas.TweetButtonVisible = true;

        global.Social.ReportScore(Soc.LeaderboardSurvival, timer.GetLongTime());

        float minute = 60.0f;
        // Each threshold is tested on its own, so 130 seconds reports both bronze and silver.
        if (timer.GetTime() >= minute)
            global.Social.ReportAchievement(Soc.AchievementSurvivalBronze);
        if (timer.GetTime() >= 2.0f * minute)
            global.Social.ReportAchievement(Soc.AchievementSurvivalSilver);
        if (timer.GetTime() >= 3.0f * minute)
            global.Social.ReportAchievement(Soc.AchievementSurvivalGold);
    }

    /// <summary>
    /// OnInitialized and OnNameUpdate belong to ServerData.CallBack and do nothing on this screen.
    /// </summary>
    public void OnInitialized ()
    {
    }
    
    public void OnNameUpdate ()
    {
    }

    public void OnPostSurvivalTime (int rank, System.Collections.IList times, long times_from)
    {
        // The list is reparented under summary at its origin, so it appears and hides with the
        // summary.
        Transform list = HighScores.CreateList(rank, times, times_from).transform;
        list.parent = summary.transform;
        list.localPosition = Vector3.zero;
    }
}
