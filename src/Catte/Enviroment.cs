using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Random = UnityEngine.Random;

namespace Catte
{
    /// <summary>
    /// Runs one table from deal to payout. State is static so the first player and table state
    /// carry over between rounds and instances.
    /// </summary>
    public class Enviroment
    {
        public static bool SyvazaDebug = Const.ThanhDebug;

        /// <summary>
        /// Shared across every table, so a new instance resets it to BatDau in its constructor.
        /// </summary>
        protected static VanBaiState _trangThaiVanBai = VanBaiState.PhongCho;
        /// <summary>
        /// Stays -1 until the first deal picks at random. After that it holds the last winner, who
        /// leads the next round.
        /// </summary>
        protected static int _nguoiChoiDauTien = -1; //người chơi đi đầu tiên

        //Khởi tạo tham số phòng chơi
        protected EnviromentType _enviromentType;
        protected ThongSoVanBai _thongSoVanBai;
        protected List<ThongTinNguoiChoi> _thongTinNguoiChoi = new List<ThongTinNguoiChoi>();

        #region CÁC BỘ BÀI ĐƯỢC SỬ DỤNG TRONG KHI CHƠI
        //mảng để kiểm tra người chơi đã đủ bài trên chưa
        protected List<int>[] _danhSachBaiBanDau; //danh sách chứa thông tin bộ bài ban đầu (mỗi luotList 6 con)
        protected List<int>[] _danhSachBaiHienTai; //danh sách chứa các con bài hiện tại của người chơi
        protected List<int>[] _danhSachBaiBiLoai;  //danh sách chứa các con bài đã chơi qua => khi kiểm tra ăn tôm thì điều kiện phải là mảng này đủ
        protected List<int>[] _danhSachBaiTon;     //danh sách chứa các con bài ăn tôm (khi bằng 3 con thì đồng chí người chơi này gúc treo)
        protected int[] _soQuanBaiTon;            //số bài ăn tôm
        protected int[] _danhSachLamTaiLuot;      //người chơi làm chậm luot || làm lỗi || bị out,...
        protected int[] _danhSachXepHang;         //long hang người chơi
        protected Dictionary<int, List<int>>[] _danhSachPhomHa = new Dictionary<int, List<int>>[4];
        protected List<int> _danhSachBaiDeBoc = new List<int>();   //danh sách chứa thông tin bộ bài chưa chia hết
        protected List<int> _danhSachBaiGui = new List<int>();     //danh sách chứa thông tin bộ bài gửi xuống (đánh xuống)
        #endregion

        #region DATA RIÊNG CỦA VÁN CHƠI
        protected List<int> _thuTuHaBai = new List<int>();      //dung cho man choi dau tien, thu tu ai ha truoc
        protected bool[,] _xacDinhBaiUp;     //mảng tìm xác định quân bài
        protected bool[] _xacDinhGucTung; //gúc treo đồng chí
        protected TurnManager _turnManager; //quản lý lượt chơi
        protected GameRules _gameRule;       //quy tắc của game
        public Action Action_BatDauDanh;
        public Action Action_NextTurn;
        public Action Action_RunCurrentTurn;
        #endregion
        protected float _timeWaitToHit;
        protected int _soNguoiGucTung = 0;
        protected int _laBaiDanhCuoiCung; //quan bai danh cuoi cung
        protected int _PassedTurn; //người chơi bắt đầu đánh vào vòng 4
        protected int _LastDanh; //người chơi đánh quân cuối cùng của vòng đánh bài, để biết lượt chơi tiếp theo, là thằng gần nhất đánh 1 bài ngón hơn
        protected int _FirstTurn; //người chơi bắt đầu đánh bài
        protected int _LastTurn; //người chơi đánh cuối cùng

        protected List<AIBase> _danhSachAI = new List<AIBase>();

        //xem ai thang dc bao nhieu tien
        protected ObscuredLong[] soXuThayDoi;

        /// <summary>
        /// The callbacks are hooked here, so Action_BatDauDanh and Action_RunCurrentTurn work right
        /// after construction.
        /// </summary>
        protected Enviroment(ThongSoVanBai thongSo, EnviromentType enviromentType)
        {
            _thongSoVanBai = thongSo;
            _enviromentType = enviromentType;
            _trangThaiVanBai = VanBaiState.BatDau;
            AddAction();
        }

        public List<int>[] DanhSachBaiBiLoai
        {
            get { return _danhSachBaiBiLoai; }
        }

        public static VanBaiState TrangThaiVanBai
        {
            get { return _trangThaiVanBai; }
        }

        public List<int>[] DanhSachBaiTon
        {
            get { return _danhSachBaiTon; }
        }

        public bool[,] XacDinhBaiUp
        {
            get { return _xacDinhBaiUp; }
        }

        public int PassedTurn
        {
            get { return _PassedTurn; }
        }

        public int FirstTurn
        {
            get { return _FirstTurn; }
        }
        private void AddAction()
        {
            Action_BatDauDanh += BatDauVanBai;
            Action_RunCurrentTurn += RunCurrentTurn;
        }
        protected virtual void BatDauVanBai()
        {
            Init();
            ChiaBai();
        }

        /// <summary>
        /// Must run before ChiaBai, because dealing appends to the per-player lists built here.
        /// </summary>
        protected void Init()
        {
            LogDebug.Log("So nguoi choi: " + _thongSoVanBai.SoNguoiChoi);
            _danhSachBaiBanDau = new List<int>[_thongSoVanBai.SoNguoiChoi]; //danh sách chứa thông tin bộ bài ban đầu (mỗi luotList 6 con)
            _danhSachBaiHienTai = new List<int>[_thongSoVanBai.SoNguoiChoi]; //danh sách chứa các con bài hiện tại của người chơi
            _danhSachBaiBiLoai = new List<int>[_thongSoVanBai.SoNguoiChoi];  //danh sách chứa các con bài đã chơi qua => khi kiểm tra ăn tôm thì điều kiện phải là mảng này đủ
            _danhSachBaiTon = new List<int>[_thongSoVanBai.SoNguoiChoi];     //danh sách chứa các con bài ăn tôm (khi bằng 3 con thì đồng chí người chơi này gúc treo)
            _soQuanBaiTon = new int[_thongSoVanBai.SoNguoiChoi];            //số bài ăn tôm
            _danhSachLamTaiLuot = new int[_thongSoVanBai.SoNguoiChoi];      //người chơi làm chậm luot || làm lỗi || bị out,...
            _danhSachXepHang = new int[_thongSoVanBai.SoNguoiChoi];         //long hang người chơi
            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                _danhSachBaiBanDau[i] = new List<int>();
                _danhSachBaiHienTai[i] = new List<int>();
                _danhSachBaiBiLoai[i] = new List<int>();
                _danhSachBaiTon[i] = new List<int>();
                _soQuanBaiTon[i]= 0;
            }
            _danhSachPhomHa = new Dictionary<int, List<int>>[4];
            _danhSachBaiDeBoc = new List<int>();
            _danhSachBaiGui.Clear();
            // Six slots per player, one for each discard in the order it was played. True means
            // the card went face down.
            _xacDinhBaiUp = new bool[_thongSoVanBai.SoNguoiChoi, 6];
            _xacDinhGucTung = new bool[_thongSoVanBai.SoNguoiChoi];
            // A new table, or no earlier winner, picks the leader at random. Otherwise the
            // previous winner leads.
            if (_nguoiChoiDauTien < 0 || RealPlay.IsNewTable)
            {
                _nguoiChoiDauTien = Random.Range(0, _thongSoVanBai.SoNguoiChoi);
            }

            _turnManager = new TurnManager(this, _thongSoVanBai.SoNguoiChoi, _nguoiChoiDauTien);
            _gameRule = new GameRules(this);
            _laBaiDanhCuoiCung = -1;
            _soNguoiGucTung = 0;
            // Rounds are counted from 1. Rounds 5 and 6 force Chung and Xo plays, and round 6 ends
            // the game.
            _PassedTurn = 1;
            _LastDanh = -1;
            _FirstTurn = _nguoiChoiDauTien;
            // The player just before the leader. With 4 players and leader 0: (0 + 4 - 1) % 4 = 3.
            _LastTurn = (_nguoiChoiDauTien + _thongSoVanBai.SoNguoiChoi - 1) % _thongSoVanBai.SoNguoiChoi;
            TaoAI();
        }

        protected virtual void TaoAI()
        {
            _danhSachAI = new List<AIBase>();
            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                _danhSachAI.Add(AIFactory.AIGenerateRandomAll(this, i));
            }
        }

        /// <summary>
        /// chia bài xong (bắt đầu ván chơi)
        /// kiểm tra ăn trắng, kết thúc ván
        /// </summary>
        protected virtual void ChiaXong()
        {
            var playerWin = KiemTraAnTrang();
            if (playerWin != -1)
            {
                KetThucVanBai(KieuKetThuc.AnTrang, playerWin);
                LogDebug.Log("Player: " + playerWin + " An Trang!");
            }
            else
            {
                _trangThaiVanBai = VanBaiState.DangChoi;
            }
        }

        /// <summary>
        /// Plays the current player's card. After round 4, players with no kept cards are skipped.
        /// </summary>
        protected virtual void RunCurrentTurn()
        {
            if (_trangThaiVanBai != VanBaiState.DangChoi)
            {
                return;
            }
            if (_PassedTurn > 4 && XacDinhGucTung((int)CurrentTurn))
            {
                NextTurn();
                return;
            }
            HitCard hitCardCommand = ChonBai();
            // The leader of a trick has no card to beat, so a face-down play is turned into a
            // face-up one.
            if ((int)CurrentTurn == _FirstTurn && hitCardCommand.actionHit == ActionHit.Up)
            {
                hitCardCommand.actionHit = ActionHit.Danh;
                LogDebug.LogError(string.Format("Lỗi AI {0}! Người chơi đầu tiên bắt buộc phải chọn ActionHit là Đánh",
                    _danhSachAI[(int)CurrentTurn].GetType()));
            }

            // A face-up card that does not beat the last one in the same suit is turned into a
            // face-down discard.
            if (hitCardCommand.actionHit == ActionHit.Danh && !GameRules.LonHon(hitCardCommand.laBai, _laBaiDanhCuoiCung))
            {
                hitCardCommand.actionHit = ActionHit.Up;
                LogDebug.LogError(string.Format("Lỗi AI {0}! AI chọn lá bài nhỏ hơn lá cuối cùng",
                    _danhSachAI[(int)CurrentTurn].GetType()));
            }

            
            // The forced actions are applied after the checks above, so they override whatever the
            // AI chose.
            if (_PassedTurn == 5)
            {
                hitCardCommand.actionHit = ActionHit.Chung;
            }
            else if (_PassedTurn == 6)
            {
                hitCardCommand.actionHit = ActionHit.Xo;
            }

            NguoiChoiDanhBai((int)CurrentTurn, hitCardCommand);
            // In round 4 a face-down play can mark the player as having no kept cards straight
            // away.
            if (_PassedTurn == 4 && hitCardCommand.actionHit == ActionHit.Up)
            {
                XacDinhGucTung((int)CurrentTurn);
            }
        }

        /// <summary>
        /// The trick closes when the last seat has played. The highest face-up player keeps the
        /// winning card and leads next.
        /// </summary>
        protected virtual void NextTurn()
        {
            if (_trangThaiVanBai != VanBaiState.DangChoi)
            {
                return;
            }
            if ((int)CurrentTurn == _LastTurn)
            {
                AnTon(_LastDanh);
                //LẬT VÒNG 4: Update SỐ NGƯỜI CHƠI GÚC TUNG
                if (_PassedTurn == 4)
                {
                    CheckGucTung();
                    if (_soNguoiGucTung >= _thongSoVanBai.SoNguoiChoi - 1)
                    {
                        KetThucVanBai(KieuKetThuc.BinhThuong, _LastDanh);
                        return;
                    }
                }
                else if (_PassedTurn == 6)
                {
                    KetThucVanBai(KieuKetThuc.BinhThuong, _LastDanh);
                    return;
                }
                LogDebug.Log(_LastDanh);
                _turnManager.SetNextTurn(_LastDanh);
                _FirstTurn = _LastDanh;
                _LastTurn = _turnManager.LastTurn(_FirstTurn);
                _laBaiDanhCuoiCung = -1;
                LogDebug.Log("Ket thuc luot " + _PassedTurn + "!!");
            } else
            {
                _turnManager.NextTurn();
            }
            // Returning to the leader means a new round has begun.
            if((int)CurrentTurn == _FirstTurn)
            {
                _PassedTurn += 1;
            }
            // Skipped players recurse, so one call can pass over several seats.
            if (_PassedTurn > 4 && _xacDinhGucTung[(int)CurrentTurn])
            {
                NextTurn();
            }
        }
        

        protected virtual HitCard ChonBai()
        {
            HitCard hitCard = _danhSachAI[(int) CurrentTurn].Hit(_laBaiDanhCuoiCung, _danhSachBaiHienTai[(int) CurrentTurn]);
            // A card index outside 0..51 is replaced by the player's first card in hand. An empty
            // hand would throw here.
            if (hitCard.laBai < 0 || hitCard.laBai >= 52)
            {
                LogDebug.LogError("[Lỗi AI] chọn bài không hợp lệ: AI " + _danhSachAI[(int)CurrentTurn].GetType()+ " - chon la bai" + hitCard.laBai);
                hitCard.laBai = _danhSachBaiHienTai[(int) CurrentTurn][0];
            }
            return hitCard;
        }

        /// <summary>
        /// Each call with no kept cards raises _soNguoiGucTung again, so it is safe to call only
        /// once per player. CheckGucTung skips players already marked.
        /// </summary>
        protected virtual bool XacDinhGucTung(int indexP)
        {
            if (_soQuanBaiTon[indexP] <= 0)
            {
                _xacDinhGucTung[indexP] = true;
                _soNguoiGucTung++;
                LogDebug.Log("PL: " + indexP + " khong co ton!");
            }
            else
            {
                _xacDinhGucTung[indexP] = false;
            }
            return _xacDinhGucTung[indexP];
        }

        /// <summary>
        /// kiểm tra vòng 4: gúc treo tung luot
        /// nếu chưa bằng max people (người chơi - 1)
        /// => kt tiếp (có đủ điều kiện để kt am trag k?)
        /// => ánh xét lớn tiếp
        /// nếu bằng (gúc tung hết)
        /// => xin chào, mời kéo xuống
        /// => vtri sau cung gúc tung để xác định lá cuối cùng đánh
        /// </summary>
        protected virtual void CheckGucTung()
        {
            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                bool gtung = _xacDinhGucTung[i];
                if (gtung == false) //đang k phải gúc tung
                {
                    XacDinhGucTung(i);
                }
            }
        }

        /// <summary>
        /// kiểm tra ai so chiếu
        /// </summary>
        /// <returns></returns>
        protected virtual int KiemTraAnTrang()
        {
            int indexWin = -1;
            int anTrang_Win = -1;
            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                LogDebug.Log("#Player: " + i + " #Count: " + _danhSachBaiHienTai[i].Count);
                int what_antrang = _gameRule.KiemTraAnTrang(_danhSachBaiHienTai[i]);
                if (what_antrang != -1)
                {
                    if (indexWin == -1)
                    {
                        indexWin = i;
                        anTrang_Win = what_antrang;
                    }
                    else if (what_antrang > anTrang_Win)
                    {
                        anTrang_Win = what_antrang;
                        indexWin = i;
                    }
                    else if (what_antrang == anTrang_Win)
                    {
                        if (_gameRule.soSanhAnTrang(_danhSachBaiHienTai[indexWin], _danhSachBaiHienTai[i],
                            anTrang_Win))
                        {
                            indexWin = i;
                        }
                    }
                }
            }
            return indexWin;
        }

        /// <summary>
        /// chuyển bài ăn qua bộ bài ăn (bài bị chiếu)
        /// </summary>
        /// <param name="indexPlayer"></param>
        protected virtual void AnTon(int indexPlayer)
        {
            int con_bai = _laBaiDanhCuoiCung;

            _danhSachBaiBiLoai[indexPlayer].Remove(con_bai); //gỡ bài khỏi bài đã bỏ đi
            _danhSachBaiTon[indexPlayer].Add(con_bai); //add vào bài ăn tôm
            _soQuanBaiTon[indexPlayer]++;

            LogDebug.Log("Player " + indexPlayer + " da duoc giu lai ton " + GameRules.GetName(con_bai, false) + " move qua vi tri bai ton!");


        }

        /// <summary>
        /// hạ quân bài xuống, xác định angTon
        /// </summary>
        /// <param name="indexPlayer"></param>
        /// <param name="hitCardCommand"></param>
        protected virtual void NguoiChoiDanhBai(int indexPlayer, HitCard hitCardCommand)
        {
            _danhSachBaiHienTai[indexPlayer].Remove(hitCardCommand.laBai);
            _danhSachBaiBiLoai[indexPlayer].Add(hitCardCommand.laBai);

            if (hitCardCommand.actionHit == ActionHit.Danh || hitCardCommand.actionHit == ActionHit.Chung || hitCardCommand.actionHit == ActionHit.Xo)
            {
                _xacDinhBaiUp[indexPlayer, _danhSachBaiBiLoai[indexPlayer].Count - 1] = false;
                // A card only takes the lead when it beats the current top card in suit and rank.
                if (GameRules.LonHon(hitCardCommand.laBai, _laBaiDanhCuoiCung))
                {
                    _LastDanh = (int)CurrentTurn;
                    _laBaiDanhCuoiCung = hitCardCommand.laBai;
                    LogDebug.Log("_last_danh: " + _LastDanh);
                }
                if (hitCardCommand.actionHit == ActionHit.Danh)
                {
                    LogDebug.Log("Player " + indexPlayer + " danh quan " + GameRules.GetName(hitCardCommand.laBai, false) + " ngửa lên nha!");
                }
                else if (hitCardCommand.actionHit == ActionHit.Chung)
                {
                    LogDebug.Log("Player " + indexPlayer + " chung quan bai" + GameRules.GetName(hitCardCommand.laBai, false) + " ngửa lên nha!");
                }
                else
                {
                    LogDebug.Log("Player " + indexPlayer + " xo quan bai" + GameRules.GetName(hitCardCommand.laBai, false) + " ngửa lên nha!");
                }
            }
            else if (hitCardCommand.actionHit == ActionHit.Up)
            {
                LogDebug.Log("Player " + indexPlayer + " danh quan " + GameRules.GetName(hitCardCommand.laBai, false) + " úp xuống nha!");
                _xacDinhBaiUp[indexPlayer, _danhSachBaiBiLoai[indexPlayer].Count - 1] = true;
            }
        }

        /// <summary>
        /// trường hợp kết thức ván bài, sẽ so sánh
        /// nếu có nhiều người ăn trắng cùng lúc
        /// thì sẽ so sánh 
        /// </summary>
        /// <param name="kieuKetThuc"></param>
        /// <param name="nguoiChoiThang"></param>
        protected virtual void KetThucVanBai(KieuKetThuc kieuKetThuc, int nguoiChoiThang)
        {
            _trangThaiVanBai = VanBaiState.KetThuc;

            int[] dsXu = new int[_thongSoVanBai.SoNguoiChoi];

            if (kieuKetThuc == KieuKetThuc.AnTrang)
            {
                //Tinh tien cho nguoi bi an trang!
                for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
                {
                    if (i != nguoiChoiThang) //tu xem cai chac ko bi tru tien
                    {
                        // An instant win costs each other player a flat 12.
                        dsXu[i] = 12; //bị tru 12 xu

                        LogDebug.Log("Player: " + i + " thua an trang: -" + dsXu[i]); //thòng báo trước khi giao diện

                    }
                }
            }
            else
            {
                //Tính tiền bình thường
                for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
                {
                    if (i != nguoiChoiThang) //tu xem cai chac ko bi tru tien
                    {
                        if (_xacDinhGucTung[i])
                        {
                            dsXu[i] = _gameRule.TinhXuGucTung(_danhSachBaiHienTai[i]);
                            LogDebug.Log("Player: " + i + " guc tung: -" + dsXu[i]);
                        }
                        else
                        {
                            dsXu[i] = _gameRule.TinhXuBaiUp(_danhSachBaiBiLoai[i]);
                            LogDebug.Log("Player: " + i + " thua: -" + dsXu[i]);
                        }
                    }
                }
            }

            //Set người chơi vòng sau
            _nguoiChoiDauTien = nguoiChoiThang;

            TinhXu(dsXu, nguoiChoiThang);

            DuoiNguoiChoi();
        }

        /// <summary>
        /// tinh tien 
        /// </summary>
        /// <param name="ListXu"></param>
        /// <param name="winner"></param>
        protected virtual void TinhXu(int[] ListXu, int winner)
        {
            //Tinh tien qua list xu thay doi
            soXuThayDoi = new ObscuredLong[_thongSoVanBai.SoNguoiChoi];

            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                if (i != winner)
                {
                    soXuThayDoi[i] = -_thongSoVanBai.SoTienCuoc;
                    soXuThayDoi[i].RandomizeCryptoKey();
                }
            }

            soXuThayDoi[winner] = _thongSoVanBai.SoTienCuoc * _thongSoVanBai.SoNguoiChoi;
            soXuThayDoi[winner].RandomizeCryptoKey();

            //chạy mảng từ 1 cộng tiền từng thằng vào
            for (int i = 1; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                if (soXuThayDoi[i] > 0)
                {
                    _thongTinNguoiChoi[i].ThemXu(soXuThayDoi[i]);
                }
            }
        }

        protected virtual void DuoiNguoiChoi() //nguoi chơi het tien
        {
            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                if (_thongTinNguoiChoi[i].SoXu <= 0)
                {
                    LogDebug.Log("Nguoi choi " + i + " het tien, out game !!");
                }
            }
        }

        /// <summary>
        /// chia bài
        /// </summary>
        protected virtual void ChiaBai()
        {
            _trangThaiVanBai = VanBaiState.ChiaBai;

            List<int> danhSachBai = XaoBai();
            int soLuongBai = _thongSoVanBai.SoNguoiChoi * 6;
            //Chia bài ban đầu, chỉ mới add vào list bài của người chơi
            for (int i = 0; i < soLuongBai; i++)
            {
                _danhSachBaiBanDau[i % _thongSoVanBai.SoNguoiChoi].Add(danhSachBai[i]);
                _danhSachBaiHienTai[i % _thongSoVanBai.SoNguoiChoi].Add(danhSachBai[i]);
            }

            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                LogDebug.Log("Player " + i);
            }
        }

        /// <summary>
        /// trộn bài
        /// </summary>
        /// <returns></returns>
        protected List<int> XaoBai()
        {
            List<int> danhSachBai = new List<int>();

            for (int i = 0; i < 52; i++)
            {
                danhSachBai.Add(i);
            }
            for (int i = 0; i < 52; i++)
            {
                int j = Random.Range(i, 52);

                int temp = danhSachBai[i];
                danhSachBai[i] = danhSachBai[j];
                danhSachBai[j] = temp;
            }


            if (UnityEngine.Debug.isDebugBuild)
            {
                LogDebug.Log("XAO BAI.... Done!");
            }

            return danhSachBai;
        }

        public bool IsGucTung(int indexPlayer)
        {
            // Seats at or beyond the array length count as having kept cards.
            if (indexPlayer >= _xacDinhGucTung.Length)
            {
                return false;
            }
            return _xacDinhGucTung[indexPlayer];
        }

        public ObscuredInt CurrentTurn
        {
            get { return _turnManager.GetCurrentTurn(); }
        }

        public List<int> ThuTuHaBai
        {
            get { return _thuTuHaBai; }
        }

        public ThongSoVanBai GetThongSoVanBai
        {
            get { return _thongSoVanBai; }
        }

        public List<ThongTinNguoiChoi> GetThongTinNguoiChoi
        {
            get { return _thongTinNguoiChoi; }
        }
    }
}
