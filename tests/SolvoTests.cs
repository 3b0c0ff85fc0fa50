/*
 * Tests the program's classes directly: chip text, Qiu Qiu card values and ranking, the tag
 * scanner, localized texts, server reply handling and seat updates at the table. The rule tests
 * need no engine. The state tests derive from UnityTest in the "Unity" collection, and xUnit makes
 * a new instance for each test, so the constructor makes a NetworkManager object and signs in user
 * 1 "me" before every test. SolvoData builds the SFSObject payloads fed in: users with id, name
 * and gender, seats wrapping a user, cards as top and bottom byte pairs, and table snapshots.
 */
using System.Collections.Generic;
using System.Globalization;
using CardGame;
using CardGame.UI;
using CardGame.Utility;
using JALTANIA.Doc;
using Sfs2X.Entities.Data;
using SolvoZo.Enums;
using SolvoZo.Game.Data;
using SolvoZo.Game.QQ;
using SolvoZo.Gameplay.QQ;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.UI;
using UnityEngine;
using Xunit;

// Rules the SolvoZo jobs rest on, through the program's own classes.
public class SolvoRuleTests
{
    [Fact]
    public void ChipConverter_ShortensWithSuffixOrGroupsDigits()
    {
        // Fixes the culture so the formatted numbers do not depend on the machine running the
        // tests.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("1.2 M", 1234567L.Chip2TextConverted());
        Assert.Equal("1.5 K", "1500".Chip2TextConverted());
        Assert.Equal("2.5 B", 2500000000L.Money());
        // Text that is not a number converts to "0" rather than throwing.
        Assert.Equal("0", "chips".Chip2TextConverted());
        Assert.Equal("1.234.567", ChipConverter.Chip2TextUnConverted(1234567));
    }

    [Fact]
    public void QqCards_PairValuesAreSumsModuloTen()
    {
        var cards = new QqCards();
        // Halves are read in pairs, giving the cards (6,6), (5,4), (3,1) and (2,2).
        cards.Update(SolvoData.Cards(6, 6, 5, 4, 3, 1, 2, 2));
        // Left is (6+6+5+4) % 10 = 21 % 10 = 1 from the first two cards; Right is (3+1+2+2) % 10 =
        // 8 from the last two.
        Assert.Equal(("66", 1, 8, 18), (cards[0].Name, cards.Left, cards.Right, cards.Total));
    }

    [Fact]
    public void STL_ReportsEachClosedTagAtItsPosition()
    {
        var found = new List<(int, string)>();
        var stl = new STL('[', ']') { onTagEvaluated = (i, tag) => found.Add((i, tag)) };
        // Positions in "a[b]c[d[e]f]g[h" count from 0 and point at the tag's first character: "b"
        // at 2, and "d[e" at 6, closed by the first "]" at 9. The inner "[" opens nothing new, the
        // "]" after "f" has no open tag, and "[h" is never closed, so none of these is reported.
        stl.Evaluate("a[b]c[d[e]f]g[h");
        Assert.Equal(new[] { (2, "b"), (6, "d[e") }, found);
        // An opening and closing character that are the same are refused with ArgumentException.
        Assert.Throws<System.ArgumentException>(() => new STL('|', '|'));
    }
}

[Collection("Unity")]
public class SolvoStateTests : UnityTest
{
    public SolvoStateTests()
    {
        // The NetworkManager object exists before Init so that Init finds its component.
        new GameObject("NetworkManager", typeof(NetworkManager));
        NetworkManager.Init(new UserData(SolvoData.User(1, "me")));
    }

    [Fact]
    public void ErrorsResAndCombos_FollowTheLanguage()
    {
        LanguageManager.Locale = Locale.Id;
        Assert.Equal(("Gagal login.", "PIN salah.", "Tunggu Sebentar...", "Murni Besar"),
            (Errors.LoginFailed.ToMessage(), Errors.InvalidPin.ToMessage(), Res.Get(ResType.PleaseWait), QqCombo.MurniBesar.GetString()));
        LanguageManager.Locale = Locale.En;
        Assert.Equal(("Login failed.", "Wrong PIN.", "Please wait...", "Big"),
            (Errors.LoginFailed.ToMessage(), Errors.InvalidPin.ToMessage(), Res.Get(ResType.PleaseWait), QqCombo.MurniBesar.GetString()));
        // Switching to English also stores the choice in PlayerPrefs under "lang" as
        // UILanguage.EN.
        Assert.Equal((int)UILanguage.EN, PlayerPrefs.GetInt("lang"));
    }

    [Fact]
    public void ServerReply_ErrorCodeOrData()
    {
        // Error replies would otherwise open a dialog; the static flag and the OnLogin handler are
        // put back in finally so later tests see their normal values.
        BaseMessage.AutoShowErrorDialog = false;
        try
        {
            var results = new List<LoginMessage>();
            NetworkCallback.OnLogin = results.Add;
            var error = new SFSObject();
            // A reply carrying only an errorCode becomes an error result with that code and no
            // UserData.
            error.PutByte("errorCode", (byte)Errors.LoginFailed);
            NetworkCallback.Handle("LOGIN", error);
            var ok = new SFSObject();
            ok.PutSFSObject("userData", SolvoData.User(7, "Ann"));
            // Set before the success reply, and read back from SavedUsername once that reply is
            // handled.
            NetworkManager.Username = "ann";
            NetworkCallback.Handle("LOGIN", ok);
            Assert.Equal((true, Errors.LoginFailed), (results[0].IsError, results[0].Error));
            Assert.Null(results[0].UserData);
            Assert.Equal((true, "Ann", "ann"), (results[1].IsSuccess, NetworkManager.UserData.Name, NetworkManager.SavedUsername));

            var changed = 0;
            NetworkCallback.OnUserDataChanged.AddListener(() => changed++);
            // UPDATEUSERDATA replaces the current user and fires OnUserDataChanged once.
            NetworkCallback.Handle("UPDATEUSERDATA", SolvoData.User(7, "Bob"));
            Assert.Equal(("Bob", 1), (NetworkManager.UserData.Name, changed));
        }
        finally
        {
            BaseMessage.AutoShowErrorDialog = true;
            NetworkCallback.OnLogin = null;
        }
    }

    [Fact]
    public void QqPlayer_RanksByComboThenCardTotal()
    {
        var players = new List<QqPlayer>();
        // Combos 0, 8, 0 and 4: the higher combo ranks first (players[1], then players[3]), and
        // the two combo-0 hands are ordered by their cards, with players[2] ahead of players[0].
        foreach (var (combo, cards) in new[] { (0, SolvoData.Cards(6, 6, 5, 4, 3, 1, 2, 2)), (8, SolvoData.Cards(6, 6, 6, 5, 6, 4, 6, 3)),
                     (0, SolvoData.Cards(5, 5, 4, 4, 3, 3, 3, 2)), (4, SolvoData.Cards(1, 0, 0, 0, 2, 1, 1, 1)) })
        {
            // Ids 10 upward keep the four users apart.
            var data = SolvoData.Seat(SolvoData.User(10 + players.Count, "p"));
            data.PutByte("combo", (byte)combo);
            data.PutSFSArray("cards", cards);
            var player = new QqPlayer();
            player.Update(data);
            players.Add(player);
        }
        var ranked = new List<QqPlayer>(players);
        ranked.Sort();
        Assert.Equal(new[] { players[1], players[3], players[2], players[0] }, ranked);
    }

    [Fact]
    public void QqGame_SeatsFillAndEmpty_DealsOnMoreCards()
    {
        new GameObject("LoadingPanel", typeof(LoadingPanel));
        var table = new GameObject("Table");
        // The table is built inactive so that its components only wake once gameUI and an empty
        // chips array are in place; SetActive(true) then runs them with those fields set.
        table.SetActive(false);
        var control = table.AddComponent<QQGameControl>();
        control.gameUI = table.AddComponent<QQGameUI>();
        control.gameUI.chips = new Transform[0];
        table.SetActive(true);
        var (deals, sat, stood) = (0, new List<int>(), new List<int>());
        control.Game.OnDeal = () => deals++;
        control.Game.OnPotChanged = null;
        control.OnPlayerSit += p => sat.Add(p.ChairIndex);
        control.OnPlayerStand += p => stood.Add(p.ChairIndex);

        // Three cards open, "me" in chair 0, chairs 1 and 2 empty, "you" in chair 3: sit fires for
        // 0 and 3, SeatId is 0 because "me" is the signed-in user 1, and this first snapshot
        // counts as one deal.
        control.Game.Update(SolvoData.Snapshot(3, SolvoData.User(1, "me"), null, null, SolvoData.User(2, "you")));
        Assert.Equal(("0,3", 0, 1, "you"), (string.Join(",", sat), control.SeatId, deals, control.Game.Players[3].Data.Name));
        // Same card count without chair 3: that player stands and the chair empties, with no new
        // deal.
        control.Game.Update(SolvoData.Snapshot(3, SolvoData.User(1, "me")));
        Assert.Equal(("3", 1), (string.Join(",", stood), deals));
        Assert.Null(control.Game.Players[3]);
        // One more open card with the same players counts as a second deal.
        control.Game.Update(SolvoData.Snapshot(4, SolvoData.User(1, "me")));
        Assert.Equal(2, deals);
    }
}

static class SolvoData
{
    public static SFSObject User(int id, string name)
    {
        var user = new SFSObject();
        user.PutInt("id", id);
        user.PutUtfString("name", name);
        user.PutUtfString("gender", "male");
        return user;
    }

    public static SFSObject Seat(ISFSObject user)
    {
        var seat = new SFSObject();
        seat.PutSFSObject("userData", user);
        return seat;
    }

    /// <summary>
    /// The halves must come in pairs; an odd count would read past the end of the array.
    /// </summary>
    public static SFSArray Cards(params int[] halves)
    {
        var cards = new SFSArray();
        for (var i = 0; i < halves.Length; i += 2)
        {
            var card = new SFSObject();
            card.PutByte("top", (byte)halves[i]);
            card.PutByte("bot", (byte)halves[i + 1]);
            cards.AddSFSObject(card);
        }
        return cards;
    }

    // A table snapshot: the number of cards dealt and the users in the first chairs (null for an empty one).
    public static SFSObject Snapshot(int openCards, params ISFSObject[] users)
    {
        var players = new SFSArray();
        foreach (var user in users)
        {
            // AddNull keeps an empty chair in place, so each later user stays at its chair index.
            if (user == null) players.AddNull();
            else players.AddSFSObject(Seat(user));
        }
        var snapshot = new SFSObject();
        snapshot.PutByte("openCards", (byte)openCards);
        snapshot.PutSFSArray("players", players);
        return snapshot;
    }
}
