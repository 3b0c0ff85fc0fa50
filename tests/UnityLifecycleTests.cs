using CardGame.UI;
using NewCardGame;
using SolvoZo.Enums;
using SolvoZo.Gui;
using SolvoZo.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The program's landing scene on the stand-in as Unity runs it: the scene load fills the fields, then Awake, Start
// before the first Update, Update each frame, coroutines waiting on the clock, SetActive.
[Collection("Unity")]
public class UnityLifecycleTests : UnityTest
{
    [Fact]
    public void LandingScene_LogoFlickersLightsTakeTurns_CircleFills_ButtonsSound_TitleFollowsLanguage()
    {
        SolvoZo.Start.Scenes.Add();
        SceneManager.LoadScene(SceneName.Login);
        Engine.Tick(0.02f);
        var logo = GameObject.Find("LoginPage/Logo").GetComponent<MainLogoAnim>();
        bool flickered = false, light = logo.lightObject[0].activeSelf;
        int turns = 0;
        for (int i = 0; i < 300; i++)
        {
            Engine.Tick(0.02f);
            flickered |= logo.Text1.color.a == 0 || logo.Text2.color.a == 0;
            if (logo.lightObject[0].activeSelf != light) { light = !light; turns++; }
        }
        Assert.True(flickered);
        Assert.InRange(turns, 10, 12);  // one each 0.5 s
        Assert.NotEqual(logo.lightObject[0].activeSelf, logo.lightObject[1].activeSelf);

        // The loading panel's circle fills from its start; a button's click plays the button sound.
        LoadingPanel.Instance.ShowPanel("...");
        Engine.Tick(0.25f);
        Assert.Equal(0.25f, GameObject.Find("Circle").GetComponent<Image>().fillAmount, 2);
        GameObject.Find("SignInButton").GetComponent<Button>().onClick.Invoke();
        Assert.Contains(AudioEffects.Instance.ButtonClip, AudioEffects.Instance.GetComponent<AudioSource>().played);

        // The title shows the image of the chosen language.
        var title = GameObject.Find("Title").GetComponent<MultiLanguageImage>();
        LanguageManager.Locale = Locale.En;
        Assert.Equal(new[] { false, true }, new[] { title.Images[0].activeSelf, title.Images[1].activeSelf });
        LanguageManager.Locale = Locale.Id;
        Assert.True(title.Images[0].activeSelf);
    }
}
