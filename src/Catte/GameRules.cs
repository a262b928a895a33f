/*
 * Card rules and coin payouts for a six-card trick game. A card is an int from 0 to 51: suit is
 * value % 4 and rank is value / 4, with rank 0 shown as "2" and rank 12 as the ace. Static helpers
 * compare, sort and name cards without needing an instance. Instance methods detect instant wins
 * on the dealt hands, break ties between them, and turn per-player multipliers into coin changes
 * capped by what each player holds. Several methods sort the lists they are given in place.
 */
using System.Collections.Generic;
using System.Linq;

namespace Catte
{
    public class GameRules
    {
        private Enviroment _enviroment;
        private List<int> _danhSachPhomDaKiemTra = new List<int>();
        private List<int> _danhSachCaDaKiemTra = new List<int>();

        /// <summary>
        /// Keeps the environment that created these rules.
        /// </summary>
        public GameRules(Enviroment env)
        {
            _enviroment = env;
        }

        /// <summary>
        /// Server sử dụng hàm để check hệ thống kết thúc hay chưa
        /// </summary>
        /// <param name="danhSachBaiBiLoai"></param>
        /// <returns></returns>
        public bool CheckKetThuc(Dictionary<int, List<int>> danhSachBaiBiLoai)
        {
            // Every player's list must hold at least 4 cards; an empty dictionary therefore
            // returns true.
            foreach (KeyValuePair<int, List<int>> item in danhSachBaiBiLoai)
            {
                if (item.Value.Count < 4)
                {
                    return false;
                }
                LogDebug.Log("d.key: " + item.Key + " d.Value.Count " + item.Value.Count);
            }
            return true;
        }

        /// <summary>
        /// Server sử dụng hàm để check đểm số lượng bài bị hạ
        /// </summary>
        /// <returns></returns>
        public bool CheckGucTung(List<int> danhSachBaiBiLoai)
        {
            // True only at exactly 4 cards, not at 4 or more.
            if (danhSachBaiBiLoai.Count == 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hiện quân lớn hơn, hoặc quân có thể chơi
        /// </summary>
        /// <param name="laBai"></param>
        /// <param name="danhSachBai"></param>
        /// <returns></returns>
        public List<int> CheckListDanh(int laBai, List<int> danhSachBai)
        {
            // With no card on the table (negative value) any card may be played, and the caller's
            // own list is returned rather than a copy.
            if (laBai < 0)
            {
                return danhSachBai;
            }
            List<int> tempList = new List<int>();
            int chatBai = laBai % 4;
            int soBai = laBai / 4;

            foreach (int item in danhSachBai)
            {
                // Only cards of the same suit with a strictly higher rank qualify. For example, 21
                // (a 7 of clubs: suit 1, rank 5) accepts 45 (rank 11, a K of clubs) but not 22 (a
                // diamond).
                if (item != laBai && item % 4 == chatBai && (item / 4 > soBai))
                {
                    tempList.Add(item);
                }
            }
            return tempList;
        }

        /// <summary>
        /// Kiểm tra bài được đánh có lớn hơn quân bài rớt cuối hay không
        /// </summary>
        /// <param name="laBai1"></param>
        /// <param name="laBai2"></param>
        /// <returns></returns>
        public static bool LonHon(int laBai1, int laBai2)
        {
            // A negative second card means nothing has been played yet, so any card counts as
            // higher.
            if (laBai2 < 0)
            {
                return true;
            }

            int chatBai = laBai1 % 4;

            int soBai = laBai1 / 4;
            // The cards must share a suit, and the first must rank strictly higher. For example,
            // 45 against 37 gives suit 1 for both and ranks 11 > 9, so the result is true; 45
            // against 44 is false because the suits differ.
            if (laBai2 != laBai1 && laBai2 % 4 == chatBai && soBai > laBai2 / 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tính số xu gúc tung dồng
        /// </summary>
        /// <param name="danhSachBai"></param>
        /// <returns></returns>
        public int TinhXuGucTung(List<int> danhSachBai)
        {
            int banChu = 0;
            foreach (int item in danhSachBai)
            {
                // Rank index 12 is the ace; each ace still held adds 2 to the multiplier.
                if (item / 4 == 12) //A
                {
                    banChu += 2;
                    LogDebug.Log("Thoi A: -" + banChu + " so lan cuoc");
                }
            }

            // For example, a hand with two aces gives 2 + 2 + 8 = 12.
            return banChu + 8; // gúc tung là 8 lần tiền cược
        }


        /// <summary>
        /// Tính số xu nếu thua
        /// </summary>
        /// <param name="danhSachBai"></param>
        /// <returns></returns>
        public int TinhXuBaiUp(List<int> danhSachBai)
        {
            int banChu = 0;
            // The list must be non-empty, since its last element is read. The last card is the
            // most recent one added, not necessarily the highest card.
            int maxCard = danhSachBai[danhSachBai.Count - 1];
            if (maxCard / 4 == 12) //A
            {
                banChu += 2;
                LogDebug.Log("Thoi A: -2 so lan cuoc");
            }

            // Each card after the first adds 1. For example, four cards ending in an ace give 2 +
            // 3 = 5.
            banChu += danhSachBai.Count - 1;

            return banChu;
        }

        /// <summary>
        /// Used to cap deductions so that no balance goes below what a player holds.
        /// </summary>
        private long min(long a, long b)
        {
            if (a < b)
                return a;

            return b;
        }

        public List<long> TinhXuVanBaiAnTrang(int nguoiChoiU, int xepHangNguoiChoiU, int nguoiDenBai, List<ThongTinNguoiChoi> thongTinNguoiChoi, ThongSoVanBai thongSoVanBai)
        {
            List<long> _tempSoXuThayDoi = new List<long>();
            for (int i = 0; i < thongSoVanBai.SoNguoiChoi; i++)
            {
                _tempSoXuThayDoi.Add(0);
            }

            long soDu = 0;
            long tru = 0;

            // The base charge is 5 bets per opponent, and a ranking of 10 doubles it. For example,
            // with a bet of 10 each opponent owes 50, or 100 when doubled.
            long SoXuMatDinh = 5L * thongSoVanBai.SoTienCuoc;

            long SoXuMatDinhAnLang = 2 * SoXuMatDinh;

            long SoXuMoiThangMuonTru = SoXuMatDinh;
            if (xepHangNguoiChoiU == 10)//An sap lang
            {
                SoXuMoiThangMuonTru = SoXuMatDinhAnLang;
            }


            //Báo cho any người ăn lang phải đền
            if (nguoiDenBai != -1)
            {
                // When one player must cover for everyone, that player alone is charged the sum
                // for all opponents. With 4 players and 50 each, that is 150, then capped by both
                // the payer's balance and the winner's balance.
                for (int i = 0; i < thongSoVanBai.SoNguoiChoi; i++)
                {
                    if (i != nguoiChoiU)
                    {
                        soDu = SoXuMoiThangMuonTru;
                        tru += soDu;
                    }
                }

                //không được phép nợ
                tru = min(tru, thongTinNguoiChoi[nguoiDenBai].SoXu);
                tru = min(tru, thongTinNguoiChoi[nguoiChoiU].SoXu);

                _tempSoXuThayDoi[nguoiDenBai] -= tru;
            } else //An bình thường
            {
                for (int i = 0; i < thongSoVanBai.SoNguoiChoi; i++)
                {
                    if (i != nguoiChoiU)
                    {
                        // Each opponent pays the per-player charge, capped by their own balance
                        // and by the winner's balance, and the amounts add up into the winner's
                        // total.
                        soDu = min(SoXuMoiThangMuonTru, thongTinNguoiChoi[i].SoXu);
                        soDu = min(soDu, thongTinNguoiChoi[nguoiChoiU].SoXu);
                        _tempSoXuThayDoi[i] -= soDu;
                        tru += soDu;
                    }
                }
            }



            // The winner gains exactly what was removed from the others, so the list sums to zero.
            _tempSoXuThayDoi[nguoiChoiU] += tru;

            return _tempSoXuThayDoi;


        }

        /// <summary>
        /// Tính số xu người chơi đc thay đổi
        /// </summary>
        /// <param name="ListXu"></param>
        /// <param name="winner"></param>
        public List<long> TinhXuVanBai(int[] ListXu, int winner, List<ThongTinNguoiChoi> thongTinNguoiChoi, ThongSoVanBai thongSoVanBai)
        {
            List<long> _tempSoXuThayDoi = new List<long>();
            for (int i = 0; i < thongSoVanBai.SoNguoiChoi; i++)
            {
                _tempSoXuThayDoi.Add(0);
            }

            long soDu = 0;
            long cong = 0;

            for (int i = 0; i < thongSoVanBai.SoNguoiChoi; i++)
            {
                if (ListXu[i] != 0)
                {
                    // Multipliers are scaled by the bet and capped at the player's balance. For
                    // example, with ListXu = {0, 3, 12, 0}, a bet of 10, and player 2 holding 80:
                    // player 1 loses 30, player 2 loses 80, and the winner gains 110.
                    soDu = ListXu[i] * thongSoVanBai.SoTienCuoc;
                    //Không được CỄ chết nợ được
                    LogDebug.Log(thongTinNguoiChoi[i].SoXu);
                    soDu = min(thongTinNguoiChoi[i].SoXu, soDu);
                    LogDebug.Log("i = " + i + " bi tru " + soDu);
                    _tempSoXuThayDoi[i] -= soDu;
                    cong += soDu;
                }
            }

            _tempSoXuThayDoi[winner] += cong;
            return _tempSoXuThayDoi;
        }

        /// <summary>
        /// Kiểm tra ăn trắng, trả về kiểu ăn trắng hoặc -1
        /// </summary>
        /// <param name="danhSachBai"></param>
        /// <returns></returns>
        public int KiemTraAnTrang(List<int> danhSachBai)
        {
            // An empty hand is never an instant win. Beyond this check the code reads index 5, so
            // the hand needs at least six cards.
            if (danhSachBai.Count <= 0) //trường hợp k có bài bỏ ra nằm ngoài la cái chắc, kiểm tra nếu bằng 0 thì luôn
            {
                return -1;
            }
            //một vài trường hợp tu quí
            danhSachBai.Sort();
            int antu = danhSachBai.First();
            int tuquy = 1;
            int songtu = 1;
            //1. Kiểm tra tứ quí
            for (int i = 1; i < danhSachBai.Count; i++)
            {
                if (antu / 4 == danhSachBai[i] / 4)
                {
                    tuquy++;
                }
                else
                {
                    // Once four of a rank are found the count stops resetting, so a later rank
                    // change cannot erase it.
                    if (tuquy < 4) //chưa dc 4 thì đi kiểm tra lá khác
                    {
                        tuquy = 1;
                        antu = danhSachBai[i];
                    }
                }

                //2. Kiểm tra đồng chất
                if (danhSachBai[0] % 4 == danhSachBai[i] % 4)
                {
                    songtu++;
                }
            }

            //Kiem tra trên 6 quân có từ [Át -> J] lớn hơn quân 6 vì thế ưu tiên xử tr#ướcc
            if (danhSachBai[5] / 4 < 4) //vị trí bài trong luotList
            {
                LogDebug.Log("An trang 6 quan nho hon 6!");
                return 3;
            }

            //an tu quy
            if (tuquy == 4)
            {
                // The return codes rank the win types. Enviroment.KiemTraAnTrang keeps the largest
                // code and calls soSanhAnTrang only when two codes are equal.
                LogDebug.Log("An trang tu quy!");
                return 1;
            }

            //An đồng
            if (songtu == 6)
            {
                LogDebug.Log("An trang 6 con dong chat!");
                return 2;
            }

            return -1;
        }

        /// <summary>
        /// So xanh man an trang
        /// </summary>
        /// <param name="danhSachBai1"></param>
        /// <param name="danhSachBai2"></param>
        /// <param name="kieuAnTrang"></param>
        /// <returns></returns>
        public bool soSanhAnTrang(List<int> danhSachBai1, List<int> danhSachBai2, int kieuAnTrang)
        {
            // Both hands are sorted in place, which matches the order KiemTraAnTrang leaves them
            // in.
            danhSachBai1.Sort();
            danhSachBai2.Sort();
            //1. An tu quy
            if (kieuAnTrang == 1)
            {
                int antu1 = danhSachBai1[0];
                int antu2 = danhSachBai2[0];
                int tuquy1 = 1;
                int tuquy2 = 1;

                for (int i = 1; i < danhSachBai1.Count; i++)
                {
                    if (antu1 / 4 == danhSachBai1[i] / 4)
                    {
                        tuquy1++;
                    }
                    else
                    {
                        if (tuquy1 < 4)
                        {
                            tuquy1 = 1;
                            antu1 = danhSachBai1[i];
                        }
                    }
                }

                for (int i = 1; i < danhSachBai2.Count; i++)
                {
                    if (antu2 / 4 == danhSachBai2[i] / 4)
                    {
                        tuquy2++;
                    }
                    else
                    {
                        if (tuquy2 < 4)
                        {
                            tuquy2 = 1;
                            antu2 = danhSachBai2[i];
                        }
                    }
                }

                // antu ends on the lowest card of the four of a kind, so the higher set wins. For
                // example, four Ks (antu 44) beat four 9s (antu 28), and true means the second
                // hand wins.
                if (antu2 > antu1)
                {
                    return true;
                }
                return false;
            } else //an đồng chất
            {
                // Every other win type compares the sixth sorted card, which is the highest of six
                // cards. A tie on that card keeps the first hand.
                if (danhSachBai2[5] > danhSachBai1[5])
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// The copy is sorted, so the argument is left unchanged, and the result is returned as a
        /// separate new list.
        /// </summary>
        public List<int> XepBai(List<int> ds)
        {
            //Tạo mảng mới để xếp bài, tránh thay đổi mảng gốc
            List<int> ds_Copy = new List<int>(ds);
            List<int> list_temp = new List<int>();

            ds_Copy.Sort();
            list_temp.AddRange(ds_Copy);

            return list_temp;
        }

        public static List<int> XepBaiTangDan(List<int> ds)
        {
            //Tạo mảng mới để xếp bài, tránh thay đổi mảng gốc
            List<int> ds_Copy = new List<int>(ds);

            ds_Copy.Sort();

            return ds_Copy;
        }

        private int GetPrevTurn(int luotHienTai, ThongSoVanBai thongSoVanBai)
        {
            int soNguoiChoi = thongSoVanBai.SoNguoiChoi;

            // Adding soNguoiChoi before the modulo keeps the result non-negative. For example,
            // with 4 players the turn before 0 is 3.
            int prevTurn = (luotHienTai + soNguoiChoi - 1) % soNguoiChoi;

            return prevTurn;
        }

        private int GetNextTurn(int luotHienTai, ThongSoVanBai thongSoVanBai)
        {
            int soNguoiChoi = thongSoVanBai.SoNguoiChoi;

            // Wraps to 0 after the last seat. For example, with 4 players the turn after 3 is 0.
            int nextTurn = (luotHienTai + 1) % soNguoiChoi;

            return nextTurn;
        }

        public static string GetName(int laBai, bool includeColor = false)
        {
            string tempString = string.Empty;
            string tempStringChatBai = string.Empty;

            int chatBai = laBai % 4;
            switch (chatBai)
            {
                case 0:
                    // The color tags are Unity rich-text markup, with spades and clubs in black
                    // and diamonds and hearts in red.
                    if (includeColor)
                    {
                        tempStringChatBai = "<color=black>♠</color>";
                    }
                    else
                    {
                        tempStringChatBai = "♠";
                    }
                    break;
                case 1:
                    if (includeColor)
                    {
                        tempStringChatBai = "<color=black>♣</color>";
                    }
                    else
                    {
                        tempStringChatBai = "♣";
                    }
                    break;
                case 2:
                    if (includeColor)
                    {
                        tempStringChatBai = "<color=red>♦</color>";
                    }
                    else
                    {
                        tempStringChatBai = "♦";
                    }
                    break;
                case 3:
                    if (includeColor)
                    {
                        tempStringChatBai = "<color=red>♥</color>";
                    }
                    else
                    {
                        tempStringChatBai = "♥";
                    }
                    break;
            }


            // Adding 2 turns rank index 0 into the face value 2. For example, 50 has suit 2 (♦)
            // and rank 12, giving 14, so it prints "Át ♦".
            int soBai = laBai / 4 + 2;
            switch (soBai)
            {
                case 11:
                    // A char plus a string concatenates as text, so this gives "J ♠" rather than a
                    // numeric sum.
                    tempString = 'J' + " " + tempStringChatBai;
                    break;

                case 12:
                    tempString = 'Q' + " " + tempStringChatBai;
                    break;

                case 13:
                    tempString = 'K' + " " + tempStringChatBai;
                    break;

                case 14:
                    tempString = "Át" + " " + tempStringChatBai;
                    break;

                default:
                    tempString = soBai + " " + tempStringChatBai;
                    break;
            }
            return tempString;
        }
    }
}
