using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.Core.Business;

namespace Welririx.Billing 
{
	/// <summary>
	/// Code-behind for editing a collections group. Fields are bound to markup controls by matching
	/// ID.
	/// </summary>
	public class ManageCollectionsGroup : Page
	{		
		protected EditBox ebGroupKey;
		protected GroupArea gaCollectionsGroup;
		protected NavigationBar nbCollectionsGroup;
		protected EditBox ebEntrySchemeFormula;
		protected EditBox ebHiddenFormulaKey;
		protected GroupArea gaCollectionsGroupComments;
		protected TextTemplate ttCommentsLink;
		protected UserControlContainer uccComments;
        protected EditBox ebDisplayOrder;

        private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load. Remove the call and the Load handler never runs.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
