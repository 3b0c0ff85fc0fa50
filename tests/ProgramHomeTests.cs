/*
 * Runs the client program end to end by typed input lines against a game server process and checks
 * what its "show" lines print. Home signs a user in, waits for the home page and then appends the
 * test's own steps. Server rewrites the users file with chips, wins and friend lists and restarts
 * the server, optionally with a pictures port. Each test reads its results from the shows in
 * order, so adding or removing a "show" line shifts every index that follows it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static ProgramScripts;

// P6–P11: the home screen's panels from the start, by typed input, with the game server stand-in running.
[Collection("Program")] // programs and servers run one test at a time: their turns and waits are timed
public class ProgramHomeTests
{
    // Signs in after the landing page's first look for saved credentials (0.1 s).
    static string[] Home(string user, params object[] lines) => Concat(SignIn(user, "pw"), "wait 5 HomePage", Concat(lines));

    // A server whose users file holds "name:chips:wins:friend ids" (password pw), its pictures on httpPort.
    static GameServerProcess Server(int httpPort, params string[] users)
    {
        // The constructor starts a server with no users; stopping it lets the file be rewritten,
        // and Start brings it back on the same port.
        var server = new GameServerProcess();
        server.Stop();
        // Friend ids go into the JSON array unchanged: "ann:100000:0:2,3" gives Chip 100000, Win 0
        // and Friends [2,3], ids counting users from 1 in the order given.
        File.WriteAllText(Path.Combine(server.Dir, "users.json"), "[" + string.Join(",", users.Select(u => u.Split(':')).Select((u, i) =>
            $"{{\"Id\":{i + 1},\"Username\":\"{u[0]}\",\"Password\":\"pw\",\"Name\":\"{u[0]}\",\"Chip\":{u[1]},\"Win\":{u[2]},\"Friends\":[{u[3]}]}}")) + "]");
        // The port is set before Start so the restarted server receives it; 0 leaves it without
        // pictures.
        server.HttpPort = httpPort;
        server.Start();
        return server;
    }

    [Fact]
    public void P6_Profiles_AddFriend_SelfRefused()
    {
        using var server = new GameServerProcess("ann:pw", "bob:pw");
        // Signed in as "ANN", the profile panel takes the own row for another's and offers to add it.
        var shows = Shows(server.Run(Home("ANN", "click ProfileButton", "show", "click ProfileSettings/CloseButton", "click RankButton",
            "wait 5 PlayerRankItem(Clone)", "click PlayerRankItem(Clone)#2", "wait 5 addFriend", "show", "click addFriend",
            "click PlayerRankItem(Clone)#1", "wait 5 addFriend", "click addFriend", "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton",
            "click FriendButton", "wait 5 PlayerFriendItem(Clone)", "show")));
        // The profile shows the stored name "ann" although the sign-in typed "ANN", and chips with
        // a comma grouping.
        Assert.Contains("ProfileSettings/displayName \"ann\"", shows[0]);
        Assert.Contains("ProfileSettings/chip \"100,000\"", shows[0]);
        Assert.Contains("ProfilePanel/nama \"bob\"", shows[1]);
        Assert.Contains("ProfilePanel/addFriend [button]", shows[1]);
        Assert.Contains("PopupPanel/MessageText \"Anda tidak dapat menjadi teman anda sendiri.\"", shows[2]);
        // The first addFriend, on bob's row, took effect even though the second, on the own row,
        // was refused.
        Assert.Contains("PlayerFriendItem(Clone)/playerName \"bob\"", shows[3]);
    }

    [Fact]
    public void P7_DisplayNameGenderAndPhoto_AvatarLoadedBack()
    {
        using var server = Server(80, "ann:100000:0:");
        var picture = Path.Combine(server.Dir, "pick.png");
        // The picked image is 300x200 in one colour, (200, 50, 40), which is #C83228 in hex.
        var pick = new Texture2D(300, 200);
        pick.SetPixels32(Enumerable.Repeat(new Color32(200, 50, 40, 255), 300 * 200).ToArray());
        File.WriteAllBytes(picture, pick.EncodeToPNG());
        // The variable is set in the test process, and the program started afterwards inherits it.
        Environment.SetEnvironmentVariable("PICKER_IMAGE", picture);
        var shows = Shows(server.Run(Home("ann", "click ProfileButton", "type displayNameInputEditor Zed", "click SaveNameButton",
            "click FemaleButton", "click avatarButton", "wait 5 PhotoDisplay", "click PhotoConfirmation/OkButton", "wait 3", "show",
            "click ProfileSettings/CloseButton", "click RankButton", "wait 5 PlayerRankItem(Clone)", "click PlayerRankItem(Clone)", "show")));
        var served = new Texture2D(2, 2);
        // The server keeps exactly one picture file, and the expected avatar colour is taken from
        // that file rather than fixed.
        served.LoadImage(File.ReadAllBytes(Directory.GetFiles(Path.Combine(server.Dir, "profilepicture")).Single()));
        var p = served.GetPixels32();
        // The average of each channel over all pixels, truncated to an integer and written as two
        // hex digits.
        var mean = "#" + string.Concat(new Func<Color32, byte>[] { c => c.r, c => c.g, c => c.b }.Select(f => ((int)p.Average(c => f(c))).ToString("X2")));
        // The 300x200 pick is shown as a 512x512 image of the same colour.
        Assert.Contains("PhotoConfirmation/PhotoDisplay [image 512x512 #C83228]", shows[0]);
        Assert.Contains("PlayerInfoGUI/m_playerAvatar [image 512x512 " + mean + "]", shows[0]);
        Assert.Contains("PlayerInfoGUI/m_playerName \"Zed\"", shows[0]);
        Assert.Contains("ProfilePanel/nama \"Zed\"", shows[1]);
        Assert.Contains("ProfilePanel/female [toggle on]", shows[1]);
    }

    [Fact]
    public void P8_LeaderboardSortsByChipAndByWin()
    {
        // By chips the order is bob 300000, ann 100000, cat 50000; by wins cat 7, ann 1, bob 0.
        using var server = Server(0, "ann:100000:1:", "bob:300000:0:", "cat:50000:7:");
        var shows = Shows(server.Run(Home("ann", "click RankButton", "wait 5 PlayerRankItem(Clone)", "show", "click SortWinButton", "show",
            "click SortChipButton", "show", "click Leaderboard/CloseButton", "click BankButton", "wait 5 PopupPanel", "click PopupPanel/CloseButton",
            "type pin 1234", "type rePin 1234", "click daftar", "wait 5 bank", "toggle simpan on", "type jumlah 30000", "click bank", "wait 1",
            "click Bank/CloseButton", "click RankButton", "wait 1", "show")));
        // Each show becomes the names of its rank rows in order, joined by spaces.
        var names = shows.Select(s => string.Join(" ", Regex.Matches(s, "PlayerRankItem\\(Clone\\)/playerName \"(\\w+)\"").Select(m => m.Groups[1].Value)));
        Assert.Equal(new[] { "bob ann cat", "cat ann bob", "bob ann cat", "bob ann cat" }, names);
        // Reopened after ann put chips in the bank: her row shows what she holds now.
        Assert.Contains("PlayerRankItem(Clone)/chipCount \"70 K\"", shows[3]);
    }

    [Fact]
    public void P9_FriendsAndOnlinePlayers_GoToFriendsRoom()
    {
        // Ann lists bob and cat as friends; bob's own program with its own preferences file seats
        // him at Seat0.
        using var server = Server(0, "ann:100000:0:2,3", "bob:300000:0:", "cat:50000:0:");
        using var bob = server.Program("bob");
        bob.Send(Home("bob", "click PlayButton", "wait 5 QQGameUI", "click Seat0/emptySeat", "click JoinPanel/OkButton", "wait 1", "show"));
        // Waiting for bob's seat here means ann's program finds him online and already seated.
        bob.Until("Seat0/displayName \"bob\"");
        // The search "C" keeps "cat", so the match ignores case; an empty search brings both back,
        // and the online tab lists only bob.
        var shows = Shows(server.Run(Home("ann", "click FriendButton", "wait 5 PlayerFriendItem(Clone)", "show", "type Friends/searchText C", "show",
            "type Friends/searchText", "show", "click OnlineTab", "wait 1", "show", "click lacakButton", "wait 5 QQGameUI", "wait 1", "show")));
        // The friends in the list's order; the search keeps those whose name holds the text.
        Assert.Equal(new[] { "bob,cat", "cat", "bob,cat", "bob" },
            shows.Take(4).Select(s => string.Join(",", Regex.Matches(s, "PlayerFriendItem\\(Clone\\)/playerName \"(.*?)\"").Select(m => m.Groups[1].Value))));
        // Tracking bob takes ann into his room, where Seat0 shows him.
        Assert.Contains("[QQ_Game]", shows[4]);
        Assert.Contains("Seat0/displayName \"bob\"", shows[4]);
    }

    [Fact]
    public void P10_ClaimChipGiftOnce()
    {
        using var server = new GameServerProcess();
        using var first = server.Program("first");
        // The first program signs up dan, which makes the account with its gift message.
        first.Send(Concat("wait 0.3", SignUp("dan", "pw", "dan@x.org"), "wait 5 HomePage", "click InboxButton", "wait 5 claim", "show"));
        // Waiting for the claim button ensures the account exists before the second program signs
        // in.
        first.Until("PesanItem(Clone)/claim [button]");
        var shows = Shows(server.Run(Home("dan", "click InboxButton", "wait 5 claim", "show", "click claim", "wait 1", "show")));
        Assert.Contains("PesanItem(Clone)/pesan \"Welcome! Here are 50000 chips.\"", shows[0]);
        // A new account starts at 100 K; claiming the 50000 gift gives 150 K, and the button is
        // gone.
        Assert.Contains("PlayerInfoGUI/m_playerChip \"100 K\"", shows[0]);
        Assert.Contains("PlayerInfoGUI/m_playerChip \"150 K\"", shows[1]);
        Assert.DoesNotContain("claim", shows[1]);
        // The other program still offers the claim: the server refuses it.
        first.Send("click claim", "wait 5 PopupPanel", "show");
        // End closes the input, waits for the exit and returns the whole output; the last show
        // follows the refused claim.
        var last = Shows(first.End()).Last();
        Assert.Contains("PopupPanel/MessageText \"Terlarang.\"", last);
        Assert.Contains("PlayerInfoGUI/m_playerChip \"150 K\"", last);
    }

    [Fact]
    public void P11_BankRegisterEnterDepositWithdraw_WrongPinAndTooMuchRefused()
    {
        using var server = new GameServerProcess("bob:pw");
        // The first visit finds no bank account and offers registration; after it the bank opens,
        // and a later visit first asks for the PIN.
        var shows = Shows(server.Run(Home("bob", "click BankButton", "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton",
            "type pin 1234", "type rePin 1234", "click daftar", "wait 5 bank", "show", "click Bank/CloseButton", "click BankButton", "wait 5 masuk",
            "type pinMasuk 9999", "click masuk", "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton", "type pinMasuk 1234", "click masuk",
            "wait 5 bank", "toggle simpan on", "type jumlah 30000", "click bank", "wait 1", "show", "toggle ambil on", "type jumlah 50000", "show",
            "click bank", "wait 1", "show")));
        Assert.Contains("PopupPanel/MessageText \"Akun tidak dapat dimuat.\"", shows[0]);
        Assert.Contains("Bank/daftar/pin [input \"\"]", shows[0]);
        Assert.Contains("Bank/bank/chipText \"100,000\"", shows[1]);
        Assert.Contains("Bank/bank/bankText \"0\"", shows[1]);
        // A wrong PIN opens a popup and leaves the bank panel closed, so none of its fields
        // appear.
        Assert.Contains("PopupPanel/MessageText \"PIN salah.\"", shows[2]);
        Assert.DoesNotContain("Bank/bank/", shows[2]);
        // Depositing 30000 of 100000 leaves 70,000 in hand and 30,000 in the bank, and the header
        // shows 70 K.
        Assert.Contains("Bank/bank/chipText \"70,000\"", shows[3]);
        Assert.Contains("Bank/bank/bankText \"30,000\"", shows[3]);
        Assert.Contains("PlayerInfoGUI/m_playerChip \"70 K\"", shows[3]);
        // Asking to withdraw 50000 with 30,000 in the bank leaves 30000 in the amount field.
        Assert.Contains("Bank/bank/jumlah [input \"30000\"]", shows[4]);
        // The withdrawal then takes out all 30,000, restoring 100,000 in hand and 0 in the bank.
        Assert.Contains("Bank/bank/chipText \"100,000\"", shows[5]);
        Assert.Contains("Bank/bank/bankText \"0\"", shows[5]);
    }
}
