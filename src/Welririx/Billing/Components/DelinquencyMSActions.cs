// Billing business components of a collections milestone's actions: service requests, one-off
// charges, alerts, notices, logs, deposit demands, one-off penalties and credit ratings, with their
// collections (loaded by SetProperty("Milestone", key) and Load()).
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Correspondence;
using Welririx.Core.Data;
using Welririx.CRM;

namespace Welririx.Billing
{
    /// <summary>Which of the milestone's accounts an action is performed on.</summary>
    public enum PerformDMSActionType
    {
        All_Selected = 1,
        Consider_Only = 32
    }

    #region DelinquencyMSAction

    public interface IDelinquencyMSAction
    {
        IDelinquencyMilestone Milestone { get; }
        PerformDMSActionType PerformOn { get; set; }
        int DisplayOrder { get; set; }
        FormulaReference ConditionFormula { get; }
    }

    /// <summary>The common part of a milestone's actions: the milestone, what it is performed on, its order and condition.</summary>
    public abstract class DelinquencyMSAction : Component, IDelinquencyMSAction
    {
        private const string m_FamilyNAME = "Billing";

        protected DelinquencyMSAction(string p_KeyName) : base(p_KeyName)
        {
        }

        public IDelinquencyMilestone Milestone { get { return Ref<DelinquencyMilestone>(); } }
        public PerformDMSActionType PerformOn { get { return Get<PerformDMSActionType>(); } set { Set(value); } }
        public int DisplayOrder { get { return Get<int>(); } set { Set(value); } }
        public FormulaReference ConditionFormula { get { return Formula(); } }

        /// <summary>
        /// Counts the other rows of the same milestone that hold the same action (the same key behind
        /// p_ActionName) and the same PerformOn; the row itself, when edited or deleted, does not count.
        /// </summary>
        protected Result GetSameActionCount(string p_ActionName, IComponent p_Action, ref int p_Count)
        {
            DBOperativeCollection l_Filter = new DBOperativeCollection();
            l_Filter.Add(new IDOperativeByCommonID(m_FamilyNAME, Entity + ".Milestone", ComparisonOperator.Equals, Milestone.MilestoneKey));
            l_Filter.Add(new IDOperativeByCommonID(m_FamilyNAME, Entity + "." + p_ActionName, ComparisonOperator.Equals, p_Action.PrimaryKey));
            l_Filter.Add(new IDOperativeByCommonID(m_FamilyNAME, Entity + ".PerformOn", ComparisonOperator.Equals, PerformOn));
            string l_OwnKey = Converter.CastToString(PrimaryKey);
            p_Count = LoadAll(Entity, l_Filter).Count(r => Converter.CastToString(r.PrimaryKey) != l_OwnKey);
            return Result.Success;
        }
    }

    #endregion

    #region DelinquencyMSServiceRequest

    public interface IDelinquencyMSServiceRequest : IDelinquencyMSAction, IComponent
    {
        int MilestoneServiceRequestKey { get; set; }
        IServiceRequestType ServiceRequest { get; }
        bool AutoGenerate { get; set; }
        Result GetDelinquencyMSServiceRequestsCount(ref int p_Count);
    }

    /// <summary>A service request type a milestone raises.</summary>
    public class DelinquencyMSServiceRequest : DelinquencyMSAction, IDelinquencyMSServiceRequest
    {
        public DelinquencyMSServiceRequest() : base("MilestoneServiceRequestKey")
        {
        }

        public int MilestoneServiceRequestKey { get { return Get<int>(); } set { Set(value); } }
        public IServiceRequestType ServiceRequest { get { return Ref<ServiceRequestType>(); } }
        public bool AutoGenerate { get { return Get<bool>(); } set { Set(value); } }

        /// <summary>The other rows of the milestone with the same request type and PerformOn.</summary>
        public Result GetDelinquencyMSServiceRequestsCount(ref int p_Count)
        {
            return GetSameActionCount("ServiceRequest", ServiceRequest, ref p_Count);
        }
    }

    public interface IDelinquencyMSServiceRequestCollection : IComponentCollection
    {
    }

    /// <summary>The service requests of a milestone.</summary>
    public class DelinquencyMSServiceRequestCollection : ComponentCollection<DelinquencyMSServiceRequest>, IDelinquencyMSServiceRequestCollection
    {
    }

    #endregion

    #region DelinquencyMSOneoffCharge

    public interface IDelinquencyMSOneoffCharge : IDelinquencyMSAction, IComponent
    {
        int DelinquencyMSOneoffChargeKey { get; set; }
        ILineItemSetup OneoffCharge { get; }
        Result GetDelinquencyMSOneoffChargesCount(ref int p_Count);
    }

    /// <summary>A one-off charge (line item) a milestone bills.</summary>
    public class DelinquencyMSOneoffCharge : DelinquencyMSAction, IDelinquencyMSOneoffCharge
    {
        public DelinquencyMSOneoffCharge() : base("DelinquencyMSOneoffChargeKey")
        {
        }

        public int DelinquencyMSOneoffChargeKey { get { return Get<int>(); } set { Set(value); } }
        public ILineItemSetup OneoffCharge { get { return Ref<LineItemSetup>(); } }

        /// <summary>The other rows of the milestone with the same line item and PerformOn.</summary>
        public Result GetDelinquencyMSOneoffChargesCount(ref int p_Count)
        {
            return GetSameActionCount("OneoffCharge", OneoffCharge, ref p_Count);
        }
    }

    public interface IDelinquencyMSOneoffChargeCollection : IComponentCollection
    {
    }

    /// <summary>The one-off charges of a milestone.</summary>
    public class DelinquencyMSOneoffChargeCollection : ComponentCollection<DelinquencyMSOneoffCharge>, IDelinquencyMSOneoffChargeCollection
    {
    }

    #endregion

    #region DelinquencyMSAlert

    public interface IDelinquencyMSAlertBase : IDelinquencyMSAction
    {
        int MilestoneAlertKey { get; set; }
        AlertDefinition Alert { get; }
        DelinquencyResolution IncrementResolution { get; }
        DelinquencyResolution DecrementResolution { get; }
        DelinquencyResolution BelowResolution { get; }
        DelinquencyResolution PaidOffResolution { get; }
        AlertReason Reason { get; }
        bool ApplyToAccount { get; set; }
        bool ApplyToContact { get; set; }
    }

    public interface IDelinquencyMSAlert : IDelinquencyMSAlertBase, IComponent
    {
        Result GetDelinquencyMSAlertsCount(ref int p_Count);
    }

    /// <summary>An alert a milestone sets on the account or contact, with the resolutions that clear it.</summary>
    public class DelinquencyMSAlert : DelinquencyMSAction, IDelinquencyMSAlert
    {
        public DelinquencyMSAlert() : base("MilestoneAlertKey")
        {
        }

        public int MilestoneAlertKey { get { return Get<int>(); } set { Set(value); } }
        public AlertDefinition Alert { get { return Ref<AlertDefinition>(); } }
        public DelinquencyResolution IncrementResolution { get { return Ref<DelinquencyResolution>(); } }
        public DelinquencyResolution DecrementResolution { get { return Ref<DelinquencyResolution>(); } }
        public DelinquencyResolution BelowResolution { get { return Ref<DelinquencyResolution>(); } }
        public DelinquencyResolution PaidOffResolution { get { return Ref<DelinquencyResolution>(); } }
        public AlertReason Reason { get { return Ref<AlertReason>(); } }
        public bool ApplyToAccount { get { return Get<bool>(); } set { Set(value); } }
        public bool ApplyToContact { get { return Get<bool>(); } set { Set(value); } }

        /// <summary>The other rows of the milestone with the same alert and PerformOn.</summary>
        public Result GetDelinquencyMSAlertsCount(ref int p_Count)
        {
            return GetSameActionCount("Alert", Alert, ref p_Count);
        }
    }

    public interface IDelinquencyMSAlertCollection : IComponentCollection
    {
    }

    /// <summary>The alerts of a milestone.</summary>
    public class DelinquencyMSAlertCollection : ComponentCollection<DelinquencyMSAlert>, IDelinquencyMSAlertCollection
    {
    }

    #endregion

    #region DelinquencyMSNotice

    public interface IDelinquencyMSNotice : IDelinquencyMSAction, IComponent
    {
        int MilestoneNoticeKey { get; set; }
        ICorrespondenceProcessSetup CorrespondenceProcessSetup { get; }
    }

    /// <summary>A notice (correspondence process) a milestone sends.</summary>
    public class DelinquencyMSNotice : DelinquencyMSAction, IDelinquencyMSNotice
    {
        public DelinquencyMSNotice() : base("MilestoneNoticeKey")
        {
        }

        public int MilestoneNoticeKey { get { return Get<int>(); } set { Set(value); } }
        public ICorrespondenceProcessSetup CorrespondenceProcessSetup { get { return Ref<CorrespondenceProcessSetup>(); } }
    }

    public interface IDelinquencyMSNoticeCollection : IComponentCollection
    {
    }

    /// <summary>The notices of a milestone.</summary>
    public class DelinquencyMSNoticeCollection : ComponentCollection<DelinquencyMSNotice>, IDelinquencyMSNoticeCollection
    {
    }

    #endregion

    #region DelinquencyMSLog

    public interface IDelinquencyMSLogBase : IDelinquencyMSAction
    {
        int MilestoneLogKey { get; set; }
        LogType LogType { get; }
    }

    public interface IDelinquencyMSLog : IDelinquencyMSLogBase, IComponent
    {
        Result GetDelinquencyMSLogsCount(ref int p_Count);
    }

    /// <summary>A log entry a milestone writes.</summary>
    public class DelinquencyMSLog : DelinquencyMSAction, IDelinquencyMSLog
    {
        public DelinquencyMSLog() : base("MilestoneLogKey")
        {
        }

        public int MilestoneLogKey { get { return Get<int>(); } set { Set(value); } }
        public LogType LogType { get { return Ref<LogType>(); } }

        /// <summary>The other rows of the milestone with the same log type and PerformOn.</summary>
        public Result GetDelinquencyMSLogsCount(ref int p_Count)
        {
            return GetSameActionCount("LogType", LogType, ref p_Count);
        }
    }

    public interface IDelinquencyMSLogCollection : IComponentCollection
    {
    }

    /// <summary>The logs of a milestone.</summary>
    public class DelinquencyMSLogCollection : ComponentCollection<DelinquencyMSLog>, IDelinquencyMSLogCollection
    {
    }

    #endregion

    #region DelinquencyMSDeposit

    public interface IDelinquencyMSDepositBase : IDelinquencyMSAction
    {
        int DelinquencyMSDepositKey { get; set; }
        ILineItemSetup DepositCharge { get; }
    }

    public interface IDelinquencyMSDeposit : IDelinquencyMSDepositBase, IComponent
    {
        Result GetDelinquencyMSDepositChargesCount(ref int p_Count);
    }

    /// <summary>A deposit demand (deposit line item) a milestone bills.</summary>
    public class DelinquencyMSDeposit : DelinquencyMSAction, IDelinquencyMSDeposit
    {
        public DelinquencyMSDeposit() : base("DelinquencyMSDepositKey")
        {
        }

        public int DelinquencyMSDepositKey { get { return Get<int>(); } set { Set(value); } }
        public ILineItemSetup DepositCharge { get { return Ref<LineItemSetup>(); } }

        /// <summary>The other rows of the milestone with the same deposit line item and PerformOn.</summary>
        public Result GetDelinquencyMSDepositChargesCount(ref int p_Count)
        {
            return GetSameActionCount("DepositCharge", DepositCharge, ref p_Count);
        }
    }

    public interface IDelinquencyMSDepositCollection : IComponentCollection
    {
    }

    /// <summary>The deposit demands of a milestone.</summary>
    public class DelinquencyMSDepositCollection : ComponentCollection<DelinquencyMSDeposit>, IDelinquencyMSDepositCollection
    {
    }

    #endregion

    #region DelinquencyMSOneoffPenalty

    public interface IDelinquencyMSOneoffPenaltyBase : IDelinquencyMSAction
    {
        int DelinquencyMSOneoffPenaltyKey { get; set; }
        ILineItemSetup OneOffCharge { get; }
    }

    public interface IDelinquencyMSOneoffPenalty : IDelinquencyMSOneoffPenaltyBase, IComponent
    {
        Result GetDelinquencyMSOneoffPenaltiesCount(ref int p_Count);
    }

    /// <summary>A one-off penalty (one-off line item) a milestone bills.</summary>
    public class DelinquencyMSOneoffPenalty : DelinquencyMSAction, IDelinquencyMSOneoffPenalty
    {
        public DelinquencyMSOneoffPenalty() : base("DelinquencyMSOneoffPenaltyKey")
        {
        }

        public int DelinquencyMSOneoffPenaltyKey { get { return Get<int>(); } set { Set(value); } }
        public ILineItemSetup OneOffCharge { get { return Ref<LineItemSetup>(); } }

        /// <summary>The other rows of the milestone with the same line item and PerformOn.</summary>
        public Result GetDelinquencyMSOneoffPenaltiesCount(ref int p_Count)
        {
            return GetSameActionCount("OneOffCharge", OneOffCharge, ref p_Count);
        }
    }

    public interface IDelinquencyMSOneoffPenaltyCollection : IComponentCollection
    {
    }

    /// <summary>The one-off penalties of a milestone.</summary>
    public class DelinquencyMSOneoffPenaltyCollection : ComponentCollection<DelinquencyMSOneoffPenalty>, IDelinquencyMSOneoffPenaltyCollection
    {
    }

    #endregion

    #region DelinquencyMSCreditRate

    public interface IDelinquencyMSCreditRate : IDelinquencyMSAction, IComponent
    {
        int DelinquencyMSCreditRateKey { get; set; }
        CreditRatingPoints CreditRatingPointsCode { get; }
        Result GetDelinquencyMSCreditRateCount(ref int p_Count);
    }

    /// <summary>The credit rating points a milestone gives.</summary>
    public class DelinquencyMSCreditRate : DelinquencyMSAction, IDelinquencyMSCreditRate
    {
        public DelinquencyMSCreditRate() : base("DelinquencyMSCreditRateKey")
        {
        }

        public int DelinquencyMSCreditRateKey { get { return Get<int>(); } set { Set(value); } }
        public CreditRatingPoints CreditRatingPointsCode { get { return Ref<CreditRatingPoints>(); } }

        /// <summary>The other rows of the milestone with the same credit rating code and PerformOn.</summary>
        public Result GetDelinquencyMSCreditRateCount(ref int p_Count)
        {
            return GetSameActionCount("CreditRatingPointsCode", CreditRatingPointsCode, ref p_Count);
        }
    }

    public interface IDelinquencyMSCreditRateCollection : IComponentCollection
    {
    }

    /// <summary>The credit ratings of a milestone.</summary>
    public class DelinquencyMSCreditRateCollection : ComponentCollection<DelinquencyMSCreditRate>, IDelinquencyMSCreditRateCollection
    {
    }

    #endregion
}
