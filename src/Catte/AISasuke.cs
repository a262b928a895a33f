/*
 * A simple computer player. When it leads, it plays the smallest card in the hand. Otherwise it
 * plays the largest card CheckListDanh accepts against the card just played, or gives up the
 * hand's smallest card with ActionHit.Up when none is accepted, and then logs the choice.
 */
using System.Collections.Generic;

namespace Catte
{
    public class AISasuke : AIBase
    {
        public AISasuke(float thoiGianMax, Enviroment context, int _index) : base(thoiGianMax, context, _index)
        {
        }
        // đơn giản chỉ phải chặn và lên đầu lớn nhé
        public override HitCard Hit(int _laBaiVuaDuocDanh, List<int> _dsBaiDanh)
        {
            HitCard card = new HitCard();
            if (_context.FirstTurn == (int)_context.CurrentTurn)
            {
                card.laBai = AIBase.baiNhoNhat(_dsBaiDanh);
                card.actionHit = ActionHit.Danh;
                return card;
            }
            List<int> listDanhDuoc = new List<int>();
            listDanhDuoc = _gameRule.CheckListDanh(_laBaiVuaDuocDanh, _dsBaiDanh);
            if (listDanhDuoc.Count == 0)
            {
                // up bài bé nhất
                card.laBai = AIBase.baiNhoNhat(_dsBaiDanh);
                card.actionHit = ActionHit.Up;
            }
            else
            {
                // baiLonNhat picks the strongest accepted card, so the highest answer is spent
                // each time.
                card.laBai = AIBase.baiLonNhat(listDanhDuoc);
                card.actionHit = ActionHit.Danh;
            }
            LogDebug.Log(card);
            return card;
        }
    }
}
