/*
 * One inbox message (pesan) in its scroller. A chip gift not yet taken has its claim button, which asks
 * the server for the chips; the button goes once the claim is accepted (the chips come with the next
 * user data update).
 */
using EnhancedUI.EnhancedScroller;
using SolvoZo.Locale.Messages;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using UnityEngine.UI;

namespace CardGame.UI
{
    public class PesanItem : EnhancedScrollerCellView
    {
        public Msg message;
        public Text pesan;
        public Button claim;

        private void Awake()
        {
            claim.onClick.AddListener(() =>
            {
                LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
                NetworkCallback.OnClaimed = msg =>
                {
                    NetworkCallback.OnClaimed = null;
                    LoadingPanel.Instance.HidePanel();
                    if (msg.IsSuccess)
                        claim.gameObject.SetActive(false);
                };
                NetworkManager.Claim(message.Id);
            });
        }
    }
}
