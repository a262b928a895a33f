/*
 * Plays a simple greedy strategy. When leading, it plays baiNhoNhat of the hand, or baiLonNhat
 * when PassedTurn is 5. When following, it plays baiLonNhat of the cards _gameRule.CheckListDanh
 * allows; if none are allowed, it plays Up with baiNhoNhat of the hand.
 */
using Catte;
using System.Collections.Generic;

namespace Catte
{
    /// <summary>
    /// AI genin
    /// </summary>
    public class AIGenin : AIBase
    {

        public AIGenin(float thoiGianMax, Enviroment context, int _index)
            : base(thoiGianMax, context, _index)
        {

        }

        public override HitCard Hit(int _laBaiVuaDuocDanh, List<int> _dsBaiDanh)
        {
            HitCard res = new HitCard();
            // Leading is detected by FirstTurn matching CurrentTurn; this branch returns before
            // the log call below.
            if (_context.FirstTurn == (int)_context.CurrentTurn)
            {
                if (_context.PassedTurn == 5)
                {
                    res.laBai = baiLonNhat(_dsBaiDanh);
                }
                else
                {
                    res.laBai = baiNhoNhat(_dsBaiDanh);
                }
                res.actionHit = ActionHit.Danh;
                return res;
            }
            List<int> dscoTheDanh = new List<int>();
            dscoTheDanh = _gameRule.CheckListDanh(_laBaiVuaDuocDanh, _dsBaiDanh);
            if (dscoTheDanh.Count == 0)
            {
                res.laBai = baiNhoNhat(_dsBaiDanh);
                res.actionHit = ActionHit.Up;
            }
            else
            {
                res.laBai = baiLonNhat(dscoTheDanh);
                res.actionHit = ActionHit.Danh;
            }
			LogDebug.Log (res);
            return res;
        }
    }
}
