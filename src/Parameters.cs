/*
 * Holds reward amounts, most of them chosen by the player's current level from
 * LevelManager.MoneyToLevel. Dealer and video salaries index eleven-entry tables, one entry per
 * level, and ThuongTetSalary is a random multiple of the video salary. It also maps purchase ids
 * to card values, and card values to rewards.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

class Parameters
{
    public long DealerSalary
    {
        get
        {
            return GetSalaryDealer();
        }
    }
    long[] dealerSalary = new long[] { 90, 180, 450, 900, 1800, 4500, 9000, 18000, 45000, 90000, 180000 };

    private long _giftXu = 200;
    public long FirstSalary
    {
        get
        {
            return firstSalary;
        }
    }

    long firstSalary = 600;

    public long VideoSalary
    {
        get { return GetSalaryVideo(); }
    }

    public long ThuongTetSalary {
        get
        {
            // A float drawn between two and four times the video salary is truncated, then floored
            // to a multiple of 100 by integer division; at level 0, a draw of 237.4 gives 200.
            return (long)UnityEngine.Random.Range(GetSalaryVideo() * 2, GetSalaryVideo() * 4)/100*100;
        }
    }
    long[] _Video_Salary = new long[] { 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000 };
    Dictionary<long, long> cardSalary = new Dictionary<long, long>()
    {
        { 10000,    10000 },
        { 20000,    30000 },
        { 50000,    150000 },
        { 100000,   500000 },
        { 200000,   2000000 },
        { 500000,   10000000 }
    };


    Dictionary<string, long> _idIAP2Value = new Dictionary<string, long>()
    {
        { "10k",    10000 },
        { "20k",    20000 },
        { "50k",    50000 },
        { "100k",    100000 },
        { "200k",    200000 },
        { "500k",    500000 }
    };

    public long GetCardSalary(string id)
    {
        // "50k" maps to 50000, which gives 150000; an id missing from either dictionary throws
        // KeyNotFoundException.
        return cardSalary[_idIAP2Value[id]];
    }

    public long GetCardSalary(long cardValue)
    {
        if (cardSalary.ContainsKey(cardValue))
            return cardSalary[cardValue];
        else
        {
            // Values outside the table pay double, so 30000 gives 60000.
            return cardValue * 2;
        }
    }

    private long GetSalaryVideo()
    {
        int index = LevelManager.MoneyToLevel();
        return _Video_Salary[index];
    }

    private long GetSalaryDealer()
    {
        int index = LevelManager.MoneyToLevel();
        return dealerSalary[index];
    }
}
