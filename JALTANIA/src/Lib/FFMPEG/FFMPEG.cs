/*
 * Declares the managed side of a native media library: structs and a pixel-format enum whose
 * memory layout the library reads, plus P/Invoke entry points in the ffmpeg class. Opening a file
 * yields an integer media ID. Every later call names that ID and, for per-stream work, a stream
 * index. Stream info, output settings and frame buffers cross as raw pointers, so callers work in
 * unsafe code and must keep that memory fixed for the whole call. Failures come back as boolean or
 * integer results, and a separate call returns an error pointer that callers convert themselves.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace JALTANIA.Lib.FFMPEG
{
    /// <summary>
    /// Two untyped pointers in declaration order, so the struct is two pointer-sized slots: 16
    /// bytes in a 64-bit process and 8 bytes in a 32-bit one. Nothing in the struct records what
    /// the pointers address or how many entries they hold.
    /// </summary>
    public unsafe struct FFMPEGFrameData
  {
    public void* data;
    public void* lineSize;
  };

  /// <summary>
  /// Stream types, as FFmpeg numbers them.
  /// </summary>
  public enum AVMediaType {
    UNKNOWN = -1,
    VIDEO,
    AUDIO,
    DATA,
    SUBTITLE,
    ATTACHMENT
  }

  /// <summary>
  /// Pixel formats as ints. FFMPEGOutputParam stores one and is passed to native code by pointer,
  /// so the library receives each member's integer value, not its name. Values are implicit and
  /// follow declaration order, so inserting, removing or reordering a member silently renumbers
  /// every later one.
  /// </summary>
  public enum AVPixelFormat {
    /// <summary>
    /// NONE is -1, so YUV420P starts the count at 0. In this first run each value is its position
    /// after NONE: GRAY8 is 8 and NV21 is 26.
    /// </summary>
    NONE = -1,
    YUV420P,   ///< planar YUV 4:2:0, 12bpp, (1 Cr & Cb sample per 2x2 Y samples)
    YUYV422,   ///< packed YUV 4:2:2, 16bpp, Y0 Cb Y1 Cr
    /// <summary>
    /// RGB24 is 2, while ImageFormat.RGB is 3. Converting between the two enums needs an explicit
    /// mapping, not a cast.
    /// </summary>
    RGB24,     ///< packed RGB 8:8:8, 24bpp, RGBRGB...
    BGR24,     ///< packed RGB 8:8:8, 24bpp, BGRBGR...
    YUV422P,   ///< planar YUV 4:2:2, 16bpp, (1 Cr & Cb sample per 2x1 Y samples)
    YUV444P,   ///< planar YUV 4:4:4, 24bpp, (1 Cr & Cb sample per 1x1 Y samples)
    YUV410P,   ///< planar YUV 4:1:0,  9bpp, (1 Cr & Cb sample per 4x4 Y samples)
    YUV411P,   ///< planar YUV 4:1:1, 12bpp, (1 Cr & Cb sample per 4x1 Y samples)
    /// <summary>
    /// GRAY8 is 8, while ImageFormat.Gray is 1, so the two enums are not interchangeable.
    /// </summary>
    GRAY8,     ///<        Y        ,  8bpp
    MONOWHITE, ///<        Y        ,  1bpp, 0 is white, 1 is black, in each byte pixels are ordered from the msb to the lsb
    MONOBLACK, ///<        Y        ,  1bpp, 0 is black, 1 is white, in each byte pixels are ordered from the msb to the lsb
    PAL8,      ///< 8 bit with PIX_FMT_RGB32 palette
    YUVJ420P,  ///< planar YUV 4:2:0, 12bpp, full scale (JPEG), deprecated in favor of PIX_FMT_YUV420P and setting color_range
    YUVJ422P,  ///< planar YUV 4:2:22, 16bpp, full scale (JPEG), deprecated in favor of PIX_FMT_YUV422P and setting color_range
    YUVJ444P,  ///< planar YUV 4:4:4, 24bpp, full scale (JPEG), deprecated in favor of PIX_FMT_YUV444P and setting color_range
    XVMC_MPEG2_MC,///< XVideo Motion Compensation, deprecated ; use PIX_FMT_NONE and create HW_VLD framecontext instead
    XVMC_MPEG2_IDCT,///< deprecated ; use PIX_FMT_NONE and create HW_VLD framecontext instead
    UYVY422,   ///< packed YUV 4:2:2, 16bpp, Cb Y0 Cr Y1
    UYYVYY411, ///< packed YUV 4:1:1, 12bpp, Cb Y0 Y1 Cr Y2 Y3
    BGR8,      ///< packed RGB 3:3:2,  8bpp, (msb)2B 3G 3R(lsb)
    BGR4,      ///< packed RGB 1:2:1 bitstream,  4bpp, (msb)1B 2G 1R(lsb), a byte contains two pixels, the first pixel in the byte is the one composed by the 4 msb bits
    BGR4_BYTE, ///< packed RGB 1:2:1,  8bpp, (msb)1B 2G 1R(lsb)
    RGB8,      ///< packed RGB 3:3:2,  8bpp, (msb)2R 3G 3B(lsb)
    RGB4,      ///< packed RGB 1:2:1 bitstream,  4bpp, (msb)1R 2G 1B(lsb), a byte contains two pixels, the first pixel in the byte is the one composed by the 4 msb bits
    RGB4_BYTE, ///< packed RGB 1:2:1,  8bpp, (msb)1R 2G 1B(lsb)
    NV12,      ///< planar YUV 4:2:0, 12bpp, 1 plane for Y and 1 plane for the UV components, which are interleaved (first byte U and the following byte V)
    NV21,      ///< as above, but U and V bytes are swapped
    
    /// <summary>
    /// The blank line above does not affect numbering. ARGB continues from NV21 as 27, then RGBA is
    /// 28, ABGR 29 and BGRA 30.
    /// </summary>
    ARGB,      ///< packed ARGB 8:8:8:8, 32bpp, ARGBARGB...
    /// <summary>
    /// RGBA here is 28, while ImageFormat.RGBA is 4.
    /// </summary>
    RGBA,      ///< packed RGBA 8:8:8:8, 32bpp, RGBARGBA...
    ABGR,      ///< packed ABGR 8:8:8:8, 32bpp, ABGRABGR...
    BGRA,      ///< packed BGRA 8:8:8:8, 32bpp, BGRABGRA...
    
    /// <summary>
    /// GRAY16BE is 31 and GRAY16LE is 32; in this pair the big-endian member comes first.
    /// </summary>
    GRAY16BE,  ///<        Y        , 16bpp, big-endian
    GRAY16LE,  ///<        Y        , 16bpp, little-endian
    YUV440P,   ///< planar YUV 4:4:0 (1 Cr & Cb sample per 1x2 Y samples)
    YUVJ440P,  ///< planar YUV 4:4:0 full scale (JPEG), deprecated in favor of PIX_FMT_YUV440P and setting color_range
    YUVA420P,  ///< planar YUV 4:2:0, 20bpp, (1 Cr & Cb sample per 2x2 Y & A samples)
    VDPAU_H264,///< H.264 HW decoding with VDPAU, data[0] contains a vdpau_render_state struct which contains the bitstream of the slices as well as various fields extracted from headers
    VDPAU_MPEG1,///< MPEG-1 HW decoding with VDPAU, data[0] contains a vdpau_render_state struct which contains the bitstream of the slices as well as various fields extracted from headers
    VDPAU_MPEG2,///< MPEG-2 HW decoding with VDPAU, data[0] contains a vdpau_render_state struct which contains the bitstream of the slices as well as various fields extracted from headers
    VDPAU_WMV3, ///< WMV3 HW decoding with VDPAU, data[0] contains a vdpau_render_state struct which contains the bitstream of the slices as well as various fields extracted from headers
    VDPAU_VC1,  ///< VC-1 HW decoding with VDPAU, data[0] contains a vdpau_render_state struct which contains the bitstream of the slices as well as various fields extracted from headers
    /// <summary>
    /// RGB48BE is 41 and RGB48LE is 42. The 5:6:5 and 5:5:5 block that follows runs from 43 to 50.
    /// </summary>
    RGB48BE,    ///< packed RGB 16:16:16, 48bpp, 16R, 16G, 16B, the 2-byte value for each R/G/B component is stored as big-endian
    RGB48LE,    ///< packed RGB 16:16:16, 48bpp, 16R, 16G, 16B, the 2-byte value for each R/G/B component is stored as little-endian

    RGB565BE,   ///< packed RGB 5:6:5, 16bpp, (msb)   5R 6G 5B(lsb), big-endian
    RGB565LE,   ///< packed RGB 5:6:5, 16bpp, (msb)   5R 6G 5B(lsb), little-endian
    RGB555BE,   ///< packed RGB 5:5:5, 16bpp, (msb)1A 5R 5G 5B(lsb), big-endian, most significant bit to 0
    RGB555LE,   ///< packed RGB 5:5:5, 16bpp, (msb)1A 5R 5G 5B(lsb), little-endian, most significant bit to 0

    BGR565BE,   ///< packed BGR 5:6:5, 16bpp, (msb)   5B 6G 5R(lsb), big-endian
    BGR565LE,   ///< packed BGR 5:6:5, 16bpp, (msb)   5B 6G 5R(lsb), little-endian
    BGR555BE,   ///< packed BGR 5:5:5, 16bpp, (msb)1A 5B 5G 5R(lsb), big-endian, most significant bit to 1
    BGR555LE,   ///< packed BGR 5:5:5, 16bpp, (msb)1A 5B 5G 5R(lsb), little-endian, most significant bit to 1

    /// <summary>
    /// The three VAAPI members take 51 to 53.
    /// </summary>
    VAAPI_MOCO, ///< HW acceleration through VA API at motion compensation entry-point, unmixed-chroma luma and chroma are separate planes, interleaved chroma
    VAAPI_IDCT, ///< HW acceleration through VA API at IDCT entry-point, unmixed-chroma luma and chroma are separate planes, interleaved chroma
    VAAPI_VLD,  ///< HW decoding through VA API, Picture.data[3] contains a vaapi_render_state struct which contains the bitstream of the slices as well as various fields extracted from headers

    /// <summary>
    /// In this block the little-endian member comes first: YUV420P16LE is 54 and YUV420P16BE is 55,
    /// the reverse of GRAY16BE 31 and GRAY16LE 32. A pair's value therefore does not tell which
    /// member is which endianness.
    /// </summary>
    YUV420P16LE,  ///< planar YUV 4:2:0, 24bpp, (1 Cr & Cb sample per 2x2 Y samples), little-endian
    YUV420P16BE,  ///< planar YUV 4:2:0, 24bpp, (1 Cr & Cb sample per 2x2 Y samples), big-endian
    YUV422P16LE,  ///< planar YUV 4:2:2, 32bpp, (1 Cr & Cb sample per 2x1 Y samples), little-endian
    YUV422P16BE,  ///< planar YUV 4:2:2, 32bpp, (1 Cr & Cb sample per 2x1 Y samples), big-endian
    YUV444P16LE,  ///< planar YUV 4:4:4, 48bpp, (1 Cr & Cb sample per 1x1 Y samples), little-endian
    YUV444P16BE,  ///< planar YUV 4:4:4, 48bpp, (1 Cr & Cb sample per 1x1 Y samples), big-endian
    VDPAU_MPEG4,  ///< MPEG4 HW decoding with VDPAU, data[0] contains a vdpau_render_state struct which contains the bitstream of the slices as well as various fields extracted from headers
    DXVA2_VLD,    ///< HW decoding through DXVA2, Picture.data[3] contains a LPDIRECT3DSURFACE9 pointer

    /// <summary>
    /// RGB444LE is 62, and this block ends with BGR48LE at 68.
    /// </summary>
    RGB444LE,   ///< packed RGB 4:4:4, 16bpp, (msb)4A 4R 4G 4B(lsb), little-endian, most significant bits to 0
    RGB444BE,   ///< packed RGB 4:4:4, 16bpp, (msb)4A 4R 4G 4B(lsb), big-endian, most significant bits to 0
    BGR444LE,   ///< packed BGR 4:4:4, 16bpp, (msb)4A 4B 4G 4R(lsb), little-endian, most significant bits to 1
    BGR444BE,   ///< packed BGR 4:4:4, 16bpp, (msb)4A 4B 4G 4R(lsb), big-endian, most significant bits to 1
    GRAY8A,     ///< 8bit gray, 8bit alpha
    BGR48BE,    ///< packed RGB 16:16:16, 48bpp, 16B, 16G, 16R, the 2-byte value for each R/G/B component is stored as big-endian
    BGR48LE,    ///< packed RGB 16:16:16, 48bpp, 16B, 16G, 16R, the 2-byte value for each R/G/B component is stored as little-endian

    /// <summary>
    /// The 9-bit and 10-bit planar YUV block spans 69 to 81, ending with VDA_VLD.
    /// </summary>
    YUV420P9BE,    ///< planar YUV 4:2:0, 13.5bpp, (1 Cr & Cb sample per 2x2 Y samples), big-endian
    YUV420P9LE,    ///< planar YUV 4:2:0, 13.5bpp, (1 Cr & Cb sample per 2x2 Y samples), little-endian
    YUV420P10BE,   ///< planar YUV 4:2:0, 15bpp, (1 Cr & Cb sample per 2x2 Y samples), big-endian
    YUV420P10LE,   ///< planar YUV 4:2:0, 15bpp, (1 Cr & Cb sample per 2x2 Y samples), little-endian
    YUV422P10BE,   ///< planar YUV 4:2:2, 20bpp, (1 Cr & Cb sample per 2x1 Y samples), big-endian
    YUV422P10LE,   ///< planar YUV 4:2:2, 20bpp, (1 Cr & Cb sample per 2x1 Y samples), little-endian
    YUV444P9BE,    ///< planar YUV 4:4:4, 27bpp, (1 Cr & Cb sample per 1x1 Y samples), big-endian
    YUV444P9LE,    ///< planar YUV 4:4:4, 27bpp, (1 Cr & Cb sample per 1x1 Y samples), little-endian
    YUV444P10BE,   ///< planar YUV 4:4:4, 30bpp, (1 Cr & Cb sample per 1x1 Y samples), big-endian
    YUV444P10LE,   ///< planar YUV 4:4:4, 30bpp, (1 Cr & Cb sample per 1x1 Y samples), little-endian
    YUV422P9BE,    ///< planar YUV 4:2:2, 18bpp, (1 Cr & Cb sample per 2x1 Y samples), big-endian
    YUV422P9LE,    ///< planar YUV 4:2:2, 18bpp, (1 Cr & Cb sample per 2x1 Y samples), little-endian
    VDA_VLD,    ///< hardware decoding through VDA

    /// <summary>
    /// GBRP is 82. The planar GBR members and the two _LIBAV alpha members run through 90.
    /// </summary>
    GBRP,      ///< planar GBR 4:4:4 24bpp
    GBRP9BE,   ///< planar GBR 4:4:4 27bpp, big-endian
    GBRP9LE,   ///< planar GBR 4:4:4 27bpp, little-endian
    GBRP10BE,  ///< planar GBR 4:4:4 30bpp, big-endian
    GBRP10LE,  ///< planar GBR 4:4:4 30bpp, little-endian
    GBRP16BE,  ///< planar GBR 4:4:4 48bpp, big-endian
    GBRP16LE,  ///< planar GBR 4:4:4 48bpp, little-endian
    YUVA422P_LIBAV,  ///< planar YUV 4:2:2 24bpp, (1 Cr & Cb sample per 2x1 Y & A samples)
    YUVA444P_LIBAV,  ///< planar YUV 4:4:4 32bpp, (1 Cr & Cb sample per 1x1 Y & A samples)

    /// <summary>
    /// YUVA420P9BE is 91. The alpha members continue in BE/LE pairs up to YUVA444P16LE at 108.
    /// </summary>
    YUVA420P9BE,  ///< planar YUV 4:2:0 22.5bpp, (1 Cr & Cb sample per 2x2 Y & A samples), big-endian
    YUVA420P9LE,  ///< planar YUV 4:2:0 22.5bpp, (1 Cr & Cb sample per 2x2 Y & A samples), little-endian
    YUVA422P9BE,  ///< planar YUV 4:2:2 27bpp, (1 Cr & Cb sample per 2x1 Y & A samples), big-endian
    YUVA422P9LE,  ///< planar YUV 4:2:2 27bpp, (1 Cr & Cb sample per 2x1 Y & A samples), little-endian
    YUVA444P9BE,  ///< planar YUV 4:4:4 36bpp, (1 Cr & Cb sample per 1x1 Y & A samples), big-endian
    YUVA444P9LE,  ///< planar YUV 4:4:4 36bpp, (1 Cr & Cb sample per 1x1 Y & A samples), little-endian
    YUVA420P10BE, ///< planar YUV 4:2:0 25bpp, (1 Cr & Cb sample per 2x2 Y & A samples, big-endian)
    YUVA420P10LE, ///< planar YUV 4:2:0 25bpp, (1 Cr & Cb sample per 2x2 Y & A samples, little-endian)
    YUVA422P10BE, ///< planar YUV 4:2:2 30bpp, (1 Cr & Cb sample per 2x1 Y & A samples, big-endian)
    YUVA422P10LE, ///< planar YUV 4:2:2 30bpp, (1 Cr & Cb sample per 2x1 Y & A samples, little-endian)
    YUVA444P10BE, ///< planar YUV 4:4:4 40bpp, (1 Cr & Cb sample per 1x1 Y & A samples, big-endian)
    YUVA444P10LE, ///< planar YUV 4:4:4 40bpp, (1 Cr & Cb sample per 1x1 Y & A samples, little-endian)
    YUVA420P16BE, ///< planar YUV 4:2:0 40bpp, (1 Cr & Cb sample per 2x2 Y & A samples, big-endian)
    YUVA420P16LE, ///< planar YUV 4:2:0 40bpp, (1 Cr & Cb sample per 2x2 Y & A samples, little-endian)
    YUVA422P16BE, ///< planar YUV 4:2:2 48bpp, (1 Cr & Cb sample per 2x1 Y & A samples, big-endian)
    YUVA422P16LE, ///< planar YUV 4:2:2 48bpp, (1 Cr & Cb sample per 2x1 Y & A samples, little-endian)
    YUVA444P16BE, ///< planar YUV 4:4:4 64bpp, (1 Cr & Cb sample per 1x1 Y & A samples, big-endian)
    YUVA444P16LE, ///< planar YUV 4:4:4 64bpp, (1 Cr & Cb sample per 1x1 Y & A samples, little-endian)

    /// <summary>
    /// VDPAU is 109.
    /// </summary>
    VDPAU,     ///< HW acceleration through VDPAU, Picture.data[3] contains a VdpVideoSurface

    /// <summary>
    /// XYZ12LE is 110, and the members run through NV20BE at 114.
    /// </summary>
    XYZ12LE,      ///< packed XYZ 4:4:4, 36 bpp, (msb) 12X, 12Y, 12Z (lsb), the 2-byte value for each X/Y/Z is stored as little-endian, the 4 lower bits are set to 0
    XYZ12BE,      ///< packed XYZ 4:4:4, 36 bpp, (msb) 12X, 12Y, 12Z (lsb), the 2-byte value for each X/Y/Z is stored as big-endian, the 4 lower bits are set to 0
    NV16,         ///< interleaved chroma YUV 4:2:2, 16bpp, (1 Cr & Cb sample per 2x1 Y samples)
    NV20LE,       ///< interleaved chroma YUV 4:2:2, 20bpp, (1 Cr & Cb sample per 2x1 Y samples), little-endian
    NV20BE,       ///< interleaved chroma YUV 4:2:2, 20bpp, (1 Cr & Cb sample per 2x1 Y samples), big-endian

    /// <summary>
    /// The four 16-bit _LIBAV members are 115 to 118, and YVYU422 below is 119.
    /// </summary>
    RGBA64BE_LIBAV,  ///< packed RGBA 16:16:16:16, 64bpp, 16R, 16G, 16B, 16A, the 2-byte value for each R/G/B/A component is stored as big-endian
    RGBA64LE_LIBAV,  ///< packed RGBA 16:16:16:16, 64bpp, 16R, 16G, 16B, 16A, the 2-byte value for each R/G/B/A component is stored as little-endian
    BGRA64BE_LIBAV,  ///< packed RGBA 16:16:16:16, 64bpp, 16B, 16G, 16R, 16A, the 2-byte value for each R/G/B/A component is stored as big-endian
    BGRA64LE_LIBAV,  ///< packed RGBA 16:16:16:16, 64bpp, 16B, 16G, 16R, 16A, the 2-byte value for each R/G/B/A component is stored as little-endian

    YVYU422,   ///< packed YUV 4:2:2, 16bpp, Y0 Cr Y1 Cb

    /// <summary>
    /// An explicit value restarts the count: 0x123 + 4 is 295, so no member has a value from 120 to
    /// 294, and RGB0 becomes 296. Casting an int in that gap to AVPixelFormat still succeeds but
    /// gives an unnamed value, and Enum.IsDefined returns false for it.
    /// </summary>
    _0RGB=0x123+4, ///< packed RGB 8:8:8, 32bpp, XRGBXRGB...   X=unused/undefined
    RGB0,          ///< packed RGB 8:8:8, 32bpp, RGBXRGBX...   X=unused/undefined
    _0BGR,         ///< packed BGR 8:8:8, 32bpp, XBGRXBGR...   X=unused/undefined
    BGR0,          ///< packed BGR 8:8:8, 32bpp, BGRXBGRX...   X=unused/undefined
    /// <summary>
    /// YUVA444P is 299 and YUVA422P is 300. They are distinct from YUVA444P_LIBAV at 90 and
    /// YUVA422P_LIBAV at 89, which carry the same descriptions.
    /// </summary>
    YUVA444P,      ///< planar YUV 4:4:4 32bpp, (1 Cr & Cb sample per 1x1 Y & A samples)
    YUVA422P,      ///< planar YUV 4:2:2 24bpp, (1 Cr & Cb sample per 2x1 Y & A samples)

    /// <summary>
    /// The 12-bit and 14-bit YUV block starts here at 301.
    /// </summary>
    YUV420P12BE,///< planar YUV 4:2:0,18bpp, (1 Cr & Cb sample per 2x2 Y samples), big-endian
    YUV420P12LE,///< planar YUV 4:2:0,18bpp, (1 Cr & Cb sample per 2x2 Y samples), little-endian
    YUV420P14BE,///< planar YUV 4:2:0,21bpp, (1 Cr & Cb sample per 2x2 Y samples), big-endian
    YUV420P14LE,///< planar YUV 4:2:0,21bpp, (1 Cr & Cb sample per 2x2 Y samples), little-endian
    YUV422P12BE,///< planar YUV 4:2:2,24bpp, (1 Cr & Cb sample per 2x1 Y samples), big-endian
    YUV422P12LE,///< planar YUV 4:2:2,24bpp, (1 Cr & Cb sample per 2x1 Y samples), little-endian
    YUV422P14BE,///< planar YUV 4:2:2,28bpp, (1 Cr & Cb sample per 2x1 Y samples), big-endian
    YUV422P14LE,///< planar YUV 4:2:2,28bpp, (1 Cr & Cb sample per 2x1 Y samples), little-endian
    YUV444P12BE,///< planar YUV 4:4:4,36bpp, (1 Cr & Cb sample per 1x1 Y samples), big-endian
    YUV444P12LE,///< planar YUV 4:4:4,36bpp, (1 Cr & Cb sample per 1x1 Y samples), little-endian
    YUV444P14BE,///< planar YUV 4:4:4,42bpp, (1 Cr & Cb sample per 1x1 Y samples), big-endian
    YUV444P14LE,///< planar YUV 4:4:4,42bpp, (1 Cr & Cb sample per 1x1 Y samples), little-endian
    /// <summary>
    /// GBRP12BE is 313. The GBR and GBRA block ends with GBRAP16LE at 319, and YUVJ411P is 320.
    /// </summary>
    GBRP12BE,    ///< planar GBR 4:4:4 36bpp, big-endian
    GBRP12LE,    ///< planar GBR 4:4:4 36bpp, little-endian
    GBRP14BE,    ///< planar GBR 4:4:4 42bpp, big-endian
    GBRP14LE,    ///< planar GBR 4:4:4 42bpp, little-endian
    GBRAP,       ///< planar GBRA 4:4:4:4 32bpp
    GBRAP16BE,   ///< planar GBRA 4:4:4:4 64bpp, big-endian
    GBRAP16LE,   ///< planar GBRA 4:4:4:4 64bpp, little-endian
    YUVJ411P,    ///< planar YUV 4:1:1, 12bpp, (1 Cr & Cb sample per 4x1 Y samples) full scale (JPEG), deprecated in favor of PIX_FMT_YUV411P and setting color_range

    /// <summary>
    /// The Bayer members run from 321 to 332, so BAYER_GRBG16BE is the largest value in the enum.
    /// </summary>
    BAYER_BGGR8,    ///< bayer, BGBG..(odd line), GRGR..(even line), 8-bit samples
    BAYER_RGGB8,    ///< bayer, RGRG..(odd line), GBGB..(even line), 8-bit samples
    BAYER_GBRG8,    ///< bayer, GBGB..(odd line), RGRG..(even line), 8-bit samples
    BAYER_GRBG8,    ///< bayer, GRGR..(odd line), BGBG..(even line), 8-bit samples
    BAYER_BGGR16LE, ///< bayer, BGBG..(odd line), GRGR..(even line), 16-bit samples, little-endian
    BAYER_BGGR16BE, ///< bayer, BGBG..(odd line), GRGR..(even line), 16-bit samples, big-endian
    BAYER_RGGB16LE, ///< bayer, RGRG..(odd line), GBGB..(even line), 16-bit samples, little-endian
    BAYER_RGGB16BE, ///< bayer, RGRG..(odd line), GBGB..(even line), 16-bit samples, big-endian
    BAYER_GBRG16LE, ///< bayer, GBGB..(odd line), RGRG..(even line), 16-bit samples, little-endian
    BAYER_GBRG16BE, ///< bayer, GBGB..(odd line), RGRG..(even line), 16-bit samples, big-endian
    BAYER_GRBG16LE, ///< bayer, GRGR..(odd line), BGBG..(even line), 16-bit samples, little-endian
    BAYER_GRBG16BE, ///< bayer, GRGR..(odd line), BGBG..(even line), 16-bit samples, big-endian
  }

  /// <summary>
  /// Output settings passed by pointer to jaltaniaFFMPEG_MediaStream_SetupOutput. Six 4-byte fields
  /// in declaration order make a 24-byte block with no padding. The native side reads the fields by
  /// offset, so reordering or retyping a field shifts every field after it.
  /// </summary>
  public unsafe struct FFMPEGOutputParam
  {
    public int video_width;
    public int video_height;
    /// <summary>
    /// Stored as the enum's int, so the native side sees the member's number, for example 2 for
    /// RGB24 or 28 for RGBA.
    /// </summary>
    public AVPixelFormat video_pixFmt;
    public int audio_sampleRate;
    /// <summary>
    /// A plain int rather than an enum, so the caller supplies the numeric code directly and no
    /// managed check limits its range.
    /// </summary>
    public int audio_sampleFormat;
    public int audio_channel;
  };


  /// <summary>
  /// ucup库静态类
  /// </summary>
  internal static class ffmpeg
  {
    /// <summary>
    /// Every DllImport in this class shares this name. The runtime adds the platform's library
    /// extension and loads the file lazily, on the first call into any of these methods. A missing
    /// library therefore surfaces as a DllNotFoundException at that call rather than at startup. On
    /// Windows, a directory passed to Native.SetDllDirectory before that first call is included in
    /// the search.
    /// </summary>
    internal const string libName = "jaltania_ffmpeg";

    /// <summary>
    /// 省去进程开始时随意调用一个函数的步骤
    /// </summary>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern bool jaltaniaFFMPEG_Initialize();

    /// <summary>
    /// ffmpeg错误参数
    /// </summary>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern IntPtr jaltaniaFFMPEG_GetError();

    /// <summary>
    /// 媒体数量
    /// </summary>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int jaltaniaFFMPEG_SourceCount();

    /// <summary>
    /// 打开媒体文件
    /// </summary>
    /// <param name="file">媒体文件路径</param>
    /// <returns>返回媒体ID</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int jaltaniaFFMPEG_MediaSource_OpenMedia([MarshalAs(UnmanagedType.LPStr)]string file);

    /// <summary>
    /// 媒体文件是否已打开
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <returns>返回媒体文件是否已打开</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern bool jaltaniaFFMPEG_MediaSource_isOpenedFile(int mediaID);

    /// <summary>
    /// 关闭媒体文件
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <returns>返回媒体文件是否关闭成功</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern bool jaltaniaFFMPEG_MediaSource_CloseMedia(int mediaID);

    /// <summary>
    /// 返回媒体文件通道数量
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <returns>返回通道数量</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int jaltaniaFFMPEG_MediaSource_StreamCount(int mediaID);

    /// <summary>
    /// 获取媒体文件通道索引
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamID">媒体文件流ID</param>
    /// <returns>返回媒体文件通道索引</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int jaltaniaFFMPEG_MediaSource_GetStream(int mediaID, int streamID);

    /// <summary>
    /// 寻找媒体文件通道
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamType">媒体流类型</param>
    /// <returns>返回媒体文件通道索引</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int jaltaniaFFMPEG_MediaSource_FindStream(int mediaID, AVMediaType streamType);

    /// <summary>
    /// 媒体文件是否已初始化
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamID">媒体文件流ID</param>
    /// <returns>媒体文件是否已初始化</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern bool jaltaniaFFMPEG_isStreamInitialized(int mediaID, int streamID);

    /// <summary>
    /// 媒体流是否已初始化
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamID">媒体文件流ID</param>
    /// <returns>媒体流是否已初始化</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern bool jaltaniaFFMPEG_isStreamReady(int mediaID, int streamID);

    /// <summary>
    /// 初始化媒体流
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamID">媒体文件通道ID</param>
    /// <returns>返回媒体流是否已初始化</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal static extern bool jaltaniaFFMPEG_MediaStream_Initialize(int mediaID, int streamID);

    /// <summary>
    /// 获取媒体流信息
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamID">媒体文件通道ID</param>
    /// <param name="streamInfo">媒体流信息</param>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal unsafe static extern void jaltaniaFFMPEG_MediaStream_GetInfo(int mediaID, int streamID, FFMPEGMediaStreamInfo* streamInfo);

    /// <summary>
    /// 媒体流输出设置
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamID">媒体文件通道ID</param>
    /// <param name="param">输出参数</param>
    /// <returns>返回设置是否成功</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal unsafe static extern bool jaltaniaFFMPEG_MediaStream_SetupOutput(int mediaID, int streamID,FFMPEGOutputParam * param);

    /// <summary>
    /// 解码媒体流下一帧数据
    /// </summary>
    /// <param name="mediaID">媒体文件ID</param>
    /// <param name="streamID">媒体文件通道ID</param>
    /// <param name="data">帧数据</param>
    /// <param name="dataCount">帧数据数量</param>
    /// <returns>返回解码媒体流</returns>
    [DllImport(libName, CallingConvention = CallingConvention.Cdecl)]
    internal unsafe static extern int jaltaniaFFMPEG_MediaStream_DecodeNextFrame(int mediaID, int streamID, void * data, void * dataCount);

  }
}
