/*
 * Creates AIBase players. SinhAI maps a name to one of seven AI classes, each built with
 * Const.ThoiGianChoAI, the context and the seat index. The other three methods only choose a name,
 * either from a level, at random, or from the fixed _aiIndex table, and pass it to SinhAI.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;
namespace Catte
{
    /// <summary>
    /// sinh AI
    /// </summary>
    public class AIFactory
    {

        /// <summary>
        /// Index 0 is "default", which SinhAI does not recognise, so it resolves to AIChunin.
        /// </summary>
        static private string[] _xepHangAi = new string[] { "default", "the", "chunin", "genin", "jonin", "naruto", "sasuke", "sakura" };
        /// <summary>
        /// Every entry is 2, 3 or 4, so AIGenerateFromIndex only yields chunin, genin or jonin
        /// players.
        /// </summary>
        static private  int[] _aiIndex = new int[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 
            3, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4,
            4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4 };
        static Dictionary<string, int> _nameToCase;
        /// <summary>
        /// sinh ai theo ten
        /// </summary>
        public static AIBase SinhAI(string name, Enviroment context,int _index)
        {
            if (name != null)
            {
                // Built lazily on the first call with a non-null name.
                if (_nameToCase == null)
                {
                    _nameToCase = new Dictionary<string, int>(7);
                    _nameToCase.Add("the",0);
                    _nameToCase.Add("chunin",1);
                    _nameToCase.Add("genin",2);
                    _nameToCase.Add("jonin",3);
                    _nameToCase.Add("naruto",4);
                    _nameToCase.Add("sasuke",5);
                    _nameToCase.Add("sakura",6);
                }
                int num;
                if (_nameToCase.TryGetValue(name, out num))
                {
                    switch (num)
                    {
                        case 0:
							return new AIThe(Const.ThoiGianChoAI, context, _index);
                        case 1:
                            return new AIChunin(Const.ThoiGianChoAI, context, _index);
                        case 2:
                            return new AIGenin(Const.ThoiGianChoAI, context, _index);
                        case 3:
                            return new AIJonin(Const.ThoiGianChoAI, context, _index);
                        case 4:
                            return new AINaruto(Const.ThoiGianChoAI, context, _index);
                        case 5:
                            return new AISasuke(Const.ThoiGianChoAI, context, _index);
                        case 6:
                            return new AISakura(Const.ThoiGianChoAI, context, _index);
                        default:
                            break;
                    }
                }
            }
            // Reached for a null name or any name not in the table, including "default".
            return new AIChunin(Const.ThoiGianChoAI, context, _index);
        }

        public static AIBase AIGenerateFromLevel(int level, Enviroment context,int _index)
        {
            string name = "default";
            if (level < 0)
                name = "default";
            else
            {
                // The int overload of Random.Range excludes its upper bound, so val is level or
                // level + 1, then capped at 7. Level 0 gives "default" or "the", level 6 gives
                // "sasuke" or "sakura", and level 9 is capped to "sakura".
                int val = UnityEngine.Random.Range(level, level + 2);
                val = Mathf.Min(_xepHangAi.Length - 1, val);
                name = _xepHangAi[val];
            }
            return SinhAI(name, context, _index);
        }

        public static AIBase AIGenerateRandomAll(Enviroment context, int _index)
        {
            // Range(1, 8) gives 1 to 7 and skips "default", so each of the seven named AIs is
            // equally likely.
            int val = UnityEngine.Random.Range(1, _xepHangAi.Length);
            string name = _xepHangAi[val];
            return SinhAI(name, context, _index);
        }

        public static AIBase AIGenerateFromIndex(int index, Enviroment context, int _index)
        {
            // index must be within _aiIndex, or the lookup throws IndexOutOfRangeException.
            string name = _xepHangAi[_aiIndex[index]];
            return SinhAI(name, context, _index);
        }
    }
}
