namespace JALTANIA.Lib.OpenCV {
    /// <summary>
    /// Colour conversion codes, as OpenCV numbers them.
    /// </summary>
    public enum ColorCvtCode : int {
        BgrToRgb = 4,
        BgraToRgba = 5,
        RGBA2BGRA = 5
    }
}
