/*
 * Opens the identity lookup popup as a search page through the base SearchApplet InitView. The
 * popup can be narrowed to one contact identity key.
 */
using System;
using Welririx.Core;
using Welririx.Search;
using Welririx.Core.Data;

namespace Welririx.Billing
{
	public class IdentityLookupCollectionsAgencyPopupApplet : SearchApplet
	{
		private const string m_CONTACTIDENTITYProductFamily="Resources";

		private const string m_EXTERNALMANAGERSEARCHPage="IdentityLookupCollectionsAgencyPopup.ascx";
		private const string m_IDENTITYKEYEditBox="ebIdentityKey";

		private const string m_SVIdentityKey = "IdentityKey"; 

		protected override string PageUrl
		{
			get { return this.PagePath + "/IdentityLookupCollectionsAgencyPopup.ascx"; }
		}			
		
		#region InitView
		public Result InitView(int p_IdentityKey)
		{
			Result l_Result = Result.Success;
			DBOperativeCollection l_Filter = new DBOperativeCollection(); 
			
			// Only keys above 1 add the identity filter; for 1, 0 or negative keys the filter
			// collection is passed on empty.
			if(p_IdentityKey > 1)
			{
				l_Filter.Add(new IDOperativeByCommonID(m_CONTACTIDENTITYProductFamily, "ContactIdentity.IdentityKey", ComparisonOperator.Equals, p_IdentityKey));
			}

			l_Result += base.InitView(true, true,PageUrl,l_Filter);

			return l_Result;
		} 
		#endregion		
	}
}
