/*
 * Code-behind for a user control with a resolution code formula box and a hidden key box;
 * Page_Load does nothing.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;

namespace Welririx.Billing
{
	public class CollectionsSetupMS_ResolutionCodeFormula : System.Web.UI.UserControl
	{
        protected EditBox ebResolutionCodeFormula;
        protected EditBox ebHiddenResolutionCodeFormulaKey;
		
		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
