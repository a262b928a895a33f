/*
 * Picks one card and an ActionHit for a computer player, with random choices that depend on
 * whether it leads and on PassedTurn. When it leads it favours cards with a high numValue (item /
 * 4). Otherwise it asks the game rule which cards in the hand CheckListDanh accepts against the
 * card just played, then by turn plays a high one, a random one, or falls back to ActionHit.Up
 * with a low card. Every branch returns one HitCard.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Catte
{
	public class AISakura : AIBase
    {
		public AISakura(float thoiGianMax, Enviroment context, int _index) : base(thoiGianMax, context, _index)
        {
        }
		// phân biệt bài mạnh - yếu kiểu nu' hay danh sau danh truoc
		public override HitCard Hit(int _laBaiVuaDuocDanh, List<int> _dsBaiDanh)
		{
			HitCard card = new HitCard();
			int triValue;
			int numValue;
			if (_context.FirstTurn == (int)_context.CurrentTurn)
            {
                LogDebug.Log("Danh dau tien!");
				card.actionHit = ActionHit.Danh;
				// When leading, numValue 12 is taken outright, then numValue 11 with a 95% chance,
				// then numValue 9 or more with 70% plus 10% per step above 9. For example,
				// numValue 10 passes at 80%.
				foreach (var item in _dsBaiDanh)
                {
					numValue = item / 4;
					if (numValue == 12)
					{
						card.laBai = item;
						card.actionHit = ActionHit.Danh;
						return card;
					}
				}
				foreach (var item in _dsBaiDanh)
                {
					triValue = item % 4;
					numValue = item / 4;
					if (numValue == 11)
					{
						if (rd.Next(0, 100) < 95)
						{
							card.laBai = item;
							card.actionHit = ActionHit.Danh; // do danh dau
							return card;
						}
					}
				}
				foreach (var item in _dsBaiDanh)
                {
					triValue = item % 4;
					numValue = item / 4;
					if (numValue >= 9)
					{
						if (rd.Next(0, 100) < 70 + (numValue - 9) * 10)
						{
							card.laBai = item;
							card.actionHit = ActionHit.Danh; // do danh dau
							return card;
						}
					}
				}
				List<int> quanBaiManh;
				// Within the first five turns, if kiemTraU reports true, the lowest card of
				// nhungQuanManh is led; otherwise a random card from the hand is led.
				if (_context.PassedTurn < 5 && AIBase.kiemTraU(_dsBaiDanh, _context.PassedTurn, out quanBaiManh))
                {
                    card.laBai = AIBase.nhungQuanManh(_dsBaiDanh).Min();
                    return card;
                }
				int laBai = _dsBaiDanh[rd.Next(0,_dsBaiDanh.Count)];
                card.laBai = laBai;
                return card;
			}
			// check list danh duoc
			List<int> listDanhDuoc = new List<int>();
			listDanhDuoc = _gameRule.CheckListDanh(_laBaiVuaDuocDanh, _dsBaiDanh);
			// An empty listDanhDuoc means nothing in the hand is accepted, so the result is
			// ActionHit.Up.
			if (listDanhDuoc.Count == 0)// khong danh duoc
			{
				card.actionHit = ActionHit.Up; // up
				// When DanhSachBaiTon for this seat is non-empty, the getMinCardSameColor card is
				// preferred if its numValue is below 3; otherwise the smallest card from
				// baiNhoNhat is used. A result of -1 marks that no same-colour card was found.
				if(_context.DanhSachBaiTon[(int)_context.CurrentTurn].Count > 0)
                {
                    int minCardSameColor = AIBase.getMinCardSameColor(_dsBaiDanh);// bai nho nhat tu quy
                    int minCard = AIBase.baiNhoNhat(_dsBaiDanh);// bai nho nhat
                    if (minCardSameColor/4 < 3 && minCardSameColor != -1)
                    {
                        card.laBai = minCardSameColor;
                        return card;
                    }
                    else// up qnhau
                    {
                        card.laBai = minCard;
                        return card;
                    }
                }
				else
                {
					// neu co tu quy - dat thu qua
                    int minCardSameColor = AIBase.getMinCardSameColor(_dsBaiDanh);
                    if (minCardSameColor != -1)
                    {
						// If a same-colour card exists, the hand's minimum card is given up when
						// its numValue is below 4; otherwise the same-colour card is given up.
						int minCardRecent = _dsBaiDanh.Min();
						if(minCardRecent/4  < 4 )
                        	card.laBai = minCardRecent;
						else
							card.laBai = minCardSameColor;
                        return card;
					}
                    card.laBai = AIBase.baiNhoNhat(_dsBaiDanh);
                    return card;
                }
			}
			else // danh duoc
			{
				card.actionHit = ActionHit.Danh;
				int turn = _context.PassedTurn;
				switch (turn)
				{
					case 1:
					case 2:
						// uu tien jqk
						var rate = 0f;
						foreach (var item in listDanhDuoc)
						{
							triValue = item % 4;
							numValue = item / 4;
							if ( numValue == 12)
							{
								card.laBai = item;
								return card;
							}
							else if (numValue > 9)
							{
								// For numValue 10 or 11, the chance grows with the turn and falls
								// with soLuongBaiLonHon over DanhSachBaiBiLoai. For example, with
								// 1 such card on turn 2 the rate is (1 - 0.25) / 2 * 2 * 100 = 75.
								rate = (1f - AIBase.soLuongBaiLonHon(_context.DanhSachBaiBiLoai, item) / 4f) / 2f * _context.PassedTurn * 100f;
								if (rd.Next(0, 100) < rate)
								{
									card.laBai = item;
									return card;
								}
							}
							else
							{
								// Lower cards use numValue / 10 instead. For example, numValue 6
								// on turn 1 gives 0.6 / 2 * 1 * 100 = 30.
								rate = ((numValue / 10f) / 2f) * (_context.PassedTurn) * 100f;
								if (rd.Next(0, 100) < rate)
								{
									card.laBai = item;
									return card;
								}
							}
						}
						// neu khong -> up bai rat nho rat it de danh
						card.actionHit = ActionHit.Up;
						int laBai = AIBase.baiNhoNhat(listDanhDuoc);
						card.laBai = laBai;
						// If the smallest accepted card still beats the played card according to
						// lonHon, the Up is switched back to Danh.
						if (AIBase.lonHon(laBai, _laBaiVuaDuocDanh))
						{
							// xep hang
							card.actionHit = ActionHit.Danh;
						}
						return card;
					case 3:
						// On turn 3, if this seat has cards in DanhSachBaiTon, the lowest strong
						// card is played when kiemTraU holds. Otherwise the lowest accepted card
						// is given up, with the same switch back to Danh.
						if (_context.DanhSachBaiTon[(int)_context.CurrentTurn].Count > 0)
						{
							List<int> dsU;
							bool isU = AIBase.kiemTraU(_dsBaiDanh, _laBaiVuaDuocDanh, _context.PassedTurn, out dsU);
							if (isU)
							{
								card.laBai = AIBase.nhungQuanManh(_dsBaiDanh).Min();
							}
							else
							{
								card.actionHit = ActionHit.Up;
								laBai = AIBase.baiNhoNhat(listDanhDuoc);
								card.laBai = laBai;
								if (AIBase.lonHon(laBai, _laBaiVuaDuocDanh))
								{
									// xep hang
									card.actionHit = ActionHit.Danh;
								}
							}
							return card;
						}
						// Otherwise the cards are checked in list order: numValue 12 wins at once,
						// 9 to 11 win at 80%, and lower values at 50%. If none is drawn, the
						// smallest accepted card is played.
						foreach (var item in listDanhDuoc)
						{
							triValue = item % 4;
							numValue = item / 4;
							if (numValue == 12)
							{
								card.actionHit = ActionHit.Danh;
								card.laBai = item;
								return card;
							}
							else if (numValue >= 9)
							{
								if (rd.Next(0, 100) < 80)
								{
									card.actionHit = ActionHit.Danh;
									card.laBai = item;
									return card;
								}
							}
							else
							{
								if (rd.Next(0, 100) < 50)
								{
									card.actionHit = ActionHit.Danh;
									card.laBai = item;
									return card;
								}
							}
						}
						card.actionHit = ActionHit.Danh;
						card.laBai = listDanhDuoc.Min();
						return card;
					case 4: // lá bài lớn nhất
						foreach (var item in listDanhDuoc)
						{
							triValue = item % 4;
							numValue = item / 4;
							if (numValue == 12)
							{
								card.actionHit = ActionHit.Danh;
								card.laBai = item;
								return card;
							}
							else if (numValue > 9)
							{
								if (rd.Next(0, 100) < 75 + (numValue - 9) * 10)
								{
									card.actionHit = ActionHit.Danh;
									card.laBai = item;
									return card;
								}
							}
						}
						if (_context.DanhSachBaiTon[(int)_context.CurrentTurn].Count == 0) // neu nguoi ngoi bên phải down cuoi
						{
							card.actionHit = ActionHit.Danh;
							card.laBai = AIBase.baiLonNhat(listDanhDuoc);
						}
						else // ping out
						{
							card.actionHit = ActionHit.Danh;
							card.laBai = AIBase.baiLonNhat(listDanhDuoc);
							// With cards in DanhSachBaiTon, a largest accepted card below numValue
							// 9 is swapped for an Up of the hand's smallest card, which lonHon may
							// turn back into Danh.
							if (card.laBai / 4 < 9) // neu nho thi up de dut' loc
							{ 
								card.actionHit = ActionHit.Up;
								card.laBai = AIBase.baiNhoNhat(_dsBaiDanh); // up bai nho nhat
							}

							if (AIBase.lonHon(card.laBai, _laBaiVuaDuocDanh))
							{
								// xep hang
								card.actionHit = ActionHit.Danh;
							}
						}
						return card;
					case 5:
					case 6: // danh
						// Turns 5 and 6 play the first accepted card in CheckListDanh order. Any
						// other turn logs an error and plays a random accepted card.
						card.laBai = listDanhDuoc[0];
						card.actionHit = ActionHit.Danh;
						return card;
					default:
						LogDebug.LogError("run out of card!");
						card.laBai = listDanhDuoc[rd.Next(0, listDanhDuoc.Count)];
						return card;
				}
			}
		}
	}
}
