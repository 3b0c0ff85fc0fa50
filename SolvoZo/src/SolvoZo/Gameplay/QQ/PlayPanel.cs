/*
 * The local player's action buttons at the table: Call, Fold and Raise while it is the player's turn to
 * bid (Raise only when the server allows it), Shuffle to rearrange the cards while they are confirmed.
 */
using SolvoZo.Game.QQ.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoZo.Gameplay.QQ
{
    public class PlayPanel : MonoBehaviour
    {
        public Button CallButton;
        public Button FoldButton;
        public Button RaiseButton;
        public Button ShuffleButton;

        private void Awake()
        {
            CallButton.onClick.AddListener(() => QQGameControl.Instance.Call());
            FoldButton.onClick.AddListener(() => QQGameControl.Instance.Fold());
            RaiseButton.onClick.AddListener(() => QQGameControl.Instance.ShowRaisePanel());
            ShuffleButton.onClick.AddListener(() => QQGameControl.Instance.ShuffleCard());
        }

        private void Update()
        {
            var control = QQGameControl.Instance;
            var me = control.Me;
            SetBid(me != null && me.State == PlayerState.Bid, me != null && me.CanRaise);
            ShuffleButton.gameObject.SetActive(control.IsPlaying && control.Game.State == GameState.Confirm);
        }

        public void HideBid() => SetBid(false, false);

        private void SetBid(bool turn, bool canRaise)
        {
            CallButton.gameObject.SetActive(turn);
            FoldButton.gameObject.SetActive(turn);
            RaiseButton.gameObject.SetActive(turn && canRaise);
        }
    }
}
