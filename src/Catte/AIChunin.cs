/*
 * Implements a seat AI that picks one card per call and either plays it to beat (Danh) or lays it
 * aside (Up). When the seat leads the round, it prefers rank-12 and rank-11 cards with fixed or
 * random odds. Failing those, it leads a set of high cards judged by kiemTraU, or else the lowest
 * card, or the highest on turn 5. When following, it asks GameRules.CheckListDanh which hand cards
 * are playable against the led card. It chooses among them by the turn count in the context, its
 * DanhSachBaiTon entry and weighted random draws. Every read of turn and seat comes from the
 * shared Enviroment as it stands at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Catte
{
    public class AIChunin : AIBase
    {

        public AIChunin(float thoiGianMax, Enviroment context, int _index) : base(thoiGianMax, context, _index)
        {
           
        }
        public override HitCard Hit(int _laBaiVuaDuocDanh, List<int> _dsBaiDanh)
        {
            HitCard hitCard = new HitCard();
            // Leading: the seat whose turn it is opened this round.
            if (_context.FirstTurn == (int)_context.CurrentTurn)
            {
                LogDebug.Log("Danh dau tien!");
                hitCard.actionHit = ActionHit.Danh;
                // On turns 1 and 4, the first rank-12 card in hand order is led.
                if (_context.PassedTurn == 1 || _context.PassedTurn == 4)
                {
                    foreach (var item in _dsBaiDanh)
                    {
                        var rank = item / 4;
                        if (rank == 12)
                        {
                            hitCard.laBai = item;
                            return hitCard;
                        }

                    }
                }
                // Each rank-11 card gets its own 70% roll, so with two such cards the chance that
                // one is led is 1 - 0.3 × 0.3 = 91%.
                foreach (var item in _dsBaiDanh)
                {
                    var suit = item % 4;
                    var rank = item / 4;
                    if (rank == 11)
                    {
                        if (rd.Next(0, 100) < 70)
                        {
                            hitCard.laBai = item;
                            return hitCard;
                        }

                    }
                }

                // Before turn 5, if the hand holds enough cards of rank above 10, the weakest of
                // them is led.
                if (_context.PassedTurn < 5)
                {
                    //kiem tra neu co U

                    List<int> quanBaiMax;
                    var coU = kiemTraU(_dsBaiDanh, _context.PassedTurn, out quanBaiMax);
                    if (coU)
                    {
                        UnityEngine.Debug.LogError(quanBaiMax.Count);
                        hitCard.laBai = quanBaiMax.Min();
                        return hitCard;
                    }
                }

                // Turn 5 leads the highest card, otherwise the lowest is led; both throw on an
                // empty hand.
                if (_context.PassedTurn == 5)
                {

                    hitCard.laBai = _dsBaiDanh.Max();
                    hitCard.actionHit = ActionHit.Danh;
                    return hitCard;
                }
  
                var bai = _dsBaiDanh.Min();
                hitCard.laBai = bai;
                return hitCard;


            }
            else
            {
                List<int> quanbaiDanhDuoc = new List<int>();
                // CheckListDanh decides which hand cards may answer the card just played; every
                // Danh choice below is taken from this list.
                quanbaiDanhDuoc = _gameRule.CheckListDanh(_laBaiVuaDuocDanh, _dsBaiDanh);
                // With no answer, the lowest card is laid aside. The exception is turn 5 when even
                // the lowest card is above rank 8; a random hand card is laid aside instead.
                if (quanbaiDanhDuoc.Count == 0)
                {
                    hitCard.actionHit = ActionHit.Up;
                    hitCard.laBai = AIBase.baiNhoNhat(_dsBaiDanh);
                    if (hitCard.laBai / 4 > 8 && _context.PassedTurn == 5)
                    {
                        hitCard.laBai = _dsBaiDanh[rd.Next(0, _dsBaiDanh.Count)];

                        return hitCard;
                    }
                    hitCard.laBai = AIBase.baiNhoNhat(_dsBaiDanh);
                    return hitCard;

                }
                else
                {
                    //neu la luot cuoi thi danh
                    hitCard.actionHit = ActionHit.Danh;
                    // With four seats, the next seat wrapping to FirstTurn means this seat plays
                    // last, and on turn 4 it then beats with its smallest playable card. Example:
                    // FirstTurn 2 and CurrentTurn 1 give (1 + 1) % 4 = 2.
                    if (((int)_context.CurrentTurn + 1) % 4 == _context.FirstTurn && _context.PassedTurn == 4)
                    {
                        //item nho nhat;
                        hitCard.laBai = quanbaiDanhDuoc.Min();
                        return hitCard;
                    }
                    switch (_context.PassedTurn)
                    {
                        case 1:
                        case 2:
                        case 3:
                            //neu ben truoc co new bai:
                            if (this._context.DanhSachBaiTon[(int)_context.CurrentTurn].Count > 0)
                            {
                                // On turns 1 to 3 with a non-empty DanhSachBaiTon entry, enough
                                // high cards plus a card that beats lets the seat beat with its
                                // highest winning card.
                                List<int> quanDanhDuoc;
                                bool coU = kiemTraU(_dsBaiDanh, _laBaiVuaDuocDanh, _context.PassedTurn, out quanDanhDuoc);
                                if (coU)
                                {
                                    hitCard.laBai = quanDanhDuoc.Max();
                                    return hitCard;
                                }

                                //bai len
                                hitCard.actionHit = ActionHit.Up;
                                // Otherwise the lowest card is laid aside, but if that lowest card
                                // already beats the played card it is played instead.
                                hitCard.laBai = baiNhoNhat(_dsBaiDanh);
                                if (lonHon(hitCard.laBai, _laBaiVuaDuocDanh))
                                {
                                    hitCard.actionHit = ActionHit.Danh;
                                }
                                return hitCard;


                            }
                            //neu chay het luot thi danh deu
                            foreach (var item in quanbaiDanhDuoc)
                            {
                                var number = item % 4;
                                var rank = item / 4;
                                // With an empty DanhSachBaiTon entry, a playable rank-12 card is
                                // played first.
                                if (rank == 12)
                                {
                                    hitCard.actionHit = ActionHit.Danh;
                                    hitCard.laBai = item;
                                    return hitCard;
                                }
                            }
                            // Walks the playable cards in CheckListDanh order, giving each card of
                            // rank 10 or above an 80% chance and each lower card 50%. The first
                            // success is played, and if every roll fails the smallest playable
                            // card is played.
                            foreach (var item in quanbaiDanhDuoc)
                            {
                                var rank = item / 4;
                                if (rank >= 10)
                                {
                                    if (rd.Next(0, 100) < 80)
                                    {
                                        hitCard.actionHit = ActionHit.Danh;
                                        hitCard.laBai = item;
                                        return hitCard;
                                    }

                                }
                                else
                                {
                                    if (rd.Next(0, 100) < 50)
                                    {
                                        hitCard.actionHit = ActionHit.Danh;
                                        hitCard.laBai = item;
                                        return hitCard;
                                    }
                                }
                            }
                            hitCard.actionHit = ActionHit.Danh;
                            hitCard.laBai = quanbaiDanhDuoc.Min();
                            return hitCard;

                        // Turn 4: the first playable card of rank 10 or above is played outright.
                        case 4:
                            foreach (var item in quanbaiDanhDuoc)
                            {
                                var number = item % 4;
                                var rank = item / 4;

                                if (rank >= 10)
                                {
                                    hitCard.actionHit = ActionHit.Danh;
                                    hitCard.laBai = item;
                                    return hitCard;
                                }
                            }
                            //neu ben sau ko new :
                            if (this._context.DanhSachBaiTon[(int)_context.CurrentTurn].Count == 0)
                            {
                                // An empty DanhSachBaiTon entry beats with the largest playable
                                // card. Otherwise the lowest hand card is laid aside unless it
                                // already beats.
                                hitCard.actionHit = ActionHit.Danh;
                                hitCard.laBai = baiLonNhat(quanbaiDanhDuoc);
                                return hitCard;
                            }
                            hitCard.actionHit = ActionHit.Up;
                            hitCard.laBai = baiNhoNhat(_dsBaiDanh);
                            if (lonHon(hitCard.laBai, _laBaiVuaDuocDanh))
                            {
                                hitCard.actionHit = ActionHit.Danh;
                            }

                            return hitCard;
                        // Turns 5 and 6 always beat with the strongest playable card.
                        case 5:
                        case 6:
                            hitCard.laBai = quanbaiDanhDuoc.Max();
                            hitCard.actionHit = ActionHit.Danh;
                            return hitCard;
                        // Any other turn count returns the HitCard with Danh set and no card
                        // chosen by this method.
                        default:
                            LogDebug.LogError("run out of card!");
                            LogDebug.Log(hitCard);
                            return hitCard;
                    }

                }
            }

        }
    }
}
