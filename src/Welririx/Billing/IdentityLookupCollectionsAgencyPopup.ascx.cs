/*
 * Code-behind for a popup user control; its Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.Billing 
{
	public class IdentityLookupCollectionsAgencyPopup : System.Web.UI.UserControl
	{
		
		protected void Page_Load(object sender, EventArgs e)
		{

		}	   
	}
}
