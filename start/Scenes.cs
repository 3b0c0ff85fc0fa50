/*
 * The scene table, as the scene files would hold it: for each scene name of SceneName, its root components, the few
 * field values the code reads (array sizes, cell prefabs of the right class, objects hidden until opened) and the
 * inspector wiring of buttons, toggles and fields to the methods the code names as their handlers. Every other
 * serialized field is filled by the engine stand-in with a child object named after the field. The persistent
 * objects (PersistentGroup) are in the first scene, Main_Landing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Admin;
using CardGame;
using CardGame.Admin;
using CardGame.QQ;
using CardGame.UI;
using CardGame.UI.SitPanel;
using CardGame.Utility;
using EnhancedUI.EnhancedScroller;
using JALTANIA.Animation;
using JALTANIA.Unity.Animation;
using JALTANIA.Unity.Event;
using NewCardGame;
using NewCardGame.Scene;
using SolvoZo.Game.QQ;
using SolvoZo.Gameplay.QQ;
using SolvoZo.GUI;
using SolvoZo.Gui;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using SolvoZo.Scene;
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace SolvoZo.Start
{
    /// <summary>
    /// Each scene name is bound to a builder method that creates that scene's objects. Host and
    /// Port are filled by Program.Main before Add runs, and are read only when Landing builds the
    /// NetworkManager.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// This comes from the host= argument or SOLVOZO_HOST, and falls back to Localhost. Landing
        /// copies it into the NetworkManager, whose Connect resolves it through Ip().
        /// </summary>
        public static NetworkManager.ServerHost Host;
        /// <summary>
        /// This comes from port= or SOLVOZO_PORT and defaults to 9933. It reaches the connection
        /// only through the copy Landing makes.
        /// </summary>
        public static int Port;

        /// <summary>The project's audio mixer, which every scene's mixer field names.</summary>
        public static readonly AudioMixer Mixer = new AudioMixer();

        /// <summary>
        /// Holds one prefab per cell view class, shared by every scene that asks Cell for that
        /// class. An entry that tests as null is built again.
        /// </summary>
        static readonly Dictionary<Type, EnhancedScrollerCellView> Cells = new Dictionary<Type, EnhancedScrollerCellView>();

        /// <summary>
        /// QqGame and QqGameVip share one builder, so the VIP choice in NetworkManager.OnRoomJoin
        /// changes only the scene name. SceneName.Login is bound to Landing, which Program loads
        /// first and which a logout loads again.
        /// </summary>
        public static void Add()
        {
            Engine.AddScene(SceneName.Login, Landing);
            Engine.AddScene(SceneName.Home, Home);
            Engine.AddScene(SceneName.QqLobby, Lobby);
            Engine.AddScene(SceneName.QqGame, Table);
            Engine.AddScene(SceneName.QqGameVip, Table);
            Engine.AddScene(SceneName.Store, Store);
            Engine.AddScene(SceneName.Admin, Admin);
            Engine.AddScene(SceneName.Reconnect, Reconnect);
        }

        static void Landing()
        {
            // On a second load of Landing, the new NetworkManager's Awake finds Instance already
            // set and destroys its own object. The first connection and session are kept.
            var group = Add<PersistentGroup>(null, "Persistent");
            var network = Add<NetworkManager>(group);
            // Connect reads Host and Port through Instance, so they must be copied here. A later
            // change to Scenes.Host does not reach a manager that already exists.
            network.Host = Host;
            network.Port = Port;
            // The circle sits inside the loading panel and runs a one-second ping-pong tween.
            var circle = Add<LoadingCircle>(Add<LoadingPanel>(group), "Circle");
            circle.finish = 1;
            circle.tweenSetting = new TweenSetting { duration = 1, mode = TweenMode.PingPong };
            Add<PopupPanel>(group);
            Add<AudioEffects>(group);
            Add<AdminInvitePopup>(group);

            var page = Add<LoginPage>(null);
            page.mixer = Mixer;
            // The three dialogs are created inactive, so the page shows only its buttons until one
            // of them is opened.
            page.SignInDialog = Add<SignInDialog>(page, null, false);
            page.SignUpDialog = Add<SignUpDialog>(page, null, false);
            var language = page.LanguageDialog = Add<LanguageDialog>(page, null, false);
            Label(language, ResType.Language);
            // Only one language toggle can be on at a time: turning one on turns the other off.
            Group(language.EnButton = Add<Toggle>(language, "EnButton"), language.IdButton = Add<Toggle>(language, "IdButton"));
            page.SignInButton = Button(page, "SignInButton");
            page.SignUpButton = Button(page, "SignUpButton");
            page.LanguageButton = Button(page, "LanguageButton");
            page.ExitButton = Button(page, "ExitButton");
            // This must run after the page's buttons are added, because Sounds only finds buttons
            // that already exist under "LoginPage/".
            Sounds(page);
            // The logo: its texts flicker now and then, its lights take turns; the title in the chosen language.
            var logo = Add<MainLogoAnim>(page, "Logo");
            logo.flickTime = 0.05f;
            logo.flickNumMin = 2;
            logo.flickNumMax = 4;
            logo.flickerWaiTimeMin = 2;
            logo.flickerWaiTimeMax = 5;
            logo.litDuration = 0.5f;
            logo.lightObject = new GameObject[2];
            Add<MultiLanguageImage>(page, "Title").Images = new GameObject[2];
        }

        static void Home()
        {
            var home = Add<HomePage>(null);
            home.mixer = Mixer;
            // The inbox is kept so that InboxButton can show it. The list is hidden after its
            // first Start, so its setup runs while nothing is displayed.
            var inbox = home.pesanList = List<PesanList>(home, "Inbox", Cell<PesanItem>());
            // The leaderboard rows get a Button from the extra component given to Cell, unless an
            // earlier call already built that prefab.
            var rank = home.playerRank = List<PlayerRankList>(home, "Leaderboard", Cell<PlayerRankItem>(typeof(Button)));
            home.playerRankObject = rank.gameObject;
            Button(rank, "SortChipButton", home.SortLeaderboardByChip);
            Button(rank, "SortWinButton", home.SortLeaderboardByWin);
            var friends = home.friendList = List<PlayerFriendList>(home, "Friends", Cell<PlayerFriendItem>(typeof(Button)));
            home.friendListObject = friends.gameObject;
            Button(friends, "FriendTab", friends.Friend);
            Button(friends, "OnlineTab", friends.Online);
            (friends.searchText = Add<InputField>(friends, "searchText")).onValueChanged.AddListener(text => friends.Reload());
            var profile = home.profileSettings = Add<ProfileSettings>(home);
            // The Image added to the avatar's button object is what ProfileSettings keeps as
            // avatarButton, and a click on it calls SelectImage.
            profile.avatarButton = Button(profile, "avatarButton", profile.SelectImage).gameObject.AddComponent<Image>();
            Button(profile, "MaleButton", profile.OnMaleClick);
            Button(profile, "FemaleButton", profile.OnFemaleClick);
            Button(profile, "SaveNameButton", profile.SaveDisplayName);
            Close(profile);
            var settings = Settings(home);
            var bank = Add<Bank>(home, null, false);
            // The bank panel holds three sub-panels, daftar, masuk and bank. Only daftar is left
            // shown; the other two are hidden further down.
            bank.daftar = Button(bank, "daftar", bank.DaftarMasuk).gameObject;
            // The PIN fields are children of their sub-panel, so hiding a sub-panel also hides its
            // fields.
            bank.pin = Add<InputField>(bank.daftar.transform, "pin");
            bank.rePin = Add<InputField>(bank.daftar.transform, "rePin");
            bank.masuk = Button(bank, "masuk", bank.Masuk).gameObject;
            bank.pinMasuk = Add<InputField>(bank.masuk.transform, "pinMasuk");
            bank.masuk.SetActive(false);
            bank.bank = Button(bank, "bank", bank.SimpanAmbil).gameObject;
            bank.chipText = Add<Text>(bank.bank.transform, "chipText");
            bank.bankText = Add<Text>(bank.bank.transform, "bankText");
            bank.bank.SetActive(false);
            bank.jumlah = Add<InputField>(bank.bank.transform, "jumlah");
            // The amount is checked when its edit ends. Program's "type" command raises onEndEdit,
            // so typing an amount also runs CheckJumlah.
            bank.jumlah.onEndEdit.AddListener(text => bank.CheckJumlah());
            Group(bank.simpan = Add<Toggle>(bank.bank.transform, "simpan"), bank.ambil = Add<Toggle>(bank.bank.transform, "ambil"));
            Close(bank);
            Add<PlayerInfoGUI>(home);
            var panel = Add<ProfilePanel>(home);
            panel.addFriend = Button(panel, "addFriend", panel.AddFriend).gameObject;
            Close(panel);

            Button(home, "ProfileButton", () => profile.gameObject.SetActive(true));
            // The listeners run in the order given: the inbox is shown first, then GetInbox asks
            // the server for messages.
            Button(home, "InboxButton", () => inbox.gameObject.SetActive(true), home.GetInbox);
            Label(Button(home, "RankButton", home.Rank), ResType.Leaderboard);
            Label(Button(home, "FriendButton", home.Friend), ResType.Friend);
            Label(Button(home, "BankButton", () => bank.gameObject.SetActive(true)), ResType.Bank);
            Label(Button(home, "SettingsButton", () => settings.gameObject.SetActive(true)), ResType.Setting);
            Label(home.StoreButton = Button(home, "StoreButton", home.GoToStore), ResType.Store);
            Button(home, "LobbyButton", home.GotoLobby);
            Button(home, "PlayButton", home.AutoMacth);
            Button(home, "SignOutButton", home.SignOut);
            // Passing null puts no "room" key in the request. For example, Obj("room", null)
            // matches none of its type checks, so an empty object is sent.
            Button(home, "AdminButton", () => NetworkManager.JoinAdminRoom(null));
            // This comes last so that it covers every button under "HomePage/", including nested
            // ones such as "HomePage/Leaderboard/SortChipButton".
            Sounds(home);
        }

        static void Lobby()
        {
            // The list starts before the page, which fills it in its Start.
            var list = Add<QQLobbyRoomList>(null, "RoomList");
            var page = Add<QQRoomPage>(null);
            page.roomList = list;
            // The row prefab goes into the list's private field before any frame runs. The rows
            // are clickable through the added Button.
            Set(page.roomList, "m_scrollItemPrefabs", Cell<RoomInfoGUI>(typeof(Button)));
            Button(page, "BackButton", page.BackToHome);
            Button(page, "SortNameButton", page.SortByName);
            Button(page, "SortChipButton", page.SortByChip);
            Button(page, "SortChipDescButton", page.SortByChipDesc);
            Button(page, "SortBlindButton", page.SortByBlind);
            Button(page, "SortPlayerButton", page.SortByPlayer);
            // The three filter toggles are not grouped, so any combination of them can be on.
            Add<Toggle>(page, "AllInToggle").onValueChanged.AddListener(page.ToggleAllIn);
            Add<Toggle>(page, "FullToggle").onValueChanged.AddListener(page.ToggleFull);
            Add<Toggle>(page, "VIPToggle").onValueChanged.AddListener(page.ToggleVIP);
        }

        static void Table()
        {
            // The card art: one sprite per domino, named by its halves ("00" … "66").
            var resource = typeof(QQGameUI).Assembly.GetType("SolvoZo.Main.Game.QQ.QqResource");
            var cards = new List<Sprite>();
            // Starting b at a counts each unordered pair once, which gives 7+6+…+1 = 28 sprites,
            // from "00" to "66".
            for (var a = 0; a <= 6; a++)
                for (var b = a; b <= 6; b++)
                {
                    // Each sprite uses a 1×1 texture, and Program's show command leaves out images
                    // that are not wider than one pixel.
                    cards.Add(Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
                    // The string in the middle forces text concatenation rather than addition. For
                    // example, a=2 and b=5 give "25", not 7.
                    cards[cards.Count - 1].name = a + "" + b;
                }
            Set(new GameObject("QqResource", resource).GetComponent(resource), "_cardSprites", cards);
            var ui = Add<QQGameUI>(null);
            ui.chips = new Transform[5];
            var control = Add<QQGameControl>(null);
            control.gameUI = ui;
            control.joinPanel = Add<JoinPanel>(control, null, false);
            control.chipToJoin = Add<Slider>(control.joinPanel, "chipToJoin");
            // The seven seats are named Seat0 to Seat6, and each seat knows its index.
            ui.playerUI = new QQPlayerUI[7];
            for (var i = 0; i < ui.playerUI.Length; i++)
            {
                var seat = ui.playerUI[i] = Add<QQPlayerUI>(ui, "Seat" + i);
                // A lambda that captured i would see the single loop variable, which is 7 by the
                // time any click happens. Chair is a new local on each pass, so Seat3's button
                // sits at chair 3.
                var chair = seat.Index = i;
                seat.emptySeat = Button(seat, "emptySeat", () => control.SitHere(chair)).gameObject;
                seat.cardInTable = new GameObject[4];
                seat.cardResultBase = new Transform[4];
                // The list starts with four null entries, one slot per result card.
                seat.cardsResult = new List<Image>(new Image[4]);
                (seat.winner = Add<WinnerSign>(seat, "winner")).Animators = new Animator[6];
            }
            // The menu panel gets its own Settings panel, which is created at the root and starts
            // hidden.
            var menu = Panel<GameActionPanel>();
            menu.GameController = control;
            menu.Settings = Settings(null);
            var chat = Panel<ChatPanel>();
            chat._cellViewPrefabs = Cell<ChatTextItem>();
            var message = Add<InputField>(chat, "MessageInput");
            // The input field itself is passed, so its text is read when the button is clicked.
            Button(chat, "SendButton", () => control.SendMessage(message));
            control.raisePanel = Panel<RaisePanel>();
            Add<ProfilePanel>(null);
            Button(ui, "MenuButton", menu.ShowPanel);
            Button(ui, "ChatButton", chat.ShowPanel);

            // The ticker of big wins: the text scrolls across once a turn of its loop, the bar shows while it has news.
            var bar = Add<AnouncementBar>(null);
            var news = Add<Text>(bar, "AnouncementText");
            // The bar's private text field is pointed at the text scrolled below.
            Set(bar, "m_anouncementText", news);
            var scroll = news.gameObject.AddComponent<RectTransformTweener>();
            scroll.tweenLocalPosition.setting = new TweenSetting { duration = 8 };
            var shows = bar.GetComponent<InvokeSequence>();
            // Showing the bar also restarts the eight-second scroll, so each piece of news scrolls
            // from its starting point.
            shows.GetSequenceItem("ShowBar").onExecute.AddListener(() => { bar.gameObject.SetActive(true); scroll.StartTween(); });
            shows.GetSequenceItem("HideBar").onExecute.AddListener(() => bar.gameObject.SetActive(false));
            // Assigning the handler, rather than adding one, replaces the handler of any earlier
            // table. Only the bar built last receives wins, and a bar that tests false is skipped.
            NetworkCallback.OnQqWinBroadcast = msg =>
            {
                if (bar)
                    bar.SetAnouncement(string.Format(Res.Get(ResType.QqWin), msg.Name, msg.Prize.Money(), msg.Combo.GetString()));
            };
        }

        // The store is held by the older app layer: AppManager, AppEvent (the tabs' themes by its sequence items, the
        // way back, exit), AppLang with its [tag] texts and language buttons, AppLibrary, and the player's PlayerGameUI.
        static void Store()
        {
            Add<AppManager>(null);
            var app = Add<AppEvent>(null);
            var lang = Add<AppLang>(null);
            lang.langLibFile = "lang";
            // The store's language starts as Indonesian, matching the default LanguageManager uses
            // when no choice is saved.
            Set(lang, "_lang", UILanguage.ID);
            Button(lang, "EnButton", () => lang.ChangeLanguage((int)UILanguage.EN));
            Button(lang, "IdButton", () => lang.ChangeLanguage((int)UILanguage.ID));
            Add<Image>(lang, "Banner").gameObject.AddComponent<UISpriteLangChanger>().spriteList = new Sprite[2];
            Add<AppLibrary>(null);
            Add<PlayerGameUI>(null);
            var store = Add<MainStore>(null);
            // Going back to Home goes through AppEvent rather than SceneManager.
            Button(store, "BackButton", () => app.ChangeScene(SceneName.Home));
            Button(app, "ExitButton", app.ExitApp);
            // AppLang replaces the bracketed tag with the text in the chosen language.
            Translated(store, "Title", "[store]");
            var packs = Add<RectTransform>(store, "Packs");
            foreach (var theme in new[] { CardGame.Store.Chip, CardGame.Store.Tool, CardGame.Store.VIP })
            {
                Translated(Button(app, theme + "Tab", () => app.SetTheme(theme)), "Label", "[" + theme + "]");
                // The foreach variable is new on each pass, so each tab's sequence item tests its
                // own theme. The packs are shown only while the chip theme runs and are hidden for
                // the others.
                app.GetComponent<InvokeSequence>().GetSequenceItem(theme + "").onExecute.AddListener(() => packs.gameObject.SetActive(theme == CardGame.Store.Chip));
            }
            // Each product id is both the pack object's name and its store product. For example,
            // chip_5m carries a nominal of 5,000,000 and a bonus of 0.1.
            foreach (var (id, nominal, bonus) in new[] { ("chip_1m", 1000000, 0.0), ("chip_5m", 5000000, 0.1), ("chip_10m", 10000000, 0.2), ("chip_50m", 50000000, 0.3) })
            {
                var item = Add<StoreCoinItem>(packs, id);
                item.Nominal = nominal;
                item.Bonus = bonus;
                // A click raises the will-purchase event. The IAPButton then reports whether the
                // purchase succeeded or failed to the matching MainStore handler.
                var buy = item.gameObject.AddComponent<IAPButton>();
                buy.productId = id;
                item.gameObject.GetComponent<Button>().onClick.AddListener(store.Event_OnProductWillPurchase);
                buy.onPurchaseComplete.AddListener(store.Event_OnProductPurchased);
                buy.onPurchaseFailed.AddListener(store.Event_OnProductNotPurchased);
            }
        }

        static void Admin()
        {
            var room = Add<AdminRoomController>(null);
            room.Chips = new Transform[5];
            // Each seat keeps its name, chip and picture under FullSeat, so hiding FullSeat hides
            // all three.
            AdminPlayerUI Seat(string name)
            {
                var seat = Add<AdminPlayerUI>(room, name);
                var full = Add<RectTransform>(seat, "FullSeat");
                seat.FullSeat = full.gameObject;
                seat.DisplayName = Add<Text>(full, "DisplayName");
                seat.Chip = Add<Text>(full, "Chip");
                seat.ProfilePicture = Add<Image>(full, "ProfilePicture");
                return seat;
            }
            room.AdminUi = Seat("AdminUi");
            room.PlayerUi = Seat("PlayerUi");
            // The room keeps the cancel notice as a game object, and its text is the Cancel
            // resource.
            var cancelled = Add<MultiLanguageText>(room, "TransferCancelled");
            cancelled.ResouceType = ResType.Cancel;
            room.TransferCancelled = cancelled.gameObject;
            // Unlike the home lists, this list starts hidden and gets no DeactiveMeAfterStart. Its
            // setup therefore waits until it is first shown.
            var invite = room.FriendList = Add<AdminUserInviteList>(room, "FriendList", false);
            invite._cellPrefabs = Cell<AdminUserInviteItem>();
            room.FriendListObject = invite.gameObject;
            Close(invite);
            var chat = Add<AdminChatPanel>(null);
            chat._cellViewPrefabs = Cell<ChatTextItem>();
            Add<ProfilePanel>(null);
        }

        static void Reconnect()
        {
            // NetworkManager loads this scene when the connection is lost. Its exit dialog starts
            // shown.
            var page = Add<ReconnectPage>(null);
            page.ExitDialog = Add<ExitDialog>(page).gameObject;
            Button(page, "LoginButton", page.GoToLoginScreen);
        }

        /// <summary>A list of the home screen with its cell prefab; it starts shown, so that its Start runs, and hides after it.</summary>
        static T List<T>(Component home, string name, EnhancedScrollerCellView cell) where T : Component
        {
            var list = Add<T>(home, name);
            list.gameObject.AddComponent<DeactiveMeAfterStart>();
            // GetField with no flags finds only a public field, which is why this is not done
            // through Set.
            typeof(T).GetField("_cellPrefabs").SetValue(list, cell);
            Close(list);
            return list;
        }

        /// <summary>The click sound on the page's buttons.</summary>
        static void Sounds(Component page)
        {
            // The match is on the path prefix, so buttons nested at any depth under the page
            // count. Buttons added after this call get no sound.
            foreach (var go in Engine.objects.Where(g => g.GetComponent<Button>() && g.path.StartsWith(page.name + "/")).ToArray())
                go.AddComponent<ButtonSoundEffect>();
        }

        static Settings Settings(Component parent)
        {
            var settings = Add<Settings>(parent, null, false);
            settings.mixer = Mixer;
            Group(settings.EnButton = Add<Toggle>(settings, "EnButton"), settings.IdButton = Add<Toggle>(settings, "IdButton"));
            // A saved value of 0 or more shows the switch as on. For example, useSound = -1 shows
            // it off.
            Switch(settings, "SoundToggle", global::Settings.useSound >= 0, settings.ToggleSound);
            Switch(settings, "MusicToggle", global::Settings.useMusic >= 0, settings.ToggleMusic);
            Close(settings);
            return settings;
        }

        /// <summary>A panel that shows and hides by its sequence, sliding by its tweener.</summary>
        static T Panel<T>() where T : Component
        {
            // Panels are created at the root and left active. Showing and hiding is left to the
            // sequence and the 0.3-second one-shot slide.
            var panel = Add<T>(null);
            panel.gameObject.AddComponent<InvokeSequence>();
            panel.gameObject.AddComponent<RectTransformTweener>().tweenLocalPosition.setting = new TweenSetting { duration = 0.3f, mode = TweenMode.Once };
            return panel;
        }

        static T Add<T>(Component parent, string name = null, bool active = true) where T : Component
        {
            // When no name is given, the type name is used. For example, Add<LoginPage>(null) is
            // named "LoginPage", and that name is the start of every child's path.
            var go = new GameObject(name ?? typeof(T).Name, typeof(T));
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            // Inactive objects are switched off right after they are built, before anything reads
            // them.
            go.SetActive(active);
            return go.GetComponent<T>();
        }

        static Button Button(Component parent, string name, params UnityAction[] calls)
        {
            var button = Add<Button>(parent, name);
            // Listeners are added in the order given. Called with no handlers, this gives a button
            // that the page's own code wires.
            foreach (var call in calls)
                button.onClick.AddListener(call);
            return button;
        }

        /// <summary>A switch showing the saved state.</summary>
        static void Switch(Component parent, string name, bool on, UnityAction<bool> call)
        {
            var toggle = Add<Toggle>(parent, name);
            // The state is set before the listener is added, so showing the saved state does not
            // call the handler.
            toggle.isOn = on;
            toggle.onValueChanged.AddListener(call);
        }

        /// <summary>Toggles of which one is on (the scene's ToggleGroup).</summary>
        static void Group(Toggle a, Toggle b)
        {
            // Only a change to on is passed to the other toggle. Turning one off leaves both off,
            // and the other toggle's off event changes nothing, so the two never loop.
            a.onValueChanged.AddListener(on => { if (on) b.isOn = false; });
            b.onValueChanged.AddListener(on => { if (on) a.isOn = false; });
        }

        /// <summary>A text whose [tag]s AppLang translates.</summary>
        static void Translated(Component parent, string name, string text)
        {
            Add<UITextLangTranslator>(parent, name).GetComponent<Text>().text = text;
        }

        static void Close(Component panel)
        {
            // Closing only deactivates the panel, so its fields keep their contents for the next
            // time it opens.
            Button(panel, "CloseButton", () => panel.gameObject.SetActive(false));
        }

        static void Label(Component parent, ResType text)
        {
            Add<MultiLanguageText>(parent, "Label").ResouceType = text;
        }

        /// <summary>A cell prefab of that class, made once and kept, as the project's prefab asset.</summary>
        static T Cell<T>(params Type[] more) where T : EnhancedScrollerCellView
        {
            // The extra component types are used only the first time. For example, Table and Admin
            // both ask for ChatTextItem and get the same prefab.
            if (!Cells.TryGetValue(typeof(T), out var cell) || cell == null)
            {
                var go = new GameObject(typeof(T).Name, typeof(T));
                foreach (var type in more)
                    go.AddComponent(type);
                Cells[typeof(T)] = cell = Engine.Prefab(go).GetComponent<T>();
            }
            return (T)cell;
        }

        /// <summary>A private serialized field, which the scene file sets.</summary>
        static void Set(object target, string field, object value)
        {
            // Only non-public instance fields are searched, so a public field of that name is not
            // found here.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
