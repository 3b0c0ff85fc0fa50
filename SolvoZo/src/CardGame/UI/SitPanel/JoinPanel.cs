/*
 * The buy-in asked before sitting at a seat: the table's chip slider (QQGameControl.chipToJoin) runs from
 * the room's least chips to the most the player may bring (own chips, at most the room's maximum); OK
 * asks the server for the seat with that many chips, and the seat shows once the next update has it.
 */
using CardGame.Utility;
using SolvoZo.Game.Data;
using SolvoZo.Gameplay.QQ;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.UI;

namespace CardGame.UI.SitPanel
{
    public class JoinPanel : MonoBehaviour
    {
        public Text ChipText;
        public Button OkButton;
        public Button CancelButton;

        private int _seatId;

        private Slider Chip => QQGameControl.Instance.chipToJoin;

        private void Awake()
        {
            Chip.onValueChanged.AddListener(value => ChipText.text = ((long)value).Money());
            OkButton.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
                NetworkManager.Sit(_seatId, (long)Chip.value);
            });
            CancelButton.onClick.AddListener(() => gameObject.SetActive(false));
        }

        public void Set(UserData user, int seatId)
        {
            _seatId = seatId;
            var room = QQGameControl.Instance.Game.Room;
            Chip.minValue = room.MinChip;
            Chip.maxValue = System.Math.Min(user.Chip, room.MaxChip);
            Chip.value = Chip.minValue;
            ChipText.text = room.MinChip.Money();
        }
    }
}
