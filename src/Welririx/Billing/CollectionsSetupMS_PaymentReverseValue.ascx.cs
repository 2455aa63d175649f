/*
 * Code-behind for a user control with one payment-reverse milestone edit box; Page_Load does
 * nothing.
 */
using Welririx.UI.Web.Controls;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Welririx.Billing
{
    public class CollectionsSetupMS_PaymentReverseValue : System.Web.UI.UserControl
    {
        protected EditBox ebPaymentReverseMilestone;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
