/*
 * Code-behind for a user control with a payment-reverse milestone formula box and a hidden key
 * box; Page_Load does nothing.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;

namespace Welririx.Billing
{
	public class CollectionsSetupMS_PaymentReverseFormula : System.Web.UI.UserControl
	{
        protected EditBox ebPaymentReverseMilestoneFormula;
        protected EditBox ebHiddenReversePaymentMilestoneFormulaKey;

        protected void Page_Load(object sender, System.EventArgs e)
		{

		}
	}
}
