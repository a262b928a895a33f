/*
 * Maps an EventHit to a randomly chosen sprite. A static table, filled by the first Emotion
 * constructed, maps each key to a Resources folder path. GetEmotionSprite builds a list of
 * candidate keys from the event's type and target, and GetSprite picks one key and then one sprite
 * from that key's folder. Events with no matching case give an empty list and a null sprite.
 */
using UnityEngine;
using System.Collections.Generic;
namespace AILab
{
    public class Emotion
    {
        /// <summary>
        /// Shared by every Emotion instance; keys are the names GetEmotionSprite adds and values
        /// are paths passed to Resources.LoadAll.
        /// </summary>
        static Dictionary<string,string> listUrlSprite = new Dictionary<string, string>();
        private CharacterType myType;


        public Emotion()
        {
            // The table is static, so later instances skip filling it; without this guard a second
            // constructor call would Add a duplicate key and Dictionary.Add would throw.
            if (listUrlSprite.Count>0)
                return;
            listUrlSprite.Add("cuoi_mim", "Emotion/Vui/cuoi_mim");
            listUrlSprite.Add("girl_smile", "Emotion/Vui/girl_smile");
            listUrlSprite.Add("nham_hiem", "Emotion/Vui/nham_hiem");
            listUrlSprite.Add("nhe_rang", "Emotion/Vui/nhe_rang");
            listUrlSprite.Add("troll", "Emotion/Vui/troll");
            listUrlSprite.Add("ye", "Emotion/Vui/ye");

            listUrlSprite.Add("clgv", "Emotion/Tuc/clgv");
            listUrlSprite.Add("dkm", "Emotion/Tuc/dkm");
            listUrlSprite.Add("fuck", "Emotion/Tuc/fuck");
            listUrlSprite.Add("hay_doi_day", "Emotion/Tuc/hay_doi_day");

            listUrlSprite.Add("o_o", "Emotion/NgacNhien/o_o");
            listUrlSprite.Add("what_the_fuck", "Emotion/NgacNhien/what_the_fuck");

            listUrlSprite.Add("ngu", "Emotion/CamLang/ngu");
            listUrlSprite.Add("nhin", "Emotion/CamLang/nhin");

            listUrlSprite.Add("meu", "Emotion/Buon/meu");
            listUrlSprite.Add("nan", "Emotion/Buon/nan");
        }

        /// <summary>
        /// Returns null for a null event. Otherwise each ActionType case, and for most types each
        /// target value, lists the candidate keys. The list starts empty, so the Clear calls inside
        /// the cases have nothing to remove. An unlisted type or target leaves the list empty, and
        /// GetSprite returns null.
        /// </summary>
        public Sprite GetEmotionSprite(EventHit e)
        {
            if (e == null)
                return null;
            List<string> types = new List<string>();
            types.Clear();
            switch (e.type)
            {
                case ActionType.KinhNgac:
                    types.Add("o_o");
                    types.Add("what_the_fuck");
                    break;
                // Only targets 1 and 2 add keys here and any other target leaves no candidates;
                // cases with an empty body below, such as NguongMo target 3, likewise give none.
                case ActionType.NghiLau:
                    switch (e.target)
                    {
                        case 1:
                            types.Add("troll");
                            types.Add("nham_hiem");
                            types.Add("ye");
                            types.Add("nhe_rang");
                            break;
                        case 2:
                            types.Add("ngu");
                            types.Add("clgv");
                            types.Add("dkm");
                            break;
                        default:
                            break;
                    }
                    break;
                // NguNguoi ignores target and always offers the same three keys.
                case ActionType.NguNguoi:
                    types.Clear();
                    types.Add("troll");
                    types.Add("nhe_rang");
                    types.Add("nham_hiem");
                    break;
                case ActionType.NguongMo:
                    switch (e.target)
                    {
                        case 1:
                            types.Clear();
                            types.Add("ye");
                            types.Add("troll");
                            types.Add("nhe_rang");
                            types.Add("nham_hiem");
                            break;
                        case 2:
                            types.Clear();
                            types.Add("what_the_fuck");
                            types.Add("fuck");
                            types.Add("hay_doi_day");
                            types.Add("clgv");
                            break;
                        case 3:
                            break;
                    }
                    break;
                case ActionType.NanQua:
                    switch (e.target)
                    {
                        case 1:
                            types.Clear();
                            types.Add("nan");
                            types.Add("meu");
                            types.Add("nhin");
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                    break;

                case ActionType.AnBai:
                    switch (e.target)
                    {
                        case 1:
                            types.Clear();
                            types.Add("troll");
                            types.Add("nham_hiem");
                            break;
                        case 2:
                            types.Clear();
                            types.Add("clgv");
                            types.Add("fuck");
                            types.Add("hay_doi_day");
                            types.Add("meu");
                            types.Add("nhin");
                            types.Add("what_the_fuck");
                            break;
                        case 3:
                            break;
                    }
                    break;
                case ActionType.ThoiHang:
                    switch (e.target)
                    {
                        //goi hét , người đc hét
                        case 1:
                            types.Clear();
                            types.Add("what_the_fuck");
                            types.Add("clgv");
                            types.Add("meu");
                            break;
                        //goi hét , người phát ra hét
                        case 2:
                            types.Clear();
                            types.Add("ye");
                            types.Add("troll");
                            types.Add("nham_hiem");
                            types.Add("nhe_rang");
                            break;
                        case 3:
                            break;
                    }
                    break;
                // GuiBai, HaPhom and TaiLuot share one set of reactions, chosen by target 1, 2 or
                // 3.
                case ActionType.GuiBai:
                case ActionType.HaPhom:
                case ActionType.TaiLuot:
                    switch (e.target)
                    {
                        //dc gui lua
                        case 1:
                            types.Clear();
                            types.Add("ye");
                            types.Add("troll");
                            types.Add("nham_hiem");
                            break;
                        //xo mo bai người khác
                        case 2:
                            types.Clear();
                            types.Add("what_the_fuck");
                            types.Add("clgv");
                            types.Add("meu");
                            break;
                        //ha phom app
                        case 3:
                            types.Clear();
                            types.Add("nhe_rang");
                            types.Add("o_o");
                            break;
                    }
                    break;
                // TaoManh, Thang and VoDoi ignore target.
                case ActionType.TaoManh:
                    types.Clear();
                    types.Add("nham_hiem");
                    break;
                case ActionType.Thang:
                    //minh thang
                    types.Clear();
                    types.Add("nham_hiem");
                    types.Add("ye");
                    break;
                case ActionType.VoDoi:
                    types.Clear();
                    types.Add("ye");
                    types.Add("nhe_rang");
                    break;

            }
            // Every listed key has the same chance in GetSprite; for KinhNgac, each of its two
            // keys is picked half the time.
            return GetSprite(types);

        }

        /// <summary>
        /// Picks a key uniformly, because the int overload of Random.Range excludes its upper
        /// bound. It then loads every sprite under that key's path and returns one of them
        /// uniformly. The key must exist in listUrlSprite, or the indexer throws
        /// KeyNotFoundException. The folder must also hold at least one sprite: with zero sprites,
        /// Random.Range(0, 0) returns 0 and sprites[0] is out of range.
        /// </summary>
        public Sprite GetSprite(List<string> types)
        {
            int num = types.Count;
            if (num == 0)
                return null;
            string target = types[Random.Range(0, num)];
            // Nothing is kept between calls by this class, so each reaction loads the folder
            // again.
            Sprite[] sprites =  Resources.LoadAll<Sprite>(listUrlSprite[target]);
            int count = sprites.Length;
            // With three sprites, Random.Range(0, 3) yields 0, 1 or 2.
            int rd = Random.Range(0,count);
            return sprites[rd];
        }
    }
}
