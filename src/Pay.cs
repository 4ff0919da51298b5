/*
 * Draws a product text field and a button that starts a canvas payment for that product with the
 * "purchaseitem" action and quantity 1, sending the result to the inherited HandleResult.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FacebookDelegate<IPayResult> callback = this.HandleResult;
            FB.Canvas.Pay(this.payProduct, "purchaseitem", 1, null, null, callback: callback);
        }
    }
}
