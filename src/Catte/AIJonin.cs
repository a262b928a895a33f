/*
 * Chooses a card from PassedTurn, the leader seat and this seat's DanhSachBaiTon entry, with
 * thresholds tested on the group i / 4. When leading, it tries group 12 and group 11 cards, then a
 * kiemTraU pick, then the lowest card. When following with nothing allowed, it chooses which card
 * to give up with Up. Otherwise it picks among the cards _gameRule.CheckListDanh returns, case by
 * case on PassedTurn.
 */
using Catte;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Catte
{
    /// <summary>
    /// AI jonin
    /// </summary>
    public class AIJonin : AIBase
    {

        public AIJonin(float thoiGianMax, Enviroment context, int _index)
            : base(thoiGianMax, context, _index)
        {

        }

        public override HitCard Hit(int _laBaiVuaDuocDanh, List<int> _dsBaiDanh)
        {
            HitCard res = new HitCard();
            //danh khi dong/chieu
            if (_context.FirstTurn == (int)_context.CurrentTurn)
            {
                LogDebug.Log("Danh dau tien!");
                res.actionHit = ActionHit.Danh;

                //danh quan 2 o luot dau va luot 4
                if (_context.PassedTurn == 1 || _context.PassedTurn == 4)
                {
                    // On PassedTurn 1 or 4, the first hand card in group 12 (values 48 to 51) is
                    // led.
                    foreach (int i in _dsBaiDanh)
                    {
                        int gt = i / 4;
                        if (gt == 12)
                        {
                            res.laBai = i;
                            return res;
                        }
                    }
                }
                foreach (int i in _dsBaiDanh)
                {
                    int lt = i % 4;
                    int gt = i / 4;
                    // Group 11 cards are tried in hand order, and one is taken when rd.Next(0,
                    // 100) is below 90; if an earlier group 11 card misses, a later one gets its
                    // own draw.
                    if (gt == 11 && rd.Next(0, 100) < 90)
                    {
                        res.laBai = i;
                        return res;
                    }
                }
                // kiemTraU receives the hand and PassedTurn. When it returns true, the lowest card
                // of quanBaiManh is led, and Min needs that list to be non-empty.
                if (_context.PassedTurn < 5)
                {
                    List<int> quanBaiManh;
                    bool checkU = kiemTraU(_dsBaiDanh, _context.PassedTurn, out quanBaiManh);
                    if (checkU)
                    {
                        UnityEngine.Debug.LogError(quanBaiManh.Count);
                        res.laBai = quanBaiManh.Min();
                        return res;
                    }
                }
                res.laBai = _dsBaiDanh.Min();
                return res;
            }

            List<int> dscoTheDanh = new List<int>();

            dscoTheDanh = _gameRule.CheckListDanh(_laBaiVuaDuocDanh, _dsBaiDanh);

            //bo luot
            if (dscoTheDanh.Count == 0)
            {
                res.actionHit = ActionHit.Up;
                res.laBai = baiNhoNhat(_dsBaiDanh);
                // On PassedTurn 5, if baiNhoNhat lands in group 9 or above, a hand card at a
                // position from rd.Next is given up instead.
                if (res.laBai / 4 > 8 && _context.PassedTurn == 5)
                {
                    res.laBai = _dsBaiDanh[rd.Next(0, _dsBaiDanh.Count)];
                    return res;
                }
                // With a non-empty DanhSachBaiTon entry for this seat, the choice is between
                // nhoNhat and getMinCardSameColor, where -1 means no such card.
                if (_context.DanhSachBaiTon[(int)_context.CurrentTurn].Count > 0)
                {
                    int cungMau = getMinCardSameColor(_dsBaiDanh);
                    int nhoNhat = baiNhoNhat(_dsBaiDanh);
                    // nhoNhat < 8 compares the raw value, so it covers values 0 to 7. Example:
                    // nhoNhat 5 and cungMau 20 give 5. With nhoNhat 12 and cungMau 10 this test
                    // fails, and since 10 / 4 = 2 < 3, the next test gives 10.
                    if (nhoNhat < 8 && nhoNhat < cungMau && cungMau != -1)
                    {
                        res.laBai = nhoNhat;
                        return res;
                    }
                    // The -1 test is needed because -1 / 4 is 0 in C#, which would pass the < 3
                    // test.
                    if (cungMau / 4 < 3 && cungMau != -1)
                    {
                        res.laBai = cungMau;
                        return res;
                    }
                    res.laBai = nhoNhat;
                    return res;
                }
                // Without that DanhSachBaiTon entry, the smallest card is given up when its group
                // is below 8, and otherwise the getMinCardSameColor card.
                int minCungMau = getMinCardSameColor(_dsBaiDanh);
                if (minCungMau != -1)
                {
                    int nho = baiNhoNhat(_dsBaiDanh);
                    if (nho / 4 < 8)
                    {
                        res.laBai = nho;
                    }
                    else
                    {
                        res.laBai = minCungMau;
                    }
                    return res;
                }
                res.laBai = baiNhoNhat(_dsBaiDanh);
                return res;
            }

            //danh
            res.actionHit = ActionHit.Danh;
            // The seat just before FirstTurn in a four-seat cycle plays its lowest allowed card on
            // PassedTurn 4. For example, FirstTurn 0 and CurrentTurn 3 give (3 + 1) % 4 = 0.
            if (((int)_context.CurrentTurn + 1) % 4 == _context.FirstTurn && _context.PassedTurn == 4)
            {
                res.laBai = dscoTheDanh.Min();
                return res;
            }
            switch (_context.PassedTurn)
            {
                case 1:
                case 2:
                case 3:
                    // On PassedTurn 1 to 3 with a non-empty DanhSachBaiTon entry, a true kiemTraU
                    // plays the highest of quanBaiHon. Otherwise the smallest hand card is sent as
                    // Up, switched back to Danh when lonHon(res.laBai, _laBaiVuaDuocDanh) is true.
                    if (_context.DanhSachBaiTon[(int)_context.CurrentTurn].Count > 0)
                    {
                        List<int> quanBaiHon;
                        bool checkU = kiemTraU(_dsBaiDanh, _laBaiVuaDuocDanh, _context.PassedTurn, out quanBaiHon);
                        if (checkU)
                        {
                            res.laBai = quanBaiHon.Max();
                            return res;
                        }
                        res.actionHit = ActionHit.Up;
                        res.laBai = baiNhoNhat(_dsBaiDanh);
                        if (lonHon(res.laBai, _laBaiVuaDuocDanh))
                        {
                            res.actionHit = ActionHit.Danh;
                        }
                        return res;
                    }
                    // Otherwise an allowed group 12 card is played first. Failing that, each
                    // allowed card in order gets a draw: below 80 for group 9 and above, below 50
                    // for lower groups.
                    foreach (int i in dscoTheDanh)
                    {
                        int lt = i % 4;
                        int gt = i / 4;
                        if (gt == 12)
                        {
                            res.actionHit = ActionHit.Danh;
                            res.laBai = i;
                            return res;
                        }
                    }
                    foreach (int i in dscoTheDanh)
                    {
                        int lt = i % 4;
                        int gt = i / 4;
                        if (gt >= 9)
                        {
                            if (rd.Next(0, 100) < 80)
                            {
                                res.actionHit = ActionHit.Danh;
                                res.laBai = i;
                                return res;
                            }
                        }
                        else
                        {
                            if (rd.Next(0, 100) < 50)
                            {
                                res.actionHit = ActionHit.Danh;
                                res.laBai = i;
                                return res;
                            }
                        }
                    }
                    // When every draw misses, the lowest allowed value is played.
                    res.actionHit = ActionHit.Danh;
                    res.laBai = dscoTheDanh.Min();
                    return res;
                case 4:
                    // The first allowed card in group 10 or above is played at once.
                    foreach (int i in dscoTheDanh)
                    {
                        int lt = i % 4;
                        int gt = i / 4;
                        if (gt >= 10)
                        {
                            res.actionHit = ActionHit.Danh;
                            res.laBai = i;
                            return res;
                        }
                    }
                    foreach (int i in dscoTheDanh)
                    {
                        int lt = i % 4;
                        int gt = i / 4;
                        if (gt > 9 && rd.Next(0, 100) < 75 + (gt - 9) * 10)
                        {
                            res.actionHit = ActionHit.Danh;
                            res.laBai = i;
                            return res;
                        }
                    }
                    // Without a DanhSachBaiTon entry, the highest allowed card is played. With
                    // one, that card is kept only when its group is 9 or more; otherwise the
                    // smallest hand card is sent as Up unless lonHon switches it back to Danh.
                    if (_context.DanhSachBaiTon[(int)_context.CurrentTurn].Count == 0)
                    {
                        res.actionHit = ActionHit.Danh;
                        res.laBai = baiLonNhat(dscoTheDanh);
                        return res;
                    }
                    res.actionHit = ActionHit.Danh;
                    res.laBai = baiLonNhat(dscoTheDanh);
                    if (res.laBai / 4 < 9)
                    {
                        res.actionHit = ActionHit.Up;
                        res.laBai = baiNhoNhat(_dsBaiDanh);
                    }
                    if (lonHon(res.laBai, _laBaiVuaDuocDanh))
                    {
                        res.actionHit = ActionHit.Danh;
                    }
                    return res;
                case 5:
                case 6:
                    // On PassedTurn 5 and 6 the highest allowed value is played without any draw.
                    res.laBai = dscoTheDanh.Max();
                    res.actionHit = ActionHit.Danh;
                    return res;
                default:
                    LogDebug.LogError("run out of card!");
                    // Any other PassedTurn logs an error and plays an allowed card at a position
                    // from rd.Next; actionHit is still Danh from before the switch.
                    res.laBai = dscoTheDanh[rd.Next(0, dscoTheDanh.Count)];
                    return res;
            }
        }
    }
}
