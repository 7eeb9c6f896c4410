// The example's scenes: what the editor's scenes would hold, built in code and registered with the stand-in's
// SceneManager. Every field a script reads is wired here, and so are the hooks the editor would set on buttons.
// Art is a blank placeholder: a sprite or a sound is a name.
using System.Reflection;
using StockExchange;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program loads "Loading" right after this call. The names registered here are also the ones
    /// the scripts load by: LANManager's onlineScene and offlineScene below are "Game" and
    /// "MainLobbyNew".
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Loading", Loading);
        // The tutorial has no builder of its own: it is one Continue button, found as
        // Canvas/Continue, that loads the lobby.
        SceneManager.Register("Tutorial", () => Button("Continue", Node("Canvas"), "Continue", () => SceneManager.LoadScene("MainLobbyNew")));
        SceneManager.Register("MainLobbyNew", Lobby);
        SceneManager.Register("Game", Game);
    }

    /// <summary>
    /// With a null parent the object is a scene root. An object built inactive, or one under an
    /// inactive parent, is left out of Program's show output and out of reach of Find, which looks
    /// only at active objects. So hidden windows cannot be clicked until a script activates them,
    /// and templates under an inactive Prefabs node never appear or run in the scene.
    /// </summary>
    static Transform Node(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go.transform;
    }

    /// <summary>
    /// Each component gets a new child object of its own named name. A script and the objects wired
    /// to it therefore sit one level apart, e.g. Canvas/GameUI/Play for GameUIManager's Play
    /// button.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).gameObject.AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The caption goes on a child named Text, so a button's path ends with its own name, e.g.
    /// Canvas/Play/SinglePlayer. A button given no onClick gets no listener here.
    /// </summary>
    static Button Button(string name, Transform parent, string label, UnityAction onClick = null)
    {
        Button button = Add<Button>(name, parent);
        Label("Text", button.transform, label);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Only the local position is set: XpIcon below sits at (5, 5, 0) from its parent, and every
    /// other image sits at the origin.
    /// </summary>
    static Image Image(string name, Transform parent, Vector3 position = default)
    {
        Image image = Add<Image>(name, parent);
        image.transform.localPosition = position;
        return image;
    }

    // A [SerializeField] private field, as the editor sets it.
    static void Set(object target, string field, object value)
    {
        // GetField looks the name up among the non-public instance fields of the runtime type. A
        // wrong name yields null, and SetValue then throws. The value's type must also fit the
        // field, e.g. a long for OriginalValue.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// The asset carries nothing but its name, which is what Program's show prints for an image's
    /// sprite.
    /// </summary>
    static T Art<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    static void Loading()
    {
        SoundManager sound = Node("SoundManager").gameObject.AddComponent<SoundManager>();
        sound.gameObject.AddComponent<AudioSource>();
        sound.Chance = Art<AudioClip>("chance");
        sound.Click = Art<AudioClip>("click");
        sound.MoneyEarned = Art<AudioClip>("money earned");
        sound.ErrorSound = Art<AudioClip>("error");
        sound.XpEarned = Art<AudioClip>("xp earned");
        Node("PlayServiceManager").gameObject.AddComponent<PlayServiceManager>();

        // The network manager is built in the first scene, before the lobby or game exist.
        // Discovery is the component its OnStartHost announces a hosted LAN game through.
        LANManager network = Node("LANManager").gameObject.AddComponent<LANManager>();
        network.Discovery = network.gameObject.AddComponent<NetworkDiscovery>();
        network.onlineScene = "Game";
        network.offlineScene = "MainLobbyNew";
        // The player template sits under an inactive Prefabs node beneath the manager itself, so
        // it travels with the manager, which is kept across scenes, and its scripts never run as a
        // template. OnServerAddPlayer copies it for each connection and seats the copy.
        Transform player = Node("Player", Node("Prefabs", network.transform, false));
        player.gameObject.AddComponent<PlayerShares>();
        Player script = player.gameObject.AddComponent<Player>();
        script.PlayerName = Label("Name", player);
        script.Avatar = Image("Avatar", player);
        script.Fill = Image("Fill", player);
        network.playerPrefab = player.gameObject;

        Transform canvas = Node("Canvas");
        // LoadingBar and Percent are siblings of LoadingScreen under Canvas rather than its
        // children; only these references tie them to it.
        LoadingScreen screen = Add<LoadingScreen>("LoadingScreen", canvas);
        screen.LoadingBar = Add<Slider>("LoadingBar", canvas);
        screen.PercentText = Label("Percent", canvas);
    }

    /// <summary>
    /// Lobby and Game both call this, so each of those scenes has its own box at
    /// Canvas/MessageBox/Box. Its Okay and Cancel buttons get no listener here.
    /// </summary>
    static void MessageBox(Transform canvas)
    {
        MessageBox box = Add<MessageBox>("MessageBox", canvas);
        box.messageBox = Node("Box", box.transform).gameObject;
        box.Message = Label("Message", box.messageBox.transform);
        box.OkayButton = Button("Okay", box.messageBox.transform, "Okay");
        box.CancelButton = Button("Cancel", box.messageBox.transform, "Cancel");
    }

    static void Lobby()
    {
        Transform canvas = Node("Canvas");
        // Hidden holder for the templates the lobby's scripts copy (room and leaderboard row), so
        // the templates themselves are never shown or clickable.
        Transform prefabs = Node("Prefabs", null, false);
        MessageBox(canvas);

        GiftClaiming gifts = Add<GiftClaiming>("Gifts", canvas);
        gifts.GiftBox = Node("GiftBox", gifts.transform, false).gameObject;
        gifts.Title = Label("Title", gifts.GiftBox.transform);
        gifts.GiftText = Label("Gift", gifts.GiftBox.transform);
        gifts.claimButton = Button("Claim", gifts.GiftBox.transform, "Claim");

        Connector connector = Add<Connector>("Play", canvas);
        Button("SinglePlayer", connector.transform, "Single Player", connector.createSinglePlayer);
        Button("CreateServer", connector.transform, "Create Server", connector.createServer);

        LanDiscovery lan = Add<LanDiscovery>("Lan", canvas);
        lan.RoomList = Node("Rooms", lan.transform);
        // LanDiscovery copies this template under Rooms once per new sending address. Unity names
        // each copy Room(Clone), so a copy's join button is found under Room(Clone)/Join.
        LanRoomPrefab room = Add<LanRoomPrefab>("Room", prefabs);
        room.RoomName = Label("RoomName", room.transform);
        room.JoinButton = Button("Join", room.transform, "Join");
        lan.RoomPrefab = room.gameObject;

        LeaderboardManager board = Add<LeaderboardManager>("Leaderboard", canvas);
        // Each tab's list parent is the tab object itself, so rows go straight under Global or
        // Friends.
        board.Globals = Node("Global", board.transform).gameObject;
        board.GlobalListParent = board.Globals.transform;
        board.Friends = Node("Friends", board.transform).gameObject;
        board.FriendsListParent = board.Friends.transform;
        board.GlobalsBtn = Button("GlobalTab", board.transform, "Global", board.OpenGlobalTab);
        board.FriendsBtn = Button("FriendsTab", board.transform, "Friends", board.OpenFriendsTab);
        Button("Refresh", board.transform, "Refresh", board.RefreshLeaderboard);
        LeaderboardItem row = Add<LeaderboardItem>("Row", prefabs);
        row.Id = Label("Id", row.transform);
        row.PlayerName = Label("PlayerName", row.transform);
        row.PlayerScore = Label("PlayerScore", row.transform);
        board.Prefab = row.gameObject;

        Transform shop = Node("Shop", canvas);
        // Offer N takes values[N-1] and extras[N-1]: Offer1 gets 100000 and 0.1, and Offer3 gets
        // 1000000 and 0.5. The loop indexes both arrays by the length of values, so extras must be
        // at least as long.
        long[] values = { 100000, 500000, 1000000 };
        float[] extras = { 0.1f, 0.25f, 0.5f };
        for (int i = 0; i < values.Length; i++)
        {
            ShopItem item = Add<ShopItem>("Offer" + (i + 1), shop);
            // These are private serialized fields on ShopItem, so they go through Set by name.
            // OriginalValue receives a long and ExtraPercentage a float.
            Set(item, "ExtraPercent", Label("Extra", item.transform));
            Set(item, "AdditionValueText", Label("Addition", item.transform));
            Set(item, "FinalValueText", Label("Final", item.transform));
            Set(item, "OriginalValue", values[i]);
            Set(item, "ExtraPercentage", extras[i]);
            // The product id uses the same i + 1 as the offer's name, so Offer2's Buy button
            // carries stock_cash_2.
            Button("Buy", item.transform, "Buy").gameObject.AddComponent<IAPButton>().productId = "stock_cash_" + (i + 1);
        }

        AdManager ads = Add<AdManager>("Ads", canvas);
        ads.gameObject.AddComponent<UnityAds>();
        Button("WatchAd", ads.transform, "Watch Ad", ads.ShowUnityAds);

        FreeStockCashHandler cash = Add<FreeStockCashHandler>("FreeStockCash", canvas);
        cash.counterText = Label("Counter", cash.transform);
    }

    static void Game()
    {
        Transform canvas = Node("Canvas");
        Transform prefabs = Node("Prefabs", null, false);
        MessageBox(canvas);

        GameManager manager = Add<GameManager>("GameManager", canvas);
        // GameManager.Update counts currentTime down by each frame's time and passes the turn once
        // it reaches zero.
        manager.StartingMoney = 200000;
        manager.MaxTime = 20;
        Transform table = Node("Table", canvas);
        // Seat IDs are 1-based positions in this list: FindSeatByID(1) is Seat1, and
        // OnServerAddPlayer gives a new player the first free seat's index plus one, e.g. 2 when
        // only Seat1 is taken. In single player, CmdStartGame puts a bot in every free seat.
        for (int i = 1; i <= 4; i++)
            manager.Seats.Add(Add<Seat>("Seat" + i, table));
        // CmdStartGame copies this template under each free seat's object and gives the copy that
        // seat's ID.
        BotPlayer bot = Add<BotPlayer>("Bot", prefabs);
        bot.gameObject.AddComponent<Button>();
        bot.PlayerName = Label("Name", bot.transform, "Bot");
        bot.Avatar = Image("Avatar", bot.transform);
        bot.Fill = Image("Fill", bot.transform);
        manager.BotPrefab = bot.gameObject;

        GameUIManager ui = Add<GameUIManager>("GameUI", canvas);
        CompanyListHandler companies = Add<CompanyListHandler>("Companies", canvas);
        string[] names = { "Steel", "Motors", "Bank", "Pharma", "Power", "Telecom" };
        long[] values = { 40, 55, 30, 25, 20, 35 };
        Transform selection = Node("SelectCompany", ui.transform, false);
        for (int i = 0; i < names.Length; i++)
        {
            Company company = Add<Company>(names[i], companies.transform);
            company.Name = names[i];
            company.CurrentValue = values[i];
            company.CompanyLogo = Art<Sprite>(names[i] + " logo");
            // Red rises and green falls by a fifth per company, with blue fixed at 0.5. Steel (i =
            // 0) gets (0, 1, 0.5), Bank (i = 2) gets (0.4, 0.6, 0.5), and Telecom (i = 5) gets (1,
            // 0, 0.5).
            company.InnerBorderColor = new Color(i / 5f, 1 - i / 5f, 0.5f);
            company.ShareNameText = Label("Name", company.transform);
            company.ShareCurrentValueText = Label("Value", company.transform);
            company.PandLIcon = Image("Arrow", company.transform);
            company.Info = Button("Info", company.transform, "i");
            company.Parent = company.gameObject.AddComponent<Button>();
            companies.ListOfCompany.Add(company);
            // The name is copied into a local declared inside the loop so that each lambda keeps
            // its own company. A lambda reading names[i] would see i after the loop has ended at 6
            // and index out of range.
            string name = names[i];
            Button(name, selection, name, () => ui.SelectCompany(name));
        }
        Button("Close", selection, "Close", ui.CloseSelectionBox);
        // The box is built inactive, holding one button per company and a Close button that calls
        // CloseSelectionBox.
        ui.CompanySelectionBox = selection.gameObject;

        ui.CompanyLogo = Image("CompanyLogo", ui.transform);
        // The trade panel starts on the first company, Steel, so its logo and name match
        // ListOfCompany[0].
        ui.CompanyLogo.sprite = companies.ListOfCompany[0].CompanyLogo;
        ui.CompanyName = Label("CompanyName", ui.transform, names[0]);
        ui.ToBuyOrSell = Add<InputField>("Amount", ui.transform);
        ui.ToBuyOrSell.textComponent = Label("Text", ui.ToBuyOrSell.transform);
        // The listener ignores the new text and calls OnInputChanged. Program's type command sets
        // the field's text, which raises onValueChanged, so it reaches the same handler as typing
        // does.
        ui.ToBuyOrSell.onValueChanged.AddListener(text => ui.OnInputChanged());
        ui.Next = Button("Next", ui.transform, ">");
        ui.Previous = Button("Previous", ui.transform, "<");
        ui.Add = Button("Add", ui.transform, "+500");
        ui.Subtract = Button("Subtract", ui.transform, "-500");
        ui.PlayButton = Button("Play", ui.transform, "Play");
        ui.PassButton = Button("Pass", ui.transform, "Pass");
        ui.AmountPayable = Label("AmountPayable", ui.transform);
        ui.LeaveLobbyBtn = Button("Leave", ui.transform, "Leave");
        ui.StartGameBtn = Button("StartGame", ui.transform, "Start Game");
        ui.WaitingText = Label("Waiting", ui.transform);
        ui.RoundText = Label("Round", ui.transform);
        ui.GameMoney = Label("Money", ui.transform);
        ui.PlayerXP = Label("XP", ui.transform);
        ui.XpImage = Image("XpIcon", ui.transform, new Vector3(5, 5, 0));
        ui.XpPopPos = Node("XpPop", ui.transform);
        ui.XpStarParent = Node("Stars", ui.transform);
        ui.XpStarPrefab = Image("Star", prefabs).gameObject;
        for (int i = 1; i <= 3; i++)
            ui.Avatars.Add(Art<Sprite>("avatar " + i));
        ui.band = Node("Band", ui.transform, false).gameObject;
        ui.RightIssueParent = Node("RightIssues", ui.transform);
        RightIssuePrefab rightIssue = Add<RightIssuePrefab>("RightIssue", prefabs);
        rightIssue.CompanyName = Label("CompanyName", rightIssue.transform);
        rightIssue.UseButton = Button("Use", rightIssue.transform, "Use");
        ui.RightIssuePrefab = rightIssue.gameObject;

        VisualCardList cards = Add<VisualCardList>("Cards", canvas);
        // StartBargainPeriod deals each taken seat one card per entry of VisualCardsList. With
        // these five cards and all four seats taken, a period deals 20 cards, and
        // CalculateAndRestart moves each company by the sum of the card values dealt for it.
        for (int i = 1; i <= 5; i++)
        {
            VisualCard card = Add<VisualCard>("Card" + i, cards.transform);
            // The Button is created not interactable, so Program's click command on a card invokes
            // nothing until a script enables it.
            card.gameObject.AddComponent<Button>().interactable = false;
            card.ValueText = Label("Value", card.transform);
            card.CompanyName = Label("Name", card.transform);
            card.CompanyLogo = Image("Logo", card.transform);
            card.InnerBorder = Image("Border", card.transform);
            cards.VisualCardsList.Add(card);
        }

        SpecialCardList specials = Add<SpecialCardList>("SpecialCards", canvas);
        foreach (string name in new[] { "Right Issue", "Debenture", "Suspend", "Load Stock Matured" })
        {
            SpecialCard special = Add<SpecialCard>(name, specials.transform);
            // Name matches the object's name, and SpecialCardList.findByName searches on Name,
            // e.g. findByName("Suspend").
            special.Name = name;
            special.Icon = Art<Sprite>(name + " icon");
            specials.SpecialCards.Add(special);
        }

        DataList statement = Add<DataList>("Statement", canvas);
        // The open button sits on Canvas outside the hidden window, so it stays reachable; Close
        // lives inside the window.
        Button("OpenStatement", canvas, "Statement", statement.OpenStatementWindow);
        statement.StatementWindow = Node("Window", statement.transform, false).gameObject;
        statement.ListParent = Node("Rows", statement.StatementWindow.transform);
        Button("Close", statement.StatementWindow.transform, "Close", statement.CloseStatementWindow);
        StockStatementPrefab entry = Add<StockStatementPrefab>("Row", prefabs);
        entry.SrNO = Label("SrNo", entry.transform);
        entry.CompanyName = Label("Company", entry.transform);
        entry.SharePrice = Label("Price", entry.transform);
        entry.StockQuantity = Label("Quantity", entry.transform);
        entry.Credit = Label("Credit", entry.transform);
        entry.Debit = Label("Debit", entry.transform);
        entry.Balance = Label("Balance", entry.transform);
        statement.StockStatementPrefab = entry.gameObject;

        PopManager pops = Add<PopManager>("Popups", canvas);
        pops.ParentCanvas = pops.gameObject;
        // Unlike the other templates, this one is built directly with a RectTransform and placed
        // under Prefabs; it carries a Text component and nothing else.
        GameObject popup = new GameObject("Popup", typeof(RectTransform));
        popup.transform.SetParent(prefabs);
        popup.AddComponent<Text>();
        pops.Popup = popup;

        CompanyInfoList info = Add<CompanyInfoList>("CompanyInfo", canvas);
        info.Window = Node("Window", info.transform, false).gameObject;
        info.CompanyName = Label("CompanyName", info.Window.transform);
        info.StartingValuText = Label("StartingValue", info.Window.transform);
        info.ListHolder = Node("Periods", info.Window.transform);
        Button("Close", info.Window.transform, "Close", info.Close);
        CompanyInfoPrefab period = Add<CompanyInfoPrefab>("Period", prefabs);
        period.BargainPeriod = Label("BargainPeriod", period.transform);
        period.Value = Label("Value", period.transform);
        info.ListPrefab = period.gameObject;

        // The window stays hidden until DisplayBox fills Money and Holdings for a bot and
        // activates it; Close hides it again.
        PlayerSharesDisplayBox holdings = Add<PlayerSharesDisplayBox>("BotHoldings", canvas);
        holdings.Window = Node("Window", holdings.transform, false).gameObject;
        holdings.Money = Label("Money", holdings.Window.transform);
        holdings.Holdings = Label("Holdings", holdings.Window.transform);
        Button("Close", holdings.Window.transform, "Close", holdings.Close);
    }
}
