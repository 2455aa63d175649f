using System;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing 
{
	/// <summary>
	/// Code-behind for editing a collections scheme. Fields are bound from markup controls with the
	/// same IDs.
	/// </summary>
	public class ManageCollectionsScheme : Page
	{
        protected EditBox ebEntryMilestoneFormula;
        protected EditBox ebDisplayOrder;
        protected GroupArea gaCollectionScheme;
        protected GroupArea gaCollectionsSchemeComments;
        protected NavigationBar nbCollectionScheme;
        protected EditBox ebHiddenFormulaKey;
        protected Welririx.UI.Web.Controls.HTMLComments cmtSchemeComments;
        protected TextTemplate ttCommentsLink;
        protected UserControlContainer uccComments;
        protected EditBox ebSchemeKey;

        private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Page_Load only runs because InitializeComponent attaches it here.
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
