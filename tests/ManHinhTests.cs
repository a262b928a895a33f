using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ManHinhTests : Canh
{
    [Fact]
    public void PopupTaoBanSavesTheBetPickedByIndexAndThePlayerCount()
    {
        // The coin count is stored before activation, because the "Nghiệp Dư" label and the
        // default bet of 100 and 6 players are expected as soon as the popup is switched on.
        ObscuredPrefs.SetLong("playerXu", 10000);
        PopupTaoBan popup = Tao<PopupTaoBan>();
        popup.CapDoText = Moi<Text>();
        popup.MucCuocText = Moi<Text>();
        popup.SoNguoiChoiText = Moi<Text>();
        popup.SliderMucCuoc = Moi<Slider>();
        popup.SliderSoNguoiChoi = Moi<Slider>();

        popup.gameObject.SetActive(true);
        Assert.True(PopupTaoBan.IsActive);
        Assert.Equal("Nghiệp Dư", popup.CapDoText.text);
        Assert.Equal(100, ObscuredPrefs.GetLong("moneyBet"));
        Assert.Equal(6, ObscuredPrefs.GetInt("soNguoiChoi"));

        popup.SliderMucCuoc.value = 2;
        popup.UpdateMucCuoc();
        popup.SliderSoNguoiChoi.value = 3;
        popup.UpdateSoNguoiChoi();
        // The prefs are read again after EngineLoop.Reset, the reset each test starts with, so the
        // two assertions below check the stored values, not the popup's fields.
        EngineLoop.Reset();

        Assert.Equal(200, ObscuredPrefs.GetLong("moneyBet"));
        Assert.Equal(3, ObscuredPrefs.GetInt("soNguoiChoi"));
    }

    [Fact]
    public void InputNameSavesTheNameAndOpensTheAvatarPicker()
    {
        int doi = 0;
        // Canh clears GameEvents' delegates before each test, so this counter sees only this
        // test's raises; one raise is expected per save.
        GameEvents.ChangePlayerInfo += () => doi++;
        InputName input = Tao<InputName>();
        input.inputName = Moi<InputField>();
        input.ChonAvatar = new GameObject("ChonAvatar");
        input.ChonAvatar.SetActive(false);
        input.gameObject.SetActive(true);

        input.inputName.text = "Lan";
        input.SavePlayerName();

        Assert.Equal("Lan", ObscuredPrefs.GetString("playerName"));
        Assert.True(input.ChonAvatar.activeSelf);
        Assert.False(input.gameObject.activeSelf);
        Assert.Equal(1, doi);
    }

    [Fact]
    public void SelectAvatarManagerSavesThePickedAvatar()
    {
        PlayerPrefs.SetInt("first_run", 1);
        int doi = 0;
        GameEvents.ChangePlayerInfo += () => doi++;
        SelectAvatarManager chon = Tao<SelectAvatarManager>();
        chon.contentElement = new GameObject("Content");
        chon.avatarElement = Moi<Image>().gameObject;
        chon.borderAvatarElement = new GameObject("Border");

        chon.gameObject.SetActive(true);
        Image[] anh = chon.contentElement.GetComponentsInChildren<Image>();
        // The grid is expected to hold 81 images, and the child at index 20 is expected to be
        // saved as avatar id 20.
        Assert.Equal(81, anh.Length);
        chon.SetAvatar(anh[20].gameObject);
        chon.SaveAvatar();

        Assert.Equal(20, ObscuredPrefs.GetInt("idAvatar"));
        Assert.True(chon.borderAvatarElement.activeSelf);
        Assert.False(chon.gameObject.activeSelf);
        Assert.Equal(1, doi);

        chon.gameObject.SetActive(true);
        // Reopening the picker must not add a second set of images; the count stays at 81.
        Assert.Equal(81, chon.contentElement.GetComponentsInChildren<Image>().Length);
    }

    [Fact]
    public void ProfileLabelsFollowThePlayersCoinsAndBet()
    {
        GetParameterTopRight topRight = Tao<GetParameterTopRight>();
        topRight.bet = Moi<Text>();
        topRight.level = Moi<Text>();
        topRight.gameObject.SetActive(true);
        PlayerAvatars avatars = Tao<PlayerAvatars>();
        // Four player slots but only two players are passed below, so slots 2 and 3 are expected
        // to stay inactive.
        avatars.PlayerObjs = Enumerable.Range(0, 4).Select(i => new GameObject("P" + i)).ToArray();
        avatars.AvatarImages = avatars.PlayerObjs.Select(p => Moi<Image>(p.transform)).ToArray();
        avatars.NameTexts = avatars.PlayerObjs.Select(p => Moi<Text>(p.transform)).ToArray();
        avatars.XuTexts = avatars.PlayerObjs.Select(p => Moi<Text>(p.transform)).ToArray();
        avatars.gameObject.SetActive(true);

        ObscuredPrefs.SetLong("moneyBet", 2000);
        ObscuredPrefs.SetLong("playerXu", 30000);
        GameEvents.ChangePlayerInfo();
        avatars.SetupPlayerAvatar(Util.RandomNguoiChoi(new ThongSoVanBai(2, 10, 0)).Take(2).ToList());

        // A bet of 2000 is expected to show with a dot as the thousands separator, and 30000 coins
        // as "Trung Cấp".
        Assert.Equal("Mức cược: 2.000", topRight.bet.text);
        Assert.Equal("Cấp độ: Trung Cấp", topRight.level.text);
        Assert.NotEqual(avatars.NameTexts[0].text, avatars.NameTexts[1].text);
        Assert.NotNull(avatars.AvatarImages[1].sprite);
        Assert.Equal(new[] { true, true, false, false }, avatars.PlayerObjs.Select(p => p.activeSelf));
    }

    [Fact]
    public void ASceneChangeLeavesNoScreenOnTheEventsAndTheSoundComesBack()
    {
        GetParameterTopRight topRight = Tao<GetParameterTopRight>();
        topRight.bet = Moi<Text>();
        topRight.level = Moi<Text>();
        topRight.gameObject.SetActive(true);
        // Switching the object off and on again must leave exactly one handler on each event.
        topRight.gameObject.SetActive(false);
        topRight.gameObject.SetActive(true);
        Assert.Single(GameEvents.ChangePlayerInfo.GetInvocationList());
        Assert.Single(GameEvents.BatDauHandler.GetInvocationList());
        // The popup's labels are the scene's; its Awake still hears the player's info.
        Log(() => Tao<PopupThemXu>().gameObject.SetActive(true));
        AudioManager amThanh = Tao<AudioManager>();
        amThanh.gameObject.SetActive(true);
        Assert.Same(amThanh, Singleton<AudioManager>.Instance);

        // LoadScene destroys every root object not marked DontDestroyOnLoad. The screens' handlers
        // are expected to leave the events with them, while AudioManager's instance is expected to
        // survive the load.
        SceneManager.LoadScene(1);

        Assert.Null(GameEvents.ChangePlayerInfo);
        Assert.Null(GameEvents.BatDauHandler);
        Assert.NotNull(Singleton<AudioManager>.Instance);
    }

    [Fact]
    public void SwitchesAreKeptThroughPlayerPrefsAndGateTheSound()
    {
        Tao<Switcher>().gameObject.SetActive(true);
        Switcher.Set("giong_noi", false);
        Switcher.Set("sound", true);
        // The switch value is read after EngineLoop.Reset, so the assertion checks what was
        // written to PlayerPrefs, not state held by a live object.
        EngineLoop.Reset();
        Assert.Equal(1, PlayerPrefs.GetInt("giong_noi"));

        var amThanh = new GameObject("AmThanh");
        Toggle toggle = Moi<Toggle>(amThanh.transform);
        toggle.gameObject.AddComponent<AudioToggle>();
        Assert.True(toggle.isOn);

        AudioManager audio = Tao<AudioManager>();
        Gan(audio, "soundSource", Moi<AudioSource>());
        AudioSource music = Moi<AudioSource>();
        Gan(audio, "musicSource", music);
        audio.gameObject.SetActive(true);
        var clip = new AudioClip();
        audio.PlayMusic(clip);
        Assert.Same(clip, music.clip);
        Assert.True(music.isPlaying);

        // With the music turned off and the toggle off, PlayMusic is expected to leave the source
        // without a clip.
        audio.TurnOffMusic();
        toggle.gameObject.GetComponent<AudioToggle>().ToggleAudio(false);
        audio.PlayMusic(clip);
        Assert.Null(music.clip);
        // Application.OpenURL prints "OpenURL: " followed by the address instead of opening it, so
        // the captured console text shows which address was requested.
        Assert.Contains("OpenURL: https://feedback.example/form", Log(Tao<PopupSetting>().OpenFeedbackForm));
    }

    [Fact]
    public void SoundBackgroundPicksTheThemeForTheHour()
    {
        // The expected theme is worked out from the current hour. For example, at 9 it is
        // "catchy-comedy-jazz" and at 15 it is "grenadier-jazz".
        int gio = DateTime.Now.Hour;
        string theme = gio < 12 ? "catchy-comedy-jazz" : "grenadier-jazz";

        Assert.Equal("Sound/background/" + theme, SoundBackground.GetBackground().GetBackgroundAudioUrl());
        Assert.Equal("catchy-comedy-jazz", SoundBackground.GetBackground().GetBackgroundAudioName("morning"));
    }

    [Fact]
    public void ScreenFaderMovesToTheNextAndPreviousScene()
    {
        FaderCaller caller = Tao<FaderCaller>();
        caller.gameObject.SetActive(true);
        // Index 1 shows that a scene load ran when the caller was activated. Because LoadScene
        // destroys root objects not kept by DontDestroyOnLoad, the caller itself is expected to be
        // gone, which Assert.False checks through the object's bool conversion.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(caller);

        // Next and previous are expected to move the build index by one from the active scene: 1
        // becomes 2, then goes back to 1.
        Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadNextLevel();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadPreviousLevel();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void FirstRunAsksForANameAndKeepsTheVersion()
    {
        FirstRun first = Tao<FirstRun>();
        first.PopupInputName = new GameObject("PopupInputName");
        first.PopupInputName.SetActive(false);
        first.gameObject.SetActive(true);
        // The popup and the stored version are checked only after one EngineLoop.Step, not
        // straight after activation.
        EngineLoop.Step();

        Assert.True(first.PopupInputName.activeSelf);
        Assert.Equal(Application.version, PlayerPrefs.GetString("nowVersion"));
    }

    [Fact]
    public void GuideMenuStartStepsThroughTheTutorial()
    {
        GuideMenuStart guide = Tao<GuideMenuStart>();
        // Twelve touch targets, each with a "hand" child, and thirteen texts, so every step the
        // test reaches has a text.
        guide.listTouch = Enumerable.Range(0, 12).Select(i => Moi<BoxCollider2D>().gameObject).ToArray();
        foreach (GameObject touch in guide.listTouch)
        {
            new GameObject("hand").transform.SetParent(touch.transform);
        }
        guide.listTexts = Enumerable.Range(0, 13).Select(i => "Bước " + i).ToArray();
        guide.objGuide = new GameObject("Guide");
        guide.objChat = new GameObject("Chat");
        guide.objText = Moi<Text>().gameObject;
        guide.gameObject.SetActive(true);
        ObscuredPrefs.SetString("playerName", "Lan");

        // StartGuide is expected to greet with the stored player name and to disable the first
        // target's collider until NextState shows step 0.
        guide.StartGuide();
        Assert.Contains("Lan", guide.objText.GetComponent<Text>().text);
        Assert.False(guide.listTouch[0].GetComponent<BoxCollider2D>().enabled);

        guide.NextState();
        Assert.Equal("Bước 0", guide.objText.GetComponent<Text>().text);
        Assert.True(guide.listTouch[0].GetComponent<BoxCollider2D>().enabled);
        Assert.True(guide.listTouch[0].transform.Find("hand").gameObject.activeSelf);
        guide.OnClickNext();
        Assert.Equal(1, guide.state);

        // After SetTrueFlag, NextSelectPopup and another click, the guide is expected at state 3,
        // showing text 2 and the second target's hand.
        guide.SetTrueFlag();
        guide.NextSelectPopup();
        guide.OnClickNext();
        Assert.Equal(3, guide.state);
        Assert.Equal("Bước 2", guide.objText.GetComponent<Text>().text);
        Assert.True(guide.listTouch[1].transform.Find("hand").gameObject.activeSelf);
    }

    [Fact]
    public void GuidePlayShowsTheBubbleAndItsButtonRunsTheOffer()
    {
        GuidePlay guide = Tao<GuidePlay>();
        guide.objGuide = Moi<Animator>().gameObject;
        guide.objChat = new GameObject("Chat");
        guide.objText = Moi<Text>().gameObject;
        Button nut = Moi<Button>(guide.transform);
        guide.gameObject.SetActive(true);
        bool bam = false, truoc = false;

        // Two offers are shown in a row, and a click is expected to run only the second offer's
        // action, so each ShowGuide replaces the button's earlier listener.
        GuidePlay.Instance.ShowGuide("Trước", () => truoc = true);
        GuidePlay.Instance.ShowGuide("Bỏ qua", () => bam = true);
        nut.onClick.Invoke();

        Assert.True(bam);
        Assert.False(truoc);
        Assert.Equal("Bỏ qua", guide.objText.GetComponent<Text>().text);
        Assert.Equal(GuideGame.LilyState.GUIDE_PLAY, guide.lilyState);
        guide.DisableGuideCollider();
        // DisableGuideCollider is expected to disable the guide's button as well.
        Assert.False(nut.enabled);
    }
}
