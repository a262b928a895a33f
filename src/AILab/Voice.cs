/*
 * Picks voice clips for game events and for card values. A static table, filled by the first Voice
 * constructed, maps keys to Resources folder paths. Both GetVoiceAudio overloads build a list of
 * candidate keys, then GetAudio picks one key and one clip from its folder. It returns a
 * one-element array, or null when there were no candidates. Combine instead loads one clip for
 * each given path.
 */
using UnityEngine;
using System.Collections.Generic;
using Catte;

namespace AILab
{
    public class Voice
    {
        /// <summary>
        /// Shared across instances. The first group of keys serves card values for the int overload
        /// of GetVoiceAudio, and the second serves event reactions.
        /// </summary>
        static Dictionary<string, string> listUrlAudio = new Dictionary<string, string>();
        private CharacterType myType;

        public Voice()
        {
            // Only the first constructor fills the static table; repeating the Adds would throw on
            // the duplicate keys.
            if (listUrlAudio.Count > 0)
                return;
            listUrlAudio.Add("3", "Voice/KeuLoaiBai/2-A/3");
            listUrlAudio.Add("4", "Voice/KeuLoaiBai/2-A/4");
            listUrlAudio.Add("5", "Voice/KeuLoaiBai/2-A/5");
            listUrlAudio.Add("6", "Voice/KeuLoaiBai/2-A/6");
            listUrlAudio.Add("7", "Voice/KeuLoaiBai/2-A/7");
            listUrlAudio.Add("8", "Voice/KeuLoaiBai/2-A/8");
            listUrlAudio.Add("9", "Voice/KeuLoaiBai/2-A/9");
            listUrlAudio.Add("10", "Voice/KeuLoaiBai/2-A/10");
            listUrlAudio.Add("j", "Voice/KeuLoaiBai/2-A/j");
            listUrlAudio.Add("q", "Voice/KeuLoaiBai/2-A/q");
            listUrlAudio.Add("k", "Voice/KeuLoaiBai/2-A/k");
            // The arithmetic in GetVoiceAudio(int) produces "1" for values 0 to 3, and that key is
            // stored under this path.
            listUrlAudio.Add("1", "Voice/KeuLoaiBai/2-A/a");
            listUrlAudio.Add("2", "Voice/KeuLoaiBai/2-A/2");
            listUrlAudio.Add("at", "Voice/KeuLoaiBai/2-A/at");
            listUrlAudio.Add("ka", "Voice/KeuLoaiBai/2-A/ka");
            listUrlAudio.Add("qi", "Voice/KeuLoaiBai/2-A/qi");

            listUrlAudio.Add("bi_chat", "Voice/BiChat");
            listUrlAudio.Add("chat_bai", "Voice/ChatBai");
            listUrlAudio.Add("cuoi", "Voice/Cuoi");
            listUrlAudio.Add("ngu_nguoi", "Voice/NguNguoi");
            listUrlAudio.Add("ui_gioi_cuoi", "Voice/UiGioiCuoi");
            listUrlAudio.Add("nghi_lau", "Voice/NghiLau");
            listUrlAudio.Add("lao", "Voice/Lao");

        }
        /// <summary>
        /// with corresppond taget and action hit
        /// </summary>
        /// <param name="e">EventHit</param>
        /// <returns>AudioClip</returns>
        public AudioClip[] GetVoiceAudio(EventHit e)
        {
            // Each case lists candidate keys, some split by target, and AnBai and GuiBai share one
            // branch. NanQua, unlisted types and unlisted targets leave the list empty, so
            // GetAudio returns null.
            if (e == null)
                return null;
            List<string> types = new List<string>();
            types.Clear();
            switch (e.type)
            {
                case ActionType.KinhNgac:
                    types.Add("bi_chat");
                    break;
                case ActionType.NghiLau:
                    switch (e.target)
                    {
                        case 1:
                            types.Add("lao");
                            break;
                        case 2:
                            types.Add("nghi_lau");
                            break;
                    }
                    break;
                // NguongMo ignores target here, unlike in Emotion.
                case ActionType.NguongMo:
                    types.Add("ngu_nguoi");
                    types.Add("cuoi");
                    break;
                case ActionType.NguNguoi:
                    types.Add("ngu_nguoi");
                    break;
                case ActionType.NanQua:
                    //nan va meu
                    break;

                case ActionType.AnBai:
                case ActionType.GuiBai:
                    switch (e.target)
                    {
                        case 1:
                            types.Add("chat_bai");
                            types.Add("cuoi");
                            break;
                        case 2:
                            types.Add("bi_chat");
                            break;
                        case 3:
                            //nothing
                            break;
                    }
                    break;
                case ActionType.ThoiHang:
                    switch (e.target)
                    {
                        case 1:
                            types.Add("bi_chat");
                            break;
                        case 2:
                            types.Add("ngu_nguoi");
                            types.Add("cuoi");
                            types.Add("ui_gioi_cuoi");
                            break;
                        case 3:
                            //nothing
                            break;
                    }
                    break;
                case ActionType.TaoManh:
                    types.Add("chat_bai");
                    break;
                case ActionType.VoDoi:
                    types.Add("cuoi");
                    break;
                case ActionType.HaPhom:
                    types.Add("ngu_nguoi");
                    types.Add("cuoi");
                    types.Add("chat_bai");
                    types.Add("lao");
                    types.Add("ui_gioi_cuoi");
                    break;
                case ActionType.TaiLuot:
                    types.Add("ngu_nguoi");
                    types.Add("cuoi");
                    types.Add("ui_gioi_cuoi");
                    break;
                case ActionType.Thang:
                    //minh thang
                    types.Add("ngu_nguoi");
                    types.Add("cuoi");
                    types.Add("ui_gioi_cuoi");
                    break;

            }
            return GetAudio(types);

        }

        /// <summary>
        /// Converts a card value to a key. Values 40 to 43, 44 to 47 and 48 to 51 give "j", "q" and
        /// "k", and any other value gives laBai / 4 + 1. For example, 13 gives 13 / 4 + 1 = 4,
        /// which is key "4". Every value from 0 to 51 yields a key present in the table; a value
        /// whose key is absent makes GetAudio throw.
        /// </summary>
        public AudioClip[] GetVoiceAudio(int laBai)
        {
            List<string> types = new List<string>();
            types.Clear();
            if (laBai >= 40 && laBai <= 43)
            {
                types.Add("j");
            }
            else
                if (laBai >= 44 && laBai <= 47)
                {
                    types.Add("q");
                }
                else
                    if (laBai >= 48 && laBai <= 51)
                    {
                        types.Add("k");
                    }
                    else
                    {
                        types.Add((laBai / 4 + 1).ToString());
                    }
            // Every branch above adds exactly one key, so types[0] always exists.
            Debug.LogWarning("Sau khi chuyen doi: " + types[0]);

            return GetAudio(types);
        }

        /// <summary>
        /// Picks one random key, then one random clip under its path, and always returns exactly
        /// one clip. That path must contain at least one clip, or indexing clips throws.
        /// </summary>
        public AudioClip[] GetAudio(List<string> types)
        {
            int num = types.Count;
            if (num == 0)
                return null;
            string target = types[Random.Range(0, num)];
            // The key must be in listUrlAudio, or the indexer throws KeyNotFoundException.
            AudioClip[] clips = Resources.LoadAll<AudioClip>(listUrlAudio[target]);
            int count =  clips.Length;
            int rd = Random.Range(0, count);
            AudioClip[] res = new AudioClip[1];
            res[0] = clips[rd];
            return res;
        }

        /// <summary>
        /// Loads one clip per path in ls, keeping the input order and length. Paths are used
        /// directly rather than looked up in listUrlAudio, and a path with no AudioClip leaves null
        /// in its slot.
        /// </summary>
        public AudioClip[] Combine(List<string> ls)
        {
            AudioClip[] pre = new AudioClip[ls.Count];
            for (int i = 0; i < pre.Length; i++)
            {
                pre[i] = Resources.Load<AudioClip>(ls[i]);
            }

            return pre;
        }

    }
}
