namespace JALTANIA.Lib.OpenCV {
    /// <summary>
    /// Enumeration for interpolation.
    /// </summary>
    [System.Flags]
    public enum Interpolation : int {
        /// <summary>
        /// Nearest neighbor.
        /// </summary>
        NearestNeighbor = 0,
        /// <summary>
        /// Linear.
        /// </summary>
        Linear = 1,
        /// <summary>
        /// Cubic.
        /// </summary>
        Cubic = 2,
        /// <summary>
        /// Area.
        /// </summary>
        Area = 3,
        /// <summary>
        /// Lanczos4.
        /// </summary>
        Lanczos4 = 4,
        /// <summary>
        /// Max.
        /// </summary>
        Max = 7,
        /// <summary>
        /// Fill outliers.
        /// </summary>
        FillOutliers = 8,
        /// <summary>
        /// Inverse map.
        /// </summary>
        InverseMap = 16,
    }
}
