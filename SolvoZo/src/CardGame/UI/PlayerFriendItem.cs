/*
 * One friend or online player in the friends scroller; its track (lacak) button asks the server which
 * room the player is in and enters that room.
 */
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class PlayerFriendItem : PlayerRankItem
    {
        public Button lacakButton;

        private new void Awake()
        {
            base.Awake();
            lacakButton.onClick.AddListener(() =>
            {
                LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
                NetworkCallback.OnGetFriendRoom = msg =>
                {
                    NetworkCallback.OnGetFriendRoom = null;
                    if (msg.IsSuccess)
                        NetworkManager.EnterRoom(msg.RoomId);
                };
                NetworkManager.FriendRoom(Data.Id);
            });
        }
    }
}
