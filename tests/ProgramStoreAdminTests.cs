using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using static ProgramScripts;

// Loaded into the start by DOTNET_STARTUP_HOOKS in the paid store test alone: the billing stand-in answers paid.
public static class StartupHook
{
    /// <summary>
    /// The runtime calls this static Initialize on the StartupHook type before the program's Main,
    /// so the flag is already set when the store makes its first purchase.
    /// </summary>
    public static void Initialize() => UnityEngine.Purchasing.Billing.Paid = true;
}

// P17 store, P18 admin room, P21 the older app layer: from the start, by typed input, with the game server stand-in.
[Collection("Program")] // programs and servers run one test at a time: their turns and waits are timed
public class ProgramStoreAdminTests
{
    /// <summary>
    /// Shared opening script: sign in as ann, reach the home page, open the store and let it settle
    /// for 0.2 s before any click or show.
    /// </summary>
    static readonly string[] Store = Concat(SignIn("ann", "pw"), "wait 5 HomePage", "click StoreButton", "wait 5 MainStore", "wait 0.2");

    [Fact]
    public void P17_UnpaidPurchaseFailsAndCreditsNothing()
    {
        using var server = new GameServerProcess("ann:pw");
        // Without the hook the purchase is refused; the extra second lets the failure popup settle
        // before the second show, which must still read the starting balance.
        var shows = Shows(server.Run(Concat(Store, "show", "click chip_5m", "wait 5 PopupPanel", "wait 1", "show")));
        Assert.Contains("MainStore/Packs/chip_5m/TotalText \"5,500,000\"", shows[0]);
        Assert.Contains("PopupPanel/TitleText \"Transaction Failed\"", shows[1]);
        Assert.Contains("MainStore/m_chipGUI \"100.000\"", shows[1]);
    }

    [Fact]
    public void P17_PaidPurchaseCreditsThePack()
    {
        using var server = new GameServerProcess("ann:pw");
        // Started here rather than through server.Program so that the environment can carry
        // DOTNET_STARTUP_HOOKS pointing at this test assembly; port and prefs tie the program to
        // this server and its directory.
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SolvoZo.Start.dll") + " port=" + server.Port + " prefs=" + server.Dir)
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, Environment = { ["DOTNET_STARTUP_HOOKS"] = typeof(StartupHook).Assembly.Location } };
        using var program = new GameProgram(Process.Start(info));
        program.Send(Concat(Store, "click chip_10m", "wait 1", "show"));
        // Against the starting 100.000 seen in the unpaid test, 12.100.000 means the 10m pack
        // credited 12.000.000.
        program.Until("MainStore/m_chipGUI \"12.100.000\"");
        Assert.DoesNotContain("Transaction Failed", program.End());
    }

    [Fact]
    public void P18_AdminInvitesPlayer_ChatAndTransferConfirmedAndRefused()
    {
        using var server = new GameServerProcess("ann:pw", "bob:pw");
        server.Stop();
        var users = Path.Combine(server.Dir, "users.json");
        // The edit falls between Stop and Start so the restarted server reads the admin flag; the
        // text replace only matches if the file writes "Id":1, with no spaces.
        File.WriteAllText(users, File.ReadAllText(users).Replace("\"Id\":1,", "\"Id\":1,\"Admin\":true,"));  // ann is an admin
        server.Start();
        using var admin = server.Program("ann");
        using var player = server.Program("bob");
        player.Send(Concat(SignIn("bob", "pw"), "wait 5 HomePage"));
        // Bob has to be signed in on the home page before ann sends the invite, or there is no one
        // to receive it.
        player.Until("scene Main_Menu");
        admin.Send(Concat(SignIn("ann", "pw"), "wait 5 HomePage", "click AdminButton", "wait 5 InviteButton", "click InviteButton", "wait 5 lacakButton", "click lacakButton"));
        player.Send("wait 5 AdminInvitePopup/AcceptButton", "show", "click AcceptButton", "wait 5 AdminRoomController");
        player.Until("AdminInvitePopup/AdminName \"ann\"");
        admin.Send("wait 5 PlayerUi/FullSeat/DisplayName", "type ChatInputField hi", "click SendChatButton", "click TransferButton", "type AmountText 30000", "click TransferRequestPopup/OkButton");
        player.Send("wait 5 TransferConfirmPopup/OkButton", "show", "click TransferConfirmPopup/OkButton", "wait 1", "show");
        player.Until("TransferConfirmPopup/AmountText \"30 K\"");
        // 130 K is bob's 100 K start plus the 30 K ann sent and he confirmed.
        player.Until("PlayerUi/FullSeat/Chip \"130 K\"");
        player.Until("ann : </color>hi");
        player.Send("click TransferButton", "type AmountText 500", "click TransferRequestPopup/OkButton");
        admin.Send("wait 5 TransferConfirmPopup/CancelButton", "click TransferConfirmPopup/CancelButton", "wait 1", "show");
        // Ann keeps 70 K (100 K less the 30 K sent), because the 500 bob asked for was cancelled
        // and moved nothing.
        admin.Until("AdminUi/FullSeat/Chip \"70 K\"");
        admin.Until("AdminRoomController/TransferCancelled \"Batal\"");
        player.Send("click LobbyButton", "wait 5 HomePage");
        player.Until("scene Main_Menu");
        // The player has left: the admin sees his seat empty again.
        admin.Send("wait 5 PlayerUi/EmptySeat", "show");
        admin.Until("> show");
        // Only the output after the final wait is checked, so FullSeat lines and waits from
        // earlier in the run do not count.
        var last = admin.End().Split("> wait 5 PlayerUi/EmptySeat")[1];
        Assert.DoesNotContain("timeout", last);
        Assert.DoesNotContain("PlayerUi/FullSeat", last);
    }

    [Fact]
    public void P21_StoreThemesLanguageAndWayBack()
    {
        using var server = new GameServerProcess("ann:pw");
        var shows = Shows(server.Run(Concat(Store, "show", "click EnButton", "click ToolTab", "show", "click ChipTab", "show", "click BackButton", "wait 5 HomePage")));
        // Before the English button is clicked the store starts in Indonesian, "Toko" and "Alat".
        Assert.Contains("MainStore/Title \"Toko\"", shows[0]);
        Assert.Contains("AppEvent/ToolTab/Label \"Alat\"", shows[0]);
        Assert.Contains("MainStore/Title \"Store\"", shows[1]);
        // On the tool tab the chip packs are gone; the chip tab brings them back in the next show.
        Assert.DoesNotContain("chip_1m", shows[1]);
        Assert.Contains("MainStore/Packs/chip_1m", shows[2]);
        Assert.Contains("scene Main_Menu", shows[2]);
    }
}
