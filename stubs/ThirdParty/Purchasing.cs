// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security), a billing service that answers
// unpaid: a purchase fails as declined, and the validator finds no receipt paid. The generated store key classes
// hold no key. Billing.Paid is a seam for tests only (internal; nothing in the game or the start sets it): when
// set, the store answers paid and issues a receipt that the validator then finds.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined, UserCancelled }

    public class Product
    {
        internal Product(string receipt) { this.receipt = receipt; }
        public string receipt { get; }
    }

    internal static class Billing
    {
        internal static bool Paid;
        internal static readonly Dictionary<string, IPurchaseReceipt> s_receipts = new Dictionary<string, IPurchaseReceipt>();

        class Receipt : IPurchaseReceipt
        {
            public string productID { get; set; }
            public string transactionID { get; set; }
            public DateTime purchaseDate { get; set; }
        }

        // The product bought, with its receipt; null when unpaid.
        internal static Product Buy(string productId)
        {
            if (!Paid) return null;
            var r = new Receipt { productID = productId, transactionID = Guid.NewGuid().ToString("N"), purchaseDate = DateTime.UtcNow };
            s_receipts[r.transactionID] = r;
            return new Product(r.transactionID);
        }
    }

    // The store scene's buy button: a click asks the store for its product, which answers on the next frame through
    // onPurchaseComplete or onPurchaseFailed (wired to the store's handlers, as the scene does).
    [RequireComponent(typeof(UI.Button))]
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void Awake() => GetComponent<UI.Button>().onClick.AddListener(() => StartCoroutine(Purchase()));

        IEnumerator Purchase()
        {
            yield return null;
            var product = Billing.Buy(productId);
            if (product != null) onPurchaseComplete.Invoke(product);
            else onPurchaseFailed.Invoke(new Product(null), PurchaseFailureReason.PaymentDeclined);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        string transactionID { get; }
        DateTime purchaseDate { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        // Only a receipt the store issued for a paid purchase is valid.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (unityIAPReceipt != null && Billing.s_receipts.TryGetValue(unityIAPReceipt, out var r)) return new[] { r };
            throw new IAPSecurityException("Receipt not valid");
        }
    }

    // The store keys that Unity's obfuscator generates into the project: none here.
    public class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
    public class AppleTangle { public static byte[] Data() => new byte[0]; }
}
