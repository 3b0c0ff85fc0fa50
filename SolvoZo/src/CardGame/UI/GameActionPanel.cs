/*
 * In-game menu panel with lobby, stand and settings buttons and a quit check mark. Initialize
 * hooks the game controller's sit and stand events. When the local player sits, the panel
 * registers as that player's listener and swaps the lobby button for the stand button; standing
 * reverses this and clears the check mark. While registered, OnQuitChanged mirrors the player's
 * quit flag onto the check mark, and the other listener callbacks do nothing. Showing and hiding
 * use a position tween guarded by _shown rather than BasePanel's sequences.
 */
using JALTANIA.Unity.Animation;
using SolvoZo.Game.Data;
using SolvoZo.Game.QQ;
using SolvoZo.Game.QQ.Enums;
using SolvoZo.Gameplay.QQ;
using SolvoZo.Main.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class GameActionPanel : BasePanel, IQqPlayerListener
    {
        public Button ExpandButton;
        public Button LobbyButton;
        public Button StandButton;
        public Image QuitCheckMark;
        public Button SettingsButton;
        public QQGameControl GameController;
        public Settings Settings;
        public GameObject Blocker;

        private RectTransformTweener _tweener;
        private bool _shown;

        protected override void Awake()
        {
            base.Awake();

            LobbyButton.onClick.AddListener(() => {
                GameController.QuitToLobby();
            });
            StandButton.onClick.AddListener(() => {
                GameController.QuitToLobby();
            });
            
            SettingsButton.onClick.AddListener(() => {
                Settings.gameObject.SetActive(true);
                // Hides through the parameterless overload, which routes to the tween-based
                // HidePanel override below.
                HidePanel();
            });

            _tweener = GetComponent<RectTransformTweener>();
        }

        private void OnEnable()
        {
            // Blocker follows the panel's enabled state; OnDisable turns it off again.
            Blocker.SetActive(true);
        }

        private void OnDisable()
        {
            Blocker.SetActive(false);
        }

        protected override void Initialize()
        {
            QQGameControl.Instance.OnPlayerSit += delegate (QqPlayer player)
            {
                // Events fire for every seat; only the local player's changes affect this panel.
                if(player != QQGameControl.Instance.Me)
                {
                    return;
                }

                player.AddListener(this);
                LobbyButton.gameObject.SetActive(false);
                StandButton.gameObject.SetActive(true);
            };
            QQGameControl.Instance.OnPlayerStand += delegate (QqPlayer player)
            {
                if (player != QQGameControl.Instance.Me)
                {
                    return;
                }

                player.RemoveListener(this);
                LobbyButton.gameObject.SetActive(true);
                StandButton.gameObject.SetActive(false);
                QuitCheckMark.enabled = false;
            };

            // The starting state assumes the local player is not seated.
            LobbyButton.gameObject.SetActive(true);
            StandButton.gameObject.SetActive(false);
            Settings.gameObject.SetActive(false);
            Blocker.SetActive(false);
            QuitCheckMark.enabled = false;
        }

        public override void ShowPanel(bool forceExe)
        {
            if (_shown) return;

            gameObject.SetActive(true);
            _tweener.StartTween();
            _shown = true;
        }

        public override void HidePanel(bool forceExe)
        {
            if (!_shown) return;
            var tween = _tweener.tweenLocalPosition.tweener;
            // Deactivates the panel once the reverse tween ends, then clears OnOnce so repeated
            // hides don't stack handlers.
            tween.OnOnce += () => {
                _tweener.tweenLocalPosition.tweener.OnOnce = null;
                gameObject.SetActive(false);
            };

            _tweener.StartReverseTween();
            _shown = false;
        }

        public void OnQuitChanged(QqPlayer source, bool quit)
        {
            QuitCheckMark.enabled = quit;
        }

        /// <summary>
        /// Uses Unity's object truth test, so it turns false once this component is destroyed.
        /// </summary>
        public bool Alive => this;

        public void OnUserDataChanged(QqPlayer source, UserData data)
        {}

        public void OnPlayerStateChanged(QqPlayer source, PlayerState state)
        {}

        public void OnBidChanged(QqPlayer source, long delta)
        {}

        public void OnChipChanged(QqPlayer source, long chip)
        {}

        public void OnCardComboChanged(QqPlayer source, QqCombo combo)
        {}

        public void OnCardsChanged(QqPlayer source, QqCards cards)
        {}

        public void OnChairIndexChanged(QqPlayer source, int index)
        {}
    }
}
