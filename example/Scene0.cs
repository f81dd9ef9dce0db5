// The start: builds the game's scene 0 in code with the engine's API, as the editor's scene and
// prefabs would hold it. The whole scene is built under inactive roots and then activated, so that
// every Awake runs with its fields set, as when the engine loads a scene.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scene0
{
    static GameObject prefabs;

    public static void Build()
    {
        Go("Main Camera", null, typeof(Camera));

        prefabs = Go("Prefabs", null);
        prefabs.SetActive(false);

        var sound = Go("SoundManager", null, typeof(DontDestroyOnLoad));
        sound.SetActive(false);
        var manager = Go("GameManager", null);
        manager.SetActive(false);
        var canvas = Go("Canvas", null).transform;
        canvas.gameObject.SetActive(false);

        // Managers, on one object as the scene holds them.
        var network = manager.AddComponent<NetworkManager>();
        var chat = Go("Chat", canvas);
        var chatTest = chat.AddComponent<NetworkChatTest>();
        var chatHandler = chat.AddComponent<ChatHandler>();
        var mainMenu = manager.AddComponent<MainMenu>();
        var fbLogin = manager.AddComponent<FBLogin>();
        var stories = manager.AddComponent<StoryDataHandler>();
        var ui = manager.AddComponent<UIManager>();
        var texts = manager.AddComponent<TextManager>();
        var timer = manager.AddComponent<MyTimer>();
        var settings = manager.AddComponent<SettingHandler>();
        manager.AddComponent<RequestManager>();
        manager.AddComponent<DebugMode>();
        var panels = manager.AddComponent<PanelHandler>();
        var back = manager.AddComponent<BackButtonHandler>();
        var preview = manager.AddComponent<ImagePreview>();

        // Sound: three sources and a placeholder clip for each effect.
        var soundManager = sound.AddComponent<SoundManager>();
        soundManager.BgAudioSource = Go("Music", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        soundManager.BgAudioSource.clip = Clip("background_music");
        soundManager.SFXAudioSaurce = Go("SFX", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        soundManager.LoopSFX = Go("LoopSFX", sound.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        soundManager.click = Clip("click"); soundManager.scaleUp = Clip("scale_up"); soundManager.scaleDown = Clip("scale_down");
        soundManager.notification = Clip("notification"); soundManager.chatIncomingInChat = Clip("chat_incoming_in_chat");
        soundManager.chatIncomingInDashboard = Clip("chat_incoming_in_dashboard"); soundManager.chatOutcoming = Clip("chat_outgoing");
        soundManager.TransmissionArrived = Clip("transmission_arrived"); soundManager.TaskLogArrived = Clip("task_log_arrived");
        soundManager.InvestigationArrived = Clip("investigation_arrived"); soundManager.ImageArrived = Clip("image_arrived");
        soundManager.ToggleButton = Clip("toggle"); soundManager.ConnectingToServer = Clip("connecting");
        soundManager.HomeSteadClick = Clip("homestead_click");

        // Splash and background.
        var starField = Go("StarField", canvas, typeof(ParticleSystem), typeof(FaceCameraScript)).GetComponent<ParticleSystem>();
        Go("StarFieldBackground", canvas, typeof(Renderer), typeof(StarFieldScroll));
        mainMenu.blackBG_GO = Img("BlackBackground", canvas).rectTransform;
        mainMenu.heroTitle_GO = Label("HeroTitle", canvas, "A CHAT STORY").rectTransform;
        mainMenu.passengersTitle_GO = Label("GameTitle", canvas, "THE INVESTIGATION").rectTransform;
        mainMenu.heroTitle_GO.GetComponent<Text>().color = mainMenu.passengersTitle_GO.GetComponent<Text>().color = new Color(1, 1, 1, 0);
        mainMenu.starField_PS = settings.starField_PS = starField;

        // Login choice, below the screen until PostLaunch_CO slides it in.
        var login = Go("LoginGroup", canvas);
        login.transform.localPosition = new Vector3(0, -400, 0);
        mainMenu.fbButton_GO = login.GetComponent<RectTransform>();
        fbLogin.fbButton_GO = login;
        Btn("FacebookButton", login.transform, "Login with Facebook", fbLogin.Login);
        Btn("SkipButton", login.transform, "Skip", ui.OnSkipLoginButtonClicked);

        var loading = Label("ConnectingText", canvas, "");
        loading.gameObject.AddComponent<TypeWriterTextEffect>().delayBeteweenChars = 0.05f;
        loading.GetComponent<TypeWriterTextEffect>().delayBeteweenRandomChars = 0.02f;
        loading.gameObject.SetActive(false);
        mainMenu.loadingText_GO = loading.gameObject;
        texts.FirstTextComing = loading;

        // The dashboard: header, the four panels, the timer, the settings panels and the carousel.
        var menu = Go("MainMenu", canvas, typeof(CanvasGroup));
        menu.transform.localPosition = new Vector3(0, -1920, 0);
        mainMenu.mainMenu_GO = menu.GetComponent<RectTransform>();
        mainMenu.mainMenuCanvas = Canvas(menu, 0, false);
        mainMenu.mainMenuCanvas.blocksRaycasts = true;

        var header = Go("Header", menu.transform);
        mainMenu.header_GO = header;
        var homeStead = Btn("HomeStead", header.transform, "", panels.OnHomeSteadClicked, ui.OnHomeSteadClicked);
        panels.HomeSteadButton = homeStead;
        panels.HomeStead = homeStead.GetComponent<Image>();
        panels.highLightColor = new Color(0.2f, 0.8f, 1f, 1f);
        var version = Label("VersionText", header.transform, "");
        version.gameObject.AddComponent<VersionNumber>().VersionText = version;
        ui.lightBoxBtn = Go("LightBoxButton", header.transform, typeof(Image));

        var mainUI = Go("MainUI", menu.transform, typeof(CanvasGroup));
        settings.MainUI_BG = Canvas(mainUI, 1, true);
        var dashboard = Go("Dashboard", mainUI.transform).transform;
        var settingsBoard = Go("SettingsBoard", mainUI.transform).transform;

        var taskPanel = MakePanel("TaskLog", dashboard, PopUpStates.TASKLOG, panels, ui, out texts.FirstTitleText, out texts.FirstTitleText1);
        var imagePanel = MakePanel("ImagePanel", dashboard, PopUpStates.IMAGESUI, panels, ui, out texts.ImageText, out texts.ImageText1);
        var reportPanel = MakePanel("InvestigationTools", dashboard, PopUpStates.INVESTIGATIONREPORT, panels, ui, out texts.ThirdTitleText, out texts.ThirdTitleText1);
        var transmissionPanel = MakePanel("AvalonTransmission", dashboard, PopUpStates.AVALONTRANSMISSION, panels, ui, out texts.FourthTitleText, out texts.FourthTitleText1);
        var snapshotPanel = MakePanel("InvestigationSnapshot", settingsBoard, PopUpStates.INVESTIGATIONSNAPSHOT, panels, ui, out texts.SecondTitleText, out texts.SecondTitleText1);
        var videoPanel = MakePanel("VideoPanel", settingsBoard, PopUpStates.VIDEOUI, panels, ui, out texts.VideoText, out Text videoTitle);
        var settingPanel = MakePanel("SettingPanel", settingsBoard, PopUpStates.SETTINGS, panels, ui, out Text settingText, out Text settingTitle);
        var resetPanel = MakePanel("ResetPanel", settingsBoard, PopUpStates.RESET, panels, ui, out texts.ResetText, out texts.ResetText1);
        videoTitle.GetComponent<AnimateText>().fullText = "VIDEO";
        settingText.text = "SETTINGS";
        settingTitle.GetComponent<AnimateText>().fullText = "SETTINGS";
        panels.panel_01 = taskPanel; panels.panel_02 = imagePanel; panels.panel_03 = reportPanel; panels.panel_04 = transmissionPanel;
        panels.InvestigationSnapShot = snapshotPanel; panels.VideoPanel = videoPanel; panels.SettingPanel = settingPanel; panels.ResetPanel = resetPanel;
        panels.mainMenu = mainMenu;
        ui.NotificationColor = new Color(1f, 0.6f, 0f, 1f);

        // Task log: a row list in the big content and a strip of small icons on the tile.
        var taskLog = taskPanel.GetComponent<TaskLogHandler>();
        taskLog.container = Big(taskPanel, "TaskList");
        taskLog.smalltaskContainer = Small(taskPanel, "TaskIcons");
        taskLog.taskScroll = taskLog.container.gameObject.AddComponent<ScrollRect>();
        taskLog.highLight = taskPanel.GetComponent<HighLight>();
        taskLog.taskLogPrefab = TaskRowPrefab();
        taskLog.smallLogPrefab = IconPrefab("TaskIcon", "task_pending", "task_done");

        // Image panel: a grid of tiles in the big content (placed on screen so the tiles decode), and
        // small icons on the tile.
        var images = imagePanel.GetComponent<ImagePanelHandler>();
        images.bigGridContainer = Big(imagePanel, "ImageGrid");
        images.bigGridContainer.localPosition = new Vector3(0, 960, 0);
        images.smallGridContainer = Small(imagePanel, "ImageIcons");
        images.smallGridScrollRect = images.smallGridContainer.gameObject.AddComponent<ScrollRect>();
        images.BigScrollImage = images.bigGridContainer.gameObject.AddComponent<Image>();
        images.highLight = imagePanel.GetComponent<HighLight>();
        images.imagePrefab = ImageTilePrefab();
        images.imageIcon = IconPrefab("ImageIcon", "image_locked", "image_unlocked");
        Label("ComingSoon", imagePanel.smallContent, "", out texts.ImageTextComingSoon);
        Label("ComingSoon", videoPanel.smallContent, "", out texts.VideoTextComingSoon);

        // Investigation report and transmissions: a message list and the unread/total counts.
        var messagePrefab = MessagePrefab();
        foreach (var handler in new AvalonTransmissionHandler[] { reportPanel.GetComponent<InvestigationToolHandler>(), transmissionPanel.GetComponent<AvalonTransmissionHandler>() })
        {
            var panel = handler.GetComponent<Panel>();
            handler.messageContainer = Big(panel, "Messages");
            handler.messagePrefab = messagePrefab;
            handler.unreadTransmission = Label("Unread", panel.smallContent, "0");
            handler.totalTransmission = Label("Total", panel.smallContent, "0");
            handler.transmissionImage = panel.GetComponent<Image>();
            handler.highLight = panel.GetComponent<HighLight>();
        }

        // The timer, on the dashboard and again on the investigation snapshot.
        (texts.StartTimeText, timer.startTimeText01, texts.ElapseTimeText, timer.elapsedTimeText01, texts.AvalonDistanceText,
            timer.avalonDistanceText01, texts.TransmissionText, timer.requiredTransmissionText01) = TimerTexts(Go("Timer", dashboard).transform);
        var snapshotBox = snapshotPanel.smallContent;
        (texts.StartTimeText1, timer.startTimeText02, texts.ElapseTimeText1, timer.elapsedTimeText02, texts.AvalonDistanceText1,
            timer.avalonDistanceText02, texts.TransmissionText1, timer.requiredTransmissionText02) = TimerTexts(snapshotBox);
        timer.MultiplierText = Label("Multiplier", snapshotBox, "");
        timer.RequiredTransmissionText = Label("RequiredTransmissionTotal", snapshotBox, "");

        // Settings: music and effects on/off, Facebook link, credits; reset.
        var settingContent = settingPanel.bigContent.GetChild(0);
        settings.musicOn = Tgl("MusicOn", settingContent, out ToggleGroup musicGroup, null);
        settings.musicOff = Tgl("MusicOff", settingContent, out musicGroup, musicGroup);
        settings.sfxOn = Tgl("SFXOn", settingContent, out ToggleGroup sfxGroup, null);
        settings.sfxOff = Tgl("SFXOff", settingContent, out sfxGroup, sfxGroup);
        settings.musicOn.onValueChanged.AddListener(on => { settings.OnMusicToggle(); ui.OnToggleButtonClicked(); });
        settings.sfxOn.onValueChanged.AddListener(on => { settings.OnSFXToggle(); ui.OnToggleButtonClicked(); });
        settings.musiStat = Label("MusicStatus", settingPanel.smallContent, "");
        settings.SFXStat = Label("SFXStatus", settingPanel.smallContent, "");
        settings.FBLoginPanel = Go("FacebookLink", settingContent);
        Btn("FacebookLinkButton", settings.FBLoginPanel.transform, "Link Facebook", settings.OnFBToggle);
        settings.FBLoginStatSmallText = Label("FacebookStatus", settingPanel.smallContent, "");
        Btn("CreditsButton", settingContent, "Credits", settings.OnCreditsButtonClicked);
        Btn("ResetButton", resetPanel.bigContent.GetChild(0), "Reset", stories.ResetProgress);
        Label("ResetDescription", resetPanel.smallContent, "", out texts.ResetTextDesc);
        settings.mainMenu = mainMenu;

        // Credits: a rolling text and its back button, over the dashboard.
        var credits = Go("Credits", menu.transform, typeof(CanvasGroup));
        settings.Credits_BG = Canvas(credits, 0, false);
        settings.CreditsPanel = Go("CreditsPanel", credits.transform);
        settings.CreditsPanel.SetActive(false);
        var creditText = Label("CreditsText", settings.CreditsPanel.transform, "");
        creditText.rectTransform.sizeDelta = new Vector2(1000, 3000);
        creditText.gameObject.AddComponent<CreditText>()._TextCredit = creditText;
        texts.CreditsText = creditText;
        settings.transCreditText = creditText.gameObject;
        back.creditUIBackButton = Btn("CreditsBackButton", settings.CreditsPanel.transform, "Back", settings.BackToChat);

        // The carousel of chat buttons, its arrows and swipe area.
        var department = Label("DepartmentName", menu.transform, "");
        mainMenu.departmentName_GO = department.gameObject;
        var carousel = Go("Carousel", menu.transform);
        mainMenu.carousel_GO = carousel;
        stories.messangerRoot_GO = carousel.transform;
        mainMenu.startPos = Go("CarouselStart", menu.transform).transform;
        var swipe = Go("SwipeArea", menu.transform, typeof(Image));
        var picker = swipe.AddComponent<CarouselPicker>();
        picker.carousel = carousel.transform;
        swipe.AddComponent<OverrideCarouselPicker>();
        foreach (var arrow in new[] { ("CarouselLeft", -1), ("CarouselRight", 1) })
        {
            var rotate = Go(arrow.Item1, menu.transform, typeof(Image), typeof(Button), typeof(RotateCarouselPicker)).GetComponent<RotateCarouselPicker>();
            rotate.carouselPicker = picker;
            rotate.rotateValue = arrow.Item2;
            rotate.GetComponent<Button>().onClick.AddListener(rotate.Rotate);
        }
        stories.chatButton_GO = ChatButtonPrefab();

        // The image preview, over the image panel.
        preview.preview_GO = Go("ImagePreview", menu.transform, typeof(Image), typeof(Button));
        preview.previewImage = preview.preview_GO.GetComponent<Image>();
        preview.preview_GO.GetComponent<Button>().onClick.AddListener(preview.OnImageClicked);
        preview.preview_GO.SetActive(false);

        // The chat: messages, decision buttons, image viewer, status and the new-message notice.
        var chatView = chat.transform;
        Canvas(chat, 0, false);
        mainMenu.chat_GO = chat.GetComponent<RectTransform>();
        var chatBody = Go("ChatBody", chatView, typeof(CanvasGroup));
        chatHandler.chat_CG = Canvas(chatBody, 1, true);
        back.chatUIBackButton = Btn("ChatBackButton", chatBody.transform, "Back", mainMenu.BackToMenu);
        stories.departmentNameText = Label("ChatTitle", chatBody.transform, "");
        stories.departmentIcon = Img("ChatIcon", chatBody.transform);
        chatTest.chatStatusText = Label("ChatStatus", chatBody.transform, "");
        var scroll = Go("ChatScroll", chatBody.transform, typeof(ScrollRect), typeof(Scrollbar));
        chatHandler.scrollRect = scroll.GetComponent<ScrollRect>();
        chatHandler.scrollbar = scroll.GetComponent<Scrollbar>();
        var container = Go("ChatContainer", scroll.transform);
        container.transform.localPosition = new Vector3(0, 600, 0);
        chatHandler.chatContainer_GO = stories.chatContainer_GO = chatTest.scrollContainer_GO = container;
        chatHandler.moveToBotttom_GO = Btn("MoveToBottom", chatBody.transform, "New messages", chatHandler.SendScrollbarToBottom).gameObject;
        chatHandler.moveToBotttom_GO.SetActive(false);
        var options = Go("Options", chatBody.transform, typeof(Animator));
        stories.optionsAnimator = options.GetComponent<Animator>();
        stories.button1 = Btn("Button1", options.transform, "", stories.onClick1).gameObject;
        stories.button2 = Btn("Button2", options.transform, "", stories.onClick2).gameObject;
        var notices = Go("Notifications", chatBody.transform);
        chatTest.notificationsParent_GO = notices;
        var notice = Go("NewMessage", notices.transform, typeof(Animator));
        Img("Icon", Go("Frame", notice.transform).transform);
        chatTest.newMessage_GO = notice;
        var viewer = Go("ImageViewer", chatView, typeof(CanvasGroup));
        chatHandler.imageViewer_CG = Canvas(viewer, 0, false);
        var viewerImage = Img("ViewerImage", viewer.transform);
        viewerImage.sprite = Placeholder("image_loading");
        viewerImage.gameObject.AddComponent<ImageInfo>().incomingImage = viewerImage;
        Btn("ViewerBackButton", viewer.transform, "Back", chatHandler.BackToChat);
        chatHandler.incomingText_GO = BubblePrefab("IncomingText");
        chatHandler.outgoingText_GO = BubblePrefab("OutgoingText");
        chatHandler.incomingImage_GO = ImageBubblePrefab();
        chatHandler.dummyObject = Go("Dummy", prefabs.transform);
        chatTest.popupWindow = Go("PopupWindow", chatView);
        chatTest.popupWindow.SetActive(false);

        // Pop-ups: connection failure and exit.
        var fail = Go("NetworkFailPopUp", canvas);
        Label("Title", fail.transform, "", out texts.PopupTitleText);
        Label("Description", fail.transform, "", out texts.PopupDescText);
        Btn("ReloadButton", fail.transform, "Reload", mainMenu.ReloadGame);
        fail.SetActive(false);
        var exit = Go("ExitPopUp", canvas);
        Label("Question", exit.transform, "Exit the game?");
        Btn("YesButton", exit.transform, "Yes", ui.OnExitYesClicked);
        Btn("NoButton", exit.transform, "No", ui.OnExitNoClicked);
        exit.SetActive(false);

        // References between the managers.
        network.avalonTransmissionHandler = chatTest.avalonTransmissionHandler = ui.avalonTransmissionHandler = transmissionPanel.GetComponent<AvalonTransmissionHandler>();
        network.investigationToolHandler = chatTest.investigationToolHandler = ui.investigationToolHandler = reportPanel.GetComponent<InvestigationToolHandler>();
        network.taskLogHandler = chatTest.taskLogHandler = taskLog;
        network.imagePanelHandler = chatTest.imagePanelHandler = images;
        network.storyDataHandler = chatTest.storyDataHandler = stories;
        network.networkChatTest = mainMenu.networkChatTest = stories.netChatTest = chatTest;
        network.NetworkFailPopUp = fail;
        network.myTimer = timer;
        network.mainMenu = chatTest.mainMenu = ui.mainMenu = mainMenu;
        network.settingHandler = settings;
        network.textManager = texts;
        mainMenu.chatHandler = stories.chatHandler = back.chatHandler = chatHandler;
        mainMenu.fbLogin = ui.fbLogin = fbLogin;
        mainMenu.storyDataHandler = stories;
        fbLogin.networkManager = network;
        ui.imagePreview = back.imagePrview = preview;
        ui.ExitPopUp = exit;

        sound.SetActive(true);
        manager.SetActive(true);
        canvas.gameObject.SetActive(true);
    }

    // A dashboard or settings tile: Panel, Animator, its own Button, a HighLight, the small content
    // with its title, the big content (child 0 holds its buttons), a close button, a logo and the
    // big title with AnimateText.
    static Panel MakePanel(string name, Transform parent, PopUpStates popUp, PanelHandler panels, UIManager ui, out Text smallTitle, out Text bigTitle)
    {
        var go = Go(name, parent, typeof(Image), typeof(Animator));
        var panel = go.AddComponent<Panel>();
        panel.popUpType = popUp;
        var highLight = go.AddComponent<HighLight>();
        highLight.DefaultImage = go.GetComponent<Image>();
        highLight.NotificationImage = Img("Notification", go.transform);
        highLight.NotificationImage.gameObject.SetActive(false);
        highLight.DefaultColor = Color.white;

        // The tile's button opens the panel and tells the dashboard panel's handler.
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(() => panels.OpenPanel(panel));
        if (name == "TaskLog") button.onClick.AddListener(go.AddComponent<TaskLogHandler>().OnPanelClicked);
        if (name == "ImagePanel") button.onClick.AddListener(go.AddComponent<ImagePanelHandler>().OnPanelClicked);
        if (name == "InvestigationTools") button.onClick.AddListener(go.AddComponent<InvestigationToolHandler>().OnPanelClicked);
        if (name == "AvalonTransmission") button.onClick.AddListener(go.AddComponent<AvalonTransmissionHandler>().OnPanelClicked);
        button.onClick.AddListener(ui.OnScaleUp);

        panel.smallContent = Go("SmallContent", go.transform).GetComponent<RectTransform>();
        smallTitle = Label("Title", panel.smallContent, "");
        panel.logo = Img("Logo", go.transform).rectTransform;
        panel.bigContent = Go("BigContent", go.transform).GetComponent<RectTransform>();
        Go("Buttons", panel.bigContent);
        panel.bigContent.gameObject.SetActive(false);
        bigTitle = Label("BigTitle", go.transform, "");
        bigTitle.gameObject.AddComponent<AnimateText>();
        panel.TitleText = bigTitle.gameObject;
        panel.closeButton = Btn("CloseButton", go.transform, "Close", () => panels.ClosePanel(panel), ui.OnScaleDown);
        panel.closeButton.gameObject.SetActive(false);
        panel.closeButtonOnTime = 1f;
        return panel;
    }

    // The timer's labels and values: start, elapsed time, distance and required transmission.
    static (Text, Text, Text, Text, Text, Text, Text, Text) TimerTexts(Transform box) =>
        (Label("StartTimeLabel", box, ""), Label("StartTime", box, ""), Label("ElapsedTimeLabel", box, ""), Label("ElapsedTime", box, ""),
         Label("AvalonDistanceLabel", box, ""), Label("AvalonDistance", box, ""), Label("TransmissionLabel", box, ""), Label("RequiredTransmission", box, ""));

    static Transform Big(Panel panel, string name) => Go(name, panel.bigContent.GetChild(0)).transform;

    static Transform Small(Panel panel, string name) => Go(name, panel.smallContent).transform;

    // Chat button: carousel item > content (CanvasGroup) > button (Button, ChatButtonData,
    // HighLight, Image) > icon and name.
    static GameObject ChatButtonPrefab()
    {
        var item = Go("ChatButton", prefabs.transform);
        var content = Go("Content", item.transform, typeof(CanvasGroup));
        Canvas(content, 0, false);
        var button = Go("Button", content.transform, typeof(Image), typeof(Button));
        var data = button.AddComponent<ChatButtonData>();
        var highLight = button.AddComponent<HighLight>();
        highLight.DefaultImage = button.GetComponent<Image>();
        highLight.NotificationImage = Img("Glow", button.transform);
        highLight.NotificationImage.gameObject.SetActive(false);
        highLight.DefaultColor = Color.white;
        data.departmentIcon = Img("Icon", button.transform);
        data.departmentName = Label("Name", button.transform, "");
        button.GetComponent<Button>().onClick.AddListener(data.OpenStoryChat);
        return item;
    }

    // Text bubble: bubble > frame > text.
    static GameObject BubblePrefab(string name)
    {
        var bubble = Go(name, prefabs.transform);
        Label("Text", Go("Frame", bubble.transform).transform, "");
        return bubble;
    }

    // Image bubble: Button and loading indicator on the root; child 0 holds the layout and the image.
    static GameObject ImageBubblePrefab()
    {
        var bubble = Go("IncomingImage", prefabs.transform, typeof(Button));
        var indicator = bubble.AddComponent<ImageLoadingIndicator>();
        indicator.LoadingIndicator = Go("Loading", bubble.transform, typeof(Animator));
        indicator.loadingAnimator = indicator.LoadingIndicator.GetComponent<Animator>();
        var frame = Go("Frame", bubble.transform, typeof(VerticalLayoutGroup));
        frame.transform.SetAsFirstSibling();
        var image = Img("Image", frame.transform);
        image.sprite = Placeholder("image_loading");
        image.gameObject.AddComponent<ImageInfo>().incomingImage = image;
        return bubble;
    }

    static GameObject TaskRowPrefab()
    {
        var row = Go("TaskRow", prefabs.transform);
        var task = row.AddComponent<TaskLog>();
        task.bullete = Img("Bullet", row.transform);
        task.bullete.sprite = Placeholder("bullet_pending");
        task.doneBullete = Placeholder("bullet_done");
        task.task = Label("Task", row.transform, "");
        return row;
    }

    static GameObject IconPrefab(string name, string pending, string done)
    {
        var icon = Go(name, prefabs.transform);
        var taskIcon = icon.AddComponent<TaskIcon>();
        taskIcon.taskIcon = icon.AddComponent<Image>();
        taskIcon.taskIcon.sprite = Placeholder(pending);
        taskIcon.taskDonde = Placeholder(done);
        return icon;
    }

    static GameObject ImageTilePrefab()
    {
        var tile = Go("ImageTile", prefabs.transform, typeof(Button));
        var list = tile.AddComponent<Imagelist>();
        list.image = Img("Image", tile.transform);
        list.image.gameObject.SetActive(false);
        list.LoadingIndicator = Go("Loading", tile.transform, typeof(Animator));
        list.loadingAnimator = list.LoadingIndicator.GetComponent<Animator>();
        list.LoadingIndicator.SetActive(false);
        tile.GetComponent<Button>().onClick.AddListener(list.OnImageButtonClicked);
        return tile;
    }

    static GameObject MessagePrefab()
    {
        var message = Go("Message", prefabs.transform);
        var data = message.AddComponent<TransmissionMessage>();
        data.Title = Label("Title", message.transform, "");
        data.Description = Label("Description", message.transform, "");
        return message;
    }

    static GameObject Go(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        var label = Go(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Text Label(string name, Transform parent, string text, out Text label) => label = Label(name, parent, text);

    static Image Img(string name, Transform parent) => Go(name, parent, typeof(Image)).GetComponent<Image>();

    static Button Btn(string name, Transform parent, string text, params UnityEngine.Events.UnityAction[] actions)
    {
        var button = Go(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (text.Length > 0 || name.StartsWith("Button")) Label("Text", button.transform, text);
        foreach (var action in actions) button.onClick.AddListener(action);
        return button;
    }

    static Toggle Tgl(string name, Transform parent, out ToggleGroup group, ToggleGroup shared)
    {
        var toggle = Go(name, parent, typeof(Toggle)).GetComponent<Toggle>();
        group = shared ?? toggle.gameObject.AddComponent<ToggleGroup>();
        toggle.group = group;
        return toggle;
    }

    static CanvasGroup Canvas(GameObject go, float alpha, bool interactable)
    {
        var group = go.GetComponent<CanvasGroup>() ?? go.AddComponent<CanvasGroup>();
        group.alpha = alpha;
        group.interactable = group.blocksRaycasts = interactable;
        return group;
    }

    static Sprite Placeholder(string name)
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);
}
