/*
 * Runs game rounds against AI seats. Awake wires global event handlers and runs start-up checks;
 * each Play call checks the stake, ends the previous round's environment and builds a new one from
 * saved preferences. A round counter guards delayed actions requested through GameEvents, so
 * callbacks from a replaced round are dropped. The player list and AI analyzers are static;
 * whether the next round reuses the seated players or builds fresh ones depends on _isNewTable,
 * which the deal-finished event clears and the table-creation popup sets.
 */
using AILab;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RealPlay : MonoBehaviour
{
    private int _luotTurnHienTai;

    public static bool IsNewTable { get { return _isNewTable; } }
    /// <summary>
    /// Round counter raised at the start of every accepted Play; coroutines compare their snapshot
    /// with it to tell whether their round is still current.
    /// </summary>
    private static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _vanBaiIndex = 0;

    public static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt VanBaiIndex
    {
        get { return _vanBaiIndex; }
    }


    private MatchState _matchState;
    private LoaiSort _loaiXepBai;
    /// <summary>
    /// Static, so the seated players outlive this component and a later Play, even after a scene
    /// reload, can reuse them.
    /// </summary>
    private static List<ThongTinNguoiChoi> _playerInfos;


    /// <summary>
    /// Selected card, or -1 when none is chosen.
    /// </summary>
    private int _laBaiSeDanh = -1;
    private GameObjectManager _objManager;
    private EnviromentReal _enviroment;
    private Catte.GameRules _gameRules;
    /// <summary>
    /// One analyzer per seat, rebuilt each round; playerAction and playerSprite index it by seat.
    /// </summary>
    private static List<AILab.Analyze> _aiAnalyzes = new List<AILab.Analyze>();
    public static AILab.Voice m_AiVoice = new AILab.Voice();

    private ThongSoVanBai _thongSoVanBai = new ThongSoVanBai(4, 10, 0); //số người chơi, số xu cược, level

    private float _timeStart;   //lúc bắt đầu chơi

    public static RealPlay Instance;
    /// <summary>
    /// True until a round's deal finishes; while true, the next Play builds a fresh set of players.
    /// </summary>
    private static bool _isNewTable = true;

    #region Hàm Thường

    // Use this for initialization
    private void Awake()
    {
        // The last RealPlay to wake becomes Instance.
        Instance = this;
        _objManager = GetComponent<GameObjectManager>();
        // Handlers are subscribed before any Play, so delayed-action requests from the first round
        // are served.
        SetupHandler();
        SetOrientation();
        CheckFirstRun();
        CheckNewVersion();
        PlayBackgroundMusic();
    }

    #region Misc

    private void SetOrientation()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
    }

    private void CheckFirstRun()
    {
        // The default of true makes a missing key count as a first launch; the flag is cleared and
        // saved right after the reward, so the reward is granted once per saved profile.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("new_player", true))
        {
            LevelManager.NewPlayerReward();
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("new_player", false);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        }
    }

    private void CheckNewVersion()
    {
        try
        {
            // Version parsing throws on an empty or malformed string, including when the key is
            // missing and GetString returns an empty string; the catch logs it and no prompt
            // appears.
            Version currentVersion = new Version(Application.version);
            Version newVersion = new Version(PlayerPrefs.GetString("nowVersionAndroid"));

            string featureText = PlayerPrefs.GetString("newFeatures");
            // -1 means the installed version is lower, e.g. 1.4.0 against a stored 1.5.0; an equal
            // or newer version shows nothing.
            if (currentVersion.CompareTo(newVersion) == -1)
            {
                string notiText = "Đã có phiên bản mới\nVui lòng cập nhật\n" + featureText;
                string okText = "Ok";
                string cancelText = "Hủy";
                string title = "Thông báo";
                Action okAction = new Action(() =>
                {
                    Application.OpenURL("market://details?id=" + Application.identifier);
                });
                Action cancelAction = new Action(() =>
                {

                });

                NotiBoard.OpenNotiChoosen(notiText, okText, cancelText, title, okAction, cancelAction);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Error format version: " + e.ToString());
        }
    }
    #endregion


    #endregion

    #region Play

    public void Play()
    {
        // Returns before the counter changes, so a refused Play leaves the current round and its
        // pending callbacks untouched.
        if (!CheckEnoughXu())
            return;




        // Every delayed action scheduled before this point finds the index changed when its wait
        // ends and is dropped.
        ++_vanBaiIndex;
        if (PopupTaoBan.IsActive)
            _isNewTable = true;
        // The environment is null before the first round; otherwise the old one is force-ended and
        // its handlers cleared before the new one is built.
        if (_enviroment != null)
        {
            ActionExt.Raise(_enviroment.Action_ForceEnd);
            _enviroment.ClearHandler();
        }

        // Order matters: the round settings come first because the AI count, players and
        // environment read _thongSoVanBai, and the environment comes last because it takes the
        // player list.
        KhoiTao();
        ActionExt.Raise(_enviroment.Action_BatDauDanh);

        Singleton<AudioManager>.Instance.TurnOffMusic();
    }

    private void KhoiTao()
    {
        KhoiTaoVanBai();
        KhoiTaoAI();
        KhoiTaoNguoiChoi();
        KhoiTaoMoiTruong();
    }

    private void KhoiTaoVanBai()
    {
        // Seat count defaults to 6 when nothing is saved; the level is derived from the player's
        // money and also written to PlayerPrefs.
        _thongSoVanBai = new ThongSoVanBai(
                                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("soNguoiChoi", 6),
                                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("moneyBet"),
                                            LevelManager.MoneyToLevel()
                                            );

        _timeStart = Time.time;
        PlayerPrefs.SetInt("level", LevelManager.MoneyToLevel());
        Singleton<AdMobManager>.Instance.LoadInterstitial();
        Singleton<AdMobManager>.Instance.HideBanner();
    }

    private void KhoiTaoAI()
    {
        _aiAnalyzes = new List<Analyze>();
        for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; ++i)
        {
            _aiAnalyzes.Add(new Analyze(this, i));
        }
    }

    private void KhoiTaoNguoiChoi()
    {
        // Reuse branch: the same player objects are handed to the new environment, and the seat
        // count follows the existing list, not the new settings.
        if (!_isNewTable && _playerInfos != null)
        {
            //Kiểm tra còn Xu cược không
            for (int i = 1; i < _playerInfos.Count; i++)
            {
                // Seat 0 is the local player. Every other seat whose money is below the stake is
                // replaced in place; e.g. 30 money against a bet of 50 gives -20 and triggers a
                // replacement.
                long money = _playerInfos[i].SoXu - CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("moneyBet");
                if (money < 0)
                {
                    ThongTinNguoiChoi playerNew = Util.RandomNguoiChoiMoi(i, _playerInfos, _thongSoVanBai.Level);
                    ThongTinNguoiChoi playerOlder = _playerInfos[i];

                    //Noti Thay thế
                    string notiText = playerOlder.Ten + " đã thua sạch Xu, " + playerNew.Ten + " sẽ vào thay";
                    // Each replacement opens a board that destroys the previous one, so after
                    // several replacements only the last message stays visible.
                    NotiBoard.OpenNoti(notiText, () => {});

                    //Tiến hành thay
                    playerOlder.Ten = playerNew.Ten;
                    // Money changes by the difference; e.g. a newcomer with 500 replacing a player
                    // with 30 passes 470.
                    playerOlder.ThemXu(playerNew.SoXu - playerOlder.SoXu);
                    playerOlder.IdAvt = playerNew.IdAvt;
                }
            }

            //Cập Nhật người chơi
            _playerInfos[0].SetXu(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("playerXu"));
            _playerInfos[0].Ten = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("playerName");
            _playerInfos[0].IdAvt = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("idAvatar");
            

            // Cleared before subscribing, so reused players do not gain one more CapNhatAvatar
            // subscription each round.
            for (int i = 1; i < _playerInfos.Count; i++)
            {
                _playerInfos[i].ChangeHandler = null;
                _playerInfos[i].ChangeHandler += CapNhatAvatar;
            }
        }
        else
        {
            //Khởi tạo mới người chơi
            _playerInfos = new List<ThongTinNguoiChoi>();
            //Gán người chơi = player xu
            _playerInfos.Add(new ThongTinNguoiChoi(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("playerXu"), CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("playerName"), CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("idAvatar")));
            //Tạo các người chơi còn lại
            _playerInfos.AddRange(Util.RandomNguoiChoi(_thongSoVanBai));
            // The last generated entry is dropped; the loop below then needs at least SoNguoiChoi
            // entries left.
            _playerInfos.RemoveAt(_playerInfos.Count - 1);
            // Seat 0 gets no avatar handler in either branch.
            for (int i = 1; i < _thongSoVanBai.SoNguoiChoi; ++i)
            {
                _playerInfos[i].ChangeHandler += CapNhatAvatar;
            }
        }
    }

    private void KhoiTaoMoiTruong()
    {
        _enviroment = new EnviromentReal(_thongSoVanBai, _playerInfos);
        _gameRules = new Catte.GameRules(_enviroment);
    }

    private void CapNhatAvatar(object sender, EventArgs e)
    {
        _objManager.SetupPlayersProfile();
    }

    #endregion

    #region Action & Hàm chạy

    #region IEnumerator

    private void WaitAction(Action action, float time)
    {
        StartCoroutine(WaitActionCoroutine(action, time));
    }

    private void WaitUntilResume(Action action)
    {
        StartCoroutine(WaitUntilResumeCoroutine(action));
    }

    private IEnumerator WaitActionCoroutine(Action action, float time)
    {
        // Snapshot of the round. E.g. an action scheduled in round 3 waits; Play raises the index
        // to 4; after the wait IsVanBaiDirty(3) is true and the action is skipped.
        int dirtyCheck = _vanBaiIndex;
        yield return new WaitForSeconds(time);
        if (IsVanBaiDirty(dirtyCheck))
            yield break;
        action();
    }

    public static bool IsVanBaiDirty(int index)
    {
        return _vanBaiIndex != index;
    }

    private IEnumerator WaitUntilResumeCoroutine(Action action)
    {
        int dirtyCheck = _vanBaiIndex;
        // WaitUntil re-checks the shared state every frame, so this resumes only once the round is
        // playing again.
        yield return new WaitUntil(() => Catte.Enviroment.TrangThaiVanBai == Catte.VanBaiState.DangChoi);
        if (IsVanBaiDirty(dirtyCheck))
            yield break;
        action();
    }
    #endregion IEnumerator

    private void DuoiNguoiChoi(int i)
    {
    }

    private void SetMatchState(MatchState state)
    {
        _matchState = state;
    }

    /// <summary>
    /// Nhận laBai được player chọn 
    /// </summary>
    /// <param name="laBai">La bai.</param>
    private void ChonLaBaiDeDanh(int laBai)
    {
        // Choosing the same card twice clears the selection.
        if (_laBaiSeDanh == laBai)
        {
            Debug.Log("Chon la bai ==: " + laBai);
            _laBaiSeDanh = -1;
        }
        else
        {
            Debug.Log("Chon la bai !=: " + _laBaiSeDanh + " : " + laBai);
            _laBaiSeDanh = laBai;
        }
    }
    #region Misc
    public void ShowEmotion(int index, Sprite myEmotionSprite)
    {
        _objManager.ShowEmotion(index, myEmotionSprite);
    }

    public void PlayVoice(int index, AudioClip[] myAudioVoice)
    {
        _objManager.PlayVoice(index, myAudioVoice);
    }

    public bool CheckEnoughXu()
    {
        // A bet equal to the saved money is allowed, since 100 minus 100 is 0.
        long moneyAfter = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("playerXu") - CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("moneyBet");
        if (moneyAfter >= 0)
        {
            return true;
        }
        else
        {
            // Otherwise the event is logged, and the notice's OK button calls OpenThemXu.
            AnalyticManager.HetXu();
            NotiBoard.OpenNoti("Bạn không đủ Xu để chơi lại, hãy kiếm thêm Xu để tiếp tục chơi", () =>
            {
                _objManager.OpenThemXu();
            });
            return false;
        }
    }

    public void BatTatAuto(bool b)
    {
        ActionExt.Raise(GameEvents.AutoAI, b);
        Singleton<AudioManager>.Instance.PlaySoundClick();
    }
    public void MienThuaXu()
    {
        _enviroment.MienThuaXu();
    }

    public void NhanDoiXu()
    {
        _enviroment.NhanDoiXu();
    }

    private void PlayBackgroundMusic()
    {
        SoundBackground background = SoundBackground.GetBackground();
        AudioClip clip = Resources.Load<AudioClip>(background.GetBackgroundAudioUrl());
        Singleton<AudioManager>.Instance.PlayMusic(clip);
    }

    #endregion
    #endregion

    private void SetupHandler()
    {
        GameEvents.WaitAction += WaitAction;
        GameEvents.WaitUntilResume += WaitUntilResume;

        // Once dealing finishes the table is no longer new, so the next Play reuses the seated
        // players.
        GameEvents.ChiaXongHandler += () =>
            {
                _isNewTable = false;
            };
    }

    /// <summary>
    /// The scene's table is ended and stops hearing the events, as in Play.
    /// </summary>
    private void OnDestroy()
    {
        GameEvents.WaitAction -= WaitAction;
        GameEvents.WaitUntilResume -= WaitUntilResume;
        if (_enviroment != null)
        {
            ActionExt.Raise(_enviroment.Action_ForceEnd);
            _enviroment.ClearHandler();
        }
    }

    #region AI Slots
    public void playerAction(int indexP, EventHit action)
    {
        LogDebug.Log(indexP + " - " + action.type.ToString());
        // Throws if indexP is outside the seats built by the latest Play.
        _aiAnalyzes[indexP].Action(action);
    }

    public void playerSprite(int indexP, EventHit action)
    {
        _aiAnalyzes[indexP].ActionSprite(action);
    }
    #endregion
    #region Pause & Resume game
    public void Pause()
    {
        // Before the first Play there is no environment, and these calls do nothing.
        if (_enviroment != null)
        {
            ActionExt.Raise(_enviroment.Action_Pause);
        }
    }

    public void Resume()
    {
        if (_enviroment != null)
        {
            ActionExt.Raise(_enviroment.Action_Resume);
        }
    }
    #endregion
}
