using System;
using System.Web;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;

namespace Welririx.Billing 
{
	/// <summary>
	/// Code-behind for the formula popup. Each protected field is bound to the markup control with
	/// the same ID.
	/// </summary>
	public class CollectionsSetupFormulaPopup : Page
	{
		
		private void Page_Load(object sender, EventArgs e)
		{}

        /// <summary>
        /// Gives other code read-only access to CalcGrid. It is null if the markup has no grid with
        /// that ID.
        /// </summary>
        public Grid SelectionGrid
        {
            get { return CalcGrid;}
        }

        protected Grid CalcGrid;
        protected NavigationBar PageNavBar;
        protected Button button1;
        protected Button button2;
        protected Button button3;

        #region Web Form Designer generated code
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
