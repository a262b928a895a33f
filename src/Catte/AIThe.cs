/*
 * A computer player that answers with the highest accepted card, or with the lowest card in the
 * hand as ActionHit.Up when nothing is accepted.
 */
using System.Collections.Generic;

namespace Catte
{
    public class AIThe : AIBase
    {
        public AIThe(float thoiGianMax, Enviroment context, int _index) : base(thoiGianMax, context, _index)
        {
        }
        // chỗ này mình định ko điều chuyển CPU đến đâu
        // mình muốn tạo ra nhân cách cho mỗi CPU
        public override HitCard Hit(int _laBaiVuaDuocDanh, List<int> _dsBaiDanh)
        {
            HitCard card;
            List<int> listDanhDuoc = _gameRule.CheckListDanh(_laBaiVuaDuocDanh, _dsBaiDanh);
            LogDebug.Log(listDanhDuoc.Count + ":" + _dsBaiDanh.Count);
            if (listDanhDuoc.Count > 0)
            {
                card.actionHit = ActionHit.Danh;
                // Both lists are sorted in place, so the caller's _dsBaiDanh is reordered when the
                // Up branch runs.
                listDanhDuoc.Sort();
                card.laBai = listDanhDuoc[listDanhDuoc.Count - 1];
            }
            else
            {
                card.actionHit = ActionHit.Up;
                _dsBaiDanh.Sort();
                card.laBai = _dsBaiDanh[0];
            }
            // A negative _laBaiVuaDuocDanh forces Danh, whichever card was picked.
            if (_laBaiVuaDuocDanh < 0)
            {
                card.actionHit = ActionHit.Danh;
            }
            return card;
        }
    }
}
