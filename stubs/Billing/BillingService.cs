// Stand-in for the store's in-app billing: answers unpaid, unless a test's own call set PayNextPurchase.
using System;

namespace Billing
{
    public static class BillingService
    {
        // Set only by a test: the next purchase is paid.
        public static bool PayNextPurchase;

        // Answers at once: onPaid(productId) when paid, otherwise onFailed(productId).
        public static void Purchase(string productId, Action<string> onPaid, Action<string> onFailed)
        {
            if (PayNextPurchase)
            {
                PayNextPurchase = false;
                onPaid(productId);
            }
            else
                onFailed(productId);
        }
    }
}
