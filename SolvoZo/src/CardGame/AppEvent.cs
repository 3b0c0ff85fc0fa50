/*
 * Switches lobby and store visuals by running Sequencer sequences, tells listeners through
 * OnThemeChanged, and offers quit and scene-load helpers. Each SetTheme overload compares against
 * the last recorded theme, so repeating a theme does nothing. Lobbies pick sequences by name,
 * stores by index.
 */
using UnityEngine;
using JALTANIA.Unity;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace CardGame
{
    public class AppEvent : Sequencer
    {
        public Lobby lobyTheme;
        public Store storeTheme;
        public UnityAction<int> OnThemeChanged;

        public static AppEvent INSTANCE;
        [NotEditable]
        public AppManager _appManager;

        protected override void Awake()
        {
            base.Awake();
            INSTANCE = this;
        }

        private void Start()
        {
            // Read in Start rather than Awake, since AppManager.Instance is assigned in that
            // class's Awake.
            _appManager = AppManager.Instance;
        }

        public void SetTheme(Lobby lobby)
        {
            // If lobyTheme already holds this value, for example from the inspector, no sequence
            // runs and no listener is told.
            if (lobby != lobyTheme)
            {
                switch (lobby)
                {
                    case Lobby.Standard:
                        Sequence.Execute("SetTheme_Standard");
                        break;
                    case Lobby.VIP:
                        Sequence.Execute("SetTheme_VIP");
                        break;
                    default:
                        break;
                }
                // Lobby values other than Standard and VIP still reach here and are recorded.
                // Listeners get the raw int from both overloads, so the number alone does not say
                // whether it came from a lobby or a store.
                if (OnThemeChanged != null)
                    OnThemeChanged((int) lobby);
                lobyTheme = lobby;
            }
        }

        public void SetTheme(Store store)
        {
            if (store != storeTheme)
            {
                switch (store)
                {
                    case Store.Chip:
                        Sequence.Execute(0);
                        break;
                    case Store.Tool:
                        Sequence.Execute(1);
                        break;
                    case Store.VIP:
                        Sequence.Execute(2);
                        break;
                    default:
                        break;
                }
                if (OnThemeChanged != null)
                    OnThemeChanged((int) store);
                storeTheme = store;

            }
        }

        public void ExitApp()
        {
            // The editor ignores Application.Quit, so Debug.Break pauses play mode there instead.
            Application.Quit();
            Debug.Log("App Exit");
            Debug.Break();
        }

        public void ChangeScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

    }
}
