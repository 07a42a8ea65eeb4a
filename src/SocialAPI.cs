/*
 * Wraps Unity's Social API for signing in and unlocking achievements. The static constructor runs
 * once before the first member is used. It turns on Game Center's completion banner and activates
 * Google Play Games as the active social platform. Reporting achievements and showing the
 * achievement UI both check authentication first. Showing the UI signs the user in when needed,
 * while reporting does nothing for a signed-out user.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
public class SocialAPI
{

    static SocialAPI()
    {
        UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
        // Makes Play Games the platform behind Social; SignOut relies on this when it casts
        // Social.Active.
        GooglePlayGames.PlayGamesPlatform.Activate();
    }


    public static void Auth()
    {
        if (!Social.localUser.authenticated)
            Social.localUser.Authenticate(ProcessAuthentication);
    }


    static void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Utility.Log("Authenticated, checking achievements");
        }
        else
        {
            Utility.Log("Failed to authenticate");
        }
    }


    public static void ReportAchievement(string AchievementId)
    {
        // A progress of 100 unlocks the achievement outright. Calls made while signed out are
        // dropped without a log.
        if (Social.localUser.authenticated)
            Social.ReportProgress(AchievementId, 100.0f, ProcessReportAchievement);
    }


    static void ProcessReportAchievement(bool success)
    {
        if (success)
        {
            Utility.Log("Success ReportAchieve");
        }
        else
        {
            Utility.Log("Failed to ReportAchieve");
        }
    }


    public static void ShowAchievementsUI()
    {
        //認証成功していたら
        if (Social.localUser.authenticated)
            Social.ShowAchievementsUI();
        else //認証していなかったら
            Social.localUser.Authenticate(ProcessShowAchievementsUI);
    }


    static void ProcessShowAchievementsUI(bool success)
    {
        if (success)
            Social.ShowAchievementsUI();
        else
            Utility.Log("Failed to authenticate");
    }


    public static void ResetAchieve()
    {

    }


    public static void SignOut()
    {
        if (Social.localUser.authenticated)
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        }
    }


    static void ProcessResetAchieve(bool success)
    {
        if (success)
        {
            Debug.Log("Success ResetAchieve");
        }
        else
        {
            Debug.Log("Failed to ResetAchieve");
        }
    }

    public static void AchievementCheck(Dictionary<string, object> data)
    {
        if (data.ContainsKey("Achievement"))
        {
            // Each entry carries both a Game Center id and a Google Play id. Both are logged, but
            // only the Google Play id is reported.
            Dictionary<string, object>[] Achievements = (Dictionary<string, object>[])data["Achievement"];

            foreach (Dictionary<string, object> achievement in Achievements)
            {
                Utility.Log("Apple Game Center ach_ID : " + achievement["gc_id"].ToString());
                Utility.Log("Google Play Service ach_ID : " + achievement["gp_id"].ToString());
                ReportAchievement(achievement["gp_id"].ToString());
            }
        }
    }
}
