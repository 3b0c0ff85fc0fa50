using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static ProgramScripts;

// P13–P16: the lobby and the Qiu Qiu table from the start, two programs against one server stand-in (turns of 2 s).
[Collection("Program")] // programs and servers run one test at a time: their turns and waits are timed
public class ProgramPlayTests
{
    static string[] Lobby(string user) => Concat(SignIn(user, "pw"), "wait 5 HomePage", "click LobbyButton", "wait 5 QQRoomPage");

    // Into the lobby's first room, at the chair with a buy-in of 5000.
    static string[] Sit(string user, int chair) => Concat(Lobby(user), "click RoomInfoGUI(Clone)", "wait 5 QQGameControl", "wait 0.5",
        "click Seat" + chair + "/emptySeat", "slide chipToJoin 5000", "click JoinPanel/OkButton");

    // The seats that show a winner sign, with their prize and chips: "0 +400 5.2 K".
    static string[] Winners(string show) => Regex.Matches(show, @"Seat(\d)/winner/chipToAdd ""(.*?) """).Select(m =>
        m.Groups[1].Value + " " + m.Groups[2].Value + " " + Regex.Match(show, "Seat" + m.Groups[1].Value + "/chip \"(.*?)\"").Groups[1].Value).ToArray();

    [Fact]
    public void P13_LobbyListsRooms_FilterAndSortChangeIt_BackHome()
    {
        using var server = new GameServerProcess("ann:pw");
        var output = server.Run(Concat(Lobby("ann"), "show", "click SortChipDescButton", "show", "toggle AllInToggle on", "show",
            "toggle AllInToggle off", "toggle VIPToggle on", "show", "toggle VIPToggle off", "show", "click BackButton", "wait 5 HomePage"));
        var shows = Shows(output);
        Assert.Equal(new[] { "Pemula 1,Pemula 2,Menengah,Juragan", "Juragan,Menengah,Pemula 1,Pemula 2", "All-In", "VIP", "Pemula 1,Pemula 2,Menengah,Juragan" },
            shows.Select(s => string.Join(",", Regex.Matches(s, "m_roomName \"(.*?)\"").Select(m => m.Groups[1].Value))));
        Assert.Contains("m_roomMin \"10.000\"", shows[0]);
        Assert.Contains("scene Main_Menu", output.Split("click BackButton")[1]);
    }

    [Fact]
    public void P14_EnterRoom_ChipsShortRefused_AutoMatchFindsOne()
    {
        using var server = new GameServerProcess("cy:pw:5000");  // short of the third room's 10000
        var output = server.Run(Concat(Lobby("cy"), "click RoomInfoGUI(Clone)#3", "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton",
            "click RoomInfoGUI(Clone)", "wait 5 QQGameControl", "wait 0.5", "click MenuButton", "click LobbyButton", "wait 5 HomePage", "click PlayButton", "wait 5 QQGameControl",
            "wait 0.5", "click MenuButton", "click LobbyButton", "wait 5 HomePage", "click LobbyButton", "wait 5 QQRoomPage", "click RoomInfoGUI(Clone)#3", "wait 5 PopupPanel", "show"));
        Assert.Contains("PopupPanel/MessageText \"Chip anda tidak mencukupi.\"", Shows(output)[0]);
        Assert.Equal(new[] { "QQ_Game", "Main_Menu", "QQ_Game", "Main_Menu", "QQ_Lobby" }, Regex.Matches(output.Split("> click PopupPanel")[1], "scene (.*)").Select(m => m.Groups[1].Value));
        // The auto-match is over once its room is entered: a later refusal in the lobby is no auto-match error.
        Assert.Contains("PopupPanel/TitleText \"Error\"", Shows(output)[1]);
    }

    [Fact]
    public void P15_SitDealRaiseCall_WinnerPaid_FoldEndsHand_StandLeaves()
    {
        using var server = new GameServerProcess("ann:pw", "bob:pw");
        using var ann = server.Program("ann");
        using var bob = server.Program("bob");
        ann.Send(Concat(Sit("ann", 0), "wait 20 PlayPanel/RaiseButton", "click PlayPanel/RaiseButton", "show", "click RaisePanel/OkButton",
            "wait 0.7", "show", "wait 30 winner", "show", "wait 4", "wait 20 winner", "show", "click MenuButton", "click StandButton", "wait 10 HomePage"));
        bob.Send(Concat(Sit("bob", 1), "wait 20 PlayPanel/CallButton", "click PlayPanel/CallButton", "wait 30 winner", "show", "wait 4",
            "wait 20 PlayPanel/FoldButton", "click PlayPanel/FoldButton"));
        ann.Until("> click StandButton", 60);
        ann.Until("scene Main_Menu");
        var shows = Shows(ann.End());
        // Three cards dealt: ann sees the value of her first pair, not yet the second, and none of bob's.
        Assert.Matches("Seat0/resultLeft \"\\d\"", shows[0]);
        Assert.Contains("Seat0/resultRight \"?\"", shows[0]);
        Assert.DoesNotContain("Seat1/result", shows[0]);
        Assert.Contains("RaisePanel/thisSlider [slider 200]", shows[0]);
        // Bob called: his seat shows his bid of 200 at once.
        Assert.Contains("Seat1/Bid \"200 \"", shows[1]);
        // Raised to 200 and called: the pot of 400 to the best hand (its seat 4800 + 400), or 200 each on a tie.
        var winners = Winners(shows[2]);
        Assert.NotEmpty(winners);
        Assert.All(winners, w => Assert.Contains(w.Substring(2), new[] { "+400 5.2 K", "+200 5 K" }));
        Assert.Equal(winners, Winners(Shows(bob.Output)[0]));
        Assert.Equal(2, Regex.Matches(shows[2], "resultRight \"\\d\"").Count);
        // Bob folds at his first turn: the blinds go to ann at once; his seat shows no values of the last hand.
        Assert.Equal(new[] { "0 +200" }, Winners(shows[3]).Select(w => w.Substring(0, 6)));
        Assert.DoesNotContain("Seat1/result", shows[3]);
    }

    [Fact]
    public void P16_ChatReachesBoth_LargeWinAnnounced()
    {
        using var server = new GameServerProcess("ann:pw", "bob:pw");
        server.Stop();
        server.Seed = 53;  // ann is dealt a Qiu Qiu
        server.Start();
        using var ann = server.Program("ann");
        using var bob = server.Program("bob");
        ann.Send(Concat(Sit("ann", 0), "click ChatButton", "type MessageInput halo", "click SendButton", "wait 20 PlayPanel/RaiseButton",
            "click PlayPanel/RaiseButton", "slide RaisePanel/thisSlider 2000", "click RaisePanel/OkButton", "wait 30 winner", "show", "wait 9", "show"));
        bob.Send(Concat(Sit("bob", 1), "click ChatButton", "wait 20 PlayPanel/CallButton", "click PlayPanel/CallButton", "wait 30 winner", "show"));
        ann.Until("> show", 60);
        bob.Until("> show", 60);
        var annShows = Shows(ann.End());
        foreach (var show in new[] { annShows[0], Shows(bob.End())[0] })
        {
            Assert.Contains("\"<color=#FFFACD>ann : </color>halo\"", show);
            Assert.Contains("AnouncementText \"+++ ann menang 4 K chips dengan Qiu Qiu +++\"", show);
        }
        // The news has crossed the bar once: the bar hides.
        Assert.DoesNotContain("AnouncementText", annShows[1]);
    }
}
