using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using System.Web.UI.WebControls;

namespace Welririx.Billing
{
	/// <summary>
	/// Code-behind for the alert grid. Fields are bound to markup controls with matching IDs.
	/// </summary>
	public class CollectionsSetupMS_Alert : System.Web.UI.UserControl
	{
		
		private void Page_Load(object sender, EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent is the only place Page_Load is attached to Load. Without this call
		/// it never runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        /// Each column field must keep the name of its column ID in the markup, or it stays null.
        /// </summary>
        protected GridColumn gcAlertDefineKey;
        protected GridColumn gcDecrement;
        protected GridColumn gcFullPayment;
        protected GridColumn gcFormula;
        protected GridColumn gcApplyToAccount;
        protected GridColumn gcApplyToContact;
        protected GridColumn gcApplyToAddress;
        protected GridColumn gcDisplayorder;
        protected Grid gridMSAlert;
	}
}
