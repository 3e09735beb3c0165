// Stand-in for Unity IAP: an IAPButton's tap asks the store, which answers on a later frame: declined, unless StandIn.s_bPaid.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        UserCancelled
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        public Product(string id)
        {
            definition = new ProductDefinition();
            definition.id = id;
        }
    }

    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        public void PurchaseProduct()
        {
            Product product = new Product(productId);
            Debug.Log("Store asked to buy " + productId);
            StandIn.Post(new Action[] { delegate
            {
                if (StandIn.s_bPaid)
                {
                    onPurchaseComplete.Invoke(product);
                }
                else
                {
                    // Every failure here is reported as PaymentDeclined, while the real store
                    // passes whatever reason it met, such as UserCancelled.
                    onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
                }
            } });
        }
    }
}
