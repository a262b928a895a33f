/*
 * Shows two leaderboards, indexed by TypeLeader cast to int, in scroll views backed by a pool of
 * 101 row objects per board. On Awake it builds the pool and fills both boards from entries cached
 * in PlayerPrefs. It then saves the player through GameSparksManager and, in that callback,
 * requests fresh boards. LoadNew caches each result back to PlayerPrefs, and DelayLoadRank applies
 * it to the rows. The player's own row is tinted and its position stored, so MoveScroll2MyRank can
 * scroll to it. A ChangePlayerInfo handler repeats the save-then-sync and is removed on destroy.
 */
using GameSparks.Api.Messages;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeaderManager : MonoBehaviour
{
    public GameObject itemRankPre;
    public Image itemRankAvatar;
    public Text itemRankName;
    public Text itemRankRank;
    public Text itemRankChip;
    public Text myRankRange;
    public Button MyRankButton;
    public Button TopRankButton;
    public ScrollRect[] listRankScroll;
    public GameObject connectRequirement;
    public GameObject[] contentGrid;
    /// <summary>
    /// Per board, the row currently tinted as the player's; it is reset to white when a different
    /// row matches later.
    /// </summary>
    GameObject[] myRankObj = new GameObject[2];

    /// <summary>
    /// Per board, maps the 1-based rank to an entry whose MyObject is the pool row at index rank-1.
    /// </summary>
    Dictionary<int, LeaderBoard>[] leaders = new Dictionary<int, LeaderBoard>[2];
    private static Action no;



    /// <summary>
    /// Searches the scene on every access rather than caching, and gives null when no LeaderManager
    /// exists.
    /// </summary>
    public static LeaderManager Instance
    {
        get
        {
            return FindObjectOfType<LeaderManager>();
        }
    }

    void Awake()
    {
        // LoadRankObjects must run before LoadFirst, which indexes into the pool it fills.
        AddLeaderHanlder();
        LoadRankObjects();
        LoadFirst(TypeLeader.Top);
        LoadFirst(TypeLeader.MyRank);
        Singleton<GameSparksManager>.Instance.SavePlayer(() =>
        {
            SyncAllLeader();
        });
    }

    void OnEnable()
    {
        // Scrolls to the player's row 0.7 s after each enable.
        Invoke("MoveScroll2MyRank", 0.7f);
    }

    void LoadRankObjects()
    {
        // Rows 1-3 are existing children named Rank1 to Rank3 under each grid, and rows 4-101 are
        // instantiated from the Prefab/Rank resource. All start hidden until an entry claims them.
        for (int i = 0; i < 2; i++)
        {
            rankObject[i] = new GameObject[101];
            for (int j = 1; j <= 3; j++)
            {
                rankObject[i][j - 1] = contentGrid[i].transform.Find("Rank" + j).gameObject;
                rankObject[i][j - 1].SetActive(false);
            }

            for (int j = 4; j <= 101; j++)
            {
                var prefabRankGO = Resources.Load<GameObject>("Prefab/Rank");
                rankObject[i][j - 1] = Instantiate(prefabRankGO);
                rankObject[i][j - 1].transform.SetParent(contentGrid[i].transform, false);
                rankObject[i][j - 1].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Per board, the player's rank divided by the list length, used by MoveScroll2MyRank.
    /// </summary>
    float[] _valueToMyRank = new float[2];
    GameObject[][] rankObject = new GameObject[2][];
    void LoadFirst(TypeLeader typeLeader)
    {

        int index = (int)typeLeader;
        leaders[index] = new Dictionary<int, LeaderBoard>();
        string type = typeLeader.ToString();
        // A missing key reads as 0, so no rows are shown and the connect prompt and grid are left
        // untouched.
        int count = PlayerPrefs.GetInt("leaders" + type + "Count");
        if (count > 0)
        {
            connectRequirement.SetActive(false);
            contentGrid[index].SetActive(true);
        }
        if (typeLeader == TypeLeader.MyRank)
        {
            long head;
            long tail;
            // TryParse writes 0 on failure, so a missing key falls back to the defaults 1 and 100.
            if (!long.TryParse(PlayerPrefs.GetString("leadersMyRankHead"), out head)) head = 1;
            if (!long.TryParse(PlayerPrefs.GetString("leadersMyRankTail"), out tail)) tail = 100;

            myRankRange.text = "(" + head + "-" + tail + ")";
        }
        string myId = PlayerPrefs.GetString("myId");
        // Each cached entry is "avatar:chips:name:userId"; the loop stops at the first entry with
        // fewer than four fields.
        for (int i = 1; i <= count; i++)
        {
            leaders[index][i] = new LeaderBoard();
            leaders[index][i].MyObject = rankObject[index][i - 1];
            leaders[index][i].MyObject.SetActive(true);
            leaders[index][i].type = typeLeader;
            leaders[index][i].Rank = i;
            string saved = PlayerPrefs.GetString(type + i.ToString());
            // The name is everything between the chips and the last field, so it may hold ':'.
            string[] parts = saved.Split(':');
            if (parts != null && parts.Length >= 4)
            {
                leaders[index][i].AvatarID = Convert.ToInt16(parts[0]);
                // Chips are parsed as double and truncated to long, so "1500" gives 1500.
                leaders[index][i].ChipPlayer = (long)Convert.ToDouble(parts[1]);
                leaders[index][i].DisplayName = string.Join(":", parts, 2, parts.Length - 3);
                leaders[index][i].UserId = parts[parts.Length - 1];
            }
            else
            {
                break;
            }
            leaders[index][i].Avatar = AvatarSprites.GetSprite(leaders[index][i].AvatarID);
            if (myId == leaders[index][i].UserId)
            {
                if (myRankObj[index] != null)
                {
                    myRankObj[index].GetComponent<Image>().color = Color.white;
                }
                myRankObj[index] = leaders[index][i].MyObject;
                Image img = myRankObj[index].GetComponent<Image>();
                if (img == null)
                {
                    img = myRankObj[index].AddComponent<Image>();
                }

                img.color = Const.MauDoXepHang;
                // Rank 25 of 100 gives 0.25, which MoveScroll2MyRank turns into a scroll position
                // of 0.75.
                _valueToMyRank[index] = i / (float)count;
            }
        }
        MoveScroll2MyRank();
    }


    void LoadNew(SortedDictionary<int, LeaderBoard> tempLeaders, TypeLeader typeLeader)
    {
        // The cache is written before and outside the try, so an exception while updating rows is
        // logged but the save has already happened.
        SavePlayerPrefs(tempLeaders, typeLeader);
        try
        {
            int index = (int)typeLeader;
            connectRequirement.SetActive(false);
            contentGrid[index].SetActive(true);
            if (leaders[index] == null)
            {
                leaders[index] = new Dictionary<int, LeaderBoard>();
            }
            DelayLoadRank(tempLeaders, typeLeader);
        }
        catch (Exception e)
        {
            Debug.Log("Load lederboard bi loi: " + e.Message);
        }
    }

    void DelayLoadRank(SortedDictionary<int, LeaderBoard> tempLeaders, TypeLeader typeLeader)
    {
        
        int index = (int)typeLeader;
        string type = typeLeader.ToString();
        // Ranks past the new list length are removed and their rows hidden, so a shorter list
        // leaves no stale entries behind.
        for (int i = tempLeaders.Count + 1; i <= rankObject[index].Length; i++)
        {
            if (leaders[index].ContainsKey(i))
            {
                leaders[index][i].MyObject.SetActive(false);
                leaders[index].Remove(i);
            }
        }
        foreach (KeyValuePair<int, LeaderBoard> item in tempLeaders)
        {
            int key = item.Key;
            LeaderBoard value = item.Value;
            // An entry already at this rank keeps its row, and only its fields are overwritten.
            if (!leaders[index].ContainsKey(key))
            {
                leaders[index][key] = new LeaderBoard();
                // A key outside 1-101 indexes past the pool and throws, which LoadNew catches and
                // logs.
                leaders[index][key].MyObject = rankObject[index][key-1];
                leaders[index][key].MyObject.SetActive(true);
                leaders[index][key].type = typeLeader;
            }
            leaders[index][key].Rank = key;

            leaders[index][key].DisplayName = value.DisplayName;
            leaders[index][key].AvatarID = value.AvatarID;
            leaders[index][key].ChipPlayer = value.ChipPlayer;
            leaders[index][key].UserId = value.UserId;
            leaders[index][key].Avatar = AvatarSprites.GetSprite(leaders[index][key].AvatarID);

            string myId = PlayerPrefs.GetString("myId");
            // The row matches on either the live GameSparks id or the cached myId.
            if (GameSparksManager.GetMySparksId() == value.UserId || myId == value.UserId)
            {
                if (myRankObj[index] != null)
                {
                    myRankObj[index].GetComponent<Image>().color = Color.white;
                }
                myRankObj[index] = leaders[index][key].MyObject;
                Image img = myRankObj[index].GetComponent<Image>();
                if (img == null)
                {
                    img = myRankObj[index].AddComponent<Image>();
                }

                img.color = Const.MauDoXepHang;
                // Key 50 in a list of 100 gives 0.5, the middle of the scroll.
                _valueToMyRank[index] = key / (float)tempLeaders.Count;
            }

        }

        // Hides the unused rows of the pool.
        for (int i = tempLeaders.Count + 1; i <= 101; i++)
        {
            rankObject[index][i - 1].SetActive(false);
        }
        MoveScroll2MyRank();
    }

    void SavePlayerPrefs(SortedDictionary<int, LeaderBoard> tempLeaders,TypeLeader typeLeader)
    {
        #region Calculate Head and Tail;
        // Head starts at the maximum and tail at 0, so the first entry sets both. Ranks 41 to 60,
        // for example, show as "(41-60)".
        long head = Int64.MaxValue;
        long tail = 0;
        string type = typeLeader.ToString();
        foreach (var item in tempLeaders)
        {
            // The range comes from each entry's Rank field, while the PlayerPrefs key uses the
            // dictionary key.
            if (item.Value.Rank > tail)
            {
                tail = item.Value.Rank;
            }
            if (item.Value.Rank < head)
            {
                head = item.Value.Rank;
            }
            int i = item.Key;
            string data = item.Value.AvatarID.ToString();
            data += ":" + item.Value.ChipPlayer.ToString();
            data += ":" + item.Value.DisplayName;
            data += ":" + item.Value.UserId;
            // The key is the TypeLeader name plus the slot, the same key LoadFirst reads back.
            PlayerPrefs.SetString(type + i, data);
        }
        if (typeLeader == TypeLeader.MyRank) {
            myRankRange.text = "(" + head + "-" + tail + ")";
            PlayerPrefs.SetString("leadersMyRankHead", head.ToString());
            PlayerPrefs.SetString("leadersMyRankTail", tail.ToString());
        }

        // LoadFirst reads exactly this many entries, so cached slots past the count are ignored.
        PlayerPrefs.SetInt("leaders" + type + "Count", tempLeaders.Count);
        PlayerPrefs.Save();
        #endregion
    }

    public void SyncAllLeader()
    {
        // One SyncLeader request goes out per TypeLeader value, and each callback carries its type
        // so the result lands on the matching board. The failure callback is empty, so a board
        // keeps its cached rows.
        TypeLeader[] listType = (TypeLeader[])Enum.GetValues(typeof(TypeLeader));
        foreach (TypeLeader type in listType)
        {
            // Ensures the dictionary exists before any callback reaches DelayLoadRank.
            if (leaders[(int)type] == null)
            {
                leaders[(int)type] = new Dictionary<int, LeaderBoard>();
            }
            Singleton<GameSparksManager>.Instance.SyncLeader(type, (SortedDictionary<int, LeaderBoard> obj, TypeLeader t) =>
            {
                LoadNew(obj, t);

            },
            () =>
            {
            });
        }

    }

    void PlayerInfoChanged()
    {
        // The sync is requested only inside SavePlayer's callback, after the save has run.
        Singleton<GameSparksManager>.Instance.SavePlayer(() =>
        {
            
            SyncAllLeader();
        });

    }

    public void MoveScroll2MyRank()
    {

        // Covers both boards and skips any board where no row matched the player.
        for (int i = 0; i < 2; i++)
        {

            if (myRankObj[i] != null)
            {
                // A normalized position of 1 is the top of the list and 0 the bottom.
                listRankScroll[i].verticalNormalizedPosition = 1 - _valueToMyRank[i];
            }
        }
    }

    void AddLeaderHanlder()
    {
        // Paired with RemoveLeaderHanlder in OnDestroy, so a destroyed manager stops receiving
        // ChangePlayerInfo.
        GameEvents.ChangePlayerInfo += PlayerInfoChanged;
    }
    public void RemoveLeaderHanlder()
    {
        GameEvents.ChangePlayerInfo -= PlayerInfoChanged;
    }

    void OnDestroy()
    {
        RemoveLeaderHanlder();
    }
}
