// The Unity player's part: the scenes "Loading" and "Main" and the prefabs under Resources/Prefabs,
// with only the objects, components, tags and inspector values that the scripts look up, and the
// buttons wired as the scene wires them. Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using IAP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, the objects of each scene and prefab that the game's scripts look for by name,
/// tag or component.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Only builders are handed over here; each one runs when its scene is loaded through
        // StandIn.
        StandIn.RegisterScene("Loading", BuildLoading);
        StandIn.RegisterScene("Main", BuildMain);
        RegisterPrefabs();
    }

    // The object at a path of names under parent (a root when parent is null; parent itself when the
    // path is empty), made where missing; under a UI object the new ones are UI objects too.
    static GameObject Make(GameObject parent, string path, params Type[] components)
    {
        GameObject current = parent;
        // Empty segments are dropped, so an empty path adds the components to parent itself;
        // Add<SoundManager> with "" relies on this.
        foreach (string name in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            // At root level there is no lookup, so Make(null, "X") always makes a new root, even
            // when one named X exists.
            Transform found = current == null ? null : current.transform.Find(name);
            if (found == null)
            {
                // A child gets a RectTransform only when its parent has one, so everything under
                // Canvas or the Modify panel is a UI object.
                var made = new GameObject(name, current != null && current.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
                // With worldPositionStays false, the new child keeps its local values instead of
                // being moved to keep its world position.
                if (current != null) made.transform.SetParent(current.transform, false);
                found = made.transform;
            }
            current = found.gameObject;
        }
        // The components go on the last object even when it already existed, which is how a later
        // Make adds scripts to a button that Click made.
        foreach (Type type in components) current.AddComponent(type);
        return current;
    }

    static T Add<T>(GameObject parent, string path, Action<T> set = null) where T : Component
    {
        // GetComponent returns the first T on the object, which is the one just added unless the
        // object already had one.
        var component = Make(parent, path, typeof(T)).GetComponent<T>();
        set?.Invoke(component);
        return component;
    }

    static Text Label(GameObject parent, string path, string text = "") => Add<Text>(parent, path, t => t.text = text);

    /// <summary>
    /// It adds an Image and a Button to the object at path, then wires the listener.
    /// </summary>
    static Button Click(GameObject parent, string path, UnityAction action)
    {
        var button = Make(parent, path, typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    // A dialog with a Dialog component and its close button. A dialog tagged "UIs" is shown at load
    // by UIManager, so its scripts start; the others start hidden.
    static GameObject Popup(GameObject canvas, string name, bool shownAtLoad, params Type[] scripts)
    {
        // When a script given is a Dialog or derives from it, the scripts go on as they are;
        // otherwise a plain Dialog is appended, so the GetComponent<Dialog> below always finds
        // one.
        GameObject popup = Make(canvas, name, scripts.Any(typeof(Dialog).IsAssignableFrom) ? scripts : scripts.Append(typeof(Dialog)).ToArray());
        if (shownAtLoad) popup.tag = "UIs";
        else popup.SetActive(false);
        // dQuit gets no close button; BuildMain wires its bOK and bNo instead.
        if (name != "dQuit") Click(popup, "bClose", popup.GetComponent<Dialog>().PressedClose);
        return popup;
    }

    /// <summary>
    /// Every clip comes from Resources under "Sounds/".
    /// </summary>
    static AudioClip Clip(string name) => Resources.Load<AudioClip>("Sounds/" + name);

    static Color Rgb(float r, float g, float b) => new Color(r, g, b);

    static void BuildLoading()
    {
        GameObject loading = Make(null, "Loading", typeof(GameLoading), typeof(AudioSource), typeof(Loading));
        AudioSource clip = loading.GetComponent<AudioSource>();
        clip.clip = Clip("Loading");
        // With playOnAwake off, the clip plays only when a script starts it.
        clip.playOnAwake = false;
    }

    static void BuildMain()
    {
        // Built last; the buttons call it once it is there.
        GameManager gm = null;

        // Every AudioClip field gets a blank clip named after it, every list of clips three.
        SoundManager sound = Add<SoundManager>(Make(null, "SoundManager", typeof(AudioSource)), "");
        // Public fields are found by reflection; a list field named X gets the clips X1, X2 and
        // X3.
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, Clip(field.Name));
        }
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(List<AudioClip>)))
        {
            field.SetValue(sound, Enumerable.Range(1, 3).Select(i => Clip(field.Name + i)).ToList());
        }

        PlayingManager pm = Add<PlayingManager>(null, "PlayingManager");
        Make(pm.gameObject, "BestLine", typeof(TrailRenderer), typeof(BestLineAnimation));
        Make(Make(null, "Smoke", typeof(ParticleSystem), typeof(AudioSource)), "Dusts");
        Make(null, "TrashManager", typeof(TrashManager));
        Make(null, "LunchTower", typeof(Tower));

        GameObject rocket = Make(null, "Rocket", typeof(LineRenderer), typeof(RocketManager));
        Make(rocket, "Effect", typeof(ParticleSystem));
        Make(rocket, "RocketBottom", typeof(RocketBottom));
        // Add makes RocketBottom/Effect and gives its renderer the "Materials/Burner" material;
        // the next Make finds that same object and adds the ParticleSystem to it.
        Add<ParticleSystemRenderer>(rocket, "RocketBottom/Effect", r => r.material = Resources.Load<Material>("Materials/Burner"));
        Make(rocket, "RocketBottom/Effect", typeof(ParticleSystem));
        Make(rocket, "RocketTop", typeof(MeshRenderer), typeof(RocketTop));
        Make(rocket, "MainCamera", typeof(Camera), typeof(CameraManager));
        RocketManager rocketScript = rocket.GetComponent<RocketManager>();
        rocketScript.Top = rocket.transform.Find("RocketTop").gameObject;
        // It takes the five prefabs Effect0 to Effect4 that RegisterPrefabs registers.
        rocketScript.EffectForRanks = Enumerable.Range(0, 5).Select(i => (GameObject)Resources.Load("Prefabs/Effect" + i)).ToArray();

        StageBGManager stage = Add<StageBGManager>(null, "stage");
        // Each stage's background list holds two objects, bg1 and bg2, under that stage's own
        // parent.
        stage.StageBackGround.stage1 = new List<GameObject> { Make(stage.gameObject, "stage01/bg1"), Make(stage.gameObject, "stage01/bg2") };
        stage.StageBackGround.stage2 = new List<GameObject> { Make(stage.gameObject, "stage02/bg1"), Make(stage.gameObject, "stage02/bg2") };

        GameObject planet = Make(null, "NextPlanet", typeof(PlanetAddFairies));
        Make(planet, "Planet", typeof(MeshRenderer));
        Make(planet, "Planet/Orbit/Ring");

        Add<AdMobManager>(null, "AdMobManager", a =>
        {
            a.Android = new AdMobManager.AdUnitID { appId = "", Banner = "", Interstitial = "", InterstitialVideo = "", RewardVideo = "" };
            // iOS gets the value set for Android.
            a.iOS = a.Android;
        });

        // Ranks maps each (name, fairies, coins per hour) tuple to a RankData, one StageData for
        // each stage. Both stages share the fairy thresholds 0, 10, 50, 100 and 200, while the
        // second stage's hourly coins are double the first's: CHEF gives 100 in the first and 200
        // in the second.
        Add<RankManager>(null, "RankManager", r => r.RanksData = new List<RankManager.StageData>
        {
            Ranks(("NEWBIE", 0, 10), ("HELPER", 10, 20), ("BAKER", 50, 50), ("CHEF", 100, 100), ("CANDY KING", 200, 200)),
            Ranks(("NEWBIE", 0, 20), ("HELPER", 10, 40), ("BAKER", 50, 100), ("CHEF", 100, 200), ("CANDY KING", 200, 400)),
        });
        GameServiceManager services = Add<GameServiceManager>(null, "GameServiceManager");
        Add<PushManager>(null, "PushManager", p =>
        {
            p.Hours = new List<int> { 2, 3, 24 };
            p.Titles = new List<string> { "THE ROCKET IS READY", "THE ELVES MISS YOU" };
            p.Messages = new List<string> { "Come back and launch!", "Your sugar is waiting." };
        });
        InAppPurchase iap = Add<InAppPurchase>(null, "InAppPurchase");
        Make(null, "ParticleCamera", typeof(Camera));

        // The tuning panel is drawn under Canvas: hiding Canvas shows it.
        GameObject panel = new GameObject("Modify", typeof(RectTransform), typeof(InGameModifyValues));
        InGameModifyValues modify = panel.GetComponent<InGameModifyValues>();
        string[] game = { "f1StageScore", "f2StageScore", "fExplosive", "fSparkling", "fSuper", "fSweet", "fPop", "fSpinMaximunSpeed", "fSpinMultiple" };
        string[] camera = { "fCameraType", "fCameraExplosive", "fCameraSparkling", "fCameraSuper", "fCameraWatingTime", "fCameraSmoothTime" };
        // That makes 9 Game fields, 6 Camera fields and RocketBurning/f1 to f18, 33 in all; 18 is
        // the size of the can dimension of RocketPart.RocketBurningTimeByUpgrade.
        foreach (string name in game.Select(n => "Game/" + n).Concat(camera.Select(n => "Camera/" + n)).Concat(Enumerable.Range(1, 18).Select(i => "RocketBurning/f" + i)))
        {
            InputField field = Make(panel, name, typeof(InputField), typeof(InGameInputField)).GetComponent<InputField>();
            InGameInputField script = field.GetComponent<InGameInputField>();
            // The typed text is not passed on; SetData is called with no arguments.
            field.onEndEdit.AddListener(text => script.SetData());
        }
        // The text is handed to int.Parse, so it must be a whole number.
        Add<InputField>(panel, "RocketBurning/UpgradeCount", f => f.onEndEdit.AddListener(text => modify.SetUpgradeCount(int.Parse(text))));
        Label(panel, "RocketBurning/tStage");
        Click(panel, "RocketBurning/bStage1", () => modify.SetStage(0));
        Click(panel, "RocketBurning/bStage2", () => modify.SetStage(1));
        // The three tab buttons pass 0, 1 and 2, while the stage buttons above pass 0 and 1.
        Click(panel, "bGame", () => modify.ChangeTap(0));
        Click(panel, "bCamera", () => modify.ChangeTap(1));
        Click(panel, "bRocketBurning", () => modify.ChangeTap(2));
        Click(panel, "bClose", () => modify.close());
        Click(panel, "bReset", () => modify.ResetValues());

        // Canvas is a root with a RectTransform, so every element Make builds under it is a UI
        // object.
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(UIManager));
        UIManager ui = canvas.GetComponent<UIManager>();
        // Five entries, from EXPLOSIVE to POP, each from a (name, background) pair, all with white
        // text.
        ui.RankDisplayData = new[] { ("EXPLOSIVE!!!", Rgb(1, 0.3f, 0.2f)), ("SPARKLING!!", Rgb(1, 0.6f, 0.2f)), ("SUPER!", Rgb(1, 0.9f, 0.3f)), ("SWEET", Rgb(0.5f, 0.9f, 0.5f)), ("POP", Rgb(0.6f, 0.8f, 1)) }
            .Select(r => new UIManager.RankData { Name = r.Item1, Background = r.Item2, TextColor = Rgb(1, 1, 1) }).ToArray();
        // Like the dialogs, the two loading labels are tagged "UIs".
        Label(canvas, "LoadingImage", "LOADING").tag = "UIs";
        Label(canvas, "log");
        Label(canvas, "tScore");
        Label(canvas, "tBestScore");
        Label(canvas, "tPlanet");
        Make(canvas, "Coins", typeof(UICoin));
        Label(canvas, "Coins/tCoin");
        Label(canvas, "Coins/tAddCoin");
        Label(canvas, "Fairies/tCount");
        Make(canvas, "iLoadedFairies", typeof(UILoadedFairies));
        Label(canvas, "iLoadedFairies/tLoadedFairiesCount");
        Click(canvas, "bStart", () => ui.Click_StartGame());
        Label(canvas, "bStart/Text", "START");
        Click(canvas, "bReset", () => ui.Click_Reset());
        Click(canvas, "bRewardCoin", () => ui.Click_RewardCoin());
        // Make finds the bRewardCoin button that Click just built and adds UIRewardButton to it,
        // so the script and the button share one object.
        Make(canvas, "bRewardCoin", typeof(UIRewardButton));
        Label(canvas, "bRewardCoin/PriceBox/Price");
        Make(canvas, "bFinishedButtons");
        Make(canvas, "CountDown", typeof(UICountDown));
        Label(canvas, "CountDown/Text");
        Click(canvas, "bUpgrade", () => gm.UpgradeRocket());
        Click(canvas, "bAddFairy", () => pm.AddFairy());
        // The loop finishes both buttons built above with their script, a price label, an Inactive
        // image and a Highlight.
        foreach (string name in new[] { "bUpgrade", "bAddFairy" })
        {
            Make(canvas, name, name == "bUpgrade" ? typeof(UIUpgrade) : typeof(UIFairy));
            Label(canvas, name + "/PriceBox/Price");
            Make(canvas, name + "/Inactive", typeof(Image));
            Make(canvas, name + "/Highlight");
        }
        Click(canvas, "bChangeStage", () => gm.ChangeStage());
        Make(canvas, "bChangeStage/Lock");
        Make(canvas, "bChangeStage/mainIcon", typeof(Image));
        Click(canvas, "bSkinList", () => ui.OpenSkinList());
        Make(canvas, "bSkinList/mainIcon", typeof(Image));
        GameObject skins = Make(canvas, "sSkinList/Viewport/Content", typeof(UISkinList));
        ((RectTransform)skins.transform).sizeDelta = new Vector2(600, 0);
        skins.tag = "UIList";
        Click(canvas, "sSkinList/bVending", () => ui.ShowVending());
        Click(canvas, "bSetting", () => ui.ShowSetting());
        Click(canvas, "bHelp", () => ui.ShowHowToPlay());
        Click(canvas, "bRank", () => ui.ShowRanking());
        // Make finds the existing bRank button and adds nothing; withCount false leaves out
        // tFairyCount.
        RankRow(Make(canvas, "bRank"), false);
        Click(canvas, "bRoulette", () => ui.ShowRoulette());
        Make(canvas, "bRoulette", typeof(UIRoulette));
        Make(canvas, "bRoulette/Highlight");
        Make(canvas, "iRank", typeof(Image));
        Label(canvas, "iRank/tRank");
        // GameFinishedText sits on the tGameFinished label and has one line for each ending.
        Label(canvas, "tGameFinished").gameObject.AddComponent<GameFinishedText>().Text = new GameFinishedText.TextData
        {
            Bomb = new List<string> { "BOOM! THE ROCKET BLEW UP" },
            OnGround = new List<string> { "BACK ON THE GROUND" },
            OnPlanet = new List<string> { "WELCOME TO THE PLANET!" },
            NewRecord = new List<string> { "NEW RECORD!" },
        };

        GameObject quit = Popup(canvas, "dQuit", true, typeof(UIDialogQuit));
        Click(quit, "bOK", () => quit.GetComponent<UIDialogQuit>().PressedOK());
        Click(quit, "bNo", () => quit.GetComponent<UIDialogQuit>().PressedNo());
        Label(Popup(canvas, "dNextPlanetCans", false, typeof(UIdCans)), "Background/BottomContentText");
        Label(Popup(canvas, "dNextPlanetElves", false, typeof(UIdElves)), "Background/Background/Count");
        Popup(canvas, "dHowToPlay", true);
        Popup(canvas, "dWelcomeNextPlanet", true);
        Popup(canvas, "dExplainFairy", true);
        Popup(canvas, "dLoadingFailed", true);
        Label(Popup(canvas, "dGetRewardCoins", true, typeof(UIGetReward)), "Background/ContentText");
        Label(Popup(canvas, "dReturnRewardCoin", true, typeof(UIReturnReward)), "Background/Background/Box/Count");
        GameObject rankUp = Popup(canvas, "dRankUp", true, typeof(UIRankUp));
        RankRow(Make(rankUp, "Background/Background/bRank"), false);
        Label(rankUp, "Background/Background/Content");
        Label(rankUp, "Background/Background/Box/Count");
        Make(Popup(canvas, "sRankList", true), "Background/Background/List/Viewport/Content");
        Label(canvas, "LoadingAD", "LOADING AD").tag = "UIs";

        GameObject setting = Popup(canvas, "dSettingPopup", true);
        // The UIMuteButton is looked up when clicked, because it is only added by the Make on the
        // next line.
        Click(setting, "bMute", () => setting.transform.Find("bMute").GetComponent<UIMuteButton>().Mute());
        Make(setting, "bMute", typeof(UIMuteButton));
        Make(setting, "bMute/Image", typeof(Image));
        Click(setting, "bNoAD", () => iap.BuyNoAD());
        Make(setting, "bNoAD", typeof(UINoADButton));
        Click(setting, "bRestore", () => iap.RestorePurchases());
        Click(setting, "bLeaderboard", () => services.ShowLeaderboardUI());
        Click(setting, "bAchievement", () => services.ShowAchievementUI());
        Click(setting, "bRate", () => ui.OpenAppstore());
        Click(setting, "bModify", () => gm.OpenModifyWindow());
        Click(setting, "bEraseData", () => gm.DelData());
        Click(setting, "bTestCoin", () => gm.GetCoinForTest());

        // Pause is made here only as the parent of bContinue, with no components of its own.
        Click(canvas, "Pause/bContinue", () => gm.ContinueGameWraped());

        GameObject vending = Make(canvas, "Vending", typeof(Vending));
        Add<VendingRolling>(vending, "Display/Skins/RollingBox", v =>
        {
            // These are the normal rolling speed, the turbo speed and the stopping delay.
            v.RollingSpeedNomal = 1f;
            v.RollingSpeedTurbo = 10f;
            v.StoppingDelay = 2f;
            // The strip wraps every 2 * (width / 2 - 260), the 660 units of its 4 cans.
            ((RectTransform)v.transform).sizeDelta = new Vector2(1180, 200);
        });
        // The Label below finds this same Active object, so the button and its text share one
        // object.
        Click(vending, "GetButton/InsideButton/Active", () => ui.ClickGetSkin());
        Label(vending, "GetButton/InsideButton/Active", "GET A SKIN 400");
        Label(vending, "GetButton/InsideButton/Inactive", "ALL SKINS OWNED");
        Label(vending, "GetButton/InsideButton/NoCoin", "400 SUGAR NEEDED");
        Click(vending, "bClose", () => ui.CloseVending());

        GameObject wheel = Make(canvas, "Roulette", typeof(Roulette));
        Roulette roulette = wheel.GetComponent<Roulette>();
        // Coin tables: four for stage 0's upgrades, then one for each of stage 1's.
        roulette.Coins = Enumerable.Range(1, 18).Select(r => new Roulette.CoinData { Data = new List<int> { 1000 * r, 500 * r, 200 * r, 100 * r } }).ToList();
        foreach (string ring in new[] { "Point", "Multiple" })
        {
            // Each of the two rings gets a SubRoulette, three marker parts and four labels named 0
            // to 3.
            Add<SubRoulette>(wheel, ring, s => s.StoppingDeley = 2f);
            foreach (string part in new[] { "Tint", "AllTint", "Selecter_Inner" }) Make(wheel, ring + "/" + part);
            for (int i = 0; i < 4; i++) Label(wheel, ring + "/" + i);
        }
        Make(wheel, "Selector1");
        Make(wheel, "Selector2");
        Click(wheel, "InactiveSpin", () => gm.ShowRewardAD(true));
        // InactiveSpin starts hidden; its button calls ShowRewardAD(true), while bBonusSpin calls
        // it with false.
        Make(wheel, "InactiveSpin").SetActive(false);
        Label(wheel, "InactiveSpin/tTimer").gameObject.AddComponent<RouletteTimer>();
        Label(wheel, "ActiveSpin", "SWIPE TO SPIN");
        Click(wheel, "bBonusSpin", () => gm.ShowRewardAD(false));
        Click(wheel, "bCollectButton", () => roulette.GetSpinCoin());
        Make(wheel, "bCollectButton", typeof(RouletteCollectButton));
        Label(wheel, "bCollectButton/tCoin");
        Click(wheel, "bClose", () => ui.CloseRoulette());
        // The wheel is made inactive only after all its children exist, so everything is already
        // wired when a script shows it.
        wheel.SetActive(false);

        // Built last, so its Start runs after every other script's, as the project's script
        // execution order sets it.
        gm = Add<GameManager>(null, "GameManager", g => g.SkinName = new List<string> { "Can_T_Basic", "Can_T_Cola", "Can_T_Melon", "Can_T_Grape", "Can_T_Random" });
    }

    static RankManager.StageData Ranks(params (string Name, int Fairies, int CoinPerHour)[] ranks) =>
        new RankManager.StageData { Data = ranks.Select(r => new RankManager.RankData { Name = r.Name, FairiesCount = r.Fairies, CoinPerHour = r.CoinPerHour }).ToList() };

    // A rank badge or a row of the rank list.
    static void RankRow(GameObject row, bool withCount)
    {
        // An existing UIRanks is reused rather than added a second time.
        UIRanks ranks = row.GetComponent<UIRanks>() ?? row.AddComponent<UIRanks>();
        // A button made by Click already has an Image, so none is added then.
        if (row.GetComponent<Image>() == null) row.AddComponent<Image>();
        ranks.ActiveColor = Rgb(1, 0.8f, 0.3f);
        ranks.InactiveColor = Rgb(0.5f, 0.5f, 0.5f);
        Label(row, "iGradeIcon/Text");
        Label(row, "tRanksName");
        // The fairy count is only made for list rows; the Ranks prefab passes true.
        if (withCount) Label(row, "tFairyCount");
    }

    static void RegisterPrefabs()
    {
        // Each prefab is registered under "Prefabs/" plus its name, as whatever StandIn.Prefab
        // makes from the build function.
        void Prefab(string name, Func<GameObject> build) => Resources.Register("Prefabs/" + name, StandIn.Prefab(build));

        Prefab("RocketPart", () => Make(null, "RocketPart", typeof(MeshRenderer), typeof(RocketPart)));
        Prefab("Tutor", () => Add<TextMesh>(null, "Tutor", t => t.text = "TAP WHEN THE FUSE IS ALMOST OUT").gameObject);
        Prefab("Tower", () => Make(null, "Tower", typeof(MeshRenderer)));
        Prefab("Road", () => Make(null, "Road", typeof(MeshRenderer)));
        Prefab("TowerTop", () => Make(null, "TowerTop", typeof(MeshRenderer)));
        Prefab("FairySide", () => Make(null, "FairySide", typeof(FairySide)));
        Prefab("FairyFront", () =>
        {
            // Add with an empty path puts FairyFront on the root that Make just built.
            FairyFront fairy = Add<FairyFront>(Make(null, "FairyFront", typeof(Rigidbody), typeof(AudioSource)), "");
            fairy.GetComponent<AudioSource>().clip = Clip("FairyVoice");
            fairy.ChatListStage1 = new List<string> { "CHOCO FOR EVERYONE!" };
            fairy.ChatListStage2 = new List<string> { "CANDY TIME!" };
            return fairy.gameObject;
        });
        // The TextMesh sits on the child "Text", and the prefab is its parent, "Chat".
        Prefab("Chat", () => Add<TextMesh>(Make(null, "Chat"), "Text").transform.parent.gameObject);
        Prefab("Ranks", () =>
        {
            GameObject row = new GameObject("Ranks", typeof(RectTransform));
            RankRow(row, true);
            return row;
        });
        Prefab("Unlocked", () =>
        {
            GameObject row = new GameObject("Unlocked", typeof(RectTransform), typeof(Image), typeof(Button));
            Make(row, "Image", typeof(Image));
            return row;
        });
        Prefab("Locked", () => new GameObject("Locked", typeof(RectTransform), typeof(Image), typeof(Button)));
        Prefab("VendingCan", () => new GameObject("VendingCan", typeof(RectTransform), typeof(Image)));
        for (int i = 0; i < 5; i++)
        {
            // The five registrations differ only in their key; each one builds an object named
            // "RankEffect".
            Prefab("Effect" + i, () => Make(null, "RankEffect", typeof(ParticleSystem)));
        }
        // The planet materials are registered directly, named with their full resource path.
        Resources.Register("Materials/Planet1", new Material { name = "Materials/Planet1" });
        Resources.Register("Materials/Planet2", new Material { name = "Materials/Planet2" });
    }
}
