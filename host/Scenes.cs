// The two scenes of the game laid out as their Unity scenes would be: every object, component and
// serialized field the code reads, joined as the scenes join them. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The order in which resources appear in the resource bar. Price counters use every resource
    /// here except influence.
    /// </summary>
    static readonly ResourceName[] stock = { ResourceName.wood, ResourceName.stone, ResourceName.iron, ResourceName.leather, ResourceName.meat, ResourceName.fish, ResourceName.influence };
    /// <summary>
    /// One sprite per resource, named by its resource string. Every Icon of the same resource
    /// shares that one sprite object.
    /// </summary>
    static readonly Dictionary<ResourceName, Sprite> icons = stock.ToDictionary(r => r, r => new Sprite { name = ObjectKeys.GetResString(r) });

    /// <summary>The tutorial's arrow, for look.</summary>
    public static RectTransform arrow;

    public static void Register()
    {
        // The builders are registered under indices 0 and 1. Program loads index 0 first.
        Engine.AddScene(0, "Start", BuildStart);
        Engine.AddScene(1, "Game", BuildGame);
    }

    /// <summary>GAME_INTERNET_URL; by default a file the program ships, so the game is online.</summary>
    static string InternetUrl
    {
        // The environment variable wins when it is set. Otherwise the URL is the file URI of
        // Resources/words.json beside the program's base directory.
        get { return Environment.GetEnvironmentVariable("GAME_INTERNET_URL") ?? new Uri(Path.Combine(AppContext.BaseDirectory, "Resources", "words.json")).AbsoluteUri; }
    }

    #region Building blocks
    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        // A RectTransform comes first on every object, which is why the casts of transform to
        // RectTransform elsewhere hold. A null parent leaves the object at the root.
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static T Comp<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        // T is put first in the list, and the new T component is returned rather than the object.
        return Obj(name, parent, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();
    }

    static RectTransform Rect(string name, Transform parent, float width = 100, float height = 100)
    {
        var rt = (RectTransform)Obj(name, parent).transform;
        // Width and height default to 100 each.
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Comp<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every button gets an Image alongside it. The non-generic form makes a plain CustomButton.
    /// </summary>
    static T Btn<T>(string name, Transform parent) where T : Button { return Comp<T>(name, parent, typeof(Image)); }
    static CustomButton Btn(string name, Transform parent) { return Btn<CustomButton>(name, parent); }

    static Image Icon(string name, Transform parent, ResourceName resource)
    {
        var image = Comp<Image>(name, parent);
        image.sprite = icons[resource];
        return image;
    }

    static T Hidden<T>(T component) where T : Component
    {
        // A zero scale makes Program's Visible false for the object and all its children, so tap
        // and look ignore them until something scales them up.
        component.transform.localScale = Vector3.zero;
        return component;
    }

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Popup<TModel, TView, TControl>(string name, Transform parent, params Type[] more)
        where TModel : PopupModel where TView : PopupView where TControl : PopupControl
    {
        // The model, view and control are added in that order, followed by any extra components.
        return Obj(name, parent, new[] { typeof(TModel), typeof(TView), typeof(TControl) }.Concat(more).ToArray());
    }

    static ResourceCounterControl Counter(string name, string textName, ResourceName resource, Transform parent, bool showIfZero)
    {
        // The model is told which resource it counts, and the view gets an icon and a number label
        // as children of the counter.
        var counter = Obj(name, parent, typeof(ResourceCounterModel), typeof(ResourceCounterView), typeof(ResourceCounterControl));
        counter.GetComponent<ResourceCounterModel>().resName = resource;
        var view = counter.GetComponent<ResourceCounterView>();
        view.resourceIcon = Icon(name + "Icon", counter.transform, resource);
        view.numberText = Label(textName, counter.transform);
        // Only a counter with showIfZero set is meant to stay shown at zero. The bar sets it for
        // influence alone, and price counters never set it.
        view.showIfZero = showIfZero;
        return counter.GetComponent<ResourceCounterControl>();
    }

    /// <summary>A purchase's price: a counter for each resource a price can ask for.</summary>
    static ResourceCounterControl[] PriceCounters(string prefix, Transform parent)
    {
        // Makes one counter per resource except influence. A resource string "abc" with prefix "p"
        // gives an object "pAbcCounter" with a text "pAbc".
        return stock.Where(r => r != ResourceName.influence)
            .Select(r => Counter(prefix + Capital(r) + "Counter", prefix + Capital(r), r, parent, false)).ToArray();
    }

    static string Capital(ResourceName resource)
    {
        var name = ObjectKeys.GetResString(resource);
        // Capitalizes only the first character, so the resource string must not be empty.
        return char.ToUpper(name[0]) + name.Substring(1);
    }

    static Text ErrorMessage(string name, Transform parent)
    {
        var error = Label(name, parent, "Not enough resources!");
        // Alpha starts at 0, so look skips the message until something raises its alpha.
        error.color = new Color(1, 0.21f, 0, 0);
        return error;
    }

    static RectTransform Window(string name, Transform parent, PopupView view, string closeName)
    {
        // The window is 600 by 800 and starts at zero scale. Its close button is a child, so it is
        // hidden along with the window.
        var window = Hidden(Rect(name, parent, 600, 800));
        view.closeButton = Btn(closeName, window);
        return window;
    }

    static CanvasGroup FadedOut(GameObject go)
    {
        // An existing CanvasGroup is reused, as on ratingBoard, rather than a second one being
        // added. Alpha 0 hides the object and its children from Visible.
        var group = go.GetComponent<CanvasGroup>() ?? go.AddComponent<CanvasGroup>();
        group.alpha = 0;
        return group;
    }
    #endregion

    #region Start scene
    static void BuildStart()
    {
        // These manager objects are created at the root with DontDestroy.
        Obj("ApplicationManager", null, typeof(ApplicationManager), typeof(DontDestroy));
        Obj("GameManager", null, typeof(GameManager), typeof(DontDestroy));
        Obj("IAP", null, typeof(IAP), typeof(DontDestroy));
        Obj("InterstitialManager", null, typeof(InterstitialManager), typeof(DontDestroy));
        Comp<InternetChecker>("InternetChecker", null, typeof(DontDestroy)).Server = InternetUrl;
        Comp<NTMusic>("music", null).audio.clip = new AudioClip { name = "music" };
        // The sounds carry DontDestroy. The game scene later finds "build" among existing objects
        // through Sound, so that object must still be there when BuildGame runs.
        foreach (var sound in new[] { "tap", "error", "build" })
            Comp<NTSound>(sound, null, typeof(DontDestroy)).audio.clip = new AudioClip { name = sound };

        var canvas = Obj("startCanvas", null).transform;
        Comp<Image>("startBackground", canvas);
        // The start scene's EventSystem is the one Tap checks while this scene is shown.
        Obj("startEventSystem", canvas, typeof(EventSystem));

        // The loader starts inactive, so its text and rotating icon are neither seen nor touchable
        // until the manager activates it.
        var loader = Inactive(Obj("loader", canvas));
        Label("loaderText", loader.transform, "Loading...");
        // The icon is given a z rotation of -180.
        Comp<MC_AutoRotate>("loaderIcon", loader.transform, typeof(Image)).rotation = new Vector3(0, 0, -180);

        var offer = Popup<RemoveAdsPopupModel, RemoveAdsPopupView, RemoveAdsPopupControl>("removeAdsPopup", canvas);
        var offerView = offer.GetComponent<RemoveAdsPopupView>();
        // The offer popup starts faded out, with alpha 0 on its own CanvasGroup.
        offerView.thisCG = FadedOut(offer);
        Label("removeAdsOffer", offer.transform, "No ads, no waiting: remove the ads for good.");
        var offerButton = Btn<RemoveAdsButton>("startRemoveAds", offer.transform);
        // The parentName values differ between the offer button, the game scene's button and the
        // beggar's button.
        offerButton.parentName = "startWindow";
        offerView.removeAdsButton = (RectTransform)offerButton.transform;
        offerView.removeAdsAnim = offerButton.gameObject.AddComponent<Animator>();
        offerView.loadingText = Label("removeAdsCountdown", offer.transform);

        // The popup is given names distinct from the game scene's copy, so a tap by name can tell
        // the two apart.
        var noInternet = NoInternetPopup("startNoInternetPopup", "startNoInternetClose", canvas);

        // Created last, as in the scene.
        var manager = Comp<StartSceneManager>("startSceneManager", null);
        // The manager receives the popups' controls and the loader here, and is not given them
        // anywhere else.
        manager.noInternetPopupControl = noInternet;
        manager.removeAdsPopupControl = offer.GetComponent<RemoveAdsPopupControl>();
        manager.loader = loader;
    }

    static NoInternetPopupControl NoInternetPopup(string name, string closeName, Transform parent)
    {
        var popup = Popup<NoInternetPopupModel, NoInternetPopupView, NoInternetPopupControl>(name, parent);
        var view = popup.GetComponent<NoInternetPopupView>();
        view.thisCG = FadedOut(popup);
        Label(name + "Text", popup.transform, "No internet connection. Please try again later.");
        view.closeButton = Btn(closeName, popup.transform);
        return popup.GetComponent<NoInternetPopupControl>();
    }
    #endregion

    #region Game scene
    static void BuildGame()
    {
        // Scaled by 0.01, so hut positions of x*100 come out in world units. For example, the wood
        // hut at (1, 3) sits at (100, 300) in the village, which is (1, 3) in the world if the
        // village stays at the origin.
        var village = Rect("village", null, 2048, 2048);
        village.localScale = new Vector3(0.01f, 0.01f, 1);
        // An inactive parent keeps every preview placed under it out of Visible, since
        // activeInHierarchy is false for all its children.
        var prefabs = Inactive(Obj("prefabs", null)).transform;

        var cam = Comp<Camera>("mainCamera", null, typeof(CameraZoomClass), typeof(CustomCameraZoom));
        // The camera sits at z -10. look prints only its x and y.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        var zoom = cam.GetComponent<CameraZoomClass>();
        zoom.MinZoom_ORTOGRAPHIC = 3;
        zoom.orthoMoveSpeed = 0.01f;
        // The zoom script is given the village's RectTransform.
        cam.GetComponent<CustomCameraZoom>().canvasRT = village;

        var ui = Obj("gameCanvas", null).transform;
        var bar = Obj("resourcesBar", ui, typeof(ResourcesModel), typeof(ResourcesView), typeof(ResourcesControl));
        // Makes one counter for each of the seven resources, named from the resource string. Only
        // the influence counter has showIfZero set.
        bar.GetComponent<ResourcesView>().resourceCountersControl = stock
            .Select(r => Counter(ObjectKeys.GetResString(r) + "Counter", ObjectKeys.GetResString(r), r, bar.transform, r == ResourceName.influence)).ToArray();

        // This relies on the "build" sound object from the start scene still existing. Otherwise
        // Sound returns null, and every hut gets a null build sound.
        var build = Sound("build");
        // The yarl hut must stay first: YarlMessages takes huts[0], and the tutorial's first step
        // locks every hut after it. The yarl hut has five stages and the others have three.
        var huts = new List<DecorativeHutControl>
        {
            Hut<YarlHutControl, DecorativeHutModel>(HutName.yarlHut, village, prefabs, -1, -1, 5, build),
            Hut<ProducingHutControl, ProducingHutModel>(HutName.woodHut, village, prefabs, 1, 3, 3, build),
            Hut<ProducingHutControl, ProducingHutModel>(HutName.stoneHut, village, prefabs, 3, 3, 3, build),
            Hut<DecorativeHutControl, DecorativeHutModel>(HutName.tower, village, prefabs, -3, 2, 3, build),
            Hut<DecorativeHutControl, DecorativeHutModel>(HutName.stockade, village, prefabs, -4, -3, 3, build),
            Hut<ProducingHutControl, ProducingHutModel>(HutName.ironHut, village, prefabs, 4, -2, 3, build),
            Hut<ProducingHutControl, ProducingHutModel>(HutName.leatherHut, village, prefabs, 2, -4, 3, build),
            Hut<ProducingHutControl, ProducingHutModel>(HutName.meatHut, village, prefabs, -2, 5, 3, build),
            Hut<ProducingHutControl, ProducingHutModel>(HutName.fishHut, village, prefabs, 5, 1, 3, build),
        };
        YarlMessages(huts[0]);

        // Every popup is built before the tutorial, because TutorialPanel finds their buttons by
        // name with First, which throws if a name is absent.
        BuildPopup(ui);
        InfoPopup(ui);
        UpgradePopup(ui);
        var openRating = Btn<OpenRatingButton>("openRating", ui);
        RatingPanel(ui);
        var openSettings = Btn<OpenSettingsButton>("openSettings", ui);
        // The settings button opens the sound panel through the VolumeControl that SettingsPanel
        // returns.
        openSettings.onClick.AddListener(SettingsPanel(ui).OnOpenSoundPanel);
        BeggarPopup(ui);
        NoInternetPopup("noInternetPopup", "noInternetClose", ui);

        var removeAds = Btn<RemoveAdsButton>("removeAds", ui);
        removeAds.parentName = "gameScene";
        // This Animator is handed to the game scene manager below.
        var removeAdsAnim = removeAds.gameObject.AddComponent<Animator>();
        Btn<RestoreTransactionButton>("restorePurchases", ui);
        var speed = Comp<Toggle>("speedToggle", ui, typeof(DEBUGChangeSpeedToggle));
        // The speed toggle starts off, and its target time scale is 10.
        speed.isOn = false;
        speed.GetComponent<DEBUGChangeSpeedToggle>().newTimeScale = 10;

        // Built after the huts and popups and before the event system. It receives the three
        // buttons that its first step locks.
        var tutorial = TutorialPanel(ui, huts, openRating, openSettings, removeAds);

        var eventSystem = Obj("eventSystem", ui, typeof(EventSystem), typeof(EventSystemManager));
        // The manager is pointed at the EventSystem on the same object.
        eventSystem.GetComponent<EventSystemManager>().eventSystem = eventSystem.GetComponent<EventSystem>();

        // Created last: its Start opens the tutorial after every popup's Start has run.
        var manager = Comp<GameSceneManager>("gameSceneManager", null);
        // The manager receives the tutorial, the resource bar, every hut in list order and the
        // remove-ads Animator.
        manager.tutorialControl = tutorial;
        manager.resourcesControl = bar.GetComponent<ResourcesControl>();
        manager.hutControl = huts.ToArray();
        manager.removeAdsAnim = removeAdsAnim;
    }

    static NTSound Sound(string name)
    {
        // Returns the first object of that name that has an NTSound, or null if there is none.
        return Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<NTSound>()).FirstOrDefault(s => s != null);
    }

    /// <summary>The build animation of a hut's skin, as the game sees it: its one event, as the skin appears.</summary>
    public class BuildAnimation : MonoBehaviour
    {
        /// <summary>
        /// This is the hut's own AnimationSoundEffects, shared by all of that hut's skins.
        /// </summary>
        public AnimationSoundEffects sounds;
        /// <summary>
        /// The build sound plays each time a skin is activated, including when a later stage's skin
        /// is shown.
        /// </summary>
        void OnEnable() { sounds.PlayBuildSound(); }
    }

    /// <summary>A hut: its button, a build place, a skin per stage on the map and a preview per stage among the prefabs.</summary>
    static DecorativeHutControl Hut<TControl, TModel>(HutName hutName, Transform village, Transform prefabs, float x, float y, int stages, NTSound buildSound)
        where TControl : DecorativeHutControl where TModel : DecorativeHutModel
    {
        string name = ObjectKeys.GetHutString(hutName);
        // Each hut is a button on the map, carrying its model, view, control and sound effects on
        // one object.
        var hut = Obj(name, village, typeof(Image), typeof(CustomButton), typeof(TModel), typeof(DecorativeHutView), typeof(TControl), typeof(AnimationSoundEffects));
        // Grid coordinates are multiplied by 100, so (x, y) becomes (x*100, y*100) inside the
        // village.
        hut.transform.localPosition = new Vector3(x * 100, y * 100);
        hut.GetComponent<TModel>().hutName = hutName;
        var sounds = hut.GetComponent<AnimationSoundEffects>();
        sounds.buildSound = buildSound;
        // The hut's sound effects get the shared build sound and have sound playing allowed.
        sounds.allowPlaySound = true;
        var view = hut.GetComponent<DecorativeHutView>();
        view.hutButton = hut.GetComponent<CustomButton>();
        view.buildPlace = Comp<Image>(name + "Place", hut.transform).gameObject;
        // Makes skins numbered from 1 to stages, named with "Skin" and their number, all starting
        // inactive. look prints the stage from the first active one.
        view.skins = Enumerable.Range(1, stages).Select(i => Inactive(Comp<Image>(name + "Skin" + i, hut.transform).gameObject)).ToArray();
        foreach (var skin in view.skins) skin.AddComponent<BuildAnimation>().sounds = sounds;
        // Previews are 200 by 200, each with an Image, placed under the inactive prefabs object
        // rather than on the hut.
        view.previews = Enumerable.Range(1, stages).Select(i => Rect(name + "Preview" + i, prefabs, 200, 200).gameObject).ToArray();
        foreach (var preview in view.previews) preview.AddComponent<Image>();
        return hut.GetComponent<TControl>();
    }

    /// <summary>The yarl hut's floating "+N": a pool of three messages, shown over the current stage's skin.</summary>
    static void YarlMessages(DecorativeHutControl yarl)
    {
        // The yarl hut gets its YarlHutView added here. Its messages can sit over any of the hut's
        // skins.
        var view = yarl.gameObject.AddComponent<YarlHutView>();
        view.messageParents = yarl.GetComponent<DecorativeHutView>().skins.Select(s => s.transform).ToArray();
        // Makes three influence messages, each faded out through its own CanvasGroup and given a
        // text label.
        view.messages = Enumerable.Range(1, 3).Select(i =>
        {
            var message = Comp<InfluenceMessage>("yarlInfluence" + i, yarl.transform);
            message.canvasGroup = FadedOut(message.gameObject);
            message.messageText = Label("yarlInfluence" + i + "Text", message.transform);
            return message;
        }).ToArray();
    }

    static GameObject BuildPopup(Transform ui)
    {
        var popup = Popup<BuildPopupModel, BuildPopupView, BuildPopupControl>("buildPopup", ui);
        var view = popup.GetComponent<BuildPopupView>();
        // The fade button and the window both start at zero scale, so the popup shows nothing
        // until opened.
        view.fade = Hidden(Btn("buildFade", popup.transform));
        view.windowRT = Window("buildWindow", popup.transform, view, "buildClose");
        // The purchase sits inside the window, so it is hidden whenever the window is.
        var purchase = Obj("buildPurchase", view.windowRT, typeof(HutBuildPurchaseView), typeof(HutBuildPurchaseControl));
        var purchaseView = purchase.GetComponent<HutBuildPurchaseView>();
        purchaseView.purchaseRT = (RectTransform)purchase.transform;
        purchaseView.nameText = Label("buildName", purchase.transform);
        purchaseView.descriptionText = Label("buildDescription", purchase.transform);
        purchaseView.resourceImage = Comp<Image>("buildResourceIcon", purchase.transform);
        // The price counters belong to the purchase control, not to the view.
        purchase.GetComponent<HutBuildPurchaseControl>().resourceCounters = PriceCounters("buildPrice", purchase.transform);
        purchaseView.influenceBonusText = Label("buildInfluence", purchase.transform);
        purchaseView.buyButton = Btn("buildBuy", purchase.transform);
        purchaseView.errorMessage = ErrorMessage("buildError", purchase.transform);
        // The popup's control is linked to the purchase control it drives.
        popup.GetComponent<BuildPopupControl>().buildPurchaseControl = purchase.GetComponent<HutBuildPurchaseControl>();
        return popup;
    }

    static GameObject InfoPopup(Transform ui)
    {
        var popup = Popup<InfoPopupModel, InfoPopupView, InfoPopupControl>("infoPopup", ui);
        var view = popup.GetComponent<InfoPopupView>();
        view.fade = Hidden(Btn("infoFade", popup.transform));
        view.windowRT = Window("infoWindow", popup.transform, view, "infoClose");
        view.hutNameText = Label("infoName", view.windowRT);
        view.descriptionText = Label("infoDescription", view.windowRT);
        // The pick-up button carries the storage: its icon, filling and full sign.
        view.pickupResourcesButton = Btn("infoPickUp", view.windowRT);
        // The icon, filling text and full sign are children of the pick-up button.
        view.resourceIcon = Comp<Image>("infoResourceIcon", view.pickupResourcesButton.transform);
        view.storageFillingText = Label("infoFilling", view.pickupResourcesButton.transform);
        // The full sign's text is set here. It is still a child of the pick-up button inside the
        // hidden window.
        view.fullStorageText = Label("infoFull", view.pickupResourcesButton.transform, "The storage is full!");
        view.upgradeButton = Btn("infoUpgrade", view.windowRT);
        return popup;
    }

    static GameObject UpgradePopup(Transform ui)
    {
        var popup = Popup<UpgradePopupModel, UpgradePopupView, UpgradePopupControl>("upgradePopup", ui);
        var view = popup.GetComponent<UpgradePopupView>();
        view.fade = Hidden(Btn("upgradeFade", popup.transform));
        view.windowRT = Window("upgradeWindow", popup.transform, view, "upgradeClose");
        // The window is laid out by a horizontal group, with two 250 by 500 parts.
        view.horizLayoutGr = view.windowRT.gameObject.AddComponent<HorizontalLayoutGroup>();
        view.leftPartRT = Rect("upgradeLeft", view.windowRT, 250, 500);
        view.rightPartRT = Rect("upgradeRight", view.windowRT, 250, 500);
        // The tutorial finds these by name: "upgrade1Buy" is its rate step and "upgrade2Buy" its
        // capacity step.
        popup.GetComponent<UpgradePopupControl>().upgradePurchasesControl = new[] { UpgradePurchase("upgrade1", view.windowRT), UpgradePurchase("upgrade2", view.windowRT) };
        return popup;
    }

    static HutUpgradePurchaseControl UpgradePurchase(string prefix, Transform parent)
    {
        var purchase = Obj(prefix + "Purchase", parent, typeof(CanvasGroup), typeof(HutUpgradePurchaseView), typeof(HutUpgradePurchaseControl));
        var view = purchase.GetComponent<HutUpgradePurchaseView>();
        // The purchase keeps its own CanvasGroup at alpha 1, so it stays visible whenever the
        // window is shown.
        view.canvasGroup = purchase.GetComponent<CanvasGroup>();
        view.newLevelText = Label(prefix + "Level", purchase.transform);
        view.previewParent = Rect(prefix + "Preview", purchase.transform, 200, 150);
        view.nextStageArrow = Label(prefix + "NewSkin", purchase.transform, "New look!").gameObject;
        view.descriptionText = Label(prefix + "Description", purchase.transform);
        view.currParameterText = Label(prefix + "Current", purchase.transform);
        view.nextParameterText = Label(prefix + "Next", purchase.transform);
        // The view holds two icons: first the current one, then the next.
        view.resourceIcon = new[] { Comp<Image>(prefix + "CurrentIcon", purchase.transform), Comp<Image>(prefix + "NextIcon", purchase.transform) };
        // Makes price counters for every resource except influence, named after the prefix, such
        // as "upgrade1Price" and then the resource.
        purchase.GetComponent<HutUpgradePurchaseControl>().resourceCounters = PriceCounters(prefix + "Price", purchase.transform);
        view.influenceBonusText = Label(prefix + "Influence", purchase.transform);
        view.buyButton = Btn(prefix + "Buy", purchase.transform);
        view.errorMessage = ErrorMessage(prefix + "Error", purchase.transform);
        return purchase.GetComponent<HutUpgradePurchaseControl>();
    }

    static void RatingPanel(Transform ui)
    {
        // PlayerDataManager and Firebase sit on the panel itself, and the manager is pointed at
        // that Firebase.
        var popup = Popup<RatingPanelModel, RatingPanelView, RatingPanelControl>("ratingPanel", ui, typeof(PlayerDataManager), typeof(Firebase));
        popup.GetComponent<PlayerDataManager>().firebase = popup.GetComponent<Firebase>();
        var view = popup.GetComponent<RatingPanelView>();
        view.panelRT = Window("ratingWindow", popup.transform, view, "ratingClose");
        view.loader = Label("ratingLoader", view.panelRT, "Loading...").gameObject;
        view.tryAgainButton = Btn("ratingTryAgain", view.panelRT);
        // The try-again button starts inactive.
        view.tryAgainButton.gameObject.SetActive(false);
        var board = Obj("ratingBoard", view.panelRT, typeof(CanvasGroup));
        // The board starts faded out and reuses the CanvasGroup it was created with.
        view.leaderboardCG = FadedOut(board);
        var rows = new List<PlayerDataControl>();
        for (int i = 1; i <= 10; i++)
        {
            // The separator is made just before row 6, so the board's children are rows 1 to 5,
            // the separator, then rows 6 to 10.
            if (i == 6) view.separator = Label("ratingSeparator", board.transform, "...").gameObject;
            // All ten rows start inactive, each with place, name and influence labels.
            var row = Inactive(Obj("row" + i, board.transform, typeof(PlayerDataView), typeof(PlayerDataControl)));
            var rowView = row.GetComponent<PlayerDataView>();
            rowView.placeNumberText = Label("row" + i + "Place", row.transform);
            rowView.playerNameText = Label("row" + i + "Name", row.transform);
            rowView.influenceValueText = Label("row" + i + "Influence", row.transform);
            rows.Add(row.GetComponent<PlayerDataControl>());
        }
        popup.GetComponent<RatingPanelControl>().playersDataControl = rows.ToArray();

        // The name editor is nested inside the rating window, so it is hidden whenever that window
        // is.
        var editor = Popup<NameEditorModel, NameEditorView, NameEditorControl>("nameEditor", view.panelRT);
        var editorView = editor.GetComponent<NameEditorView>();
        editorView.frameRT = Rect("nameEditorFrame", editor.transform);
        editorView.fadeOnUser = Btn("nameFade", editorView.frameRT);
        editorView.editButton = Btn("nameEdit", editorView.frameRT);
        // The input field and the accept button start at zero scale, while the edit button does
        // not.
        editorView.nameInputField = Hidden(Comp<InputField>("nameInput", editorView.frameRT));
        editorView.shadowText = Label("nameShadow", editorView.nameInputField.transform);
        editorView.acceptButton = Hidden(Btn("nameAccept", editorView.frameRT));
    }

    static VolumeControl SettingsPanel(Transform ui)
    {
        var popup = Popup<SettingsPanelModel, SettingsPanelView, SettingsPanelControl>("settingsPanel", ui, typeof(VolumeControl));
        var view = popup.GetComponent<SettingsPanelView>();
        view.panelRT = Window("settingsWindow", popup.transform, view, "settingsClose");
        var volume = popup.GetComponent<VolumeControl>();
        // Sprite swap mode, with on and off sprites for both sound and music.
        volume.toggleMode = VolumeControl.ToggleMode.SpriteSwap;
        volume.soundOn = new Sprite { name = "soundOn" };
        volume.soundOff = new Sprite { name = "soundOff" };
        volume.musicOn = new Sprite { name = "musicOn" };
        volume.musicOff = new Sprite { name = "musicOff" };
        volume.soundToggle = Comp<Toggle>("soundToggle", view.panelRT, typeof(Image));
        volume.soundSlider = Comp<Slider>("soundSlider", view.panelRT);
        volume.musicToggle = Comp<Toggle>("musicToggle", view.panelRT, typeof(Image));
        volume.musicSlider = Comp<Slider>("musicSlider", view.panelRT);
        // Both toggles start on. Each has an Image, and the two sliders have none.
        volume.soundToggle.isOn = volume.musicToggle.isOn = true;
        return volume;
    }

    static void BeggarPopup(Transform ui)
    {
        var popup = Popup<BeggarPopupModel, BeggarPopupView, BeggarPopupControl>("beggarPopup", ui);
        var view = popup.GetComponent<BeggarPopupView>();
        // The beggar popup starts faded out, which hides the woman, the window and its buttons
        // from Visible.
        view.thisCG = FadedOut(popup);
        view.woman = (RectTransform)Comp<Image>("beggarWoman", popup.transform).transform;
        view.window = Rect("beggarWindow", popup.transform, 600, 400);
        Label("beggarText", view.window, "Tired of ads? Remove them for good!");
        var removeAds = Btn<RemoveAdsButton>("beggarRemoveAds", view.window);
        removeAds.parentName = "beggar";
        view.removeAdsBut = removeAds;
        // This button gets an Animation component, unlike the Animators added to the other
        // remove-ads buttons.
        view.removeAdsAnim = removeAds.gameObject.AddComponent<Animation>();
        view.closeButton = Btn("beggarClose", view.window);
    }

    /// <summary>
    /// The tutorial's nine steps lead a new player through building, picking up and upgrading; the
    /// first step locks what is not yet needed and later steps unlock it.
    /// </summary>
    static TutorialPanelControl TutorialPanel(Transform ui, List<DecorativeHutControl> huts, Button openRating, Button openSettings, Button removeAds)
    {
        // The panel's fade button and speech bubble start at zero scale, while the woman does not.
        var popup = Popup<TutorialPanelModel, TutorialPanelView, TutorialPanelControl>("tutorialPanel", ui);
        var view = popup.GetComponent<TutorialPanelView>();
        view.fade = Hidden(Btn("tutorialFade", popup.transform));
        view.womanRT = (RectTransform)Comp<Image>("tutorialWoman", popup.transform).transform;
        view.speechBackRT = Hidden(Rect("tutorialSpeechBack", popup.transform, 600, 200));
        view.speechText = Label("tutorialSpeech", view.speechBackRT);
        // The arrow is also kept in the static field, so look can report its parent.
        view.arrow = arrow = Rect("tutorialArrow", popup.transform, 50, 50);
        arrow.gameObject.AddComponent<Image>();

        // Finds the first object of that exact name. First throws if no object has it, and the
        // result is null if that object has no Button.
        Func<string, Button> named = name => Engine.Objects.First(o => o.name == name).GetComponent<Button>();
        Button buy = named("buildBuy"), pickUp = named("infoPickUp"), close = named("infoClose");
        Button upgradeButton = named("infoUpgrade"), rate = named("upgrade1Buy"), capacity = named("upgrade2Buy");
        // These buttons are unlocked only at the last step.
        var later = new[] { "ironHut", "leatherHut", "meatHut", "fishHut", "stockade" }.Select(named).Concat(new[] { openSettings, removeAds });

        // Each step lists the buttons to press, in order, and the buttons it unlocks. For example,
        // step 3 presses the wood hut, the pick-up button and the info close button, then unlocks
        // the tower.
        var steps = new[]
        {
            Step(popup, 0, new[] { named("yarlHut"), buy }, new[] { named("woodHut") }),
            Step(popup, 1, new[] { named("woodHut"), buy }, new[] { named("stoneHut") }),
            Step(popup, 2, new[] { named("stoneHut"), buy }, new Button[0]),
            Step(popup, 3, new[] { named("woodHut"), pickUp, close }, new[] { named("tower") }),
            Step(popup, 4, new[] { named("tower"), buy }, new Button[0]),
            Step(popup, 5, new[] { named("woodHut"), upgradeButton, rate }, new Button[0]),
            Step(popup, 6, new[] { named("woodHut"), upgradeButton, capacity }, new Button[0]),
            Step(popup, 7, new[] { named("yarlHut"), close }, new[] { openRating }),
            Step(popup, 8, new[] { openRating }, later.ToArray()),
        };
        // Only step 0 locks buttons: every hut after the yarl hut, plus the rating, settings and
        // remove-ads buttons. Later steps unlock them a few at a time.
        steps[0].lockedButtons = huts.Skip(1).Select(h => h.GetComponent<Button>()).Concat(new[] { openRating, openSettings, removeAds }).ToList();
        // Chains each step to the next, leaving the last step with no next step.
        for (int i = 0; i < steps.Length - 1; i++) steps[i].nextStep = steps[i + 1];
        var control = popup.GetComponent<TutorialPanelControl>();
        // Ending the last step hides the panel and deactivates the arrow.
        steps[8].endOfStep.AddListener(control.Hide);
        steps[8].endOfStep.AddListener(() => arrow.gameObject.SetActive(false));
        // The control is given only the first step and reaches the rest through nextStep.
        control.firstStep = steps[0];
        return control;
    }

    static TutorialStep Step(GameObject panel, int number, Button[] needToClick, Button[] unlock)
    {
        var step = Comp<TutorialStep>("tutorialStep" + number, panel.transform);
        // Every step starts disabled, with empty locked, hidden and shown lists and a half-second
        // delay before the next step.
        step.enabled = false;
        step.stepNumber = number;
        step.needToClick = needToClick.ToList();
        step.unlockButtons = unlock.ToList();
        step.lockedButtons = new List<Button>();
        step.hiddenObjects = new List<Transform>();
        step.showObjects = new List<Transform>();
        step.delayBeforeNext = 0.5f;
        return step;
    }
    #endregion
}
