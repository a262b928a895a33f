/*
 * Maps the player's coin balance, read from ObscuredPrefs under "playerXu" with FirstSalary as the
 * default, to a level from 0 to 10. From that level it derives a name, three bet amounts and
 * random balances. _Money_Level holds ten ascending thresholds, and the level is the index of the
 * first one the balance is below, or 10 when it is past all of them. _Name_Level and _moneyBet
 * each have eleven rows, one per level.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

class LevelManager
{
    /// <summary>
    /// Used here only for FirstSalary, while Parameters in turn calls MoneyToLevel.
    /// </summary>
    private static Parameters parameters = new Parameters();
    #region _Money_Level
    static string[] _Name_Level = new string[]
    {
            "Tập Chơi" ,
            "Nghiệp Dư",
            "Trung Cấp",
            "Chuyên nghiệp",
            "Lão Luyện",
            "Cao Thủ",
            "Siêu Cao Thủ",
            "Vua Bạc Bịp",
            "Huyền Thoại",
            "Bài Tiên",
            "Thần Bài",

    };
    static ObscuredLong[,] _moneyBet = new ObscuredLong[,]
    {

        { 20,    50,     100     },
        { 50,    100,    200     },
        { 100,   200,    500     },
        { 200,   500,    1000    },
        { 500,   1000,   2000    },
        { 1000,  2000,   5000    },
        { 2000,  5000,   10000   },
        { 5000,  10000,  20000   },
        { 10000, 20000,  50000   },
        { 20000, 50000,  100000  },
        { 50000, 100000, 200000  }
    };
    static ObscuredLong[] _Money_Level = new ObscuredLong[]{
        6000, 23200, 90300, 455500, 1625000, 6272000, 31400000, 140150000, 845180000,3098600000   
    };
    #endregion

    #region Level
    /// <summary>
    /// A balance of 600 is below 6000, giving level 0; 50000 first falls below 90300, at index 2,
    /// giving level 2.
    /// </summary>
    public static int MoneyToLevel()
    {
        for (int i = 0; i < _Money_Level.Length; i++)
        {
            if (money < _Money_Level[i])
            {
                return i;
            }
        }
        return _Money_Level.Length;
    }
    /// <summary>
    /// Same lookup as the parameterless overload, applied to a given balance.
    /// </summary>
    public static int MoneyToLevel(long xu)
    {
        for (int i = 0; i < _Money_Level.Length; i++)
        {
            if (xu < _Money_Level[i])
            {
                return i;
            }
        }
        return _Money_Level.Length;
    }
    public static string MoneyToLevelName()
    {
        int index = MoneyToLevel();
        return _Name_Level[index];
    }
    public static string MoneyToLevelName(long xu)
    {
        int index = MoneyToLevel(xu);
        return _Name_Level[index];
    } 
    /// <summary>
    /// Compares against the current balance: a rise gives "+" and the new name, a drop gives "-"
    /// and the new name, and no change gives an empty string.
    /// </summary>
    public static string CheckLevelUp(int levelNow)
    {
        int tempLevel = MoneyToLevel();
        if (levelNow < tempLevel)
        {
            return "+" + _Name_Level[tempLevel];
        }
        else if (levelNow > tempLevel)
        {
            return "-" + _Name_Level[tempLevel];
        }
        return string.Empty;
    }
    public static long RandomMoneyAtLevel(int level)
    {
        // Level 0 uses 200 as its lower bound. Level 10 has no threshold above it, so it takes
        // the last band, as level 9 does. Float precision rounds large thresholds.
        level = Math.Min(level, _Money_Level.Length - 1);
        return (long)UnityEngine.Random.Range((float)(long)(level > 0 ? _Money_Level[level - 1] : 200), (float)(long)_Money_Level[level]);
    }
    public static long[] GetMoneyBet()
    {
        // Level 2, for example, yields a new array {100, 200, 500}.
        int xuLevel = MoneyToLevel();
        long[] rs = new long[3];
        rs[0] = _moneyBet[xuLevel, 0];
        rs[1] = _moneyBet[xuLevel, 1];
        rs[2] = _moneyBet[xuLevel, 2];
        return rs;
    }
    #endregion

    /// <summary>
    /// Overwrites any existing balance with FirstSalary and raises ChangePlayerInfo, which
    /// LeaderManager answers with a save and a sync.
    /// </summary>
    public static void NewPlayerReward()
    {
        ObscuredPrefs.SetLong("playerXu", parameters.FirstSalary);
        ObscuredPrefs.Save();
        GameEvents.ChangePlayerInfo.Raise();
    }

    private static long money { get { return ObscuredPrefs.GetLong("playerXu", parameters.FirstSalary); } }
}
