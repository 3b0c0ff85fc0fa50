/*
 * Checks media decoding and the OpenCV and DirectSound wrappers against real data. A short red and
 * blue test video is made once by the ffmpeg program and then shared: MediaSource probes its
 * single stream, and the FFMPEG decoder scales each frame into a caller-pinned RGBA buffer until
 * the stream ends. UImage and cv.Mat are converted both ways, a cascade classifier looks for a
 * face in a photo from fixed system paths, and a DirectSound device is made from a window handle.
 * Run starts each outside program and fails the test if it exits with a non-zero code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using JALTANIA;
using JALTANIA.Image;
using JALTANIA.Lib.DX.DirectSound;
using JALTANIA.Lib.FFMPEG;
using JALTANIA.Lib.OpenCV;
using JALTANIA.Media;
using JALTANIA.Utility.OpenCV;
using Xunit;

// L12–L16: media, OpenCV and DirectSound jobs of JALTANIA over the native libraries of stubs/native.
public class MediaCvTests
{
    // Made at test time by Debian's ffmpeg program: 10 frames of 64x48 at 10 fps, red left half, blue right half.
    static readonly Lazy<string> video = new Lazy<string>(() =>
    {
        // Lazy builds the file only on the first read of video.Value, so tests that never touch
        // the video need no ffmpeg run.
        string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "redblue.mp4");
        // The colour source draws red over the whole frame, and drawbox fills x from 32 to 63 with
        // blue; -q:v 1 keeps the colours close to pure through compression.
        Run("ffmpeg", $"-nostdin -v error -f lavfi -i color=c=red:s=64x48:r=10:d=1,drawbox=x=32:w=32:h=48:c=blue:t=fill -c:v mpeg4 -q:v 1 -pix_fmt yuv420p \"{file}\"");
        return file;
    });

    static string Run(string exe, string args)
    {
        var p = Process.Start(new ProcessStartInfo(exe, args) { RedirectStandardOutput = true });
        // Standard output is read to the end before WaitForExit, so a full pipe cannot keep the
        // child from exiting.
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Assert.True(p.ExitCode == 0, $"{exe} {args} failed");
        return output;
    }

    [Fact]
    public void MediaSource_ListsStreams_MissingFileIsNotOpened()
    {
        var src = new MediaSource(video.Value);
        Assert.True(src.isOpened);
        MediaStreamInfo info = Assert.Single(src.sources);
        Assert.Equal((AVMediaType.VIDEO, 64, 48, "mpeg4", AVPixelFormat.YUV420P, 10f),
            (info.mediaType, info.srcFrameWidth, info.srcFrameHeight, info.codecName, info.srcPixFormat, info.frameRate));
        // One second at 10 fps gives 10 frames, reported as a float.
        Assert.Equal(10f, info.frameCount);
        src.Close();
        Assert.False(src.isOpened);

        var missing = new MediaSource("no/such.mp4");
        Assert.False(missing.isOpened);
        // An unopened source leaves sources null rather than empty.
        Assert.Null(missing.sources);
    }

    [Fact]
    public unsafe void FFMPEGDecoder_DecodesVideoToRgbaUntilEnd()
    {
        FFMPEGLib.InitializeLib();
        var decoder = new FFMPEGMediaDecoder(video.Value);
        FFMPEGMediaStream stream = decoder.FindStream(AVMediaType.VIDEO);
        Assert.Equal(AVPixelFormat.YUV420P, stream.streamInfo.video_pixFmt);
        stream.Initialize();
        // Frames are scaled to half size in both directions and converted to packed RGBA.
        stream.SetupOutput(new FFMPEGOutputParam { video_width = 32, video_height = 24, video_pixFmt = AVPixelFormat.RGBA });
        byte[] rgba = new byte[32 * 24 * 4];
        int frames = 0;
        fixed (byte* p = rgba)
        {
            // Packed RGBA uses only the first plane; its line size is 32 pixels x 4 bytes = 128.
            byte*[] planes = { p, null, null, null };
            int[] lines = { 32 * 4, 0, 0, 0 };
            // The arrays stay pinned while FFMPEGFrameData holds pointers into them, which is for
            // the whole decode loop.
            fixed (byte** pp = planes) fixed (int* pl = lines)
            {
                var data = new FFMPEGFrameData { data = pp, lineSize = pl };
                for (long count = stream.streamInfo.frameCount; frames < count; frames++)
                {
                    // Clearing before each frame means a frame that writes nothing fails the
                    // colour checks instead of passing on the previous frame's pixels.
                    Array.Clear(rgba);
                    stream.GetFrame(ref data);
                    // Both samples lie on row 12: column 4 is in the red left half of the 32-pixel
                    // row, column 27 in the blue right half; (12 x 32 + 4) x 4 = 1552 is the byte
                    // of that pixel's red.
                    int left = (12 * 32 + 4) * 4, right = (12 * 32 + 27) * 4;
                    Assert.True(rgba[left] > 230 && rgba[left + 2] < 25 && rgba[left + 3] == 255, "red left");
                    Assert.True(rgba[right] < 25 && rgba[right + 2] > 230, "blue right");
                }
                // One more call after the last frame sets errorText to "End of stream", which is
                // checked below.
                stream.GetFrame(ref data);
            }
        }
        Assert.Equal((10, "End of stream"), (frames, FFMPEGLib.errorText));
        decoder.CloseMedia();
    }

    [Fact]
    public unsafe void CvMat_ConvertResizeFlip_RoundTripsUImage()
    {
        // A 2x2 RGBA image holding the bytes 1 to 16, pixel by pixel.
        var img = new UImage(2, 2, ImageFormat.RGBA);
        byte[] px = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
        Marshal.Copy(px, 0, (IntPtr)img.imgData, 16);
        cv.Mat m = img.ToMat();
        var big = new cv.Mat(4, 4, (int)MatType.U8C4);
        cv.Resize(m, big, new SizeI(4, 4));
        UImage back = big.ToUImage();
        byte[] got = new byte[64], mat = new byte[4];
        Marshal.Copy((IntPtr)back.imgData, got, 0, 64);
        Marshal.Copy(big.dataPtr, mat, 0, 4);
        // the Mat holds rows swapped (FlipCode.Y) and R and B swapped; the image back is the first, each pixel doubled
        Assert.Equal("0B0A090C", Convert.ToHexString(mat));
        Assert.Equal("010203040102030405060708", Convert.ToHexString(got, 0, 12));
        // Offset 48 starts the fourth row of the 4x4 image (3 rows x 16 bytes); it repeats the
        // second source row, whose first pixel is 9, 10, 11, 12.
        Assert.Equal("090A0B0C", Convert.ToHexString(got, 48, 4));
        m.Dispose();
        big.Dispose();
    }

    [Fact]
    public void CascadeClassifier_FindsFaceInPhoto_NoneInBlank()
    {
        // Debian's opencv-doc photo, made gray raw bytes by the ffmpeg program
        string photo = "/usr/share/doc/opencv-doc/examples/data/messi5.jpg";
        string raw = Path.Combine(Directory.CreateTempSubdirectory().FullName, "messi.gray");
        Run("ffmpeg", $"-nostdin -v error -i {photo} -f rawvideo -pix_fmt gray \"{raw}\"");
        byte[] gray = File.ReadAllBytes(raw);
        var cascade = new cv.CascadeClassifier("/usr/share/opencv4/haarcascades/haarcascade_frontalface_default.xml");
        var mat = new cv.Mat(548, 342, (int)MatType.U8C1);
        // The gray bytes are copied straight into the single-channel Mat's data, one byte per
        // pixel.
        Marshal.Copy(gray, 0, mat.dataPtr, gray.Length);
        Rect[] faces = cascade.Detect2Rect(mat, 1.1f, 5);
        Rect face = Assert.Single(faces);
        Assert.InRange(face.x, 150, 300);
        Assert.InRange(face.y, 30, 150);

        // A black image of the same size must yield no detections, so Detect returns a count of 0.
        Marshal.Copy(new byte[gray.Length], 0, mat.dataPtr, gray.Length);
        Assert.Equal(0, cascade.Detect(mat));
        cascade.Dispose();
    }

    [Fact]
    public void DsoundLib_CreatesDevice_NullWindowFails()
    {
        DsoundLib.InitializeLib();
        Assert.True(DsoundLib.isLibAvailable);
        // Any non-zero handle makes a device, while the zero handle throws an error whose message
        // holds INVALIDPARAM.
        new DSoundDevice((IntPtr)1);
        Assert.Contains("INVALIDPARAM", Assert.ThrowsAny<Exception>(() => new DSoundDevice(IntPtr.Zero)).Message);
    }
}
