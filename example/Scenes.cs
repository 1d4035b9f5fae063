/*
 * Builds every scene and prefab in code and registers them with the engine. Register runs once at
 * start: it sets the physics layer rules, maps scene names to builder methods, and creates prefabs
 * through Engine.Prefab. Some prefabs it keeps in static fields, and others it publishes under
 * resource paths that game scripts load by name. Each builder adds the components the scripts need
 * and wires their fields and button actions. Child names such as "Locked" and "ModeProgress" are
 * later found again by name, so renaming them breaks the lookups.
 */
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The scenes and prefabs the Unity editor would hold, with only what the scripts look up or bind.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Register creates worldBegin before levelPicker because the LevelPicker builder reads
    /// worldBegin. The MainMenu builder reads both fields.
    /// </summary>
    static GameObject levelPicker, worldBegin;

    public static void Register()
    {
        // Bullets pass through enemies and the player physically; EnemyController notices bullets
        // through a separate trigger instead.
        Physics2D.IgnoreLayerCollision(GameData.BULLET_LAYER, GameData.ENEMY_LAYER);
        Physics2D.IgnoreLayerCollision(GameData.BULLET_LAYER, GameData.PLAYER_LAYER);
        // Scenes are stored as builder delegates; Host.Start loads "LoadingScene" by this name.
        Engine.Scenes["LoadingScene"] = LoadingScene;
        Engine.Scenes["MainMenu"] = MainMenu;
        worldBegin = Engine.Prefab(WorldBegin);
        levelPicker = Engine.Prefab(LevelPicker);
        Engine.Resource("Prefabs/UI/LoadingCanvas", Engine.Prefab(LoadingCanvas));
        Engine.Resource("RODO_Info", Engine.Prefab(RodoInfo));
        Engine.Resource("RODO_Privacy_Menu", Engine.Prefab(RodoPrivacyMenu));
        Engine.Resource("RODO_CancelConsent_Sucessfully", Engine.Prefab(RodoCancelConsent));
        Engine.Resource("Prefabs/UI/OptionsPanel", Engine.Prefab(OptionsPanel));
        // Both skins panels share one builder; only the notch-adjusted one gets the notch
        // component on its close button.
        Engine.Resource("Prefabs/UI/SkinsPanel/SkinsPanel", Engine.Prefab(() => SkinsPanel("SkinsPanel", false)));
        Engine.Resource("Prefabs/UI/SkinsPanel/SkinsPanelNotchAdjusted", Engine.Prefab(() => SkinsPanel("SkinsPanelNotchAdjusted", true)));
        Engine.Resource("Prefabs/UI/IAPPanel", Engine.Prefab(IAPPanel));
        Engine.Resource("Prefabs/UI/RateAppPanel", Engine.Prefab(RateAppPanel));
        // name is declared inside the loop, so each prefab lambda captures its own world name. The
        // sprite takes the last character of the name, so world 2 gives "artwork_world_2".
        for (int world = 1; world <= 2; world++)
        {
            string name = "Artwork_World_" + world;
            Engine.Resource("Prefabs/MainMenuWorldsArtworks/" + name, Engine.Prefab(() => Picture(name, null, "artwork_world_" + name.Substring(name.Length - 1)).gameObject));
        }
        RegisterGameRooms();
    }

    /// <summary>
    /// Called last in Register, after every other prefab and resource is in place.
    /// </summary>
    static partial void RegisterGameRooms();

    static void LoadingScene()
    {
        // The MainCamera tag lets Camera.main find this camera, which Host.Pointer relies on.
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        Obj("LoadingSceneController").AddComponent<LoadingSceneController>();
    }

    static GameObject LoadingCanvas()
    {
        var root = Ui("LoadingCanvas");
        // The canvas starts disabled.
        root.AddComponent<Canvas>().enabled = false;
        // The dissolve effect sits on the loading picture and is handed to the controller.
        var dissolve = Picture("Dissolve", root.transform, "loading_screen").gameObject.AddComponent<UIDissolve>();
        root.AddComponent<LoadingCanvasController>().dissolveEffect = dissolve;
        return root;
    }

    static void MainMenu()
    {
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        var canvas = Ui("MainMenuCanvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();

        var money = Ui("MoneyPanel", canvas.transform, 0, -80).AddComponent<MoneyPanelController>();
        money.moneyText = Label("Money", money.transform);
        money.gemsText = Label("Gems", money.transform);
        Press("MoneyButton", money.transform, money.OpenIAPPanel);

        Ui("Logo", canvas.transform, 0, -250).AddComponent<MainMenuLogoNotchAdjustment>();

        var menu = canvas.AddComponent<MainMenuController>();
        var mainPanel = Ui("MainPanel", canvas.transform);
        Ui("MainPanelMask", mainPanel.transform);
        Label("MainLevelProgress", mainPanel.transform);
        menu.skinPreviewImage = Picture("SkinPreview", mainPanel.transform);
        // Set fills the named field and returns the component, so calls chain; both prefabs must
        // already exist in the static fields.
        menu.Set("levelPickerPrefab", levelPicker.GetComponent<UI_LevelPicker>()).Set("worldBeginPrefab", worldBegin.GetComponent<UI_WorldBegin>());
        Press("Play", mainPanel.transform, menu.OnPlayButtonPressed);
        Press("Levels", mainPanel.transform, menu.OnLevelsButtonPressed);
        Press("Options", canvas.transform, menu.OnOptionsButtonPressed);

        // "Locked" and "ModeProgress" are the children ModeTile created. GetComponentInChildren
        // finds the LockedProgress label, the only Text under Locked.
        var hostages = ModeTile("Hostages", canvas.transform, menu.OnHostageButtonPressed).AddComponent<HostagesButtonMainMenu>();
        hostages.lockedPanel = hostages.transform.Find("Locked").gameObject;
        hostages.lockedProgress = hostages.lockedPanel.GetComponentInChildren<Text>();
        hostages.modeProgress = hostages.transform.Find("ModeProgress").GetComponent<Text>();

        var grenades = ModeTile("Grenades", canvas.transform, menu.OnGrenadesButtonPressed).AddComponent<GrenadesButtonMainMenu>();
        grenades.lockedPanel = grenades.transform.Find("Locked").gameObject;
        grenades.lockedProgress = grenades.lockedPanel.GetComponentInChildren<Text>();
        grenades.modeProgress = grenades.transform.Find("ModeProgress").GetComponent<Text>();
        // Only the Grenades and KillingSpree tiles get a NewTag picture.
        grenades.newTag = (RectTransform)Picture("NewTag", grenades.transform, "new_tag").transform;

        var spree = ModeTile("KillingSpree", canvas.transform, menu.OnKillingSpreeButtonPressed).AddComponent<KillingSpreeButtonMainMenu>();
        spree.lockedPanel = spree.transform.Find("Locked").gameObject;
        spree.lockedProgress = spree.lockedPanel.GetComponentInChildren<Text>();
        spree.modeProgress = spree.transform.Find("ModeProgress").GetComponent<Text>();
        spree.newTag = (RectTransform)Picture("NewTag", spree.transform, "new_tag").transform;

        var skins = Ui("Skins", canvas.transform).AddComponent<SkinsButtonMainMenu>();
        skins.skinsCount = Label("SkinsCount", skins.transform);
        // This button is attached to the Skins object itself instead of being built as a child
        // through Press.
        skins.gameObject.AddComponent<Button>().onClick.AddListener(skins.OnSkinsButtonPressed);
    }

    /// <summary>A mode tile; its lock panel lies over the whole tile and takes the clicks.</summary>
    static GameObject ModeTile(string name, Transform parent, UnityEngine.Events.UnityAction action)
    {
        // The Locked child is created as a button with no action and the same size as the tile.
        // Host.Press then clicks it in place of the tile, so a locked mode swallows the click.
        var tile = Press(name, parent, action).gameObject;
        var locked = Press("Locked", tile.transform);
        Label("LockedProgress", locked.transform);
        Label("ModeProgress", tile.transform);
        return tile;
    }

    static GameObject RodoInfo()
    {
        var root = Ui("RODO_Info");
        // Adds an event for the "Disappear" animation that calls OnEndAnimation at 0.5.
        root.AddComponent<Animator>().AddEvent("Disappear", 0.5f, "OnEndAnimation");
        var panel = root.AddComponent<RODOInfoPanelController>();
        Label("MainTextField", root.transform);
        var group = Ui("AgreementTextGroup", root.transform);
        group.AddComponent<Animator>();
        // The counter starts at "1 / 2".
        Label("Counter", group.transform, "1 / 2");
        Press("Agree", root.transform, panel.OnAgreeButtonPressed);
        Press("Disagree", root.transform, panel.OnDisagreeButtonPressed);
        return root;
    }

    static GameObject RodoPrivacyMenu()
    {
        var root = Ui("RODO_Privacy_Menu");
        root.AddComponent<Animator>().AddEvent("Hide", 0.5f, "OnEndAnimation");
        var menu = root.AddComponent<RODOPrivacyMenu>();
        Press("CancelConsent", root.transform, menu.OnClickCancelConsent);
        Press("PrivacyPolicy", root.transform, menu.OnClickPrivacy);
        Press("Close", root.transform, menu.OnBackAction);
        return root;
    }

    static GameObject RodoCancelConsent()
    {
        var root = Ui("RODO_CancelConsent_Sucessfully");
        root.AddComponent<Animator>().AddEvent("Hide", 0.5f, "OnEndAnimation");
        root.AddComponent<RODOCancelConsentSucessfully>();
        Label("Message", root.transform, "Consent withdrawn");
        return root;
    }

    static GameObject OptionsPanel()
    {
        var root = Ui("OptionsPanel");
        var options = root.AddComponent<OptionsPanelController>();
        // The on and off sprites are assigned before the buttons that toggle between them are
        // built.
        options.SoundON = Art("btn_sound_on"); options.SoundOFF = Art("btn_sound_off");
        options.MusicON = Art("btn_music_on"); options.MusicOFF = Art("btn_music_off");
        Picture("Darken", root.transform);
        var main = Ui("OptionsMain", root.transform);
        // The sound and music buttons also get an Image, which gives the on and off art somewhere
        // to show.
        Press("SoundBtn", main.transform, options.SoundOnOff).gameObject.AddComponent<Image>();
        Press("MusicBtn", main.transform, options.MusicOnOff).gameObject.AddComponent<Image>();
        Press("Privacy", main.transform, options.OnPrivatePolicyButton);
        Press("RateApp", main.transform, options.OnRateAppButton);
        Press("Close", main.transform, options.OnOptionExit);
        return root;
    }

    static GameObject SkinsPanel(string name, bool notchAdjusted)
    {
        var root = Ui(name);
        Label("Title", root.transform, "Skins");
        // Close only deactivates the panel instead of destroying it; the button is placed at (-60,
        // -60).
        var close = Press("Close", root.transform, () => root.SetActive(false));
        ((RectTransform)close.transform).anchoredPosition = new Vector2(-60, -60);
        if (notchAdjusted) close.gameObject.AddComponent<SkinsPanelCloseButtonNotchAdjustment>();
        return root;
    }

    static GameObject IAPPanel()
    {
        var root = Ui("IAPPanel");
        var shop = root.AddComponent<UI_IAPPanel>();
        Label("Title", root.transform, "Shop");
        Press("Close", root.transform, shop.OnCloseButtonPressed);
        return root;
    }

    static GameObject RateAppPanel()
    {
        var root = Ui("RateAppPanel");
        var content = Ui("ScalableContent", root.transform);
        var panel = root.AddComponent<RateAppPanelController>();
        // Rate and Cancel sit inside ScalableContent, not directly on the root.
        Press("Rate", content.transform, panel.OnRateUsButtonPressed);
        Press("Cancel", content.transform, panel.OnCancelButtonPressed);
        return root;
    }

    static GameObject WorldBegin()
    {
        var root = Ui("WorldBegin");
        var papers = Ui("Papers", root.transform);
        papers.AddComponent<WorldBeginNotchAdjustment>();
        root.AddComponent<UI_WorldBegin>().Set("worldNameText", Label("WorldName", papers.transform)).Set("worldColorImage", Picture("WorldColor", papers.transform, "papers"));
        return root;
    }

    static GameObject LevelPicker()
    {
        var root = Ui("LevelPicker");
        // NotchFill starts hidden, and LevelPickerNotchAdjustment gets a reference to it.
        var notchFill = Picture("NotchFill", root.transform, "notch_fill").gameObject;
        notchFill.SetActive(false);
        root.AddComponent<LevelPickerNotchAdjustment>().notchAdjustmentImage = notchFill;
        var scroll = Ui("Scroll", root.transform).AddComponent<ScrollRect>();
        var content = Ui("Content", scroll.transform);
        scroll.content = (RectTransform)content.transform;
        // The header and the level button are built as separate prefabs with no parent, so the
        // picker can clone them once per world and per level.
        var header = Engine.Prefab(() => Label("WorldHeader", null).gameObject);
        var button = Engine.Prefab(() =>
        {
            var b = Press("LevelButton", null);
            Label("LevelNumber", b.transform);
            Label("Stars", b.transform);
            Picture("Lock", b.transform, "lock");
            return b.gameObject;
        });
        var picker = root.AddComponent<UI_LevelPicker>();
        picker.Set("levelsContent", content.transform).Set("scrollRect", scroll)
            .Set("worldHeaderPrefab", header.GetComponent<Text>()).Set("levelButtonPrefab", button.GetComponent<Button>())
            .Set("worldBeginPrefab", worldBegin.GetComponent<UI_WorldBegin>());
        Press("Close", root.transform, picker.OnCloseButtonPressed);
        return root;
    }
}
