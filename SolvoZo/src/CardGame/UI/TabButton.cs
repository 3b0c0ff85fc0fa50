/*
 * Tab button whose look is a Sequencer sequence named from the theme id and the state, such as
 * Theme1_On.
 */
using UnityEngine;
using JALTANIA.Unity;

namespace CardGame.UI
{
    public class TabButton : Sequencer
    {
        [SerializeField, DisabledOnPlayMode] bool m_state;
        public bool state
        {
            get => m_state;
            // Sets the field without running any sequence, unlike SetState.
            set => m_state = value;
        }

        int themeId = 0;

        public static TabButton INSTANCE;

        protected override void Awake()
        {
            INSTANCE = this;

            base.Awake();
        }

        void Start()
        {
        }

        void OnThemeChangedCallBack(int themeId)
        {
            // Replays the current state under the new theme id.
            if (this.themeId != themeId)
            {
                Sequence.Execute("Theme" + themeId + "_" + (m_state ? "On" : "Off"));
                this.themeId = themeId;
            }
        }

        public void SetState(bool state)
        {
            if (m_state != state)
            {
                // Runs only when the state changes. With themeId 0 and state false this executes
                // Theme0_Off.
                Sequence.Execute("Theme" + themeId + "_" + (state ? "On" : "Off"));
                m_state = state;
            }
        }
    }
}
