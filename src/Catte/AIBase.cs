/*
 * Provides the shared base for card-playing AI seats and static helpers that read a card as an
 * integer index, with rank = index / 4 and suit = index % 4. Each subclass implements Hit, which
 * receives the card just played and its own hand and returns a HitCard. The base supplies the game
 * context, a GameRules built on that context, a random source and the seat index. The static
 * helpers sort, take extremes, count unplayed higher cards of a suit, group by suit, and judge
 * whether a hand holds enough high cards, comparing cards through GameRules.LonHon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Catte
{
    public abstract class AIBase 
    {
        protected float _thoiGianChoToiDa;
        protected Enviroment _context;
        protected GameRules _gameRule;
        protected System.Random rd;
        protected int _index;
        public int Index
        {
            get
            {
                return this._index;
            }
        }
        /// <summary>
        /// Goi luot danh:
        /// input: danh sach bai
        /// 
        /// </summary>
        /// <returns></returns>
        public abstract HitCard Hit(int _laBaiVuaDuocDanh, List<int> _dsBaiDanh);
        /// <summary>
        /// Each seat builds its own GameRules from the shared context and its own Random, so random
        /// choices are not shared between seats.
        /// </summary>
        public AIBase(float thoiGianMax, Enviroment context, int _index)
        {
            this._thoiGianChoToiDa = thoiGianMax;
            this._context = context;
            this._gameRule = new GameRules(context);
            rd = new System.Random();
            this._index = _index;
        }


        /// <summary>
        /// Returns a sorted copy; the caller's list keeps its order.
        /// </summary>
        public static List<int> sort(List<int> _dsBai)
        {
            List<int> cloneList = new List<int>(_dsBai);
            cloneList.Sort();
            return cloneList;
        }
 


        /// <summary>
        /// Max and Min come from LINQ and throw InvalidOperationException on an empty list, so
        /// callers must pass a non-empty hand.
        /// </summary>
        public static int baiLonNhat(List<int> _dsBai)
        {
            return _dsBai.Max();

        }
        public static int baiNhoNhat(List<int> _dsBai)
        {
            return _dsBai.Min();

        }
        /// <summary>
        /// Counts how many cards of the same suit and higher rank are still unplayed. It starts
        /// from 12 - rank, the number of higher ranks up to 12, and subtracts one for each matching
        /// card in the played lists. Example: card 37 is rank 9, suit 1, giving 3; a played 45
        /// (rank 11, suit 1) lowers it to 2. A card listed twice is subtracted twice.
        /// </summary>
        public static int soLuongBaiLonHon(List<int>[] baiDadanhs, int baiIndex)
        {
            var rank = baiIndex / 4;
            var number = baiIndex % 4;
            var total = 12 - rank;
            for (var j = 0; j < baiDadanhs.Length; j++)
            {
                foreach (var item in baiDadanhs[j])
                {
                    //check if item lon hon baiIndex
                    var n = item % 4;
                    var r = item / 4;

                    if (n == number && r > rank)
                    {
                        total--;
                    }

                }

            }
            return total;
        }
        /// <summary>
        /// tra ve bai co so bai tren chat it nhat va hon 1 bai
        /// </summary>
        /// <param name="listCard"></param>
        /// <returns></returns>
        public static int getMinCardSameColor(List<int> listCard)
        {
            Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>
            {
                { 0, new List<int>() },
                { 1, new List<int>() },
                { 2, new List<int>() },
                { 3, new List<int>() }
            };
            // Buckets the cards into the four suit lists.
            foreach (var item in listCard)
            {
                var number = item % 4;
                var rank = item / 4;
                dict[number].Add(item);

            }
            // Returns the lowest card of the first suit, in dictionary enumeration order, that
            // holds at least two cards, or -1 if no suit has two, which includes an empty list.
            foreach (var item in dict)
            {
                if (item.Value.Count >= 2)
                {
                    return item.Value.Min();
                }
            }
            return -1;
        }
        /// <summary>
        /// Same grouping and result as getMinCardSameColor: the smallest card of the first suit
        /// with two or more cards, or -1.
        /// </summary>
        public static int getMinCardNotSameColor(List<int> listCard)
        {
            Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>
            {
                { 0, new List<int>() },
                { 1, new List<int>() },
                { 2, new List<int>() },
                { 3, new List<int>() }
            };
            foreach (var item in listCard)
            {
                var number = item % 4;
                var rank = item / 4;
                dict[number].Add(item);

            }
            foreach (var item in dict)
            {
                if (item.Value.Count >= 2)
                {
                    return item.Value.Min();
                }
            }
            return -1;
        }
        /// <summary>
        /// Trả về những bài > 2 chất 1
        /// </summary>
        /// <param name="danhSachBais"></param>
        /// <returns></returns>
        public static List<int> nhungQuanManh(List<int> danhSachBais)
        {
            List<int> danhSachTra = new List<int>();
            for (int i = 0; i < danhSachBais.Count; i++)
            {
                // Keeps cards of rank 10 or above, in input order.
                if (danhSachBais[i] / 4 >= 10)
                {
                    danhSachTra.Add(danhSachBais[i]);
                }
            }
            return danhSachTra;
        }
        /// <summary>
        /// So luot danh bai con lai dua vao so bai nha cai
        /// neu NC danh avg
        /// </summary>
        /// <param name="danhSachBais"></param>
        /// <param name="turn"></param>
        /// <returns></returns>
        public static bool kiemTraU(List<int> danhSachBais, int turn, out List<int> quanBaiManh)
        {
            // Collects the cards of rank above 10 (ranks 11 and 12) in ascending order and reports
            // true when their count is nonzero and at least 4 - turn. Example: turn 2 needs two
            // such cards; from turn 4 on, any one is enough.
            var clone = new List<int>(danhSachBais);
            var total = 0;
            var index = -1;
            clone.Sort();
            quanBaiManh = new List<int>();
            foreach (var item in clone)
            {
                if (item / 4 > 10)
                {
                    total += 1;
                    quanBaiManh.Add(item);
                }
            }
            if (total == 0)
                return false;
            if (total >= 4 - turn)
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Lists, from highest down, the cards that beat baiDaDanh, and counts cards of rank above
        /// 10. Returns true only when some card beats baiDaDanh and the high-card count reaches 4 -
        /// turn. With turn 4 or more that threshold is at most zero, so the result is simply
        /// whether any card beats it.
        /// </summary>
        public static bool kiemTraU(List<int> danhSachBais, int baiDaDanh, int turn, out List<int> quanBaiHon)
        {
            var clone = new List<int>(danhSachBais);
            var total = 0;
            var index = -1;
            clone.Sort();
            bool coU = false;
            quanBaiHon = new List<int>();
            for (var i = clone.Count - 1; i >= 0; i--)
            {
                if (lonHon(clone[i], baiDaDanh))
                {
                    coU = true;
                    quanBaiHon.Add(clone[i]);
                }
                if (clone[i] / 4 > 10)
                {
                    total += 1;
                }
            }


            if (total >= 4 - turn)
            {
                if (coU)
                    return true;
            }
            else
                return false;
            return false;
        }
        /// <summary>
        /// Lets subclasses compare two cards without naming GameRules.
        /// </summary>
        public static bool lonHon(int A, int B)
        {
            return GameRules.LonHon(A, B);
        }

    }
}
