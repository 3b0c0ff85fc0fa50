namespace DigitalRuby.Tween
{
    public enum TweenState
    {
        /// <summary>
        /// The tween is running
        /// </summary>
        Running,

        /// <summary>
        /// The tween is paused
        /// </summary>
        Paused,

        /// <summary>
        /// The tween is stopped
        /// </summary>
        Stopped
    }
}
