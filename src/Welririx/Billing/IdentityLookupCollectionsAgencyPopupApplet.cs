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
		public Result InitView(int p_sIdentityKey)
		{
			Result l_Result = Result.Success;
			DBOperativeCollection intidentityList = new DBOperativeCollection(); 
			
			if(p_sIdentityKey > 1)
			{
				intidentityList.Add(new IDOperativeByCommonID(m_CONTACTIDENTITYProductFamily, "ContactIdentity.IdentityKey", ComparisonOperator.Equals, p_sIdentityKey));
			}

			l_Result += base.InitView(true, true,PageUrl,intidentityList);

			return l_Result;
		} 
		#endregion		
	}
}
