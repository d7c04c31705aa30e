using System;
using UnityEngine;

/// <summary>
/// The leaderboard and share buttons. Each action first signs in to the game service and runs only
/// if the sign-in succeeds.
/// </summary>
public class SocialManager
{
    public enum ActionType
    {
        LeaderBoard,
        FaceBookShare,
        GooglePlusShare
    }

    public static readonly SocialManager Instance = new SocialManager();

    public void CheckNCallFunction(ActionType action)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                CallFunction(action);
            }
        });
    }

    /// <summary>
    /// Shares open the network's share page for the game's store page.
    /// </summary>
    void CallFunction(ActionType action)
    {
        string gameLink = Uri.EscapeDataString("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        switch (action)
        {
            case ActionType.LeaderBoard:
                Social.ShowLeaderboardUI();
                break;
            case ActionType.FaceBookShare:
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + gameLink);
                break;
            case ActionType.GooglePlusShare:
                Application.OpenURL("https://plus.google.com/share?url=" + gameLink);
                break;
        }
    }
}
