using System.Linq;
using Xunit;
using static ProgramScripts;

// P1–P5, P12, P19, P20: the program's jobs from the start, by typed input, with the game server stand-in running.
[Collection("Program")] // programs and servers run one test at a time: their turns and waits are timed
public class ProgramJobTests
{
    // The output of each "show" in turn.
    [Fact]
    public void P1_LandingShowsVersion_SavedCredentialsLogInByThemselves()
    {
        using var server = new GameServerProcess("ann:pw");
        // A bare show before any sign-in reads the landing page with its version text.
        Assert.Contains("LoginPage/VersionText \"1.0\"", server.Run("show"));
        Assert.Contains("scene Main_Menu", server.Run(Concat(SignIn("ann", "pw"), "wait 5 HomePage")));
        // No SignIn script here: only the credentials saved by the previous run can bring this run
        // to the home page.
        var output = server.Run("wait 5 HomePage", "show");
        Assert.Contains("HomePage/PlayerInfoGUI/m_playerName \"ann\"", output);
        server.Stop();
        // With the server stopped, the saved sign-in must fail on an error popup and leave no
        // loading panel up.
        output = Shows(server.Run("wait 5 PopupPanel", "show"))[0];
        Assert.Contains("PopupPanel/TitleText \"Error\"", output);
        Assert.DoesNotContain("LoadingPanel", output);
    }

    [Fact]
    public void P2_SignIn_WrongPasswordShowsErrorAndFormStays()
    {
        using var server = new GameServerProcess("ann:pw");
        // After the popup is closed only the password is retyped, so the username typed first must
        // still be in the form for the second try to reach the home page.
        var shows = Shows(server.Run(Concat(SignIn("ann", "bad"), "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton",
            "type SignInDialog/Password pw", "click SignInDialog/OkButton", "wait 5 HomePage", "show")));
        Assert.Contains("PopupPanel/MessageText \"Login failed.\"", shows[0]);
        Assert.Contains("LoginPage/SignInDialog/OkButton", shows[0]);
        Assert.DoesNotContain("LoadingPanel", shows[0]);
        Assert.Contains("[Main_Menu]", shows[1]);
    }

    [Fact]
    public void P3_SignUpLogsIn_TakenNameShowsError()
    {
        using var server = new GameServerProcess("ann:pw");
        // Only the username is retyped after the refusal; the password and email typed for ann
        // carry over to bob's sign-up.
        var shows = Shows(server.Run(Concat(SignUp("ann", "pw", "new@x.org"), "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton",
            "type SignUpDialog/Username bob", "click SignUpDialog/OkButton", "wait 5 HomePage", "show")));
        Assert.Contains("PopupPanel/MessageText \"Username already taken.\"", shows[0]);
        Assert.Contains("HomePage/PlayerInfoGUI/m_playerName \"bob\"", shows[1]);
    }

    [Fact]
    public void P4_LanguageChoiceChangesTexts()
    {
        using var server = new GameServerProcess();
        // The dialog starts in Indonesian ("Bahasa"); the English toggle switches it and the
        // Indonesian one switches back.
        var shows = Shows(server.Run("click LanguageButton", "show", "toggle EnButton on", "show", "toggle IdButton on", "show"));
        Assert.Contains("LanguageDialog/Label \"Bahasa\"", shows[0]);
        Assert.Contains("LanguageDialog/Label \"Language\"", shows[1]);
        Assert.Contains("LanguageDialog/Label \"Bahasa\"", shows[2]);
    }

    [Fact]
    public void P5_ExitDialogQuits()
    {
        using var server = new GameServerProcess();
        var shows = Shows(server.Run("click ExitButton", "show", "click ExitDialog/OkButton", "show"));
        // After OkButton the program quits, so the second show gives no output and the single show
        // left still has the dialog's button.
        Assert.Contains("LoginPage/ExitDialog/OkButton", Assert.Single(shows));
    }

    [Fact]
    public void P12_SwitchesSetMixerAndAreKept_PasswordChanges()
    {
        using var server = new GameServerProcess("ann:pw");
        // The old password is first typed wrong so the change is refused; after the popup only the
        // old password is retyped, and the new and confirm fields keep pw2.
        var shows = Shows(server.Run(Concat(SignIn("ann", "pw"), "wait 5 HomePage", "click SettingsButton", "toggle SoundToggle off",
            "toggle MusicToggle off", "type OldPassword bad", "type NewPassword pw2", "type Settings/ConfirmPassword pw2", "click ChangePasswordButton",
            "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton", "type OldPassword pw", "click ChangePasswordButton", "wait 5 PopupPanel", "show")));
        // With both switches off, SoundVolume and MusicVolume are both -80 on the mixer line of
        // the Main_Menu scene.
        Assert.Contains("[Main_Menu] mixer SoundVolume=-80 MusicVolume=-80", shows[0]);
        Assert.Contains("PopupPanel/MessageText \"Password does not match.\"", shows[0]);
        Assert.Contains("PopupPanel/MessageText \"Password changed.\"", shows[1]);
        // A fresh run shows both switches were kept, since the landing scene starts at -80, and
        // the saved sign-in logs in with pw2.
        var output = server.Run("show", "wait 5 HomePage");  // the saved sign-in has the new password
        Assert.Contains("[Main_Landing] mixer SoundVolume=-80 MusicVolume=-80", output);
        Assert.Contains("scene Main_Menu", output);
    }

    [Fact]
    public void P19_LostConnectionReconnectsOrGoesBackToLogin()
    {
        using var server = new GameServerProcess("ann:pw");
        using var program = server.Program();
        program.Send(SignIn("ann", "pw"));
        program.Until("scene Main_Menu");
        // Stopping the server drops the connection, and the program goes to the Reconnect scene by
        // itself.
        server.Stop();
        program.Until("scene Reconnect");
        server.Start();
        program.Send("click ReconnectButton");
        program.Until("scene Main_Menu");
        server.Stop();
        program.Until("scene Reconnect");
        // This time the server stays down, so the reconnect fails on a popup, and LoginButton
        // takes the program back to the landing scene.
        program.Send("click ReconnectButton", "wait 5 PopupPanel", "show", "click PopupPanel/CloseButton", "click LoginButton");
        program.Until("scene Main_Landing");
        server.Start();
        program.Send(Concat(SignIn("ann", "pw"), "wait 5 HomePage", "wait 1", "show"));
        var shows = Shows(program.End());
        Assert.Contains("PopupPanel/TitleText \"Error\"", shows[0]);
        Assert.Contains("[Main_Menu]", shows[1]);
        // After the later sign-in succeeds, no popup from the failed reconnect is left on screen.
        Assert.DoesNotContain("PopupPanel", shows[1]);
    }

    [Fact]
    public void P20_LogOutReturnsToLanding()
    {
        using var server = new GameServerProcess("ann:pw");
        var output = server.Run(Concat(SignIn("ann", "pw"), "wait 5 HomePage", "click SignOutButton", "wait 5 LoginPage"));
        // Only the text after the sign-out click is searched, so the landing scene the program
        // starts in does not count.
        Assert.Contains("scene Main_Landing", output.Split("> click SignOutButton")[1]);
    }
}
