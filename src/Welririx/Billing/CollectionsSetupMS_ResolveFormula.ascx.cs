/*
 * Code-behind for a user control with a resolve formula box and a hidden key box; Page_Load does
 * nothing.
 */
using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;

namespace Welririx.Billing
{
	public class CollectionsSetupMS_ResolveFormula : System.Web.UI.UserControl
	{
        protected EditBox ebResolveFormula;
        protected EditBox ebHiddenResolveFormulaKey;
        protected void Page_Load(object sender, System.EventArgs e)
		{

		}
	}
}
