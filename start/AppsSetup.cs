using UnityEngine;

/// <summary>
/// The Listener, Insider, Profile and Influencer apps in the game scene, their tools, and the chats, mails,
/// devices and persons they show.
/// </summary>
public static class AppsSetup
{
    public static void Build(Transform desktop)
    {
    }
}
