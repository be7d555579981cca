/*
 * Holds the player's progress and settings in memory and moves them to and from SecurePlayerPrefs,
 * with a password string per key or group of keys. Init loads the stored values, using defaults
 * for missing keys. It must run before any save, because SaveSettings goes through the Global
 * reference it keeps. Most setters only change memory; values are written by the Save methods, by
 * a few write-through setters, and by SaveAll on pause or quit. SecurePlayerPrefs.Save commits
 * pending writes. The nested RocketUpgrades keeps per-part levels and progress with the same
 * load-and-save pattern.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.ootii.Security;

public class UserData : MonoBehaviour
{
    /// <summary>
    /// Written by SaveAll under the FileVersion key; nothing in this class reads it back.
    /// </summary>
    private static int FileVersion = 1;

    private const string PwdRnrShown = "i39rnRi29#";
    private const string PwdCheckRnrAward = "b63rfWr21!";
    private const string PwdFullVersion = "f16yjFw47!";
    private const string PwdNickName = "b37tWf22%";
    private const string PwdInputType = "t94mFr30!";
    private const string Pwd = "b51oRh21!";

    private Global global;
    /// <summary>
    /// Added to every value set through RecordDistance, Coins and LaunchNumber. The int getters
    /// truncate with (int), so setting 5 reads back 5.
    /// </summary>
    private static float CloseToZero = 0.0000001f;

    private float recordDistance;
    private float coins;
    private float launchNumber;
    private float survivalRecord;
    private int moonReached;
    private bool hintBoostersShowed;
    private bool hintGunsShowed;
    private bool hintLaboratoryIntroShowed;
    private bool hintHowToUpgrade;
    private bool alreadyRated;
    private bool rnrShown;
    private bool checkRnrAward;
    private bool fullVersion;
    private string nickName;
    private int inputType;
    private int rocketUpgradeInfo;

    private bool socialAuthenticated;
    private int socialInquiry;

    /// <summary>
    /// Upgrade state keyed by part name: a level and a progress percent for the part and for its
    /// binding. There is also a separate pair for extra items, of which only Lightning is loaded
    /// and saved. The pwd dictionary doubles as the list of part names, so a part without a pwd
    /// entry is never loaded or saved.
    /// </summary>
    public class RocketUpgrades
    {
        private const string UniversalPwd = "i82enEi29@";

        private Dictionary<string, string> pwd;

        private Dictionary<string, int> partLevel;
        private Dictionary<string, float> partPercent;
        private Dictionary<string, int> bindingLevel;
        private Dictionary<string, float> bindingPercent;
        private Dictionary<string, int> otherLevel;
        private Dictionary<string, float> otherPercent;

        public RocketUpgrades()
        {
            pwd = new Dictionary<string, string>();
            pwd["Hull"] = "g83igSn93#";
            pwd["Window"] = "t75jfBo35@";
            pwd["Engine"] = "n92psTl35$";
            pwd["FuelTank"] = "h10toVo30$";
            pwd["Generator"] = "i20hoRm29!";
            pwd["Wing"] = "m60fpWk52@";
            pwd["Ammo"] = "o79wpBs55(";
            pwd["Booster"] = "o30gbIw40@";
            pwd["Gun"] = "a99hoWk12#";

            partLevel = new Dictionary<string, int>();
            partPercent = new Dictionary<string, float>();
            bindingLevel = new Dictionary<string, int>();
            bindingPercent = new Dictionary<string, float>();

            // This loop fills the four part dictionaries. A missing key starts at level 1 and 0
            // percent.
            foreach (string n in pwd.Keys)
                FetchData(n);

            otherLevel = new Dictionary<string, int>();
            otherPercent = new Dictionary<string, float>();

            otherLevel["Lightning"] = SecurePlayerPrefs.GetInt("OtherLevel/Lightning", 1, UniversalPwd);
            otherPercent["Lightning"] = SecurePlayerPrefs.GetFloat("OtherPercent/Lightning", 0, UniversalPwd);
        }

        private void FetchData(string partName)
        {
            partLevel[partName] = SecurePlayerPrefs.GetInt("PartLevel/" + partName, 1, pwd[partName]);
            partPercent[partName] = SecurePlayerPrefs.GetFloat("PartPercent/" + partName, 0, pwd[partName]);
            bindingLevel[partName] = SecurePlayerPrefs.GetInt("BindingLevel/" + partName, 1, pwd[partName]);
            bindingPercent[partName] = SecurePlayerPrefs.GetFloat("BindingPercent/" + partName, 0, pwd[partName]);
        }

        private void InsertData(string partName)
        {
            SecurePlayerPrefs.SetInt("PartLevel/" + partName, partLevel[partName], pwd[partName]);
            SecurePlayerPrefs.SetFloat("PartPercent/" + partName, partPercent[partName], pwd[partName]);
            SecurePlayerPrefs.SetInt("BindingLevel/" + partName, bindingLevel[partName], pwd[partName]);
            SecurePlayerPrefs.SetFloat("BindingPercent/" + partName, bindingPercent[partName], pwd[partName]);
        }

        public bool UpgradePart(string part)
        {
            // Levels run from 1 to Rocket.UpgradesCount; at the cap nothing changes and false is
            // returned. A name not in the dictionary throws KeyNotFoundException from the indexer.
            if (partLevel[part] < Rocket.UpgradesCount)
            {
                partLevel[part]++;

                // Hull raises other parts to its own level, overwriting theirs: reaching 3 sets
                // Generator and Booster to 3, and reaching 4 sets Gun and Ammo to 4.
                if (string.Equals(part, "Hull") && partLevel[part] == 3)
                {
                    partLevel["Generator"] = partLevel[part];
                    partLevel["Booster"] = partLevel[part];
                }

                if (string.Equals(part, "Hull") && partLevel[part] == 4)
                {
                    partLevel["Gun"] = partLevel[part];
                    partLevel["Ammo"] = partLevel[part];
                }

                return true;
            }

            return false;
        }

        public bool UpgradeBinding(string part)
        {
            if (bindingLevel[part] < Rocket.UpgradesCount)
            {
                bindingLevel[part]++;
                return true;
            }

            return false;
        }

        public bool UpgradeOther(string part)
        {
            if (otherLevel[part] < Rocket.UpgradesCount)
            {
                otherLevel[part]++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// With commit false the writes wait for a later SecurePlayerPrefs.Save, which is how
        /// SaveAll uses it.
        /// </summary>
        public void Save(bool commit)
        {
            foreach (string n in pwd.Keys)
                InsertData(n);

            SecurePlayerPrefs.SetInt("OtherLevel/Lightning", otherLevel["Lightning"], UniversalPwd);
            SecurePlayerPrefs.SetFloat("OtherPercent/Lightning", otherPercent["Lightning"], UniversalPwd);

            if (commit)
                SecurePlayerPrefs.Save();
        }

        public Dictionary<string, int> PartLevel
        { get { return partLevel; } }

        public Dictionary<string, float> PartPercent
        { get { return partPercent; } }

        public Dictionary<string, int> BindingLevel
        { get { return bindingLevel; } }

        public Dictionary<string, float> BindingPercent
        { get { return bindingPercent; } }

        public Dictionary<string, int> OtherLevel
        { get { return otherLevel; } }

        public Dictionary<string, float> OtherPercent
        { get { return otherPercent; } }

        public bool UpgradesMaxedOut
        {
            get
            {
                // Only part levels are checked; binding and Lightning levels do not count.
                foreach (int level in partLevel.Values)
                    if (level != Rocket.UpgradesCount)
                        return false;

                return true;
            }
        }
    }
    private RocketUpgrades rocketUpgrades;

    public void Init(Global global)
    {
        this.global = global;

        // Coins, record distance and launch number are read as ints and pass through their
        // setters, which add CloseToZero.
        RecordDistance = SecurePlayerPrefs.GetInt("RecordDistance", 0, "r53ynGi32!");
        Coins = SecurePlayerPrefs.GetInt("Coins", 0, "n32eaWf67#");
        LaunchNumber = SecurePlayerPrefs.GetInt("LaunchNumber", 1, "b78utSc51@");
        SurvivalRecord = SecurePlayerPrefs.GetFloat("SurvivalRecord", 0, "b11rgBw41$");
        moonReached = SecurePlayerPrefs.GetInt("MoonReached", 0, "t47rvAs21%");
        rocketUpgrades = new RocketUpgrades();
        hintBoostersShowed = SecurePlayerPrefs.GetInt("HintBoosters", 0, "h36ynFr34@") == 1;
        hintGunsShowed = SecurePlayerPrefs.GetInt("HintGuns", 0, "h36ynFr34@") == 1;
        hintLaboratoryIntroShowed = SecurePlayerPrefs.GetInt("HintLaboratoryIntro", 0, "h36ynFr34@") == 1;
        hintHowToUpgrade = SecurePlayerPrefs.GetInt("HintHowToUpgrade", 0, "h36ynFr34@") == 1;
        // On Android TV the defaults change: rating counts as already done, and input type
        // defaults to 0 (Joystick) instead of 1 (Accelerometer).
        alreadyRated = SecurePlayerPrefs.GetInt("AlreadyRated", UnityHelper.IsAndroidTV ? 1 : 0, "b21htAs26%") == 1;
        rnrShown = SecurePlayerPrefs.GetInt("RnRShown", 0, PwdRnrShown) == 1;
        checkRnrAward = SecurePlayerPrefs.GetInt("CheckRnrAward", 0, PwdCheckRnrAward) == 1;
        fullVersion = SecurePlayerPrefs.GetInt("FullVersion", 0, PwdFullVersion) == 1;
        nickName = SecurePlayerPrefs.GetString("NickName", string.Empty, PwdNickName);
        inputType = SecurePlayerPrefs.GetInt("InputType", UnityHelper.IsAndroidTV ? 0 : 1, PwdInputType);
        rocketUpgradeInfo = SecurePlayerPrefs.GetInt("RocketUpgradeInfo", 2, Pwd);
        socialAuthenticated = SecurePlayerPrefs.GetInt("GoogleGamesAuthenticated", 0, Pwd) == 1;
        socialInquiry = SecurePlayerPrefs.GetInt("GoogleGamesInquiry", 0, Pwd);

        // Sound and music flags live in the audio manager rather than in fields here, so
        // SaveSettings reads them back from global.
        global.AudioMgr.EnableSound = SecurePlayerPrefs.GetInt("Settings/Sound", 1, "h73teRw53!") == 1;
        global.AudioMgr.EnableMusic = SecurePlayerPrefs.GetInt("Settings/Music", 1, "y43bfDs31@") == 1;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
            SaveAll();
    }

    void OnApplicationQuit()
    {
        SaveAll();
    }

    /// <summary>
    /// Deletes every stored key and reloads, so all values return to their defaults. global must
    /// already be set by an earlier Init.
    /// </summary>
    public void Clear()
    {
        SecurePlayerPrefs.DeleteAll();
        Init(global);
    }

    public void SaveCoins(bool commit)
    {
        // Fractional coins are truncated on save; for example, 12.9 is stored as 12.
        SecurePlayerPrefs.SetInt("Coins", (int)Coins, "n32eaWf67#");

        if (commit)
            SecurePlayerPrefs.Save();
    }

    public void SaveMissionGameplay()
    {
        SaveCoins(false);
        SecurePlayerPrefs.SetInt("LaunchNumber", LaunchNumber, "b78utSc51@");
        SecurePlayerPrefs.SetInt("RecordDistance", RecordDistance, "r53ynGi32!");
        SecurePlayerPrefs.Save();
    }

    public void SaveSurvivalGameplay()
    {
        SecurePlayerPrefs.SetInt("Coins", (int)Coins, "n32eaWf67#");
        SecurePlayerPrefs.SetFloat("SurvivalRecord", survivalRecord, "b11rgBw41$");
        SecurePlayerPrefs.Save();
    }

    /// <summary>
    /// Every group is staged with commit false, and the Save at the end of SaveMissionGameplay
    /// commits them all at once. SurvivalRecord is written only by SaveSurvivalGameplay.
    /// </summary>
    public void SaveAll()
    {
        SecurePlayerPrefs.SetInt("FileVersion", FileVersion, "i92jrNo20%");
        SecurePlayerPrefs.SetInt("RocketUpgradeInfo", rocketUpgradeInfo, Pwd);
        SecurePlayerPrefs.SetInt("GoogleGamesAuthenticated", socialAuthenticated ? 1 : 0, Pwd);
        SecurePlayerPrefs.SetInt("GoogleGamesInquiry", socialInquiry, Pwd);

        SaveSettings(false);
        RocketUpgrade.Save(false);
        SaveMissionGameplay();
    }

    public void SaveSettings(bool commit)
    {
        SecurePlayerPrefs.SetInt("Settings/Sound", global.AudioMgr.EnableSound ? 1 : 0, "h73teRw53!");
        SecurePlayerPrefs.SetInt("Settings/Music", global.AudioMgr.EnableMusic ? 1 : 0, "y43bfDs31@");
        SecurePlayerPrefs.SetInt("InputType", inputType, PwdInputType);

        if (commit)
            SecurePlayerPrefs.Save();
    }

    public int RecordDistance
    {
        get { return (int)recordDistance; }
        set { recordDistance = value + CloseToZero; }
    }

    public float Coins
    {
        get { return coins; }
        set { coins = value + CloseToZero; }
    }

    public int LaunchNumber
    {
        get { return (int)launchNumber; }
        set { launchNumber = value + CloseToZero; }
    }

    public RocketUpgrades RocketUpgrade
    { get { return rocketUpgrades; } }

    /// <summary>
    /// Each hint method returns true once. The first call that meets its condition sets the flag in
    /// memory and in storage, and every later call returns false. The flag is written without a
    /// commit, so the next SecurePlayerPrefs.Save commits it.
    /// </summary>
    public bool ShowHintBoosters()
    {
        if (hintBoostersShowed)
            return false;

        // Hull level 3 is where UpgradePart raises Booster; ShowHintGuns uses level 4, where it
        // raises Gun.
        if (RocketUpgrade.PartLevel["Hull"] >= 3)
        {
            SecurePlayerPrefs.SetInt("HintBoosters", 1, "h36ynFr34@");
            hintBoostersShowed = true;
            return true;
        }

        return false;
    }

    public bool ShowHintGuns()
    {
        if (hintGunsShowed)
            return false;

        if (RocketUpgrade.PartLevel["Hull"] >= 4)
        {
            SecurePlayerPrefs.SetInt("HintGuns", 1, "h36ynFr34@");
            hintGunsShowed = true;
            return true;
        }

        return false;
    }

    public bool ShowHintLaboratoryIntro()
    {
        if (hintLaboratoryIntroShowed)
            return false;

        // This matches only on exactly the first launch, and ShowHintHowToUpgrade only on the
        // second. If the call does not happen on that launch, the hint never returns true.
        if (LaunchNumber == 1)
        {
            SecurePlayerPrefs.SetInt("HintLaboratoryIntro", 1, "h36ynFr34@");
            hintLaboratoryIntroShowed = true;
            return true;
        }

        return false;
    }

    public bool ShowHintHowToUpgrade()
    {
        if (hintHowToUpgrade)
            return false;

        if (LaunchNumber == 2)
        {
            SecurePlayerPrefs.SetInt("HintHowToUpgrade", 1, "h36ynFr34@");
            hintHowToUpgrade = true;
            return true;
        }

        return false;
    }

    public float SurvivalRecord
    {
        get { return survivalRecord; }
        set { survivalRecord = value; }
    }

    public int MoonReachedAt
    {
        get { return moonReached; }
        // Writes through at once but does not commit.
        set { SecurePlayerPrefs.SetInt("MoonReached", value, "t47rvAs21%"); moonReached = value; }
    }

    public bool AlreadyRated
    {
        set
        {
            alreadyRated = value;
            SecurePlayerPrefs.SetInt("AlreadyRated", value ? 1 : 0, "b21htAs26%");
        }
        get { return alreadyRated; }
    }

    public bool RnrShown
    {
        set
        {
            rnrShown = value;
            SecurePlayerPrefs.SetInt("RnRShown", value ? 1 : 0, PwdRnrShown);
        }
        get
        {
            return rnrShown;
        }
    }

    public bool CheckRnrAward
    {
        set
        {
            checkRnrAward = value;
            SecurePlayerPrefs.SetInt("CheckRnrAward", value ? 1 : 0, PwdCheckRnrAward);
        }
        get
        {
            return checkRnrAward;
        }
    }

    public bool ShowRnrAdvert()
    {
        // True from the 20th launch on, until RnrShown is set.
        return LaunchNumber >= 20 && !RnrShown;
    }

    public bool FullVersion
    {
        set
        {
            fullVersion = value;
            SecurePlayerPrefs.SetInt("FullVersion", value ? 1 : 0, PwdFullVersion);
            // Unlike the other write-through setters, this one commits at once.
            SecurePlayerPrefs.Save();
        }
        get { return fullVersion; }
    }

    public string NickName
    {
        set
        {
            nickName = value;
        }
        get
        {
            // A null or empty name reads as the Anonymous placeholder; IsNickNameGiven tells the
            // two cases apart.
            return IsNickNameGiven ? nickName : "Anonymous";
        }
    }

    public bool IsNickNameGiven
    {
        get { return !string.IsNullOrEmpty(nickName); }
    }

    public void SaveNickName(bool postToServer)
    {
        SecurePlayerPrefs.SetString("NickName", nickName, PwdNickName);
        SecurePlayerPrefs.Save();
    }

    public enum EnumInputType
    {
        Accelerometer,
        Joystick
    }
    /// <summary>
    /// Joystick, Accelerometer
    /// </summary>
    public EnumInputType InputType
    {
        set
        {
            // The stored int does not follow the enum's order: 0 means Joystick and 1
            // Accelerometer, though the enum declares Accelerometer first. Any other stored value
            // reads as Joystick.
            switch (value)
            {
                case EnumInputType.Joystick: inputType = 0; break;
                case EnumInputType.Accelerometer: inputType = 1; break;
            }
        }
        get
        {
            switch (inputType)
            {
                case 0: return EnumInputType.Joystick;
                case 1: return EnumInputType.Accelerometer;
                default: return EnumInputType.Joystick;
            }
        }
    }

    public int RocketUpgradeInfo
    {
        set { rocketUpgradeInfo = value; }
        get { return rocketUpgradeInfo; }
    }

    public bool SocialAuthenticated
    {
        set { socialAuthenticated = value; }
        get { return socialAuthenticated; }
    }

    /// <summary>
    /// Each read increments the counter and returns whether it is still at most 3, so the first
    /// three reads give true and later ones false. SaveAll stores the counter, so the limit carries
    /// across sessions.
    /// </summary>
    public bool SocialInquiry
    {
        get
        {
            const int stopAt = 3;
            return (++socialInquiry) <= stopAt;
        }
    }
}
