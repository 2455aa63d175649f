/*
 * Code-behind for a user control with a resolve-below-amount edit box inside a group area;
 * Page_Load does nothing.
 */
using Welririx.UI.Web.Controls;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Welririx.Billing
{
    public class CollectionsSetupMS_ResolveValue : System.Web.UI.UserControl
    {
        protected EditBox ebResolveBelowAmount;
        protected GroupArea gaResolveValue;

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
