/*
 * Drives the Collections Setup applet through a text Script, one test per milestone action grid,
 * checking its messages and the components left in the in-memory store. Each test seeds lookup
 * rows with "row" commands, opens the grid's tree node and fires OnClickNode, then runs add, edit
 * and delete commands, each followed by the grid event that acts on it. Outcomes are read two
 * ways: Run's text output, searched for expected messages or shown rows, and the stored
 * components, loaded by entity name. Grid row 2 is the first record in a grid, as Notices shows by
 * deleting Letter1's notice through it.
 */
using Welririx.Core.Business;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>Job 8: each kind of milestone action is added, checked, edited and deleted from its grid.</summary>
    public class ActionTests
    {
        /// <summary>
        /// Run's output carries each message with a "message: " prefix, so tests find these with
        /// Assert.Contains rather than comparing the whole output.
        /// </summary>
        private const string Duplicate = "message: This record already exists.";
        private const string BadPerformOn = "message: The Perform On option is not valid for this action.";

        /// <summary>
        /// Seeds the store before the node is clicked, so the grid and its lookups can see the
        /// seeded rows when the node opens.
        /// </summary>
        private static Script OnGrid(string p_Node, params string[] p_Rows)
        {
            Script l_Script = new Script().WithMilestone();
            l_Script.Run(p_Rows);
            l_Script.Run("node " + p_Node, "event OnClickNode");
            return l_Script;
        }

        /// <summary>
        /// Fails unless exactly one T is stored, which also proves that a rejected add or a
        /// duplicate left nothing extra behind.
        /// </summary>
        private static T Stored<T>() where T : Component
        {
            return (T)Assert.Single(Component.LoadAll(typeof(T).Name, null));
        }

        /// <summary>
        /// Counts stored T by entity name, which is the class name here; delete tests expect 0
        /// after removing the only record.
        /// </summary>
        private static int Count<T>()
        {
            return Component.LoadAll(typeof(T).Name, null).Count;
        }

        [Fact]
        public void ServiceRequests()
        {
            // Only SR1 is seeded, so SR9 must fail the request type check.
            Script l_Script = OnGrid("MLServiceRequest_2_0", "row ServiceRequestType RequestType=SR1");
            Assert.Contains("message: The service request type is not valid.",
                l_Script.Run("grid grdServiceRequest add gcServiceRequestCode=SR9 gdPerformOn=All_Selected", "event OnCreateCollectionsMsServiceRequest"));
            l_Script.Run("grid grdServiceRequest add gcServiceRequestCode=SR1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsServiceRequest");
            Assert.Contains(Duplicate, l_Script.Run("grid grdServiceRequest add gcServiceRequestCode=SR1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsServiceRequest"));
            // SR1 is already stored, and the output must still contain the Perform On message for
            // Consider_Only.
            Assert.Contains(BadPerformOn, l_Script.Run("grid grdServiceRequest add gcServiceRequestCode=SR1 gdPerformOn=Consider_Only", "event OnCreateCollectionsMsServiceRequest"));

            // Row 2 is the single service request stored so far.
            l_Script.Run("grid grdServiceRequest edit 2 gcAutoGenerate=Y", "event OnEditCollectionsMSServiceRequest");
            Assert.True(Stored<DelinquencyMSServiceRequest>().AutoGenerate);
            l_Script.Run("grid grdServiceRequest delete 2", "event OnDeleteCollectionsMSServiceRequest");
            Assert.Equal(0, Count<DelinquencyMSServiceRequest>());
        }

        [Fact]
        public void OneoffCharges()
        {
            // DEP is a line item but its TypeIndicator is DEPOSIT, so only FEE counts as a one-off
            // charge and DEP is rejected.
            Script l_Script = OnGrid("MLOneoffCharge_2_1", "row LineItemSetup Code=FEE TypeIndicator=ONE_OFF_CHARGE", "row LineItemSetup Code=DEP TypeIndicator=DEPOSIT");
            Assert.Contains("message: The one-off charge is not valid.",
                l_Script.Run("grid grdOneoffCharge add gcOneoffCharge=DEP gdPerformOn=All_Selected", "event OnCreateCollectionsMsOneoffCharge"));
            // This Consider_Only add comes before any valid add, so nothing is stored yet and the
            // later Stored call still finds exactly one.
            Assert.Contains(BadPerformOn, l_Script.Run("grid grdOneoffCharge add gcOneoffCharge=FEE gdPerformOn=Consider_Only", "event OnCreateCollectionsMsOneoffCharge"));
            l_Script.Run("grid grdOneoffCharge add gcOneoffCharge=FEE gdPerformOn=All_Selected", "event OnCreateCollectionsMsOneoffCharge");
            Assert.Equal("FEE", Stored<DelinquencyMSOneoffCharge>().OneoffCharge.Code);

            l_Script.Run("grid grdOneoffCharge edit 2 gdDisplayOrder=4", "event OnEditCollectionsMSOneoffCharge");
            Assert.Equal(4, Stored<DelinquencyMSOneoffCharge>().DisplayOrder);
            l_Script.Run("grid grdOneoffCharge delete 2", "event OnDeleteCollectionsMSOneoffCharge");
            Assert.Equal(0, Count<DelinquencyMSOneoffCharge>());
        }

        [Fact]
        public void Alerts()
        {
            // Four resolution codes are seeded so that each of the alert's four resolution fields
            // can be resolved by its code.
            Script l_Script = OnGrid("MLAlert_2_2", "row AlertDefinition Code=A1", "row DelinquencyResolution Code=INC", "row DelinquencyResolution Code=DEC",
                "row DelinquencyResolution Code=BELOW", "row DelinquencyResolution Code=PAID");
            Assert.Contains("message: The alert code is not valid.", l_Script.Run("grid gridMSAlert add gcAlertDefineKey=A9 gdPerformOn=All_Selected", "event OnCreateCollectionsMSAlert"));
            // Unlike the other grids, an alert added with Consider_Only is not rejected; the next
            // assertion expects it stored as All_Selected.
            l_Script.Run("grid gridMSAlert add gcAlertDefineKey=A1 gdPerformOn=Consider_Only gcApplyToAccount=Y gcIncrement=INC gcDecrement=DEC gcFormula=BELOW gcFullPayment=PAID",
                "event OnCreateCollectionsMSAlert");
            DelinquencyMSAlert l_Alert = Stored<DelinquencyMSAlert>();
            Assert.Equal(PerformDMSActionType.All_Selected, l_Alert.PerformOn);
            Assert.Equal("INC DEC BELOW PAID", string.Join(" ", l_Alert.IncrementResolution.Code, l_Alert.DecrementResolution.Code, l_Alert.BelowResolution.Code, l_Alert.PaidOffResolution.Code));
            // Duplicate detection ignores the Perform On value here: A1 with All_Selected matches
            // the A1 alert stored above.
            Assert.Contains(Duplicate, l_Script.Run("grid gridMSAlert add gcAlertDefineKey=A1 gdPerformOn=All_Selected", "event OnCreateCollectionsMSAlert"));

            // No alert reason row is seeded, yet the edit is expected to store reason code R1.
            l_Script.Run("grid gridMSAlert edit 2 gcAlertReason=R1", "event OnEditCollectionsMSAlert");
            Assert.Equal("R1", Stored<DelinquencyMSAlert>().Reason.Code);
            // Editing only the reason must leave ApplyToAccount true, as set on the add.
            Assert.True(Stored<DelinquencyMSAlert>().ApplyToAccount);
            l_Script.Run("grid gridMSAlert delete 2", "event OnDeleteCollectionsMSAlert");
            Assert.Equal(0, Count<DelinquencyMSAlert>());
        }

        [Fact]
        public void Notices()
        {
            // The assertions rely on each entity's first seeded row getting key 2: Letter1 is
            // setup key 2, Letter2 key 3.
            Script l_Script = OnGrid("MLNotice_2_3", "row CorrespondenceProcessSetup Name=Letter1", "row CorrespondenceProcessSetup Name=Letter2",
                "row Formula WorkObject=Welririx.Billing.DelinquencyMSNotice EventName=ConditionFormula DisplayName=Cond1");
            Assert.Contains("message: The formula is not valid.",
                l_Script.Run("grid grdMSNotice add gcCorrespondenceProcessSetupKey=2 gdPerformOn=All_Selected gcNoticeConditionFormula=Nope", "event OnCreateCollectionsMsNotice"));
            // The bad formula is reported, yet the notice is still stored, with a formula handler
            // key of 0.
            Assert.Equal(0, Stored<DelinquencyMSNotice>().ConditionFormula.HandlerKey);
            // No formula column is given, so this notice is stored with no formula, shown as an
            // empty cell below.
            l_Script.Run("grid grdMSNotice add gcCorrespondenceProcessSetupKey=3 gdPerformOn=All_Selected", "event OnCreateCollectionsMsNotice");
            Assert.Equal(2, Count<DelinquencyMSNotice>());

            l_Script.Run("grid grdMSNotice edit 2 gcNoticeConditionFormula=Cond1", "event OnEditCollectionsMsNotice");
            // Shown rows are pipe-separated: setup name, Perform On, then formula display name.
            string l_Shown = l_Script.Run("show");
            Assert.Contains("Letter1 | All_Selected | Cond1", l_Shown);
            Assert.Contains("Letter2 | All_Selected | ", l_Shown);
            l_Script.Run("grid grdMSNotice delete 2", "event OnDeleteCollectionsMSNotice");
            // Deleting row 2 removed Letter1's notice, the first record, so only Letter2's is
            // left.
            Assert.Equal("Letter2", Stored<DelinquencyMSNotice>().CorrespondenceProcessSetup.Name);
        }

        [Fact]
        public void Logs()
        {
            Script l_Script = OnGrid("MLLog_2_4", "row LogType Code=L1");
            // Logs use the dgLog column for their code, not a gc prefix like the other grids.
            Assert.Contains("message: The log type code is not valid.", l_Script.Run("grid grdMSLogs add dgLog=L9 gdPerformOn=All_Selected", "event OnCreateCollectionsMsLog"));
            l_Script.Run("grid grdMSLogs add dgLog=L1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsLog");
            Assert.Contains(Duplicate, l_Script.Run("grid grdMSLogs add dgLog=L1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsLog"));
            // L1 is already stored, and the output must still contain the Perform On message for
            // Consider_Only.
            Assert.Contains(BadPerformOn, l_Script.Run("grid grdMSLogs add dgLog=L1 gdPerformOn=Consider_Only", "event OnCreateCollectionsMsLog"));

            l_Script.Run("grid grdMSLogs edit 2 gdDisplayOrder=3", "event OnEditCollectionsMsLog");
            Assert.Equal(3, Stored<DelinquencyMSLog>().DisplayOrder);
            l_Script.Run("grid grdMSLogs delete 2", "event OnDeleteCollectionsMSLog");
            Assert.Equal(0, Count<DelinquencyMSLog>());
        }

        [Fact]
        public void DepositDemandsStayBehindTheLicence()
        {
            // Expands the scheme action node and opens no grid; neither deposit demand node may
            // appear in the shown tree or be reachable by name.
            Script l_Script = new Script().WithMilestone().Expand("SchemeAction_2_2");
            Assert.DoesNotContain("DepositDemand", l_Script.Run("show"));
            Assert.Contains("The tree shows no node MLDepositDemand_2_5", l_Script.Run("node MLDepositDemand_2_5"));
            Assert.Contains("The tree shows no node DADepositDemand_2_5", l_Script.Run("node DADepositDemand_2_5"));
        }

        [Fact]
        public void OneoffPenalties()
        {
            Script l_Script = OnGrid("MLOneoffPenalty_2_6", "row LineItemSetup Code=FEE TypeIndicator=ONE_OFF_CHARGE");
            // NONE matches no seeded line item, so the penalty charge check rejects it.
            Assert.Contains("message: The one-off penalty charge is not valid.",
                l_Script.Run("grid grdOneoffPenalty add gcOneoffCharge=NONE gdPerformOn=All_Selected", "event OnCreateCollectionsMsOneoffPenalty"));
            // This Consider_Only add comes before any valid add, so the later Stored calls still
            // find exactly one penalty.
            Assert.Contains(BadPerformOn, l_Script.Run("grid grdOneoffPenalty add gcOneoffCharge=FEE gdPerformOn=Consider_Only", "event OnCreateCollectionsMsOneoffPenalty"));
            l_Script.Run("grid grdOneoffPenalty add gcOneoffCharge=FEE gdPerformOn=All_Selected", "event OnCreateCollectionsMsOneoffPenalty");
            Assert.Contains(Duplicate, l_Script.Run("grid grdOneoffPenalty add gcOneoffCharge=FEE gdPerformOn=All_Selected", "event OnCreateCollectionsMsOneoffPenalty"));

            l_Script.Run("grid grdOneoffPenalty edit 2 gdDisplayOrder=6", "event OnEditCollectionsMSOneoffPenalty");
            Assert.Equal(6, Stored<DelinquencyMSOneoffPenalty>().DisplayOrder);
            l_Script.Run("grid grdOneoffPenalty delete 2", "event OnDeleteCollectionsMSOneoffPenalty");
            Assert.Equal(0, Count<DelinquencyMSOneoffPenalty>());
        }

        [Fact]
        public void CreditRatings()
        {
            // The formula is seeded for the DelinquencyMSCreditRate work object and
            // ConditionFormula event, so the popup lookup can list it.
            Script l_Script = OnGrid("MLCreditRating_2_7", "row CreditRatingPoints Code=CR1",
                "row Formula WorkObject=Welririx.Billing.DelinquencyMSCreditRate EventName=ConditionFormula DisplayName=CrCond");
            Assert.Contains("message: The credit rating code is not valid.",
                l_Script.Run("grid grdCreditRate add gcCreditRatingPointCode=CR9 gdPerformOn=All_Selected", "event OnCreateCollectionsMsCreditRating"));
            // Picking row 1 of the popup selects the seeded formula, whose key is 2, and the add
            // that follows stores it as the condition formula.
            l_Script.Run("event OnConditionFormulaPopup", "pick 1",
                "grid grdCreditRate add gcCreditRatingPointCode=CR1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsCreditRating");
            Assert.Equal(2, Stored<DelinquencyMSCreditRate>().ConditionFormula.HandlerKey);
            Assert.Contains(Duplicate, l_Script.Run("grid grdCreditRate add gcCreditRatingPointCode=CR1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsCreditRating"));

            // Credit ratings edit display order through gcDisplayOrder, where the charge, penalty
            // and log grids use gdDisplayOrder.
            l_Script.Run("grid grdCreditRate edit 2 gcDisplayOrder=8", "event OnEditCollectionsMSCreditRating");
            Assert.Equal(8, Stored<DelinquencyMSCreditRate>().DisplayOrder);
            l_Script.Run("grid grdCreditRate delete 2", "event OnDeleteCollectionsMSCreditRating");
            Assert.Equal(0, Count<DelinquencyMSCreditRate>());
        }
    }
}
