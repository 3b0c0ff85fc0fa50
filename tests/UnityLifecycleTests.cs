using CardGame.UI;
using JALTANIA.Animation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in runs the program's components as Unity would: a scene load fills their fields, then Awake, Start
// before the first Update, Update each frame, coroutines waiting on the clock, SetActive and Destroy.
[Collection("Unity")]
public class UnityLifecycleTests : UnityTest
{
    [Fact]
    public void SceneLoad_RunsComponentsFramesAndCoroutines()
    {
        GameObject once = null;
        MainLogoAnim logo = null;
        LoadingCircle circle = null;
        Engine.AddScene("Main", () =>
        {
            once = new GameObject("Once", typeof(DeactiveMeAfterStart));
            logo = new GameObject("Logo").AddComponent<MainLogoAnim>();
            logo.flickTime = 0.5f;
            logo.flickNumMin = logo.flickNumMax = 1;
            logo.flickerWaiTimeMin = logo.flickerWaiTimeMax = 1;
            logo.litDuration = 10;
            circle = new GameObject("Circle").AddComponent<LoadingCircle>();
            circle.finish = 1;
            circle.tweenSetting = new TweenSetting { duration = 1, mode = TweenMode.PingPong, type = TweenType.Linear };
        });
        SceneManager.LoadScene("Main");
        Engine.Tick(0.25f);
        // DeactiveMeAfterStart: its first Update deactivates the object and destroys the component.
        Assert.False(once.activeSelf);
        Assert.True(once.GetComponent<DeactiveMeAfterStart>() == null);
        // LoadingCircle: Start made the tweener that Update advances; the Image it requires was added.
        Image fill = circle.GetComponent<Image>();
        Assert.Equal(0.25f, fill.fillAmount, 4);
        Assert.Equal("Logo/Text1", logo.Text1.gameObject.path);
        Assert.Equal(1f, logo.Text1.color.a);
        for (int i = 0; i < 4; i++) Engine.Tick(0.25f);
        // t = 1.25: the flicker coroutine's wait of 1 s is over; the circle ping-pongs at its end.
        Assert.Equal(0f, logo.Text1.color.a);
        Assert.False(fill.fillClockwise);
        Assert.Equal(360f, circle.transform.localEulerAngles.z, 3);
        Engine.Tick(0.25f);
        Assert.Equal(0f, logo.Text1.color.a);
        Engine.Tick(0.25f);
        Assert.Equal(255f, logo.Text1.color.a);
    }
}
