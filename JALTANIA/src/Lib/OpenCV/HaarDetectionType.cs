namespace JALTANIA.Lib.OpenCV {
    /// <summary>
    /// Enumeration for Haar detection.
    /// </summary>
    [System.Flags]
    public enum HaarDetectionType : int {
        /// <summary>
        /// Indicates none.
        /// </summary>
        Zero = 0,
        /// <summary>
        /// Use Canny pruning.
        /// </summary>
        DoCannyPruning = 1,
        /// <summary>
        /// Scale source image.
        /// </summary>
        ScaleImage = 2,
        /// <summary>
        /// Find largest object.
        /// </summary>
        FindBiggestObject = 4,
        /// <summary>
        /// Do fast rough search.
        /// </summary>
        DoRoughSearch = 8
    }
}
