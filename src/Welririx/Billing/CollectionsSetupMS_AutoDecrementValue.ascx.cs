/*
 * Code-behind for a user control with two edit boxes and a group area for an auto-decrement value
 * entry; Page_Load does nothing.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Welririx.Billing
{
    public class CollectionsSetupMS_AutoDecrementValue : System.Web.UI.UserControl
	{
        protected EditBox ebAutoDecrementMilestone;
        protected EditBox ebAutoDecrementBelowAmount;
        protected GroupArea gaAutoDecrementValue;
   		
		
		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
