/*
 * Code-behind for a user control with one resolution code edit box; Page_Load does nothing.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;

namespace Welririx.Billing
{
	public class CollectionsSetupMS_ResolutionCodeValue : System.Web.UI.UserControl
	{
        protected EditBox ebResolutionCode;
	
		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
