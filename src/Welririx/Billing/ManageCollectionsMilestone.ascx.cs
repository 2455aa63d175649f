/*
 * Code-behind for the milestone editing page. It declares the page's edit boxes, drop-downs, check
 * boxes, group controls and three user control containers as protected fields, which ASP.NET
 * assigns from the markup controls with matching IDs, and attaches an empty Page_Load.
 */
using System;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing 
{
	public class ManageCollectionsMilestone : Page
	{
        protected NavigationBar nbCollectionsMilestone;
        protected EditBox ebLevel;
        protected DropDownBox ddbFindValidEndDate;
        protected DropDownBox ddEndOn;
        protected DropDownBox ddCreditHistoryPoint;
        protected EditBox ebMilestoneCode;
        protected DropDownBox ddDurationDayType;
        protected DropDownBox ddDurationSpecifier;
        protected DropDownBox ddDueAfterDateType;
        protected EditBox ebDueAfter;
        protected CheckBox chkDisconnectMilestone;
        protected GroupArea graMilestone;
        protected DropDownBox ddNextMileStone;
        protected EditBox ebAutoDecrementFormula;
        protected EditBox ebResolveFormula;
        protected EditBox ebDecrementMilestone;
        protected EditBox ebFullPayment;
        protected CheckBox chkEntry;
        protected CheckBox chkIncrement;
        protected CheckBox chkDecrement;
        protected EditBox ebDisplayOrder;
        protected DropDownBox ddCreditRatingApplyto;
        protected GroupBox GroupBox3;
        protected UserControlContainer uccDuration;
        protected UserControlContainer uccNextFormula;
        protected EditBox ebDecrementMilestoneValue;
        protected EditBox ebNextMilestoneValue;
        protected UserControlContainer uccCreditPoint;
		
		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load during Init, before the Load event fires. Without
		/// it, Page_Load would never run.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Base initialization runs after the handler is attached.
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
