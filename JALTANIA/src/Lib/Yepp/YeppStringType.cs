namespace JALTANIA.Lib.Yepp {
    /// <summary>
    /// Provides entries of native string type.
    /// </summary>
    internal enum YeppStringType : uint {
        /// <summary>
        /// Full human-readable description.
        /// </summary>
        Description = 0,
        /// <summary>
        /// Short identifier.
        /// </summary>
        ID = 1
    }
}
