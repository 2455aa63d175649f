using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.Billing
{
	/// <summary>
	/// Search applet for decrement milestones of one scheme. The scheme key goes into the session
	/// in InitView, and PerformSearch reads it from there.
	/// </summary>
	public class CollectionsSetupDecrementMilestoneApplet : SearchApplet
	{
		private const string m_GRIDNAME="grdDecrementMilestone";

		public CollectionsSetupDecrementMilestoneApplet()
		{
		}

		#region CleanUpStateSettings

		protected override void CleanUpStateSettings()
		{
			//Remove CheckSchemeKey
			VContext.Session.Remove("Schemekey");

			//Clean Session Key
			base.CleanUpStateSettings();
		}

		#endregion		

		#region Initial_View

		/// <summary>
		/// Initial My Current Milestone. 
		/// </summary>
		/// <returns>Result</returns>
		public Result InitView(string strSchemekey)
		{
			Result l_Result = Result.Success;	
			
			// Stored in the session rather than in a field, because PerformSearch reads it from
			// the session.
			VContext.Session["Schemekey"] = strSchemekey;

			l_Result += InitView(true, true, PagePath+"/CollectionsSetupDecrementMilestone.ascx");	
			return l_Result;
		}

		#endregion

		#region ClearForm

		/// <summary>
		/// Method that is called when user clicks the Reset button
		/// </summary>
		/// <returns></returns>
		public override Result ClearForm()
		{
			Result l_Result = Result.Success;

			//Result	
			l_Result += base.ClearForm();

			return l_Result;
		}
		#endregion

		#region InitalLoad
		/// <summary>
		/// Called when the Applet is loaded for the first time.
		/// </summary>
		/// <returns>Result</returns>
		protected override Result InitialLoad() 
		{
            

			//Call Base Class
			return base.InitialLoad();
		}
		#endregion

		#region PerformSearch
		/// <summary>
		/// This is called when the user hits 'Search'.
		/// </summary>
		/// <param name="objwheres">DBOperativeCollection</param>
		/// <param name="substitute">bool</param>
		/// <returns>Result</returns>
		protected override Result PerformSearch(DBOperativeCollection objwheres, bool substitute) 
		{
			//Check Result
			Result l_Result = Result.Success;		
	
			//Scheme Key
			string l_sSchemekey = NullDefault.StringDefault;
			
			//Get Schemekey
			if(VContext.Session["Schemekey"]!=null)
			{
				l_sSchemekey = Converter.CastToString(VContext.Session["Schemekey"]);
			}

			//Search Object
			if(objwheres==null)
			{
				// The base may pass null when there are no criteria. A new collection lets the
				// scheme filter still be added.
				objwheres = new DBOperativeCollection();
			}
			// Appended to whatever criteria came in, so every search is limited to the one scheme.
			objwheres.Add(new IDOperativeByCommonID("Billing", "DelinquencyMilestone.Scheme", ComparisonOperator.Equals, l_sSchemekey));
 
			//Peform Search
			if(objwheres!=null)
			{
				l_Result = base.PerformSearch(objwheres, substitute);
			}
			
			//Return
			return(l_Result);
		}

		#endregion
	}
}
