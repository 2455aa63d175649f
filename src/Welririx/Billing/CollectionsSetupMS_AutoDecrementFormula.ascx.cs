/*
 * Code-behind for a user control with two edit boxes, a visible auto-decrement milestone formula
 * box and a hidden box for its key; Page_Load does nothing.
 */
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Welririx.Billing
{
    public class CollectionsSetupMS_AutoDecrementFormula : System.Web.UI.UserControl
    {
        protected EditBox ebAutoDecrementMilestoneFormula;
        protected EditBox ebHiddenAutoDecrementMilestoneFormulaKey;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
