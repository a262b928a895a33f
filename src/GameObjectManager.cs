/*
 * Drives the on-screen card table for each round. At Awake it builds one card object per sprite in
 * Resources/Cards and subscribes to GameEvents. When a round starts it builds the seat layout,
 * then reacts to events: dealing, turns, plays, folds, the phase changes at rounds 5 and 6, and
 * the end of the round. It shows each of these through card moves, chat bubbles, flying coins,
 * money texts, emotes, voice lines and the end-of-round ad and level checks. The shared state is
 * _boBaiObj indexed by card number, _dsBaiDaDanh per seat and _passedRound. BatDauVanBai must run
 * before the other handlers, because it creates every per-seat array they index. Coroutines
 * capture RealPlay.VanBaiIndex and stop once RealPlay.IsVanBaiDirty reports a newer round.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

using Catte;

/// <summary>
/// Seat index 0 is the local human player throughout: its profile comes from ObscuredPrefs and only
/// it gets clickable cards and the hit buttons. Indices 1 and up are the other seats from
/// m_nguoiChois.
/// </summary>
public class GameObjectManager : MonoBehaviour
{
    /// <summary>
    /// Card objects created once in LoadBoBai and reused every round; the list index is the card
    /// number carried by events. Cards change owner only by reparenting, to a seat transform or to
    /// _boBaiMiddle.
    /// </summary>
    [SerializeField]
    private List<GameObject> _boBaiObj = new List<GameObject>();

    /// <summary>
    /// Value shown in _numberCardLeft. Init resets it to 52, dealing sets it to 52 minus six per
    /// seat, and each card returned to the middle adds one.
    /// </summary>
    [SerializeField]
    private int _soBaiConLai = 52;

    #region Object
    [Header("Object")]
    public GameObject _boBaiMiddle;
    /// <summary>
    /// Template cloned once per card back that flies to a non-local seat during dealing; the clones
    /// live only for the move.
    /// </summary>
    public GameObject _tempMatBai;
    /// <summary>
    /// Marker placed at each local card's slot during dealing so its world position can serve as
    /// the move target.
    /// </summary>
    public GameObject _matBaiVoHinh;
    public GameObject _matSau;
    public GameObject _buttonChoiLai;
    public GameObject _buttonDanh;
    public GameObject _buttonUp;
    public GameObject _buttonXepBai;
    public GameObject _popupThemXu;
    public GameObject _popupTaoBanChoi;
    public GameObject _popupInputName;
    public GameObject winParticle;
    public GameObject levelUpParticle;
    public GameObject _toggleAI;
    public GameObject _topRight;
    /// <summary>
    /// Its parent object stays hidden from Init until dealing finishes.
    /// </summary>
    public Text _numberCardLeft;


    /// <summary>
    /// Instance of Prefab/Players/&lt;seat count&gt;; TimObject destroys and rebuilds it every
    /// round.
    /// </summary>
    private Transform _playerContent;
    /// <summary>
    /// Seat transforms named Player1..PlayerN. Cards in hand are their children, and GucTung and
    /// DonBaiChuanBiChung identify a card's seat from its parent's name.
    /// </summary>
    private Transform[] _playersObj;
    /// <summary>
    /// These per-seat arrays are all sized to _playersObj and share its indexing.
    /// </summary>
    private GameObject[] _backCards;
    private GameObject[] _borderAvatars;
    private GameObject[] _avatars;
    private GameObject[] _chats;

    public VideoPromoteManager VideoPromoteManager;

    private GameObject _mainCanvas;
    private GameObject _cardsContent;

    private GameObject _laBaiAn;

    /// <summary>
    /// Object of the card currently raised in the local hand, or null. It is kept together with
    /// _laBaiDaChon, which holds the same card's number.
    /// </summary>
    private GameObject _baiDaChon;
    #endregion

    #region UI Object
    [Header("UI Object")]
    public AudioSource _voiceSources;
    /// <summary>
    /// The four prefabs below are loaded in TimObject and instantiated by ThayDoiXu and KetThuc.
    /// </summary>
    private GameObject preFlareLose;
    private GameObject preTextDec;
    private GameObject preFlareWin;
    private GameObject preTextInc;

    /// <summary>
    /// One coin per seat, created when dealing ends and destroyed before the next set is made.
    /// </summary>
    private GameObject[] _flyingCoins;

    private Text[] _nameTexts;

    private Text[] _xuTexts;

    private Image[] _emotionImages;

    /// <summary>
    /// End-of-round flares and labels; SetupObjEnd destroys them.
    /// </summary>
    private List<GameObject> _listTextParticle = new List<GameObject>();
    private List<GameObject> _listTextMoney = new List<GameObject>();
    #endregion

    #region Data
    /// <summary>
    /// Seat index to the card numbers that seat has played, in order. The list's count is the slot
    /// where that seat's next played card goes.
    /// </summary>
    private Dictionary<int, List<int>> _dsBaiDaDanh;

    /// <summary>
    /// Size of the first card's RectTransform, used as the spacing unit for hands and for played
    /// cards.
    /// </summary>
    private Vector2 _sizeLaBai;

    [SerializeField]
    private System.Random rd = new System.Random();
    /// <summary>
    /// Its pixelsPerUnit converts the card width from pixels to world units in PositionShowCard.
    /// </summary>
    private Sprite _spriteLaBai0;

    private Sprite _backCardSprite;

    /// <summary>
    /// Face sprites indexed by card number. ReloadSprites reapplies them because a face-down play
    /// replaces the card's sprite with the back.
    /// </summary>
    private Sprite[] _listSpritesLaBai;
    /// <summary>
    /// Cards announced through AnTon; BoiDenBaiDaDanh() leaves these untinted so they keep their
    /// own colour.
    /// </summary>
    private List<int> _dsBaiTon = new List<int>();

    private static Sprite[] _avatarsSprites;
    #endregion

    #region Variable
    /// <summary>
    /// When true, seat 0 also gets the AI-style emotes that normally only other seats trigger.
    /// </summary>
    private bool _autoAIUser;

    /// <summary>
    /// Starts at 1 each round and is set by DoiRound. Round 5 and round 6 change the hit button
    /// label, the action type and what AnTon announces.
    /// </summary>
    private ObscuredInt _passedRound;

    /// <summary>
    /// -1 means no card is selected.
    /// </summary>
    private int _laBaiDaChon;

    /// <summary>
    /// Once true, ThayDoiXu skips negative amounts and keeps its texts, and the idle coroutine
    /// stops counting.
    /// </summary>
    private bool _isKetThuc;

    /// <summary>
    /// Per-seat flag that drops a new voice line while that seat is still speaking.
    /// </summary>
    private bool[] _nguoiChoiDangNoi;

    private bool[] _isNguoiChoisGucTung;

    private bool[] _isNguoiChoisAnTon;

    /// <summary>
    /// Seconds each seat has waited. Only index 0 is counted by the idle coroutine, and
    /// DanhBaiVoice resets a seat's entry when it plays.
    /// </summary>
    private float[] _timeCho;

    /// <summary>
    /// Read-only pass-throughs to VideoPromoteManager.
    /// </summary>
    public bool HienThiVideo { get => VideoPromoteManager.HienThiVideo; }
    public bool XemVideo { get => VideoPromoteManager.XemVideo; }
    public bool BoQuaLily { get => VideoPromoteManager.BoQuaLily; }
    #endregion

    #region Structure
    private ThongSoVanBai m_vanBai;
    private ThongTinNguoiChoi[] m_nguoiChois;
    #endregion

    /// <summary>
    /// Makes sure the endless idle coroutine is started only once per component, not once per
    /// round.
    /// </summary>
    private bool isStartChoLau;

    private float _timeChonBai;


    /// <summary>
    /// Canvas and Canvas/Cards are looked up first because LoadBoBai instantiates under the canvas.
    /// SetupObjEnd hides the play controls until a round begins. Handlers are added last, so no
    /// event reaches this object before its cards exist.
    /// </summary>
    private void Awake()
    {
        _mainCanvas = GameObject.Find("Canvas");
        _cardsContent = GameObject.Find("Canvas/Cards");
        _avatarsSprites = AvatarSprites.GetSprites();
        _popupTaoBanChoi.SetActive(RealPlay.IsNewTable);
        _popupInputName.SetActive(Switcher.Get("first_run"));

        SetupObjEnd();
        LoadBoBai();
        AddHandler();
        Singleton<AudioManager>.Instance.PlaySoundJoin();
    }

    /// <summary>
    /// Several events get two handlers. A multicast delegate calls them in subscription order, so
    /// DanhBai updates the card before DanhBaiVoice, and KetThuc sets the end state before
    /// KetThucEmotion.
    /// </summary>
    private void AddHandler()
    {
        GameEvents.ChiaBaiHandler += ChiaBai;
        GameEvents.BatDauHandler += BatDauVanBai;
        GameEvents.SwitchTurnHandler += DoiLuot;
        GameEvents.SwitchRoundHandler += DoiRound;
        GameEvents.DanhBaiHandler += DanhBai;
        GameEvents.DanhBaiHandler += DanhBaiVoice;
        GameEvents.AnTonHandler += AnTon;
        GameEvents.AnTonHandler += AnTonVoice;
        GameEvents.GucTungHandler += GucTung;
        GameEvents.GucTungHandler += GucTungVoice;
        GameEvents.KetThucHandler += KetThuc;
        GameEvents.KetThucHandler += KetThucEmotion;
        GameEvents.ChangePlayerInfo += SetupPlayersProfile;
        GameEvents.ChangePlayerInfo += KiemTraLevelUp;

        GameEvents.AutoAI += SetAutoAI;
    }

    /// <summary>
    /// Mirrors AddHandler one for one. The events are reached through the GameEvents type, so they
    /// outlive this component, and OnDestroy uses this method to stop calls into a destroyed
    /// object.
    /// </summary>
    private void RemoveHandler()
    {
        GameEvents.ChiaBaiHandler -= ChiaBai;
        GameEvents.BatDauHandler -= BatDauVanBai;
        GameEvents.SwitchTurnHandler -= DoiLuot;
        GameEvents.SwitchRoundHandler -= DoiRound;
        GameEvents.DanhBaiHandler -= DanhBai;
        GameEvents.DanhBaiHandler -= DanhBaiVoice;
        GameEvents.AnTonHandler -= AnTon;
        GameEvents.AnTonHandler -= AnTonVoice;
        GameEvents.GucTungHandler -= GucTung;
        GameEvents.GucTungHandler -= GucTungVoice;
        GameEvents.KetThucHandler -= KetThuc;
        GameEvents.KetThucHandler -= KetThucEmotion;
        GameEvents.ChangePlayerInfo -= SetupPlayersProfile;
        GameEvents.ChangePlayerInfo -= KiemTraLevelUp;
        GameEvents.AutoAI -= SetAutoAI;
    }

    private void SetAutoAI(bool obj)
    {
        _autoAIUser = obj;
    }

    /// <summary>
    /// The order matters. Init needs m_vanBai for array sizes. TimObject creates the seat arrays
    /// that SetupPlayersProfile and KhoiTaoBien index. Cards are gathered into the middle before
    /// ReloadSprites restores their faces.
    /// </summary>
    private void BatDauVanBai(BatDauEventArgs args)
    {
        m_vanBai = args.VanBai;
        m_nguoiChois = args.NguoiChoi;
        Init();
        TimObject();
        SetupPlayersProfile();
        ChuyenHetBaiVaoGiua();
        ReloadSprites();
        KhoiTaoBien();
        SetupObjBegin();
        ResetTimeChoVoice();
    }

    /// <summary>
    /// Per-round reset. The voice, fold, AnTon and waiting arrays are all reallocated to
    /// SoNguoiChoi, so values from the previous round are discarded.
    /// </summary>
    private void Init()
    {
        _soBaiConLai = 52;
        _passedRound = 1;
        _laBaiDaChon = -1;
        _isKetThuc = false;
        _nguoiChoiDangNoi = new bool[m_vanBai.SoNguoiChoi];
        _numberCardLeft.transform.parent.gameObject.SetActive(false);
        _buttonChoiLai.SetActive(false);
        _timeCho = new float[m_vanBai.SoNguoiChoi];
        // The idle coroutine loops forever, so it is started only on the first round.
        if (!isStartChoLau)
        {
            StartCoroutine(ChoLauVoice());
            isStartChoLau = true;
        }

        _isNguoiChoisGucTung = new bool[m_vanBai.SoNguoiChoi];
        _isNguoiChoisAnTon = new bool[m_vanBai.SoNguoiChoi];
        for (int i = 0; i < m_vanBai.SoNguoiChoi; i++)
        {
            _isNguoiChoisGucTung[i] = false;
            _isNguoiChoisAnTon[i] = false;
        }
        winParticle.SetActive(false);
        levelUpParticle.SetActive(false);
        _topRight.SetActive(true);
    }

    /// <summary>
    /// Returns early when no seats exist yet, because ChangePlayerInfo can fire before the first
    /// round. Seat 0 reads the stored avatar, name and coins; the other seats read m_nguoiChois,
    /// and the loop bound assumes _avatars has at least m_nguoiChois.Length entries.
    /// </summary>
    public void SetupPlayersProfile()
    {
        if (_avatars == null || _avatars.Length == 0)
            return;

        _avatars[0].GetComponent<Image>().sprite = _avatarsSprites[ObscuredPrefs.GetInt("idAvatar", 0)];
        _nameTexts[0].text = ObscuredPrefs.GetString("playerName");
        _xuTexts[0].text = ObscuredPrefs.GetLong("playerXu").ToString("N0", Const.CultureXu);

        for (int i = 1; i < m_nguoiChois.Length; i++)
        {
            _avatars[i].GetComponent<Image>().sprite = _avatarsSprites[m_nguoiChois[i].IdAvt];
            _nameTexts[i].text = m_nguoiChois[i].Ten;
            _xuTexts[i].text = m_nguoiChois[i].SoXu.MoneyToString();
        }
    }

    /// <summary>
    /// Creates one card object per sprite in Resources/Cards, in load order, so the list index
    /// matches _listSpritesLaBai. SetAsFirstSibling keeps each new card behind the canvas's
    /// existing UI.
    /// </summary>
    private void LoadBoBai()
    {
        _backCardSprite = Resources.Load<Sprite>("back");
        _listSpritesLaBai = Resources.LoadAll<Sprite>("Cards");

        var laBaiObj = Resources.Load<GameObject>("LaBai");

        var spriteArray = Resources.LoadAll<Sprite>("Cards");

        foreach (var item in spriteArray)
        {
            var obj = Instantiate(laBaiObj, _mainCanvas.transform);
            obj.transform.localScale = Vector3.one * Const.ScaleSizeLaBai_DaDanh;

            obj.transform.GetComponent<Image>().sprite = item;
            obj.transform.SetAsFirstSibling();
            _boBaiObj.Add(obj);
        }

        // Needs at least one card sprite; with none, index 0 throws here.
        _sizeLaBai = _boBaiObj[0].GetComponent<RectTransform>().sizeDelta;
        _spriteLaBai0 = _boBaiObj[0].GetComponent<Image>().sprite;
    }

    /// <summary>
    /// Puts each card's face sprite back, undoing the back sprite that a face-down play left on it.
    /// </summary>
    private void ReloadSprites()
    {
        for (int i = 0; i < _listSpritesLaBai.Length; i++)
        {
            _boBaiObj[i].GetComponent<Image>().sprite = _listSpritesLaBai[i];
        }
    }

    /// <summary>
    /// Creates an empty played list for every seat and hides every turn border. It must follow
    /// TimObject, which sizes _playersObj and _borderAvatars.
    /// </summary>
    private void KhoiTaoBien()
    {
        _dsBaiDaDanh = new Dictionary<int, List<int>>();
        _dsBaiTon.Clear();
        var i = 0;
        foreach (Transform item in _playersObj)
        {
            _borderAvatars[i].SetActive(false);
            _dsBaiDaDanh[i] = new List<int>();
            i++;
        }

        _isKetThuc = false;
        for (i = 0; i < m_vanBai.SoNguoiChoi; i++)
        {
            _timeCho[i] = 0;
        }
    }

    /// <summary>
    /// Returns every card to the middle stack, hidden, untinted and at played-card scale, then
    /// forces any running tween on it to its end.
    /// </summary>
    public void ChuyenHetBaiVaoGiua()
    {
        foreach (var item in _boBaiObj)
        {
            item.transform.SetParent(_boBaiMiddle.transform, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one * Const.ScaleSizeLaBai_DaDanh;
            item.transform.SetAsFirstSibling();
            item.GetComponentInChildren<Image>().color = Color.white;
            item.SetActive(false);
            ForceCompleteTween(item);
        }
    }

    public void XoaAllPlayer()
    {
        if (_playerContent != null)
            Destroy(_playerContent.gameObject);
    }

    /// <summary>
    /// Rebuilds the seat layout for the current player count. The prefab must contain children
    /// Player1..PlayerN, each with BackCard, Avatar (holding Body, TenText, ChipText, Emotion and
    /// Border) and Chat; a missing name makes Find return null and the next member access throw.
    /// </summary>
    private void TimObject()
    {
        // Tìm kiếm và khởi tạo các biến ở đây
        XoaAllPlayer();
        var pre_temp = Resources.Load<GameObject>("Prefab/Players/" + m_vanBai.SoNguoiChoi);
        _playerContent = Instantiate(pre_temp, _mainCanvas.transform, false).transform;

        _playersObj = new Transform[m_vanBai.SoNguoiChoi];

        int i = 0;
        //Player 1 là bắt đầu từ con người
        for (i = 0; i < m_vanBai.SoNguoiChoi; i++)
        {
            _playersObj[i] = _playerContent.Find($"Player{i + 1}");
        }

        _backCards = new GameObject[_playersObj.Length];
        _avatars = new GameObject[_playersObj.Length];
        _emotionImages = new Image[_playersObj.Length];
        _nameTexts = new Text[_playersObj.Length];
        _xuTexts = new Text[_playersObj.Length];
        _chats = new GameObject[_playersObj.Length];
        _borderAvatars = new GameObject[_playersObj.Length];

        i = 0;

        foreach (Transform item in _playersObj)
        {
            _backCards[i] = item.transform.Find("BackCard").gameObject;
            // Every seat's back-card pile is shrunk to 0.8 scale and hidden until dealing reaches
            // that seat.
            _backCards[i].transform.localScale = Vector3.one * 0.8f;
            _backCards[i].SetActive(false);

            var avatarParant = item.transform.Find("Avatar").gameObject;
            _avatars[i] = avatarParant.transform.Find("Body").gameObject;
            _nameTexts[i] = avatarParant.transform.Find("TenText").GetComponent<Text>();
            _xuTexts[i] = avatarParant.transform.Find("ChipText").GetComponent<Text>();
            _emotionImages[i] = avatarParant.transform.Find("Emotion").GetComponent<Image>();
            _chats[i] = item.transform.Find("Chat").gameObject;
            _chats[i].SetActive(false);
            _borderAvatars[i] = avatarParant.transform.Find("Border").gameObject;
            i++;
        }

        // Coins from the previous round are destroyed here; FlyingCoinsToMiddle later replaces the
        // array.
        if (_flyingCoins != null)
        {
            for (i = 0; i < _flyingCoins.Length; i++)
            {
                Destroy(_flyingCoins[i]);
            }
        }

        preFlareLose = Resources.Load<GameObject>("Particles/FlareLose");
        preTextDec = Resources.Load<GameObject>("Texts/MoneyDecrease");
        preFlareWin = Resources.Load<GameObject>("Particles/FlareWin");
        preTextInc = Resources.Load<GameObject>("Texts/MoneyIncrease");
        _playerContent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves the listed cards under the seat's transform, clears their click listeners, turns them
    /// face-down instantly (UpBai with zero time) and shows them. Only the local seat's deal starts
    /// the animation coroutine, and that coroutine also animates the card backs for every other
    /// seat.
    /// </summary>
    public void ChiaBai(ChiaBaiEventArgs args)
    {
        int indexPlayer = args.PlayerIndex;
        List<int> danhSachQuanBai = new List<int>(args.DanhSachQuanBai);

        for (int i = 0; i < danhSachQuanBai.Count; i++)
        {
            var item = danhSachQuanBai[i];
            _boBaiObj[item].transform.SetParent(_playersObj[indexPlayer].transform);

            _boBaiObj[item].GetComponent<Button>().onClick.RemoveAllListeners();
            UpBai(item, 0, 0);

            _boBaiObj[item].SetActive(true);
        }
        if (indexPlayer == 0)
            StartCoroutine(HienThiChiaBai(danhSachQuanBai));
    }

    /// <summary>
    /// Deals round-robin. For each card j it visits every seat: seat 0 gets its j-th real card, and
    /// each other seat gets a temporary back clone. After each step it waits ThoiGianChiaBai and
    /// then until the round state is ChiaBai, so dealing pauses while the state is anything else.
    /// When it finishes, it enables clicks, sends the antes and raises ChiaXongHandler.
    /// </summary>
    private IEnumerator HienThiChiaBai(List<int> danhSachBai)
    {
        int dirtyCheck = RealPlay.VanBaiIndex;
        _boBaiMiddle.transform.SetAsLastSibling();
        Vector3 translate = Vector3.zero;
        int indexP = 0;
        for (int j = 0; j < danhSachBai.Count; j++)
        {

            for (indexP = 0; indexP < _playersObj.Length; indexP++)
            {
                // The card index depends only on j, and it is used only in the seat 0 branch.
                var i = danhSachBai[j];
                if (indexP == 0)
                {
                    // Local cards fan out one card width apart, 30 units below the back pile. For
                    // example, with a width of 100 the card for j = 2 lands at x + 200.
                    translate = new Vector3(j * _sizeLaBai.x, -30, 0);
                    _baiDaChon = null;
                    _laBaiDaChon = -1;

                    // Cards travel at double scale while being dealt to the local hand.
                    _boBaiObj[i].transform.localScale = Vector2.one * 2;
                    _boBaiObj[i].transform.SetAsLastSibling();
                    _matBaiVoHinh.transform.SetParent(_playersObj[indexP].transform);
                    _matBaiVoHinh.transform.localPosition = _backCards[indexP].transform.localPosition + translate;
                    iTween.MoveTo(_boBaiObj[i], _matBaiVoHinh.transform.position, Const.ThoiGianBaiDiChuyen);
                    // The flip uses the move duration as both its length and its delay, so it
                    // starts when the card lands.
                    LatBai(i, Const.ThoiGianBaiDiChuyen, Const.ThoiGianBaiDiChuyen);
                }
                else
                {
                    GameObject temp = Instantiate(_tempMatBai, _tempMatBai.transform.parent);
                    temp.transform.localPosition = Vector3.zero;
                    temp.transform.SetAsLastSibling();
                    temp.GetComponent<Image>().enabled = true;
                    iTween.MoveTo(temp, _backCards[indexP].transform.position, Const.ThoiGianBaiDiChuyen);
                    // The clone is destroyed when its move ends, leaving only the seat's back pile
                    // visible.
                    Destroy(temp, Const.ThoiGianBaiDiChuyen);
                }

                Singleton<AudioManager>.Instance.PlaySoundDiv();
                yield return new WaitForSeconds(Const.ThoiGianChiaBai);
                // Checked after each wait, so a round restarted mid-deal stops this coroutine
                // before it touches the newer round's objects.
                if (RealPlay.IsVanBaiDirty(dirtyCheck)) yield break;

                if (indexP != 0)
                {
                    _backCards[indexP].SetActive(true);
                }
                else
                {
                    _backCards[0].SetActive(false);
                }
                yield return new WaitUntil(() => { return Enviroment.TrangThaiVanBai == Catte.VanBaiState.ChiaBai; });
                if (RealPlay.IsVanBaiDirty(dirtyCheck)) yield break;
            }
        }
        // Assumes six cards per seat; for example, 4 seats leave 52 - 24 = 28.
        _soBaiConLai = 52 - _playersObj.Length * 6;
        _numberCardLeft.text = _soBaiConLai.ToString();
        _numberCardLeft.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < danhSachBai.Count; i++)
        {
            var laBai = danhSachBai[i];
            // laBai is a fresh local on each iteration, so each closure selects its own card
            // rather than the last one.
            _boBaiObj[laBai].GetComponent<Button>().onClick.AddListener(() =>
            {
                ChonLaBaiLenXuong(laBai);
            });
        }

        FlyingCoinsToMiddle();

        GameEvents.ChiaXongHandler?.Invoke();
    }

    /// <summary>
    /// Each seat's coin flies from its money text toward the middle but stops short. Dividing the
    /// distance by 1.1 covers about 91% of it; for example, 110 units becomes 100. Every seat is
    /// charged SoTienCuoc, which ThayDoiXu shows as a negative amount.
    /// </summary>
    private void FlyingCoinsToMiddle()
    {
        if (_flyingCoins != null)
        {
            for (int i = 0; i < _flyingCoins.Length; i++)
            {
                Destroy(_flyingCoins[i]);
            }
        }

        _flyingCoins = new GameObject[_playersObj.Length];
        var distanceXu = new ObscuredLong[_playersObj.Length];

        var temp_flyingCoin = Resources.Load<GameObject>("Prefab/FlyingCoin");

        for (int i = 0; i < _flyingCoins.Length; i++)
        {
            _flyingCoins[i] = Instantiate(temp_flyingCoin, _mainCanvas.transform);
            _flyingCoins[i].transform.position = _xuTexts[i].transform.position;
            _flyingCoins[i].transform.SetAsLastSibling();
            Vector3 distance = _boBaiMiddle.transform.position - _flyingCoins[i].transform.position;

            Vector3 sendVector = new Vector3(distance.x / 1.1f, distance.y / 1.1f, 0);
            Vector3 targetPos = _xuTexts[i].transform.position + sendVector;

            _flyingCoins[i].GetComponent<FlyingCoin>().MoveTo(targetPos, Const.ThoiGianBaiDiChuyen * 3, false);
            distanceXu[i] = -m_vanBai.SoTienCuoc;
        }
        ThayDoiXu(distanceXu);
    }

    /// <summary>
    /// Sends every seat's coin to the winner's money text. Nothing happens if dealing never created
    /// coins this session.
    /// </summary>
    private void FlyingCoinsToWinner(int winner)
    {
        if (_flyingCoins == null) return;
        for (int i = 0; i < _flyingCoins.Length; i++)
        {
            _flyingCoins[i].GetComponent<FlyingCoin>().MoveTo(_xuTexts[winner].transform.position, Const.ThoiGianBaiDiChuyen * 3, true);
        }
    }

    /// <summary>
    /// The bubble text depends on the round: up to 4, exactly 5, or exactly 6; any later round
    /// shows no bubble. The card is recorded in _dsBaiTon before the dimming pass so that pass
    /// skips it and it keeps MauLaBaiTon.
    /// </summary>
    private void AnTon(int indexPlayer, int laBaiTon)
    {
        LogDebug.Log("La bai ton: " + laBaiTon);
        if (_passedRound <= 4)
            Chat(indexPlayer, "<color=#ffff00ff>Tồn</color>", true);
        else if (_passedRound == 5)
            Chat(indexPlayer, "<color=#ffff00ff>Cúp</color>", true);
        else if (_passedRound == 6)
            Chat(indexPlayer, "<color=#ffff00ff>Thắng</color>", true);

        _dsBaiTon.Add(laBaiTon);

        _boBaiObj[laBaiTon].GetComponent<Image>().color = Const.MauLaBaiTon;
        BoiDenBaiDaDanh();
    }

    /// <summary>
    /// Highlights the active seat and shows the hit button only on seat 0's turn. The face-down
    /// button is offered only before round 5.
    /// </summary>
    private void DoiLuot(int indexPlayer)
    {
        SetBorderDenLuot(indexPlayer);
        _buttonDanh.SetActive(indexPlayer == 0);
        if (_passedRound < 5)
        {
            _buttonUp.SetActive(indexPlayer == 0);
        }
    }

    /// <summary>
    /// Round 5 gathers every played card back to the middle and lays out the other seats' remaining
    /// cards, then relabels the hit button. Round 6 only relabels it. Any other round restores the
    /// default label.
    /// </summary>
    private void DoiRound(int passRound)
    {
        _passedRound = passRound;
        if (_passedRound == 5)
        {
            DonBaiChuanBiChung();

            _buttonDanh.GetComponentInChildren<Text>().text = "Chưng";
            _buttonUp.SetActive(false);
        }
        else if (_passedRound == 6)
        {
            _buttonDanh.GetComponentInChildren<Text>().text = "Xổ";
            _buttonUp.SetActive(false);
        }
        else
        {
            _buttonDanh.GetComponentInChildren<Text>().text = "Đánh";
        }
    }

    /// <summary>
    /// Finds the seat's cards by parent name, Player{indexP+1}, and sends them all to the middle;
    /// each card adds one to the remaining count. For example, indexP 2 matches cards under
    /// Player3.
    /// </summary>
    private void GucTung(int indexP)
    {
        Chat(indexP, "<color=silver>Gục Tùng</color>");
        foreach (var item in _boBaiObj)
        {
            if (item.transform.parent.name == "Player" + (indexP + 1))
            {
                item.transform.SetParent(_boBaiMiddle.transform, true);
                item.transform.SetAsFirstSibling();

                iTween.MoveTo(item, _boBaiMiddle.transform.position, Const.ThoiGianBaiDiChuyen * 2);
                _numberCardLeft.text = ++_soBaiConLai + "";
            }
        }
        _backCards[indexP].SetActive(false);
    }

    /// <summary>
    /// The counter rises only for cards not already parented to the middle, so a card already
    /// collected is not counted twice.
    /// </summary>
    private void DonBaiChuanBiChung()
    {

        foreach (var vanBaiCuaTungNguoi in _dsBaiDaDanh)
        {
            foreach (var index in vanBaiCuaTungNguoi.Value)
            {
                if (_boBaiObj[index].transform.parent != _boBaiMiddle.transform)
                {
                    _numberCardLeft.text = ++_soBaiConLai + "";
                }
                _boBaiObj[index].transform.SetParent(_boBaiMiddle.transform, true);
                _boBaiObj[index].transform.SetAsFirstSibling();

                iTween.MoveTo(_boBaiObj[index], _boBaiMiddle.transform.position, Const.ThoiGianBaiDiChuyen * 2);
            }
            _backCards[vanBaiCuaTungNguoi.Key].SetActive(false);
        }

        int[] kieuAn = new int[m_vanBai.SoNguoiChoi];
        // Every card still under a seat other than seat 0 is placed at that seat's back pile,
        // turned face-down instantly and moved to that seat's slot-2 position.
        for (int i = 0; i < _boBaiObj.Count; i++)
        {
            var item = _boBaiObj[i];
            var name = item.transform.parent.name;
            if (name.Contains("Player"))
            {
                LogDebug.Log("Name: " + name.Substring(name.Length - 1));
                // The seat comes from the last character of the parent name, so Player3 gives 2.
                // Only single-digit seat numbers parse this way.
                var indexP = int.Parse(name.Substring(name.Length - 1)) - 1;

                if (indexP == 0) continue;

                item.transform.position = _backCards[indexP].transform.position;
                item.transform.SetAsFirstSibling();

                UpBai(i, 0, 0);

                iTween.MoveTo(item, PositionShowCard(indexP, 2), Const.ThoiGianBaiDiChuyen * 2);
            }
        }
    }

    /// <summary>
    /// Toggles which local card is raised. Both tweens are forced to their end first, so the
    /// positions read below are final. Clicking the raised card lowers it and clears the selection.
    /// Clicking another card lowers the old one to the seat's baseline y, then raises and tints the
    /// new one instantly through MoveAdd with zero time.
    /// </summary>
    public void ChonLaBaiLenXuong(int laBai)
    {
        if (laBai < 0 || laBai >= 52) return;
        Singleton<AudioManager>.Instance.PlayAudio("Click");
        var yLaBaiNguoiChoi = _playersObj[0].transform.position.y;
        ForceCompleteTween(_boBaiObj[laBai]);
        if (_baiDaChon)
        {
            ForceCompleteTween(_baiDaChon);
        }

        // Dung co lai
        if (_baiDaChon == _boBaiObj[laBai])
        {
            var oldPos = _baiDaChon.transform.position;
            _baiDaChon.transform.position = new Vector3(oldPos.x, yLaBaiNguoiChoi, oldPos.z);
            _baiDaChon.GetComponentInChildren<Image>().color = Color.white;
            _baiDaChon = null;
            _laBaiDaChon = -1;
            return;
        }

        // Hoi lai vi tri la cu
        if (_baiDaChon != null)
        {
            var newPos = _baiDaChon.transform.position;
            _baiDaChon.transform.position = new Vector3(newPos.x, yLaBaiNguoiChoi, newPos.z);
            _baiDaChon.GetComponentInChildren<Image>().color = Color.white;
        }

        _baiDaChon = _boBaiObj[laBai];
        _laBaiDaChon = laBai;
        var pos = _baiDaChon.transform.position;
        iTween.MoveAdd(_baiDaChon, new Vector3(0, Const.UpDownLaBai, 0), 0);
        _baiDaChon.GetComponentInChildren<Image>().color = Const.BoiDenLaBai_Nhat;
    }

    /// <summary>
    /// Does nothing unless a card is selected. An actionType of 1 maps to the action for the
    /// current round (Chung in 5, Xo in 6, otherwise Danh); any other value means face-down. The
    /// HitCard is filled before the selection is cleared, then RealPlayerHitHandler sends it.
    /// </summary>
    public void Hit(int actionType)
    {
        if (_baiDaChon != null && _laBaiDaChon >= 0)
        {
            HitCard hitCard;
            hitCard.laBai = _laBaiDaChon;

            if (actionType == 1)
            {
                if (_passedRound == 5)
                    hitCard.actionHit = ActionHit.Chung;
                else if (_passedRound == 6)
                    hitCard.actionHit = ActionHit.Xo;
                else
                    hitCard.actionHit = ActionHit.Danh;
            }
            else
            {
                hitCard.actionHit = ActionHit.Up;
            }

            // Passing the raised card toggles it down and resets _laBaiDaChon to -1.
            ChonLaBaiLenXuong(_laBaiDaChon);
            GameEvents.RealPlayerHitHandler?.Invoke(hitCard);
        }
    }

    /// <summary>
    /// Turns every border off, then turns on only the active seat's border.
    /// </summary>
    public void SetBorderDenLuot(int indexP)
    {
        LogDebug.Log(RealPlay.VanBaiIndex + $" Den luot nguoi choi: {indexP}/{_borderAvatars.Length}");
        foreach (GameObject item in _borderAvatars)
        {
            item.SetActive(false);
        }

        _borderAvatars[indexP].SetActive(true);
    }

    /// <summary>
    /// Shows a play for any seat. A face-down play swaps in the back sprite. Chung brings the card
    /// and every chat bubble to the front, then flips the card for other seats or moves seat 0's
    /// card to slot 2. Xo flips instantly and moves to slot 0 in half the time. Danh flips
    /// instantly.
    /// </summary>
    public void DanhBai(int indexP, HitCard hitCard)
    {
        int laBai = hitCard.laBai;
        _boBaiObj[laBai].GetComponent<Button>().onClick.RemoveAllListeners();
        _boBaiObj[laBai].SetActive(true);

        // Nếu là up bài
        if (hitCard.actionHit == ActionHit.Up)
        {
            Chat(indexP, "Úp");
            _boBaiObj[laBai].GetComponentInChildren<Image>().sprite = _backCardSprite;
        }
        else if (hitCard.actionHit == ActionHit.Chung)
        {
            Chat(indexP, "Chưng " + GameRules.GetName(hitCard.laBai, true));

            _boBaiObj[laBai].transform.SetAsLastSibling();
            foreach (var item in _chats)
            {
                item.transform.SetAsLastSibling();
            }
            if (indexP != 0)
                LatBai(laBai, Const.ThoiGianBaiDiChuyen);
            else
                iTween.MoveTo(_boBaiObj[laBai], PositionShowCard(indexP, 2), Const.ThoiGianBaiDiChuyen);
        }
        else if (hitCard.actionHit == ActionHit.Xo)
        {
            Chat(indexP, "Xổ " + GameRules.GetName(hitCard.laBai, true));

            _boBaiObj[laBai].transform.SetAsFirstSibling();
            LatBai(laBai, 0, 0);
            iTween.MoveTo(_boBaiObj[laBai], PositionShowCard(indexP, 0), Const.ThoiGianBaiDiChuyen / 2);
        }
        else if (hitCard.actionHit == ActionHit.Danh)
        {
            Chat(indexP, GameRules.GetName(hitCard.laBai, true));
            LatBai(laBai, 0, 0);
            Singleton<AudioManager>.Instance.PlaySoundHitCard();
        }

        // Danh and face-down plays join the seat's row. Non-local cards start at the back pile.
        // The sibling index equals the number of cards already played, so earlier cards sit
        // beneath later ones, and the target slot uses that same count.
        if (hitCard.actionHit == ActionHit.Danh || hitCard.actionHit == ActionHit.Up)
        {
            _boBaiObj[laBai].GetComponentInChildren<Image>().color = Color.white;
            _boBaiObj[laBai].transform.localScale = Vector2.one * Const.ScaleSizeLaBai_DaDanh;
            if (indexP != 0)
                _boBaiObj[laBai].transform.position = _backCards[indexP].transform.position;

            _boBaiObj[laBai].GetComponent<Button>().onClick.RemoveAllListeners();

            var soXepBai = _dsBaiDaDanh[indexP].Count;
            _boBaiObj[laBai].transform.SetSiblingIndex(soXepBai);

            var numberHited = _dsBaiDaDanh[indexP].Count;
            iTween.MoveTo(_boBaiObj[laBai], PositionShowCard(indexP, numberHited), Const.ThoiGianBaiDiChuyen);
        }

        // After Hit the selection is already -1, and the range guard makes this call do nothing.
        // Otherwise it lowers whichever local card is still raised.
        if (indexP == 0)
            ChonLaBaiLenXuong(_laBaiDaChon);

        _boBaiObj[laBai].GetComponentInChildren<Image>().color = Color.white;
        // Added last, so the first card a seat plays goes to slot 0 and the count read above
        // excludes this card.
        _dsBaiDaDanh[indexP].Add(laBai);
    }

    /// <summary>
    /// Resets the seat's waiting time. The voice clip is chosen by (card + 4) % 52; for example,
    /// card 50 gives 2. Outside face-down plays a voice line plays 95% of the time, and always in
    /// rounds 5 and 6.
    /// </summary>
    public void DanhBaiVoice(int indexP, HitCard hitCard)
    {
        _timeCho[indexP] = 0;

        var laBaiKeu = (hitCard.laBai + 4) % 52;

        // Nếu không phải up bài
        if (hitCard.actionHit != ActionHit.Up)
        {
            if (rd.Next(0, 100) < 95 || _passedRound == 5 || _passedRound == 6)
            {
                RealPlay.Instance.PlayVoice(indexP, RealPlay.m_AiVoice.GetVoiceAudio(laBaiKeu));

            }

            bool tinhToan = false;
            // Only non-local seats react, and only while _autoAIUser is true. The extra reactions
            // need the clip index divided by 4 to equal 12; for example, card 44 gives 48, and 48
            // / 4 = 12.
            if (indexP != 0 && _autoAIUser == true)
            {
                if (laBaiKeu / 4 == 12)
                {
                    // 25% chance, or certain from round 4 on. tinhToan records whether this seat
                    // reacted, which decides whether the second seat below uses a sprite emote or
                    // an action.
                    if (rd.Next(0, 100) < 25 || _passedRound >= 4)
                    {
                        RealPlay.Instance.playerAction(indexP,
                        new AILab.EventHit(AILab.ActionType.TaoManh, 1));
                        tinhToan = true;
                    }
                    // A separate 25% roll picks a random seat other than the player.
                    if (rd.Next(0, 100) < 25)
                    {
                        var nguoiChois = new List<int>();
                        for (int i = 0; i < m_nguoiChois.Length; i++)
                        {
                            nguoiChois.Add(i);
                        }
                        nguoiChois.Remove(indexP);

                        var nguoiChoiKhac = nguoiChois[rd.Next(0, nguoiChois.Count)];
                        if (tinhToan)
                        {
                            RealPlay.Instance.playerSprite(nguoiChoiKhac,
                            new AILab.EventHit(AILab.ActionType.KinhNgac, 2));
                        }
                        else
                        {
                            RealPlay.Instance.playerAction(nguoiChoiKhac,
                            new AILab.EventHit(AILab.ActionType.KinhNgac, 2));
                        }
                    }
                }
            }

        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySoundClick();
        }
    }

    /// <summary>
    /// Records the AnTon so GucTungVoice can pick reactors later. There is a 30% chance of an emote
    /// for a non-local seat, or for seat 0 when _autoAIUser is true.
    /// </summary>
    public void AnTonVoice(int indexP, int laBaiTon)
    {
        _isNguoiChoisAnTon[indexP] = true;

        if ((indexP != 0 || _autoAIUser == true) && rd.Next(0, 100) < 30)
            RealPlay.Instance.playerAction(indexP,
                        new AILab.EventHit(AILab.ActionType.TaoManh, 1));
    }

    /// <summary>
    /// When seat 0 folds, a random other seat that announced AnTon reacts: 80% through an action
    /// and otherwise through a sprite. When another seat folds, a 50/50 roll chooses between the
    /// folder itself (60% chance of a sprite) and a 60% chance that a seat which announced AnTon
    /// reacts.
    /// </summary>
    public void GucTungVoice(int indexP)
    {
        var nguoiChoiAn = new List<int>();
        if (indexP == 0)
        {
            for (int i = 1; i < m_nguoiChois.Length; i++)
            {
                if (_isNguoiChoisAnTon[i]) nguoiChoiAn.Add(i);
            }
            int kieuContent = rd.Next(0, 100);

            if (nguoiChoiAn.Count != 0)
            {
                var index = nguoiChoiAn[rd.Next(0, nguoiChoiAn.Count)];
                if (kieuContent < 80)
                {
                    RealPlay.Instance.playerAction(index, new AILab.EventHit(AILab.ActionType.NguNguoi, 1));
                }
                else
                {
                    RealPlay.Instance.playerSprite(index, new AILab.EventHit(AILab.ActionType.NguNguoi, 1));
                }
            }
        }
        else
        {
            var num = rd.Next(0, 100);
            if (num < 50)
            {
                if (rd.Next(0, 100) < 60)
                    RealPlay.Instance.playerSprite(indexP,
                    new AILab.EventHit(AILab.ActionType.NanQua, 1));
            }
            else
            {
                if (rd.Next(0, 100) < 60)
                {
                    for (int i = 1; i < m_nguoiChois.Length; i++)
                    {
                        if (_isNguoiChoisAnTon[i] && (i != 0 || _autoAIUser == true)) nguoiChoiAn.Add(i);
                    }
                    if (nguoiChoiAn.Count <= 0)
                        return;

                    var index = nguoiChoiAn[rd.Next(0, nguoiChoiAn.Count)];
                    int kieuContent = rd.Next(0, 100);
                    if (kieuContent < 80)
                    {
                        RealPlay.Instance.playerAction(index,
                        new AILab.EventHit(AILab.ActionType.NguNguoi, 2));
                    }
                    else
                    {
                        RealPlay.Instance.playerSprite(index,
                        new AILab.EventHit(AILab.ActionType.NguNguoi, 2));
                    }
                }
            }
        }
        _isNguoiChoisGucTung[indexP] = true;
    }

    /// <summary>
    /// Seat 0 is skipped unless _autoAIUser is true. Rank 1 reacts as the winner and every other
    /// rank as a loser. The else-if draws a second roll, so the second emote's real chance is (1 -
    /// first) × second. For AnTrang that is 0.6 × 0.2 = 12%; for BinhThuong it is 0.85 × 0.15 ≈
    /// 12.75%, and the winner reacts 60% of the time.
    /// </summary>
    public void KetThucEmotion(KieuKetThuc kieuKT, ObscuredLong[] soTienThayDoi, int[] dsXepHang)
    {
        if (kieuKT == KieuKetThuc.AnTrang)
        {
            for (int i = 0; i < dsXepHang.Length; i++)
            {
                if (i == 0 && _autoAIUser == false)
                    continue;
                switch (dsXepHang[i])
                {
                    case 1:
                        RealPlay.Instance.playerAction(i,
                        new AILab.EventHit(AILab.ActionType.VoDoi, 2));
                        break;
                    default:
                        if (rd.Next(0, 100) < 40)
                        {
                            RealPlay.Instance.playerSprite(i,
                            new AILab.EventHit(AILab.ActionType.KinhNgac, 3));
                        }
                        else if (rd.Next(0, 100) < 20)
                        {
                            RealPlay.Instance.playerSprite(i,
                            new AILab.EventHit(AILab.ActionType.KinhNgac, 2));
                        }
                        break;
                }
            }
        }

        if (kieuKT == KieuKetThuc.BinhThuong)
        {
            for (int i = 0; i < dsXepHang.Length; i++)
            {
                if (i == 0 && _autoAIUser == false)
                    continue;
                switch (dsXepHang[i])
                {
                    case 1:
                        if (rd.Next(0, 100) < 60)
                            RealPlay.Instance.playerAction(i,
                            new AILab.EventHit(AILab.ActionType.VoDoi, 2));
                        break;
                    default:
                        if (rd.Next(0, 100) < 15)
                        {
                            RealPlay.Instance.playerSprite(i,
                            new AILab.EventHit(AILab.ActionType.KinhNgac, 3));
                        }
                        else if (rd.Next(0, 100) < 15)
                        {
                            RealPlay.Instance.playerSprite(i,
                            new AILab.EventHit(AILab.ActionType.KinhNgac, 2));
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Starts at the seat's back pile and moves a third of the horizontal distance and 1/2.1 of the
    /// vertical distance toward the middle. Each slot then steps 0.4 card widths, converted from
    /// pixels to world units, and drops 0.2. For example, with a width of 100 px at 100 pixels per
    /// unit, slot 3 adds x 0.8, and slot 0 sits 0.4 to the left.
    /// </summary>
    private Vector3 PositionShowCard(int indexP, int soLaHited)
    {
        Vector3 distance = _boBaiMiddle.transform.position - _backCards[indexP].transform.position;
        Vector3 sendVector = new Vector3(distance.x / 3, distance.y / 2.1f, 0);
        Vector3 customVector =
        new Vector3(
                (_sizeLaBai.x *
                ((soLaHited - 1) * 0.4f)) /
                _spriteLaBai0.pixelsPerUnit, -0.2f, 0
                );
        return _backCards[indexP].transform.position + sendVector + customVector;
    }

    /// <summary>
    /// Tints every played card except those announced through AnTon with the light shade. The
    /// overload below uses the dark shade and has no such exception.
    /// </summary>
    private void BoiDenBaiDaDanh()
    {
        foreach (List<int> listIn in _dsBaiDaDanh.Values)
        {
            for (int i = 0; i < listIn.Count; i++)
            {
                int indexBai = listIn[i];
                if (!_dsBaiTon.Contains(indexBai))
                    _boBaiObj[indexBai].GetComponent<Image>().color = Const.BoiDenLaBai_Nhat;
            }
        }
    }

    private void XoaAllTextVaParticle()
    {
        for (int i = 0; i < _listTextParticle.Count; i++)
        {
            Destroy(_listTextParticle[i]);
        }
        _listTextParticle.Clear();
    }

    private void XoaAllTextMoney()
    {
        for (int i = 0; i < _listTextMoney.Count; i++)
        {
            Destroy(_listTextMoney[i]);
        }
        _listTextMoney.Clear();
    }

    /// <summary>
    /// Shows one money text per seat, a rising prefab for gains (or for seat 0 when rewarded) and a
    /// falling one otherwise. Each text moves a quarter of the horizontal and half of the vertical
    /// distance toward the middle. The amount for seat 0 chooses the sound, so the array must have
    /// at least one entry.
    /// </summary>
    public void ThayDoiXu(ObscuredLong[] soTienThayDoi)
    {
        for (int i = 0; i < soTienThayDoi.Length; i++)
        {
            // At the end of a round, losses are skipped and only gains and zero amounts get a
            // text.
            if (soTienThayDoi[i] < 0 && _isKetThuc == true)
            {
                continue;
            }
            GameObject txtMoney;
            if (soTienThayDoi[i] > 0 || (i == 0 && VideoPromoteManager.IsRewarded))
            {
                txtMoney = Instantiate(preTextInc, _avatars[i].transform, false);
            }
            else
            {
                txtMoney = Instantiate(preTextDec, _avatars[i].transform, false);
            }

            string sign = "";
            if (soTienThayDoi[i] > 0) sign = "+";
            string content = sign + soTienThayDoi[i].ToString("N0");
            // At the end, a rewarded gain for seat 0 shows a doubled suffix, and a rewarded zero
            // shows a fixed phrase instead of the number.
            if (i == 0 && _isKetThuc && VideoPromoteManager.IsRewarded && soTienThayDoi[i] > 0)
            {
                content = sign + soTienThayDoi[0].ToString("N0") + "<size=100>x</size><size=150>2</size>";
            }
            if (i == 0 && _isKetThuc && VideoPromoteManager.IsRewarded && soTienThayDoi[i] == 0)
            {
                content = "Hồi Mã Thương";
            }
            txtMoney.GetComponent<Text>().text = content;

            var canvas = txtMoney.GetComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "UI";
            canvas.sortingOrder = 1;
            txtMoney.GetComponent<Text>().fontSize = 120;

            var distance = _boBaiMiddle.transform.position - txtMoney.transform.position;
            var sendVector = new Vector3(distance.x / 4, distance.y / 2, 0);
            iTween.MoveTo(txtMoney, _backCards[i].transform.position + sendVector, 1);
            // During play, texts are removed after TimeChangeXu; at the end they stay on screen.
            if (!_isKetThuc) Destroy(txtMoney, Const.TimeChangeXu);
            _listTextMoney.Add(txtMoney);
        }

        if (!_isKetThuc)
        {
            if (soTienThayDoi[0] < 0)
            {
                Singleton<AudioManager>.Instance.PlayAudio("Aww");
            }
            else
            {
                Singleton<AudioManager>.Instance.PlayAudio("Clap");
            }
        }
        else
        {
            if (soTienThayDoi[0] < 0)
            {
                Singleton<AudioManager>.Instance.PlayAudio("Lose");
            }
            else if (soTienThayDoi[0] > 0)
            {
                Singleton<AudioManager>.Instance.PlayAudio("Win");
            }
            else
            {
                Singleton<AudioManager>.Instance.PlayAudio("GoodResult");
            }
        }
    }

    /// <summary>
    /// _isKetThuc is set first so that ThayDoiXu, run later by the coroutine, treats the amounts as
    /// final. SetupObjEnd clears last round's effects before new ones are added. Rank 1 wins (with
    /// a label depending on the round and the end type), -1 folded, and any other rank lost.
    /// </summary>
    private void KetThuc(KieuKetThuc kieuKT, ObscuredLong[] soTienThayDoi, int[] dsXepHang)
    {
        _isKetThuc = true;
        ResetTimeChoVoice();
        SetupObjEnd();

        for (int i = 0; i < dsXepHang.Length; i++)
        {
            BoiDenBaiDaDanh(i);

            GameObject hieuUng, txtMoney;
            switch (dsXepHang[i])
            {
                case 1:
                    hieuUng = Instantiate(preFlareWin, _avatars[i].transform, false);
                    txtMoney = Instantiate(preTextInc, _avatars[i].transform, false);
                    if (kieuKT == KieuKetThuc.BinhThuong)
                    {
                        if (_passedRound == 4)
                            txtMoney.GetComponent<Text>().text = "THẮNG TÙNG";
                        else
                            txtMoney.GetComponent<Text>().text = "THẮNG";
                    }
                    else
                    {
                        txtMoney.GetComponent<Text>().text = "ĂN TRẮNG";
                    }

                    if (i == 0)
                    {
                        winParticle.SetActive(true);
                    }

                    FlyingCoinsToWinner(i);
                    break;
                case -1:
                    hieuUng = Instantiate(preFlareLose, _avatars[i].transform, false);
                    txtMoney = Instantiate(preTextDec, _avatars[i].transform, false);
                    txtMoney.GetComponent<Text>().text = "GỤC TÙNG";
                    break;
                default:
                    hieuUng = Instantiate(preFlareLose, _avatars[i].transform, false);
                    txtMoney = Instantiate(preTextDec, _avatars[i].transform, false);
                    txtMoney.GetComponent<Text>().text = "THUA";
                    break;
            }
            txtMoney.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
            txtMoney.GetComponent<Text>().fontSize = 90;
            var canvas = txtMoney.GetComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "UI";
            canvas.sortingOrder = 1;

            _listTextParticle.Add(hieuUng);
            _listTextParticle.Add(txtMoney);
            _backCards[i].SetActive(false);
        }
        // Money texts, the replay button and the level check are left to the coroutine so the end
        // effects show first.
        StartCoroutine(ShowVideoKetThuc(soTienThayDoi));
    }

    /// <summary>
    /// After ThoiGianChoAI it may offer a video for a win or a loss and waits until the video fills
    /// or rewards. If no reward was given and an interstitial is loaded, it shows the interstitial
    /// behind a two-second loading notice. Only then does it show the money change, and one second
    /// later the replay button and the level check.
    /// </summary>
    IEnumerator ShowVideoKetThuc(ObscuredLong[] soTienThayDoi)
    {
        yield return new WaitForSeconds(Const.ThoiGianChoAI);

        long tempXu = ObscuredPrefs.GetLong("playerXu");
        if (soTienThayDoi[0] > 0)
        {
            if (VideoPromoteManager.ShowEndGamePromoteWin(soTienThayDoi[0]))
            {
                yield return new WaitUntil(() =>
                {
                    return VideoPromoteManager.isFillingDone || VideoPromoteManager.IsRewarded;
                });
            }
        }
        else if (soTienThayDoi[0] < 0)
        {
            if (VideoPromoteManager.ShowEndGamePromoteLose(soTienThayDoi[0]))
            {
                yield return new WaitUntil(() =>
                {
                    return VideoPromoteManager.isFillingDone || VideoPromoteManager.IsRewarded;
                });
            }
        }

        yield return new WaitForSeconds(0.5f);

        if (!VideoPromoteManager.IsRewarded && Singleton<AdMobManager>.Instance.IsLoadInterstitial())
        {
            NotiBoard.OpenLoading("Xin vui lòng chờ giây lát...");
            yield return new WaitForSeconds(2);
            Singleton<AdMobManager>.Instance.ShowInterstitial();
            NotiBoard.DestroyNoti();
        }

        ThayDoiXu(soTienThayDoi);

        yield return new WaitForSeconds(1);

        _buttonChoiLai.SetActive(true);

        KiemTraLevelUp();
    }

    /// <summary>
    /// An empty string means no change. Otherwise the first character is a qualifier and the rest
    /// is the level; for example, "+5" announces a promotion to 5, and any other qualifier a
    /// demotion. The new level is then stored from MoneyToLevel, so the same change is not
    /// announced twice.
    /// </summary>
    private void KiemTraLevelUp()
    {
        string s = LevelManager.CheckLevelUp(PlayerPrefs.GetInt("level"));
        if (s != "")
        {
            var qualifier = s[0];
            s = s.Remove(0, 1);
            if (qualifier == '+')
            {
                NotiBoard.OpenNoti("Bạn đã thăng lên trình độ " + s + "!", "Chúc mừng");
                levelUpParticle.SetActive(true);
            }
            else
            {
                NotiBoard.OpenNoti("Bạn đã bị giáng xuống trình độ " + s + "!", "Rất tiếc");
            }

            PlayerPrefs.SetInt("level", LevelManager.MoneyToLevel());
        }
    }

    /// <summary>
    /// With onlyOne set, every other seat's bubble is hidden first. SetAsLastSibling draws the
    /// bubble above its siblings.
    /// </summary>
    public void Chat(int indexP, string content, bool onlyOne = false)
    {
        if (onlyOne)
        {
            foreach (var cha in _chats)
            {
                cha.SetActive(false);
            }
        }
        _chats[indexP].GetComponentInChildren<Text>().text = content;
        _chats[indexP].transform.SetAsLastSibling();
        _chats[indexP].SetActive(true);
    }

    /// <summary>
    /// A non-null sprite marks the seat's emotion as in use, so requests that arrive during its
    /// display are dropped.
    /// </summary>
    public void ShowEmotion(int index, Sprite myEmotionSprite)
    {
        if (_emotionImages[index].sprite == null)
            StartCoroutine(ShowEmotionCoroutine(index, myEmotionSprite));
    }

    private IEnumerator ShowEmotionCoroutine(int index, Sprite myEmotionSprite)
    {
        _emotionImages[index].transform.SetAsLastSibling();
        _emotionImages[index].sprite = myEmotionSprite;
        _emotionImages[index].gameObject.SetActive(true);
        yield return new WaitForSeconds(Const.ThoiGianEmotion);
        // Checked after the wait because TimObject may have replaced the array with one for fewer
        // seats in the meantime.
        if (index >= _emotionImages.Length)
            yield break;
        _emotionImages[index].sprite = null;
        _emotionImages[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns the card face-up; UpBai below turns it face-down. Both run through the same coroutine.
    /// </summary>
    private void LatBai(int laBai, float time, float delay = 0)
    {
        StartCoroutine(LatUpBai(true, laBai, time, delay));
    }

    private void UpBai(int laBai, float time, float delay = 0)
    {
        StartCoroutine(LatUpBai(false, laBai, time, delay));
    }

    /// <summary>
    /// The flip has two halves. It sets the starting sprite and rotates to 90° on y; at the edge-on
    /// midpoint it swaps to the final sprite and rotates back to 0°. With zero time both rotations
    /// finish at once.
    /// </summary>
    private IEnumerator LatUpBai(bool latOrUp, int laBai, float time, float delay = 0)
    {
        int dirtyTable = RealPlay.VanBaiIndex;
        yield return new WaitForSeconds(delay);
        if (RealPlay.IsVanBaiDirty(dirtyTable)) yield break;

        _boBaiObj[laBai].GetComponent<Image>().sprite = latOrUp ? _backCardSprite : _listSpritesLaBai[laBai];
        iTween.RotateTo(_boBaiObj[laBai], iTween.Hash("y", 90f, "time", time / 2));
        yield return new WaitForSeconds(time / 2);
        if (RealPlay.IsVanBaiDirty(dirtyTable)) yield break;

        _boBaiObj[laBai].GetComponent<Image>().sprite = latOrUp ? _listSpritesLaBai[laBai] : _backCardSprite;

        iTween.RotateTo(_boBaiObj[laBai], iTween.Hash("y", 0f, "time", time / 2));
    }

    /// <summary>
    /// The overload with timeWait first waits for the shared audio source to go quiet, then waits
    /// the extra delay.
    /// </summary>
    public void PlayVoice(int index, AudioClip[] audio)
    {
        StartCoroutine(PlayVoiceCoroutine(index, audio));
    }
    public void PlayVoice(int index, AudioClip[] audio, float timeWait)
    {
        StartCoroutine(PlayVoiceCoroutine(index, audio, timeWait));
    }


    /// <summary>
    /// Runs every second for the component's lifetime. Outside the DangChoi state, or after the
    /// round ends, it resets all waiting times. Otherwise it counts seat 0's wait; past 20 seconds,
    /// each second has a 10% chance to trigger an impatience emote.
    /// </summary>
    private IEnumerator ChoLauVoice()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (_isKetThuc == true || Enviroment.TrangThaiVanBai != Catte.VanBaiState.DangChoi)
            {
                ResetTimeChoVoice();
                continue;
            }
            _timeCho[0]++;
            if (_timeCho[0] > 20)
            {
                if (rd.Next(0, 100) < 10)
                {
                    ChoLauVoice(0);
                }
            }
        }
    }

    /// <summary>
    /// Picks a random seat from 1 upward for the emote, then resets every waiting time, so the next
    /// trigger needs another 20 seconds.
    /// </summary>
    private void ChoLauVoice(int indexP)
    {
        var nguoiChois = new List<int>();
        for (int i = 1; i < m_nguoiChois.Length; i++)
        {
            nguoiChois.Add(i);
        }

        var nguoiChoiKhac = nguoiChois[rd.Next(0, nguoiChois.Count)];
        RealPlay.Instance.playerAction(nguoiChoiKhac,
        new AILab.EventHit(AILab.ActionType.NghiLau, 2));
        Debug.LogError("Cho lau Qua!");
        ResetTimeChoVoice();
    }

    private void ResetTimeChoVoice()
    {
        if (_timeCho == null || _timeCho.Length == 0)
            return;
        for (int i = 0; i < _timeCho.Length; i++)
        {
            _timeCho[i] = 0;
        }
    }

    /// <summary>
    /// Dropped if the seat is already speaking or the voice setting is off. It waits for the shared
    /// source to be free, marks the seat as speaking and plays the clips one after another, waiting
    /// each clip's length. Init reallocates _nguoiChoiDangNoi each round.
    /// </summary>
    private IEnumerator PlayVoiceCoroutine(int index, AudioClip[] audio)
    {
        int checkDirty = RealPlay.VanBaiIndex;
        if (_nguoiChoiDangNoi[index] || !Switcher.Get("giong_noi")) yield break;
        yield return new WaitUntil(() => !_voiceSources.isPlaying);
        if (RealPlay.IsVanBaiDirty(checkDirty)) yield break;
        _nguoiChoiDangNoi[index] = true;

        foreach (var au in audio)
        {
            _voiceSources.PlayOneShot(au);
            yield return new WaitForSeconds(au.length);
            if (RealPlay.IsVanBaiDirty(checkDirty)) yield break;
        }
        _nguoiChoiDangNoi[index] = false;
    }
    /// <summary>
    /// Only delays the start; the inner coroutine waits again for a free source and applies the
    /// speaking check.
    /// </summary>
    private IEnumerator PlayVoiceCoroutine(int index, AudioClip[] audio, float timeWait)
    {
        int checkDirty = RealPlay.VanBaiIndex;
        yield return new WaitUntil(() => !_voiceSources.isPlaying);
        yield return new WaitForSeconds(timeWait);
        if (RealPlay.IsVanBaiDirty(checkDirty)) yield break;

        StartCoroutine(PlayVoiceCoroutine(index, audio));
    }
    public void OpenThemXu()
    {
        _popupThemXu.SetActive(true);
    }

    /// <summary>
    /// Used at the end of a round, where every played card of the seat gets the dark shade,
    /// including cards announced through AnTon.
    /// </summary>
    private void BoiDenBaiDaDanh(int indexP)
    {
        foreach (int i in _dsBaiDaDanh[indexP])
        {
            _boBaiObj[i].GetComponent<Image>().color = Const.BoiDenLaBai_Dam;
        }
    }

    /// <summary>
    /// Shows the play controls for a new round and restores the hit button's default label.
    /// </summary>
    private void SetupObjBegin()
    {
        _boBaiMiddle.SetActive(true);
        _tempMatBai.SetActive(true);
        _popupThemXu.SetActive(false);
        _buttonDanh.SetActive(true);
        _buttonDanh.GetComponentInChildren<Text>().text = "Đánh";
        _buttonUp.SetActive(true);
        _toggleAI.SetActive(true);
        _matSau.SetActive(true);
    }

    /// <summary>
    /// Called from Awake and from KetThuc. It clears the selected card, hides the play controls and
    /// destroys the end-of-round effects.
    /// </summary>
    public void SetupObjEnd()
    {
        _tempMatBai.SetActive(false);
        _baiDaChon = null;
        _buttonDanh.SetActive(false);
        _buttonUp.SetActive(false);
        _toggleAI.SetActive(false);
        _topRight.SetActive(false);
        XoaAllTextVaParticle();
    }

    /// <summary>
    /// Sets the running tween's duration to zero and runs its Update once, so the card reaches its
    /// end values now instead of in later frames. A card with no tween is left alone.
    /// </summary>
    public void ForceCompleteTween(GameObject laBai)
    {
        var tween = laBai.GetComponent<iTween>();
        if (tween != null)
        {
            tween.time = 0;
            tween.SendMessage("Update");
        }
    }

    void OnDestroy()
    {
        RemoveHandler();
    }
}
