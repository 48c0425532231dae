// Stand-in for the purchase prompt of the product's UI (Dialog_API), which this repository does
// not hold. It shows nothing and answers that buy-now was not taken; only a test's own call may
// change that answer. It keeps what it was asked, so that its callers can be followed.
using System.Collections.Generic;
using ManagedInterfaces;

namespace Dialog_API
{
    internal enum preBuyNowFeatures
    {
        preBuyNowFeatures_RemainingTime,
    }

    internal class DialogAPI
    {
        public static DialogAPI Instance { get; } = new DialogAPI();

        public bool CanShowBuyNowContext { get; set; } = true;

        internal bool BuyNowTakenAnswer { get; set; }

        internal List<preBuyNowFeatures> ShownPrompts { get; } = new List<preBuyNowFeatures>();

        internal List<EnumTormeraFeatures> UnavailableFeatures { get; } = new List<EnumTormeraFeatures>();

        public void ShowPreBuyDialog(preBuyNowFeatures kind, out bool actionBuynowTaken)
        {
            ShownPrompts.Add(kind);
            actionBuynowTaken = BuyNowTakenAnswer;
        }

        public void featureUnavailable(EnumTormeraFeatures feature)
        {
            UnavailableFeatures.Add(feature);
        }
    }
}
