/*
 * Tests the Unity-side parts of the JALTANIA library: tweeners, webcam capture, texture and Mat
 * conversion, and math and colour helpers. Each test derives from UnityTest, so it starts from a
 * reset Engine. Time moves only when a test calls Engine.Tick, and each test calls the Update
 * methods afterwards. Tween progress and new frames therefore follow exactly the time the test has
 * ticked.
 */
using System;
using System.Runtime.InteropServices;
using JALTANIA.Animation;
using JALTANIA.Image;
using JALTANIA.Lib.OpenCV;
using JALTANIA.Unity;
using JALTANIA.Unity.Animation;
using JALTANIA.Unity.CV;
using JALTANIA.Unity.CV.OpenCV;
using JALTANIA.Unity.Math;
using JALTANIA.Unity.Utility;
using UnityEngine;
using Xunit;
using Color = UnityEngine.Color;
using Rect = UnityEngine.Rect;
using Vector3 = UnityEngine.Vector3;

// Tests on the Unity stand-in share its static state (objects, clock, scenes, PlayerPrefs folder): they run alone.
[CollectionDefinition("Unity", DisableParallelization = true)]
public class UnityCollection { }

// The stand-in starts empty for each test, with PlayerPrefs in a temporary folder.
public abstract class UnityTest
{
    /// <summary>
    /// Engine.Reset comes first so that objects, clock and scenes left by an earlier test cannot
    /// change this one. Each test also gets its own new temporary folder.
    /// </summary>
    protected UnityTest()
    {
        Engine.Reset();
        Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
    }

    /// <summary>
    /// Compares the length of the difference vector against 1e-4, so small float rounding in the
    /// helpers still passes.
    /// </summary>
    protected static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-4f, $"{e} != {a}");
}

// U1–U4: the jobs of JALTANIAUnity on the Unity stand-in.
[Collection("Unity")]
public class UnityJobTests : UnityTest
{
    /// <summary>
    /// With a linear, once-only tween lasting 1 second, progress equals the elapsed seconds. For
    /// example, two ticks of 0.25 give 0.5, and four ticks reach 1 and stop the tween.
    /// </summary>
    static UTweener<T> Tweener<T>() => new UTweener<T> { tweenSetting = new TweenSetting { duration = 1, mode = TweenMode.Once, type = TweenType.Linear } };

    [Fact]
    public void U1_UTweener_TweensFloatVectorColourRectFrameByFrame()
    {
        float f = 0; Vector3 v = default; Color c = default; Rect r = default;
        var tf = Tweener<float>();
        // Sets the float by hand through Tween.DoTween instead of AssignDelegate. At progress 0.5
        // it gives 0 + 10 × 0.5 = 5.
        tf.tweenDelegate = (ref float x) => f = x = Tween.DoTween(0, 10, tf.progress, tf.type);
        var tv = Tweener<Vector3>();
        tv.AssignDelegate(Vector3.zero, new Vector3(2, 4, -8), x => v = x);
        var tc = Tweener<Color>();
        tc.AssignDelegate(Color.black, Color.white, x => c = x);
        var tr = Tweener<Rect>();
        tr.AssignDelegate(new Rect(0, 0, 10, 10), new Rect(10, 20, 30, 40), x => r = x);
        BaseTween[] all = { tf, tv, tc, tr };
        tf.Start(); tv.Start(); tc.Start(); tr.Start();
        for (int i = 0; i < 2; i++)
        {
            Engine.Tick(0.25f);
            tf.Update(); tv.Update(); tc.Update(); tr.Update();
        }
        Assert.Equal(5f, f, 4);
        Near(new Vector3(1, 2, -4), v);
        Assert.Equal((0.5f, 0.5f, 0.5f, 1f), (c.r, c.g, c.b, c.a));
        // Each rect field is interpolated separately. From (0,0,10,10) to (10,20,30,40) at 0.5,
        // this gives (5,10,20,25).
        Assert.Equal((5f, 10f, 20f, 25f), (r.x, r.y, r.width, r.height));
        // Three more ticks make 1.25 seconds in total. This checks that overshooting stops the
        // tweens and clamps them at their end values.
        for (int i = 0; i < 3; i++)
        {
            Engine.Tick(0.25f);
            tf.Update(); tv.Update(); tc.Update(); tr.Update();
        }
        Assert.All(all, t => Assert.Equal(TweenStatus.Stop, t.status));
        Assert.Equal(10f, f, 4);
        Assert.Equal((10f, 20f, 30f, 40f), (r.x, r.y, r.width, r.height));
        // Waits until real start-up time is at least 0.1 seconds. If UpdateUnscaled measured from
        // start-up, progress would then be at least 0.1 and the check below would fail.
        while (Time.realtimeSinceStartup < 0.1f) { }
        tf.Start();
        tf.UpdateUnscaled(); // unscaled time counts from the start, not from start-up
        Assert.True(tf.progress < 0.01f, $"{tf.progress}");
    }

    [Fact]
    public void U2_CVCapture_BringsWebcamFramesIntoImageBuffer()
    {
        var cap = new CVCapture(WebCamTexture.devices[0], 64, 48, 30, true);
        Assert.True(cap.isStart);
        Engine.Tick(0.1f);
        Assert.True(cap.Update());
        CVImage img = cap.GetImageBuffer();
        Assert.Equal((64, 48), (img.width, img.height));
        Color32[] first = img.GetPixels32();
        Assert.Equal(cap.bufferPixel, first);
        Engine.Tick(0.001f);
        // After only 1 ms at the requested 30 fps, the test expects no new frame, so Update
        // returns false.
        Assert.False(cap.Update());
        GC.Collect(2, GCCollectionMode.Forced, true, true); // the image must still see the buffer after a compacting GC
        Engine.Tick(0.1f);
        Assert.True(cap.Update());
        // img is the object fetched before the later frames, yet it shows the new pixels. The
        // image therefore reads the capture's buffer rather than holding its own copy.
        Assert.NotEqual(first, img.GetPixels32());
        Assert.Equal(cap.bufferPixel, img.GetPixels32());

        // The buffer is requested before any frame arrives. The test then checks that it takes the
        // camera's 640×480 size once the first frame comes.
        var cam = new CVCapture(); // sizes known only with the first frame
        cam.GetImageBuffer();
        Engine.Tick(0.1f);
        Assert.True(cam.Update());
        Assert.Equal((640, 480), (cam.GetImageBuffer().width, cam.GetImageBuffer().height));
        Assert.Equal(cam.bufferPixel, cam.GetImageBuffer().GetPixels32());
    }

    [Fact]
    public unsafe void U3_TextureToMatAndBack_UImageToTexture()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var tex = new Texture2D(2, 2);
        // bottom row first, as Unity keeps textures
        tex.SetPixels32(new[] { new Color32(1, 2, 3, 4), new Color32(5, 6, 7, 8), new Color32(9, 10, 11, 12), new Color32(13, 14, 15, 16) });
        var mat = new cv.Mat(2, 2, (int)MatType.U8C4);
        OpenCVTool.TextureToMat(tex, mat);
        byte[] got = new byte[16];
        Marshal.Copy((IntPtr)mat.data, got, 0, 16);
        // OpenCV's way: top row first, BGRA
        Assert.Equal("0B0A090C0F0E0D100302010407060508", Convert.ToHexString(got));
        var back = new Texture2D(2, 2);
        OpenCVTool.MatToTexture(mat, back);
        Assert.Equal(tex.GetPixels32(), back.GetPixels32());
        mat.Dispose();
        mat = new cv.Mat(4, 4, (int)MatType.U8C4); // the Mat's size, not the texture's, must match
        // Both conversions throw when the Mat is 4×4 and the texture is 2×2.
        Assert.Throws<Exception>(() => OpenCVTool.TextureToMat(tex, mat));
        Assert.Throws<Exception>(() => OpenCVTool.MatToTexture(mat, back));

        var img = new UImage(2, 2, ImageFormat.RGBA);
        byte[] px = { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 1, 2, 3, 4, 5, 6 };
        Marshal.Copy(px, 0, (IntPtr)img.imgData, 16);
        img.ToTexture(back);
        // The expected pixels follow the raw RGBA bytes in order. ToTexture therefore neither
        // flips rows nor swaps channels here.
        Assert.Equal(new[] { new Color32(9, 8, 7, 6), new Color32(5, 4, 3, 2), new Color32(1, 0, 1, 2), new Color32(3, 4, 5, 6) }, back.GetPixels32());
    }

    [Fact]
    public void U4_MathfEx_And_Converters_OnUnityTypes()
    {
        Vector3 a = new Vector3(3, 0, 0), b = new Vector3(0, 4, 0);
        Near(new Vector3(3, 4, 0), Mathf_ex.VectorAdd(a, b));
        Near(new Vector3(3, -4, 0), Mathf_ex.VectorSubstract(a, b));
        Assert.Equal(5f, Mathf_ex.VectorDistance(a, b), 4);
        // The angle is in degrees, so the two perpendicular axes give 90.
        Assert.Equal(90f, Mathf_ex.VectorAngle(a, b), 3);
        Near(Vector3.right, Mathf_ex.VectorNormalize(a));
        Near(new Vector3(3, 0, 0), Mathf_ex.VectorProject(new Vector3(3, 4, 0), Vector3.right));
        // Reflecting across the up normal keeps x and negates y.
        Near(new Vector3(3, -4, 0), Mathf_ex.VectorReflect(new Vector3(3, 4, 0), Vector3.up));
        Near(new Vector3(1.5f, 2, 0), Mathf_ex.VectorLerp(a, b, 0.5f));

        var col = new Color32(10, 20, 30, 40);
        Pixel p = col.ToPixel();
        Assert.Equal("10,20,30,40", $"{p.r},{p.g},{p.b},{p.a}");
        Assert.Equal(col, p.ToPixel());
        // ToRect maps the colour's r, g, b and a to x, y, width and height in that order.
        Rect r = new Color(1, 2, 3, 4).ToRect();
        Assert.Equal((1f, 2f, 3f, 4f), (r.x, r.y, r.width, r.height));
    }
}
