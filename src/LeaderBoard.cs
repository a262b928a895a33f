/*
 * Holds one leaderboard entry and pushes property changes into the labels and image of its bound
 * GameObject. Each setter acts only on a new value: it stores it and builds a LeaderEventArgs that
 * names the field. OnLeaderChange passes that to l_LeaderChanged, which updates the child object
 * for that field. Nothing reaches the UI while MyObject is null, so values set before binding do
 * not show until they change again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard
{
    public event EventHandler<LeaderEventArgs> Change = null;
    private int avatarID;
    private long rank;
    private long playerXu;
    private string displayName;
    private string userId;
    private string fbId;
    private Sprite avatar;
    public GameObject MyObject;
    public TypeLeader type = TypeLeader.Top;

    public LeaderBoard()
    {
        // Rank and coin total start at -1, so setting either one to 0 still counts as a change and
        // triggers an update.
        playerXu = -1;
        rank = -1;
        displayName = string.Empty;
        userId = string.Empty;
        fbId = string.Empty;
        avatar = null;
        MyObject = null;
    }

    public int AvatarID
    {
        get { return avatarID; }
        set { if (avatarID != value) { avatarID = value; OnLeaderChange(new LeaderEventArgs(rank, "avatarID", type)); } }
    }
    public long ChipPlayer
    {
        get { return playerXu; }
        set { if (playerXu != value) { playerXu = value; OnLeaderChange(new LeaderEventArgs(rank, "playerXu", type)); } }
    }
    public string DisplayName
    {
        get { return displayName; }
        set { if (displayName != value) { displayName = value; OnLeaderChange(new LeaderEventArgs(rank, "displayName", type)); } }
    }
    public string UserId
    {
        get { return userId; }
        set { if (userId != value) { userId = value; OnLeaderChange(new LeaderEventArgs(rank, "userId", type)); } }
    }

    public Sprite Avatar
    {
        get { return avatar; }
        set { if (avatar != value) { avatar = value; OnLeaderChange(new LeaderEventArgs(rank, "avatar", type)); } }
    }
    public long Rank
    {
        get { return rank; }
        // rank is assigned before the args are built, so the args carry the new rank, which the
        // "rank" case then displays.
        set { if (rank != value) { rank = value; OnLeaderChange(new LeaderEventArgs(rank, "rank", type)); } }
    }

    protected virtual void OnLeaderChange(LeaderEventArgs e)
    {
        // Without a bound object there is nothing to update, and the Find calls below would have
        // no transform to search.
        if (MyObject == null) { return; }
        l_LeaderChanged(this, e);
    }

    private void l_LeaderChanged(object sender, LeaderEventArgs e)
    {
        long rank = e.Rank;
        string change = e.ChangeType;
        switch (change)
        {
            case "avatarID":
                break;

            case "playerXu":
                // N0 adds group separators and no decimals in the current culture, for example
                // 1234567 as 1,234,567 under en-US. The name label is also refreshed because it
                // includes the level derived from the coin total.
                MyObject.transform.Find("TextXu").GetComponent<Text>().text = playerXu.ToString("N0");
                MyObject.transform.Find("TextTen").GetComponent<Text>().text = DisplayName + " - " + LevelManager.MoneyToLevelName(ChipPlayer);
                break;

            case "displayName":
                MyObject.transform.Find("TextTen").GetComponent<Text>().text = DisplayName + " - " + LevelManager.MoneyToLevelName(ChipPlayer);
                break;

            case "userId":
                break;

            case "fbId":
                break;

            case "rank":
                // MyRank is optional: a missing child is skipped here, while the other cases
                // expect their named children to exist.
                Transform myRank = MyObject.transform.Find("MyRank");
                if (myRank != null)
                    myRank.GetComponent<UnityEngine.UI.Text>().text = rank.ToString();
                break;

            case "avatar":
                MyObject.transform.Find("Avatar").GetComponent<Image>().sprite = Avatar;
                break;
            default:
                Debug.Log("Hanlder change leader failed with type: " + change);
                break;
        }
    }
}

/// <summary>
/// Carries the rank at the time of the change, the changed field's name as a string, and the board
/// type; the name has an effect only if it matches a case in l_LeaderChanged.
/// </summary>
public class LeaderEventArgs : EventArgs
{
    public LeaderEventArgs(long rank, string type, TypeLeader leaderType)
    {
        this.Rank = rank;
        this.ChangeType = type;
        this.LeaderType = leaderType;
    }

    public string ChangeType { get; set; }

    public long Rank { get; set; }

    public TypeLeader LeaderType { get; set; }
}
