/*
 * Two named values, DoNotModify and Complete, choosing a tween's stop behavior.
 */
namespace DigitalRuby.Tween
{
    public enum TweenStopBehavior
    {
        DoNotModify,

        Complete
    }
}
