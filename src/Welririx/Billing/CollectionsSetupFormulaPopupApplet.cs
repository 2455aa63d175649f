using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.Billing
{
	/// <summary>
	/// Formula popup of Collections Setup: lists the formulas of a work object's event.
	/// The pick hands back the formula key (SelectedKey) and its display name (dispName).
	/// </summary>
	public class CollectionsSetupFormulaPopupApplet : SearchApplet
	{
		private const string m_FORMULAPOPUPPage = "CollectionsSetupFormulaPopup.ascx";

		protected override string PageUrl
		{
			get { return this.PagePath + "/" + m_FORMULAPOPUPPage; }
		}

		#region InitView
		public Result InitView(string p_sWorkObject, string p_sEventName, string p_sTitle, int p_iWidth, int p_iHeight, int p_iMode)
		{
			Result l_Result = Result.Success;
			DBOperativeCollection l_Formulas = new DBOperativeCollection();

			l_Formulas.Add(new IDOperativeByCommonID("Core", "Formula.WorkObject", ComparisonOperator.Equals, p_sWorkObject));
			l_Formulas.Add(new IDOperativeByCommonID("Core", "Formula.EventName", ComparisonOperator.Equals, p_sEventName));

			l_Result += base.InitView(true, true, PageUrl, l_Formulas);

			return l_Result;
		}
		#endregion
	}
}
