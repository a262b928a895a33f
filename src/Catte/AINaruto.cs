/*
 * Picks cards by mixing fixed rules with draws from rd.Next(0, 100). When leading, it tries group
 * 12, then group 11, then groups 9 and up with rising thresholds, then a kiemTraU pick, then a
 * card at a position from rd.Next. When following, it gives up the smallest hand card if
 * _gameRule.CheckListDanh allows nothing; otherwise it picks by PassedTurn. On PassedTurn 1 and 2
 * the chance depends on the turn number and on soLuongBaiLonHon over DanhSachBaiBiLoai.
 */
using Catte;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Catte
{
    /// <summary>
    /// AI naruto
    /// </summary>
    public class AINaruto : AIBase
    {

        public AINaruto(float thoiGianMax, Enviroment context,int _index)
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

                //danh quan 2
                foreach (int i in _dsBaiDanh)
                {
                    // The first hand card in group 12 is always led when present.
                    int gt = i / 4;
                    if (gt == 12)
                    {
                        res.laBai = i;
                        return res;
                    }
                }
                //danh quan k
                foreach (int i in _dsBaiDanh)
                {
                    int lt = i % 4;
                    int gt = i / 4;
                    // A group 11 card is taken when the draw is below 95; a card that misses can
                    // still be chosen by the next loop at 90.
                    if (gt == 11 && rd.Next(0, 100) < 95)
                    {
                        res.laBai = i;
                        return res;
                    }
                }
                //danh bai tu J-A random
                foreach (int i in _dsBaiDanh)
                {
                    int lt = i % 4;
                    int gt = i / 4;
                    // The threshold is 70 + (gt - 9) * 10, which gives 70 for group 9, 80 for
                    // group 10 and 90 for group 11.
                    if (gt >= 9 && rd.Next(0, 100) < 70 + (gt - 9) * 10)
                    {
                        res.laBai = i;
                        return res;
                    }
                }
                //truong hop con lai
                // an u trong truong hop co the
                //ca pha con it    
                if (_context.PassedTurn < 5)
                {
                    List<int> quanBaiManh;
                    // kiemTraU only decides whether this branch runs; the card led is the lowest
                    // of nhungQuanManh(_dsBaiDanh).
                    bool checkU = kiemTraU(_dsBaiDanh, _context.PassedTurn, out quanBaiManh);
                    if (checkU)
                    {
                        res.laBai = nhungQuanManh(_dsBaiDanh).Min();
                        return res;
                    }
                }
                //random bai
                int rand = _dsBaiDanh[rd.Next(0, _dsBaiDanh.Count)];
                res.laBai = rand;
                return res;
            }

            List<int> dscoTheDanh = new List<int>();

            dscoTheDanh = _gameRule.CheckListDanh(_laBaiVuaDuocDanh, _dsBaiDanh);

            //bo luot
            if (dscoTheDanh.Count == 0)
            {
                // With nothing allowed, baiNhoNhat of the hand is given up with no further rules.
                res.laBai = baiNhoNhat(_dsBaiDanh);
                res.actionHit = ActionHit.Up;
                return res;
            }

            //danh
            res.actionHit = ActionHit.Danh;
            //phai danh
            switch (_context.PassedTurn)
            {
                //chu dong danh, co band khac
                case 1:
                case 2:
                    //danh quan sieu anh hung
                    float percent = 0;
                    // Cards are checked in the order CheckListDanh returned them, and the first
                    // whose draw succeeds is played. A group 12 card later in the list is reached
                    // only if every earlier draw missed.
                    foreach (int i in dscoTheDanh)
                    {
                        int lt = i % 4;
                        int gt = i / 4;
                        if (gt == 12)
                        {
                            res.laBai = i;
                            return res;
                        }
                        if (gt > 9)
                        {
                            // The soLuongBaiLonHon count is cast to float before dividing by 4, so
                            // a count of 1 gives 0.25 rather than 0. Example: count 2 on
                            // PassedTurn 2 gives (1 - 0.5) / 2 * 2 * 100 = 50, and count 0 on
                            // PassedTurn 1 also gives 50.
                            percent = (1 - (float)soLuongBaiLonHon(_context.DanhSachBaiBiLoai, i) / 4f) / 2f * _context.PassedTurn * 100;
                            if (rd.Next(0, 100) < percent)
                            {
                                res.laBai = i;
                                return res;
                            }
                        }
                        else
                        {
                            // For group 9 and below, the chance grows with the group. Group 6
                            // gives 6 / 10 / 2 * 1 * 100 = 30 on PassedTurn 1 and 60 on PassedTurn
                            // 2, and group 0 never passes.
                            percent = (float)gt / 10f / 2f * _context.PassedTurn * 100;
                            if (rd.Next(0, 100) < percent)
                            {
                                res.laBai = i;
                                return res;
                            }
                        }
                    }
                    // If every draw misses, the smallest allowed card is sent as Up and switched
                    // to Danh when lonHon(res.laBai, _laBaiVuaDuocDanh) is true.
                    res.actionHit = ActionHit.Up;
                    res.laBai = baiNhoNhat(dscoTheDanh);
                    if (lonHon(res.laBai, _laBaiVuaDuocDanh))
                    {
                        res.actionHit = ActionHit.Danh;
                    }
                    return res;
                //danh hay dau co o ca con it = 1
                case 3:
                    // With a non-empty DanhSachBaiTon entry, a true kiemTraU plays the lowest of
                    // nhungQuanManh(_dsBaiDanh). Otherwise the smallest allowed card goes through
                    // the same Up and lonHon step as above.
                    if (_context.DanhSachBaiTon[(int)_context.CurrentTurn].Count > 0)
                    {
                        List<int> quanBaiHon;
                        bool checkU = kiemTraU(_dsBaiDanh, _laBaiVuaDuocDanh, _context.PassedTurn, out quanBaiHon);
                        if (checkU)
                        {
                            res.laBai = nhungQuanManh(_dsBaiDanh).Min();
                            return res;
                        }
                        //danh boc ne
                        res.actionHit = ActionHit.Up;
                        res.laBai = baiNhoNhat(dscoTheDanh);
                        if (lonHon(res.laBai, _laBaiVuaDuocDanh))
                        {
                            res.actionHit = ActionHit.Danh;
                        }
                        return res;
                    }
                    // Group 12, groups 9 and up at 80, and lower groups at 50 share one pass, so a
                    // low card early in the list can be played before a group 12 card.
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
                    //danh bua
                    res.actionHit = ActionHit.Danh;
                    res.laBai = dscoTheDanh.Min();
                    return res;
                //danh di
                case 4:
                    //jack vs ,q,k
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
                        // For groups above 9 the threshold is 75 + (gt - 9) * 10, which gives 85
                        // for group 10 and 95 for group 11; group 12 has already returned just
                        // above.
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
                    //danh con lon nhat co the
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
                //chu dong hack die
                case 5:
                case 6:
                    // Plays the first card in CheckListDanh's order, with no draw.
                    res.laBai = dscoTheDanh[0];
                    res.actionHit = ActionHit.Danh;
                    return res;
                default:
                    // laBai is never assigned on this path, so res keeps the value HitCard's
                    // constructor gave it, with actionHit Danh.
                    LogDebug.LogError("run out of card!");
					LogDebug.Log (res);
                    return res;
            }
        }
    }
}
