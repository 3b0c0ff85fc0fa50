/*
 * BaseDialog that exposes its most recently awakened instance as the static INSTANCE, set before
 * the base Awake runs.
 */
namespace CardGame.UI
{
    public class GameDialog : BaseDialog
    {
        public static GameDialog INSTANCE;

        protected override void Awake()
        {
            INSTANCE = this;
            base.Awake();
        }
    }
}
