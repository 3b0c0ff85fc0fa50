/*
 * Shows the player's chip balance and handles in-app purchase events from Unity IAP. Start builds
 * a receipt validator and shows the chip count, then keeps it current whenever user data changes.
 * A purchase receipt is checked on the device first. Each receipt entry in it is then sent to the
 * server, and only after that is the serialized OnPurchasedValid event raised. The loading panel
 * shown before a purchase is hidden by whichever result handler runs.
 */
using System;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using CardGame.UI;
using CardGame.Utility;
using UnityEngine.Events;

namespace CardGame
{
    public class MainStore : MonoBehaviour
    {
        /// <summary>
        /// Label holding the chip balance, formatted by ChipConverter and rewritten on every
        /// user-data change.
        /// </summary>
        [SerializeField]
        private Text m_chipGUI;

        [SerializeField]
        private OnPurchasedValid m_onPurchasedValid;

        public OnPurchasedValid onPurchasedValid
        {
            get
            {
                return this.m_onPurchasedValid;
            }
        }

        /// <summary>
        /// Built in Start from the Google Play and Apple tangle data and the app identifier;
        /// Event_OnProductPurchased calls Validate on it.
        /// </summary>
        private CrossPlatformValidator validator;

        private void Start()
        {
            validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

            m_chipGUI.text = ChipConverter.Chip2TextUnConverted(NetworkManager.UserData.Chip);

            // The lambda re-reads NetworkManager.UserData.Chip each time, so the label follows any
            // server-side balance change.
            NetworkCallback.OnUserDataChanged.AddListener(() => {
                m_chipGUI.text = ChipConverter.Chip2TextUnConverted(NetworkManager.UserData.Chip);
            });
        }

        void OnDestroy()
        {
            // Clears every listener on the shared OnUserDataChanged event, not only the lambda
            // added in Start.
            NetworkCallback.OnUserDataChanged.RemoveAllListeners();
        }

        #region IAP handler        
        /// <summary>
        /// Called when a purchase begins; the panel it shows is hidden by Event_OnProductPurchased
        /// or Event_OnProductNotPurchased.
        /// </summary>
        public void Event_OnProductWillPurchase() {
            LoadingPanel.Instance.ShowPanel("Processing...");
        }

        public void Event_OnProductPurchased(Product product)
        {
            // Data verify

            try
            {
                // validate receipt
                var result = validator.Validate(product.receipt);

                Debug.Log("Receipt is valid. Contents:");
                // Validate throws IAPSecurityException on a bad receipt, which skips this loop and
                // the event below. When it passes, each receipt entry sends its own InAppPurchase
                // request to the server.
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.Log(
                        "IN APP PURCHASE:product ID:" + productReceipt.productID + "\n" +
                        "transaction ID:" + productReceipt.transactionID + "\n" +
                        "purchase date:" + productReceipt.purchaseDate + "\n"
                    );
                    
                    // verify server side!
                    NetworkManager.InAppPurchase(productReceipt.productID, productReceipt.transactionID, productReceipt.purchaseDate);
                }

                // Raised only after every receipt entry has been forwarded without an exception.
                m_onPurchasedValid.Invoke(product);
            }
            catch (IAPSecurityException reason)
            {
                Debug.LogError(reason, this);

                PopupPanel.Instance.Show("Transaction Failed", "Invalid receipt");
            }
            
            // Hides the panel after both a valid and an invalid receipt; exception types other
            // than IAPSecurityException leave this method before reaching it.
            LoadingPanel.Instance.HidePanel();
        }

        public void Event_OnProductNotPurchased(Product product, PurchaseFailureReason reason) {
            // A user cancellation only hides the panel; every other failure reason is shown by its
            // enum name.
            if (reason != PurchaseFailureReason.UserCancelled) {
                PopupPanel.Instance.Show("Transaction Failed", reason.ToString());
            }
            
            LoadingPanel.Instance.HidePanel();
        }
        #endregion

        #region GUI handler
        /// <summary>
        /// Takes the tab index but does nothing with it.
        /// </summary>
        public void Event_OnTabSwitch(int i)
        {
        }
        #endregion
    }

    /// <summary>
    /// Serializable so Inspector-wired listeners are saved with the component.
    /// </summary>
    [Serializable]
    public class OnPurchasedValid : UnityEvent<Product>
    {
    }
}
