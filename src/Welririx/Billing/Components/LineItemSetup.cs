// Billing business component of the line item setup (one-off charges and deposits) that milestone
// actions bill, with its collection.
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    /// <summary>The kind of a line item.</summary>
    public enum LineItemSetupTypeIndicator
    {
        ONE_OFF_CHARGE,
        DEPOSIT
    }

    /// <summary>The billing family a line item search is limited to.</summary>
    public enum BillingFamily
    {
        NONE
    }

    /// <summary>The one-off option a line item search is limited to.</summary>
    public enum LineItemSetupOneOffOption
    {
        NONE
    }

    #region LineItemSetup

    public interface ILineItemSetup : IComponent
    {
        int LineItemSetupKey { get; set; }
        string Code { get; set; }
    }

    /// <summary>A line item of billing: a one-off charge or a deposit; its code is unique within its kind.</summary>
    public class LineItemSetup : Component, ILineItemSetup
    {
        public LineItemSetup() : base("LineItemSetupKey", "Code", "TypeIndicator")
        {
        }

        public int LineItemSetupKey { get { return Get<int>(); } set { Set(value); } }
        public string Code { get { return Get<string>(); } set { Set(value); } }
        public string Description { get { return Get<string>(); } set { Set(value); } }
        public LineItemSetupTypeIndicator TypeIndicator { get { return Get<LineItemSetupTypeIndicator>(); } set { Set(value); } }
    }

    #endregion

    #region LineItemSetupCollection

    public interface ILineItemSetupCollection : IComponentCollection
    {
        object this[int p_Index] { get; }
        Result LoadLineItemSetupCodeForOneoffCharge(string p_Code);
        Result LoadLineItemSetupCodeForDepositCharge(string p_Code);
    }

    /// <summary>Line items found by code and kind.</summary>
    public class LineItemSetupCollection : ComponentCollection<LineItemSetup>, ILineItemSetupCollection
    {
        private const string m_FamilyNAME = "Billing";

        object ILineItemSetupCollection.this[int p_Index] { get { return this[p_Index]; } }

        /// <summary>The one-off charge line items of the code.</summary>
        public Result LoadLineItemSetupCodeForOneoffCharge(string p_Code)
        {
            return LoadByCodeAndType(p_Code, LineItemSetupTypeIndicator.ONE_OFF_CHARGE);
        }

        /// <summary>The deposit line items of the code.</summary>
        public Result LoadLineItemSetupCodeForDepositCharge(string p_Code)
        {
            return LoadByCodeAndType(p_Code, LineItemSetupTypeIndicator.DEPOSIT);
        }

        private Result LoadByCodeAndType(string p_Code, LineItemSetupTypeIndicator p_TypeIndicator)
        {
            Result l_Result = Result.Success;
            DBOperativeCollection l_Filter = new DBOperativeCollection();
            l_Filter.Add(new IDOperativeByCommonID(m_FamilyNAME, "LineItemSetup.Code", ComparisonOperator.Equals, Converter.CastToString(p_Code).Trim()));
            l_Filter.Add(new IDOperativeByCommonID(m_FamilyNAME, "LineItemSetup.TypeIndicator", ComparisonOperator.Equals, p_TypeIndicator));
            l_Result += Load(l_Filter);
            return l_Result;
        }
    }

    #endregion
}
