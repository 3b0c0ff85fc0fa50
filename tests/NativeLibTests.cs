/*
 * Checks the library parts that call into native code: tweens driven by elapsed time, array and
 * matrix math, a memory copy, image conversion, scaling, channel and threshold filters, the Yepp
 * math bindings, and loading the native libraries from a chosen folder. Every case traces its
 * expected numbers through a chain of calls on small stack buffers. The last test copies the test
 * assembly into a folder without the natives and starts it as a program. The module initializer
 * then runs in that child, prints the results of setting each library path, and the parent
 * compares the whole printed line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using JALTANIA;
using JALTANIA.Animation;
using JALTANIA.Image;
using JALTANIA.Lib;
using JALTANIA.Lib.DX.DirectSound;
using JALTANIA.Lib.FFMPEG;
using JALTANIA.Lib.OpenCV;
using JALTANIA.Lib.Yepp;
using Xunit;

// L1, L8–L11, L17: the JALTANIA jobs that run on the native replacements (stubs/native).
public unsafe class NativeLibTests
{
    /// <summary>
    /// The byte count is pixels times the format's numeric value, which the tests treat as bytes
    /// per pixel: a 2x1 RGB image gives 6 bytes and a 2x1 gray image 2.
    /// </summary>
    static byte[] Bytes(UImage img) => new ReadOnlySpan<byte>(img.imgData, img.length * (int)img.imgFmt).ToArray();

    [Fact]
    public void Tweener_EasesOverFramesLoopsPingPongsReversesPausesStops()
    {
        Tweener<float> tw = new Tweener<float>() { type = TweenType.Linear };
        int loops = 0, pingPongs = 0;
        tw.tweenDelegate = (ref float v) => v = Tween.DoTween(0, 10, tw.progress, tw.type);
        tw.OnLoop = () => loops++;
        tw.OnPingPong = () => pingPongs++;
        tw.Start();
        // A tween runs over one second here: 0.5 s gives progress 0.5 and a value halfway from 0
        // to 10.
        tw.Update(0.5f);
        Assert.Equal(5f, tw.value, 3);
        tw.Pause();
        // Updates while paused do not advance; after Start the 0.25 s adds to the 0.5 reached
        // before the pause, giving 0.75.
        tw.Update(0.3f);
        tw.Start();
        tw.Update(0.25f);
        Assert.Equal(0.75f, tw.progress, 3);
        // 0.75 + 0.5 passes the end, so a one-shot tween stops with the final value 10.
        tw.Update(0.5f);
        Assert.Equal((TweenStatus.Stop, 10f), (tw.status, tw.value));

        tw.mode = TweenMode.Loop;
        // Reversed, progress falls from 1: 0.4, then below 0, which counts one loop and restarts
        // at 1, dropping the overshoot, so the last 0.25 leaves 0.75.
        tw.StartReverse();
        tw.Update(0.6f);
        tw.Update(0.6f);
        tw.Update(0.25f);
        Assert.Equal((1, 0.75f), (loops, tw.progress));

        tw.mode = TweenMode.PingPong;
        tw.Start();
        // Forward from 0: 0.75, then 1.25 turns at 1 into Reverse with one ping-pong, and 0.25
        // back gives 0.75.
        tw.Update(0.75f);
        tw.Update(0.5f);
        tw.Update(0.25f);
        Assert.Equal((1, TweenDirection.Reverse, 0.75f), (pingPongs, tw.direction, tw.progress));
        // Stop resets progress to 0, and later updates leave a stopped tween where it is.
        tw.Stop();
        tw.Update(0.5f);
        Assert.Equal((TweenStatus.Stop, 0f), (tw.status, tw.progress));

        TweenAgent agent = new TweenAgent(2f, null) { status = TweenStatus.Tween };
        // Progress grows by elapsed time over the first constructor argument: 0.5 / 2 = 0.25.
        agent.Update(0.5f);
        Assert.Equal(0.25f, agent.progress, 3);

        // A tweener with no delegate still runs its clock: reversed from 1, 0.25 s leaves 0.75.
        Tweener<float> bare = new Tweener<float>();
        bare.StartReverse();
        bare.Update(0.25f);
        Assert.Equal(0.75f, bare.progress, 3);
        bare.Stop();
        Assert.Equal(TweenStatus.Stop, bare.status);
    }

    [Theory]
    [InlineData(TweenType.Linear, 0.25f, 2.5f)]
    public void Tween_EasesByType(TweenType type, float t, float expected)
    {
        Assert.Equal(expected, Tween.DoTween(0, 10, t, type), 3);
        float* start = stackalloc float[] { 0, 10 }, end = stackalloc float[] { 10, 0 }, result = stackalloc float[2];
        // Two tweens at once: 0 to 10 gives the single result, and 10 to 0 gives 10 minus it.
        Tween.DoMassTween(start, end, t, type, 2, result);
        Assert.Equal(new[] { expected, 10 - expected }, new ReadOnlySpan<float>(result, 2).ToArray());
    }

    [Fact]
    public void Math_ArrayOpsSumsTrigAndMatrices()
    {
        float* x = stackalloc float[] { 1, -2, 3 }, y = stackalloc float[] { 4, 5, 6 }, r = stackalloc float[3];
        // x + y = {5, 3, 9}; 20 minus each gives {15, 17, 11}; times y gives {60, 85, 66}; halved
        // gives {30, 42.5, 33}.
        JALTANIAMath.Add(x, y, r, 3);
        JALTANIAMath.Subtract(20f, r, 3);
        JALTANIAMath.Multiply(r, y, 3);
        JALTANIAMath.Divided(r, 2f, 3);
        Assert.Equal(new[] { 30f, 42.5f, 33f }, new ReadOnlySpan<float>(r, 3).ToArray());
        int* n = stackalloc int[] { 7, -9 };
        // Integer halving truncates toward zero: 7 gives 3, -9 gives -4.
        JALTANIAMath.Divided(n, 2, 2);
        Assert.Equal((3, -4), (n[0], n[1]));
        // For {1, -2, 3}: sum 2, sum of absolute values 6, sum of squares 1 + 4 + 9 = 14.
        Assert.Equal((2f, 6f, 14f), (JALTANIAMath.Sum(x, 3), JALTANIAMath.SumAbs(x, 3), JALTANIAMath.SumSqr(x, 3)));
        Assert.Equal((1f, 1f, 4f, 1024f), (JALTANIAMath.Sin(MathF.PI / 2), JALTANIAMath.Cos(0), JALTANIAMath.Sqrt(16), JALTANIAMath.Pow(2, 10)));

        // Fields not set are zero, so a and b are mostly empty.
        Matrix3x3 a = new Matrix3x3 { v00 = 1, v11 = 2, v22 = 3 }, b = new Matrix3x3 { v00 = 4, v11 = 5, v21 = 6 };
        Matrix3x3 sum = JALTANIAMath.AddMatrix(a, b);
        Assert.Equal((5f, 7f, 6f, 3f), (sum.v00, sum.v11, sum.v21, sum.v22));
        Assert.Equal(sum, a + b);
        // * is a matrix product, not entry by entry: (a*b).v21 = a.v22 x b.v21 = 3 x 6 = 18, where
        // entry-wise it would be 0.
        Assert.Equal((4f, 10f, 18f), ((a * b).v00, (a * b).v11, (a * b).v21));
        Assert.Equal((-3f, -6f), ((a - b).v00, (a - b).v21));
        Matrix4x4 m = new Matrix4x4 { v00 = 8, v30 = 1, v33 = 9 }, d = new Matrix4x4 { v00 = 2, v33 = 3 };
        // The checked entries of m / d are 8/2 and 9/3; m * d is a product too, so v30 = 1 x 2 and
        // v33 = 9 x 3.
        Assert.Equal((4f, 3f, 27f, 2f, 9f), ((m / d).v00, (m / d).v33, (m * d).v33, (m * d).v30, (m + m - m).v33));
    }

    [Fact]
    public void Util_MemCopy()
    {
        byte* src = stackalloc byte[] { 1, 2, 3, 4 }, dst = stackalloc byte[4];
        // Exactly three bytes are copied; the fourth keeps its zero.
        JALTANIAUtil.memCopy(dst, src, 3);
        Assert.Equal(new byte[] { 1, 2, 3, 0 }, new ReadOnlySpan<byte>(dst, 4).ToArray());
    }

    [Fact]
    public void Image_ConvertsScalesCopiesChannelsCountsReplacesGraysAndThresholds()
    {
        UImage rgb = new UImage(2, 1, ImageFormat.RGB);
        new byte[] { 255, 0, 0, 10, 20, 30 }.CopyTo(new Span<byte>(rgb.imgData, 6));
        UImage rgba = new UImage(2, 1, ImageFormat.RGBA);
        // Copying RGB into RGBA fills the new alpha with 255.
        JALTANIAImage.CopyImage(rgb, rgba);
        Assert.Equal(new byte[] { 255, 0, 0, 255, 10, 20, 30, 255 }, Bytes(rgba));
        // Copy of an image over outside pixels (SetImgPtr, as a camera buffer is given)
        UImage over = new UImage(2, 1, ImageFormat.RGB);
        // The non-public SetImgPtr makes over read rgb's buffer; Copy returns an image with the
        // same bytes.
        typeof(UImage).GetMethod("SetImgPtr", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(over, new object[] { (IntPtr)rgb.imgData });
        Assert.Equal(new byte[] { 255, 0, 0, 10, 20, 30 }, Bytes(over.Copy()));

        UImage big = new UImage(4, 2, ImageFormat.RGBA);
        // Point scaling from 2x1 to 4x2 turns each source pixel into a 2x2 block, so four pixels
        // are red.
        JALTANIAImage.ScaleImage(rgba, big, ImageScale.PointScale);
        Assert.Equal(4, JALTANIAImage.CountMatchedColor(new Pixel(255, 0, 0), big));
        Assert.Equal(4, JALTANIAImage.CountAndReplaceMatchColor(new Pixel(10, 20, 30), new Pixel(1, 2, 3, 4), big));
        // After the replacement the four (1, 2, 3, 4) pixels fall in the range 0 to 9 on every
        // channel, and the red ones do not.
        Assert.Equal(4, JALTANIAImage.CountMatchedColorRange(new Pixel(0, 0, 0, 0), new Pixel(9, 9, 9, 9), big));
        byte[] red = new byte[8];
        // Channel 0 is written pixel by pixel, row by row: each row is red, red, then the replaced
        // value 1 twice.
        JALTANIAImage.ExtractChannel(0, big, red);
        Assert.Equal(new byte[] { 255, 255, 1, 1, 255, 255, 1, 1 }, red);
        byte[] larger = new byte[9];
        // A larger buffer is accepted and its extra byte stays 0, while one byte too few throws.
        JALTANIAImage.ExtractChannel(0, big, larger);
        Assert.Equal(new byte[] { 255, 255, 1, 1, 255, 255, 1, 1, 0 }, larger);
        Assert.ThrowsAny<ArgumentException>(() => JALTANIAImage.ExtractChannel(0, big, new byte[7]));
        UImage alpha = new UImage(4, 2, ImageFormat.Gray);
        // Channel 3 (alpha) of big goes into channel 0 of the gray image: 255 for red pixels, 4
        // for the replaced ones.
        JALTANIAImage.CopyChannel(3, big, 0, alpha);
        Assert.Equal(new byte[] { 255, 255, 4, 4, 255, 255, 4, 4 }, Bytes(alpha));

        UImage gray = new UImage(2, 1, ImageFormat.Gray), bw = new UImage(2, 1, ImageFormat.Gray);
        // The results fit the 0.299, 0.587, 0.114 luma weights: pure red gives 76, and (10, 20,
        // 30) gives 18.15, so 18.
        JALTANIAImageFilter.GrayScale(GrayMode.Y, rgb, gray);
        Assert.Equal(new byte[] { 76, 18 }, Bytes(gray));
        // The inverted threshold into bw runs first, on the gray values: 76 becomes 0, 18 becomes
        // 255; then the in-place call sets 76 to 255 and 18 to 0.
        JALTANIAImageFilter.Threshold(50, gray, bw, true);
        JALTANIAImageFilter.Threshold(50, gray, false);
        Assert.Equal(new byte[] { 255, 0 }, Bytes(gray));
        Assert.Equal(new byte[] { 0, 255 }, Bytes(bw));
    }

    [Fact]
    public void Yepp_AddSubtractMultiplySumsTrig()
    {
        float* x = stackalloc float[] { 1, -2, 3 }, y = stackalloc float[] { 4, 5, 6 }, r = stackalloc float[3];
        YeppMath.Add(x, y, r, 3);
        // {5, 3, 9} - y = {1, -2, 3}, doubled to {2, -4, 6}; y itself is left as it was.
        YeppMath.Subtract(r, y, 3); // into r, as every in-place overload
        YeppMath.Multiply(r, 2f, 3);
        Assert.Equal(new[] { 2f, -4f, 6f }, new ReadOnlySpan<float>(r, 3).ToArray());
        Assert.Equal(new[] { 4f, 5f, 6f }, new ReadOnlySpan<float>(y, 3).ToArray());
        sbyte* s = stackalloc sbyte[] { 100, -5 };
        // The scalar is the left operand: 10 - 100 = -90 and 10 - (-5) = 15.
        YeppMath.Subtract((sbyte)10, s, 2);
        Assert.Equal((-90, 15), (s[0], s[1]));
        sbyte* three = stackalloc sbyte[200], sb = stackalloc sbyte[200];
        new Span<sbyte>(three, 200).Fill(3);
        YeppMath.Add(three, three, sb, 200);
        // Each of 200 elements becomes (3 + 3) x 3 = 18, with sb as both input and output; the
        // first and the last are checked.
        YeppMath.Multiply(sb, three, sb, 200);
        Assert.Equal((18, 18), (sb[0], sb[199]));
        Assert.Equal((2f, 14f, 6f), (YeppMath.Sum(x, 3), YeppMath.SumSquare(x, 3), YeppMath.SumAbs(x, 3)));
        float* angle = stackalloc float[] { 0, MathF.PI / 4 }, sin = stackalloc float[2], cos = stackalloc float[2], tan = stackalloc float[2];
        YeppMath.Sin(angle, sin, 2);
        YeppMath.Cos(angle, cos, 2);
        YeppMath.Tan(angle, tan, 2);
        Assert.Equal((0f, 1f), (sin[0], cos[0]));
        // tan(π/4) is 1 and sin(π/4) is √0.5, within five decimal places.
        Assert.Equal(1f, tan[1], 5);
        Assert.Equal(MathF.Sqrt(0.5f), sin[1], 5);
    }

    [Fact]
    public void LibPath_LoadsFromTheFolderGivenAndDisposes()
    {
        string dir = Directory.CreateTempSubdirectory().FullName, empty = Directory.CreateTempSubdirectory().FullName;
        // The folder gets every native library of the test output except libkernel32.so.
        foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "lib*.so"))
            if (!file.EndsWith("kernel32.so")) File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        Assert.True(JALTANIALib.SetLibPath(dir));
        // A folder without the libraries fails, the filled one loads, and math then runs through
        // it.
        Assert.False(JALTANIALib.LoadLibrary(empty));
        Assert.True(JALTANIALib.LoadLibrary(dir));
        Assert.Equal(3f, JALTANIAMath.Sqrt(9));
        Assert.True(JALTANIALib.DisposeLib());
        Assert.True(YeppLib.SetLibPath(dir) && YeppLib.LoadLibrary(dir));
        YeppLib.DisposeLib();

        // From a program folder without the natives (only the host's kernel32 beside it): FromProgramFolder runs there.
        string app = Directory.CreateTempSubdirectory().FullName;
        // The child folder holds only the assembly, its runtime config, the library and
        // libkernel32.so; the natives come only through L17_NATIVES.
        foreach (string name in new[] { "Tests.dll", "Tests.runtimeconfig.json", "JALTANIA.dll", "libkernel32.so" })
            File.Copy(Path.Combine(AppContext.BaseDirectory, name), Path.Combine(app, name));
        var info = new ProcessStartInfo("dotnet", "Tests.dll") { WorkingDirectory = app, RedirectStandardOutput = true, Environment = { ["L17_NATIVES"] = dir } };
        using Process p = Process.Start(info);
        // The seven values of the module initializer come as one line with no newline, since it
        // uses Console.Write.
        Assert.Equal("True True True True True True 3", p.StandardOutput.ReadToEnd());
    }

    // Runs before Tests.dll's (empty) Main when the test above starts it as a program: OpenCV's info before its library
    // is found, then SetLibPath of every *Lib class.
    [ModuleInitializer]
    internal static void FromProgramFolder()
    {
        string dir = Environment.GetEnvironmentVariable("L17_NATIVES");
        // In an ordinary test run the variable is unset and nothing happens.
        if (dir == null) return;
        // Each pair sets the path and then asks whether the library is available, so a folder that
        // is accepted but does not load prints False.
        Console.Write($"{OpenCVLib.libInfo == ""} {JALTANIALib.SetLibPath(dir) && JALTANIALib.isLibAvailable} {YeppLib.SetLibPath(dir)} " +
            $"{OpenCVLib.SetLibPath(dir) && OpenCVLib.isLibAvailable} {FFMPEGLib.SetLibPath(dir) && FFMPEGLib.isLibAvailable} " +
            $"{DsoundLib.SetLibPath(dir) && DsoundLib.isLibAvailable} {JALTANIAMath.Sqrt(9)}");
    }
}
