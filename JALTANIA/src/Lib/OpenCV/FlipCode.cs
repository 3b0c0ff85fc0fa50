namespace JALTANIA.Lib.OpenCV {
    /// <summary>
    /// Enumeration for flip mode.
    /// </summary>
    public enum FlipCode : int {
        /// <summary>
        /// Flip horizontal.
        /// </summary>
        X = 1,
        /// <summary>
        /// Flip vertical.
        /// </summary>
        Y = 0,
        /// <summary>
        /// Flip horizontal and vertical.
        /// </summary>
        XY = -1
    }
}
