/*
 * The scene table, as the scene files would hold it: for each scene name of SceneName, its root components, the few
 * field values the code reads (array sizes, cell prefabs of the right class, objects hidden until opened) and the
 * inspector wiring of buttons, toggles and fields to the methods the code names as their handlers. Every other
 * serialized field is filled by the engine stand-in with a child object named after the field. The persistent
 * objects (PersistentGroup) are in the first scene, Main_Landing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CardGame;
using CardGame.Admin;
using CardGame.QQ;
using CardGame.UI;
using CardGame.UI.SitPanel;
using EnhancedUI.EnhancedScroller;
using NewCardGame;
using NewCardGame.Scene;
using SolvoZo.Game.QQ;
using SolvoZo.Gameplay.QQ;
using SolvoZo.GUI;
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
    public static class Scenes
    {
        public static NetworkManager.ServerHost Host;
        public static int Port;

        /// <summary>The project's audio mixer, which every scene's mixer field names.</summary>
        public static readonly AudioMixer Mixer = new AudioMixer();

        static readonly Dictionary<Type, EnhancedScrollerCellView> Cells = new Dictionary<Type, EnhancedScrollerCellView>();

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
            var group = Add<PersistentGroup>(null, "Persistent");
            var network = Add<NetworkManager>(group);
            network.Host = Host;
            network.Port = Port;
            Add<LoadingPanel>(group);
            Add<PopupPanel>(group);
            Add<AudioEffects>(group);
            Add<AdminInvitePopup>(group);

            var page = Add<LoginPage>(null);
            page.mixer = Mixer;
            page.SignInDialog = Add<SignInDialog>(page, null, false);
            page.SignUpDialog = Add<SignUpDialog>(page, null, false);
            var language = page.LanguageDialog = Add<LanguageDialog>(page, null, false);
            Label(language, ResType.Language);
            Group(language.EnButton = Add<Toggle>(language, "EnButton"), language.IdButton = Add<Toggle>(language, "IdButton"));
        }

        static void Home()
        {
            var home = Add<HomePage>(null);
            home.mixer = Mixer;
            var inbox = Add<PesanList>(home, "Inbox", false);
            inbox._scroller = Add<EnhancedScroller>(inbox);
            inbox._cellPrefabs = Cell<PesanItem>();
            home.pesanList = inbox;
            var rank = home.playerRank = Add<PlayerRankList>(home, "Leaderboard", false);
            rank._scroller = Add<EnhancedScroller>(rank);
            rank._cellPrefabs = Cell<PlayerRankItem>();
            home.playerRankObject = rank.gameObject;
            Button(rank, "SortChipButton", home.SortLeaderboardByChip);
            Button(rank, "SortWinButton", home.SortLeaderboardByWin);
            Close(rank);
            var friends = home.friendList = Add<PlayerFriendList>(home, "Friends", false);
            friends._scroller = Add<EnhancedScroller>(friends);
            friends._cellPrefabs = Cell<PlayerFriendItem>();
            home.friendListObject = friends.gameObject;
            Close(friends);
            var profile = home.profileSettings = Add<ProfileSettings>(home);
            Button(profile, "MaleButton", profile.OnMaleClick);
            Button(profile, "FemaleButton", profile.OnFemaleClick);
            Button(profile, "SaveNameButton", profile.SaveDisplayName);
            Close(profile);
            var settings = Settings(home);
            var bank = Add<Bank>(home, null, false);
            bank.daftar = Button(bank, "daftar", bank.DaftarMasuk).gameObject;
            bank.masuk = Button(bank, "masuk", bank.Masuk).gameObject;
            bank.bank = Button(bank, "bank", bank.SimpanAmbil).gameObject;
            bank.jumlah = Add<InputField>(bank.bank.transform, "jumlah");
            bank.jumlah.onEndEdit.AddListener(text => bank.CheckJumlah());
            Group(bank.simpan = Add<Toggle>(bank.bank.transform, "simpan"), bank.ambil = Add<Toggle>(bank.bank.transform, "ambil"));
            Close(bank);
            Add<PlayerInfoGUI>(home);
            Add<ProfilePanel>(home);

            Button(home, "ProfileButton", () => profile.gameObject.SetActive(true));
            Button(home, "InboxButton", () => inbox.gameObject.SetActive(true), home.GetInbox);
            Label(Button(home, "RankButton", home.Rank), ResType.Leaderboard);
            Label(Button(home, "FriendButton", home.Friend), ResType.Friend);
            Label(Button(home, "BankButton", () => bank.gameObject.SetActive(true)), ResType.Bank);
            Label(Button(home, "SettingsButton", () => settings.gameObject.SetActive(true)), ResType.Setting);
            Label(home.StoreButton = Button(home, "StoreButton", home.GoToStore), ResType.Store);
            Button(home, "LobbyButton", home.GotoLobby);
            Button(home, "PlayButton", home.AutoMacth);
            Button(home, "SignOutButton", home.SignOut);
        }

        static void Lobby()
        {
            // The list starts before the page, which fills it in its Start.
            var list = Add<QQLobbyRoomList>(null, "RoomList");
            var page = Add<QQRoomPage>(null);
            page.roomList = list;
            Set(page.roomList, "m_scrollItemPrefabs", Cell<RoomInfoGUI>(typeof(Button)));
            Button(page, "BackButton", page.BackToHome);
            Button(page, "SortNameButton", page.SortByName);
            Button(page, "SortChipButton", page.SortByChip);
            Button(page, "SortChipDescButton", page.SortByChipDesc);
            Button(page, "SortBlindButton", page.SortByBlind);
            Button(page, "SortPlayerButton", page.SortByPlayer);
            Add<Toggle>(page, "AllInToggle").onValueChanged.AddListener(page.ToggleAllIn);
            Add<Toggle>(page, "FullToggle").onValueChanged.AddListener(page.ToggleFull);
            Add<Toggle>(page, "VIPToggle").onValueChanged.AddListener(page.ToggleVIP);
        }

        static void Table()
        {
            new GameObject("QqResource", typeof(QQGameUI).Assembly.GetType("SolvoZo.Main.Game.QQ.QqResource"));
            var ui = Add<QQGameUI>(null);
            ui.chips = new Transform[5];
            var control = Add<QQGameControl>(null);
            control.gameUI = ui;
            control.joinPanel = Add<JoinPanel>(control, null, false);
            control.chipToJoin = Add<Slider>(control.joinPanel, "chipToJoin");
            ui.playerUI = new QQPlayerUI[7];
            for (var i = 0; i < ui.playerUI.Length; i++)
            {
                var seat = ui.playerUI[i] = Add<QQPlayerUI>(ui, "Seat" + i);
                var chair = seat.Index = i;
                seat.emptySeat = Button(seat, "emptySeat", () => control.SitHere(chair)).gameObject;
                seat.cardInTable = new GameObject[4];
                seat.cardResultBase = new Transform[4];
            }
            var menu = Add<GameActionPanel>(null);
            menu.GameController = control;
            menu.Settings = Settings(null);
            var chat = Add<ChatPanel>(null);
            chat._cellViewPrefabs = Cell<ChatTextItem>();
            var message = Add<InputField>(chat, "MessageInput");
            Button(chat, "SendButton", () => control.SendMessage(message));
            control.raisePanel = Add<RaisePanel>(null);
            Add<ProfilePanel>(null);
            Button(ui, "MenuButton", menu.ShowPanel);
            Button(ui, "ChatButton", chat.ShowPanel);
        }

        static void Store()
        {
            var store = Add<MainStore>(null);
            var app = Add<AppEvent>(null);
            Button(store, "BackButton", () => app.ChangeScene(SceneName.Home));
            var items = new[] { (1000000, 0.0), (5000000, 0.1), (20000000, 0.25) };
            for (var i = 0; i < items.Length; i++)
            {
                var item = Add<StoreCoinItem>(store, "Chip" + (i + 1));
                item.Nominal = items[i].Item1;
                item.Bonus = items[i].Item2;
                var buy = item.gameObject.AddComponent<IAPButton>();
                buy.productId = "chip" + (i + 1);
                item.gameObject.GetComponent<Button>().onClick.AddListener(store.Event_OnProductWillPurchase);
                buy.onPurchaseComplete.AddListener(store.Event_OnProductPurchased);
                buy.onPurchaseFailed.AddListener(store.Event_OnProductNotPurchased);
            }
        }

        static void Admin()
        {
            var room = Add<AdminRoomController>(null);
            room.Chips = new Transform[5];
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
            var page = Add<ReconnectPage>(null);
            page.ExitDialog = Add<ExitDialog>(page).gameObject;
            Button(page, "LoginButton", page.GoToLoginScreen);
        }

        static Settings Settings(Component parent)
        {
            var settings = Add<Settings>(parent, null, false);
            settings.mixer = Mixer;
            Group(settings.EnButton = Add<Toggle>(settings, "EnButton"), settings.IdButton = Add<Toggle>(settings, "IdButton"));
            Switch(settings, "SoundToggle", global::Settings.useSound >= 0, settings.ToggleSound);
            Switch(settings, "MusicToggle", global::Settings.useMusic >= 0, settings.ToggleMusic);
            Close(settings);
            return settings;
        }

        static T Add<T>(Component parent, string name = null, bool active = true) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name, typeof(T));
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go.GetComponent<T>();
        }

        static Button Button(Component parent, string name, params UnityAction[] calls)
        {
            var button = Add<Button>(parent, name);
            foreach (var call in calls)
                button.onClick.AddListener(call);
            return button;
        }

        /// <summary>A switch showing the saved state.</summary>
        static void Switch(Component parent, string name, bool on, UnityAction<bool> call)
        {
            var toggle = Add<Toggle>(parent, name);
            toggle.isOn = on;
            toggle.onValueChanged.AddListener(call);
        }

        /// <summary>Toggles of which one is on (the scene's ToggleGroup).</summary>
        static void Group(Toggle a, Toggle b)
        {
            a.onValueChanged.AddListener(on => { if (on) b.isOn = false; });
            b.onValueChanged.AddListener(on => { if (on) a.isOn = false; });
        }

        static void Close(Component panel)
        {
            Button(panel, "CloseButton", () => panel.gameObject.SetActive(false));
        }

        static void Label(Component parent, ResType text)
        {
            Add<MultiLanguageText>(parent, "Label").ResouceType = text;
        }

        /// <summary>A cell prefab of that class, made once and kept, as the project's prefab asset.</summary>
        static T Cell<T>(params Type[] more) where T : EnhancedScrollerCellView
        {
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
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
