/*
 * Sets up a lookup over LineItemSetup rows limited to one type indicator, handing the filter to
 * the base SearchApplet's InitSearch; the overload that also takes a one-off option delegates to
 * the shorter InitView.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.Billing
{
	/// <summary>
	/// Line item lookup: lists the line items of one type.
	/// The pick hands back the LineItemSetup.LineItemSetupKey and LineItemSetup.Code cells.
	/// </summary>
	public class LineItemSearchApplet : SearchApplet
	{
		private const string m_LINEITEMSETUPEntity = "LineItemSetup";

		#region InitView
		public Result InitView(LineItemSetupTypeIndicator p_TypeIndicator, object p_Code, bool p_bSingleSelect, BillingFamily p_Family)
		{
			Result l_Result = Result.Success;
			DBOperativeCollection l_LineItems = new DBOperativeCollection();

			// Equality on the type indicator is the only condition, so a deposit search never
			// lists one-off charges.
			l_LineItems.Add(new IDOperativeByCommonID("Billing", "LineItemSetup.TypeIndicator", ComparisonOperator.Equals, p_TypeIndicator));

			l_Result += base.InitSearch(m_LINEITEMSETUPEntity, l_LineItems);

			return l_Result;
		}

		public Result InitView(LineItemSetupTypeIndicator p_TypeIndicator, object p_Code, bool p_bSingleSelect, BillingFamily p_Family, LineItemSetupOneOffOption p_OneOffOption)
		{
			// The four-argument overload builds the type filter and starts the search.
			return InitView(p_TypeIndicator, p_Code, p_bSingleSelect, p_Family);
		}
		#endregion
	}
}
