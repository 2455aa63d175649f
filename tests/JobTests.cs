/*
 * Drives the Collections Setup screens through Script, feeding it the console commands a user
 * would give (open an applet, pick a tree node, fire an event, set a field, add reference rows,
 * pick from a search) and asserting on the text each Run returns. After the screen work, the
 * helpers read rows back from the component layer to prove what was saved. Tree nodes are named by
 * type and keys, so later steps depend on the order in which earlier steps made rows; the keys
 * seen here start at 2 and rise by one per row of a table.
 */
using System.Linq;
using Welririx.Core.Business;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>Each job of Collections Setup, run from the console as a user does.</summary>
    public class JobTests
    {
        /// <summary>
        /// Reads every stored row of the entity named after T and casts the one at p_Index; Job11
        /// relies on index 1 being the second row saved.
        /// </summary>
        private static T Stored<T>(int p_Index = 0) where T : Component
        {
            return (T)Component.LoadAll(typeof(T).Name, null)[p_Index];
        }

        /// <summary>
        /// Counts rows by entity name, so a refused save can be proved by an unchanged count.
        /// </summary>
        private static int Count(string p_Entity)
        {
            return Component.LoadAll(p_Entity, null).Count;
        }

        [Fact]
        public void Job01_OpenMakesTheSetupRecordOnceAndOffersCreateGroup()
        {
            Script l_Script = new Script();
            Assert.Contains("tab: Collections", l_Script.Run("open Welririx.Billing.CollectionsSetupApplet"));
            // Opening a second time must reuse the setup record, hence the count of 1.
            l_Script.Run("open Welririx.Billing.CollectionsSetupApplet");
            Assert.Equal(1, Count("DelinquencySetup"));
            // The root node is named with the setup's key 2 and offers Create Group.
            Assert.Contains("Setup_0_2 \"Collections\" [menu: Create Group]", l_Script.Run("show"));
        }

        [Fact]
        public void Job02_ExpandingNodesShowsTheTree()
        {
            Script l_Script = new Script().WithMilestone();
            // Each level is listed only once its node is expanded, so the calls go top-down.
            Assert.Contains("add Group_0_2 \"G1\"", l_Script.Run("node Setup_0_2", "event OnExpandNode"));
            Assert.Contains("add Scheme_2_2 \"S1\"", l_Script.Run("node Group_0_2", "event OnExpandNode"));
            string l_Scheme = l_Script.Run("node Scheme_2_2", "event OnExpandNode");
            Assert.Contains("SchemeAction_2_2 \"Collections Actions\"", l_Scheme);
            Assert.Contains("SchemeMilestone_2_2 \"Collections Milestones\"", l_Scheme);
            // The label joins the milestone code with its level in brackets, so M1 at level 1
            // gives M1(1), as Job05 also shows.
            Assert.Contains("add Milestone_2_2 \"M1(1)\"", l_Script.Run("node SchemeMilestone_2_2", "event OnExpandNode"));
            string l_Actions = l_Script.Run("node Milestone_2_2", "event OnExpandNode");
            // A milestone expands to seven action nodes, all prefixed ML, and no Deposit Demand
            // node.
            Assert.Equal(7, l_Actions.Split('\n').Count(l => l.Contains("tree: add ML")));
            Assert.DoesNotContain("Deposit Demand", l_Actions);
            Assert.Contains("add DAAlert_2_2 \"Alerts\"", l_Script.Run("node SchemeAction_2_2", "event OnExpandNode"));
        }

        [Fact]
        public void Job03_GroupIsCreatedEditedAndADuplicateCodeRefused()
        {
            Script l_Script = new Script().WithGroup();
            Assert.Equal("G1", Stored<DelinquencyGroup>().Code);
            // Opening an existing group locks its code, so fields such as the display order are
            // what can change.
            l_Script.Run("node Group_0_2", "event OnContextMenuClick \"Open Group\"");
            Assert.Contains("ebGroupKey = G1 (read-only)", l_Script.Run("show"));
            // A successful save closes the popup; Stored then proves that DisplayOrder 5 reached
            // the store.
            Assert.Contains("popup closed", l_Script.Run("set ebDisplayOrder 5", "event OnSaveRecord"));
            Assert.Equal(5, Stored<DelinquencyGroup>().DisplayOrder);

            // A second G1 is refused with a message, the popup stays open and the row count stays
            // at 1.
            l_Script.Run("node Setup_0_2", "event OnContextMenuClick \"Create Group\"", "set ebGroupKey G1");
            string l_Shown = l_Script.Run("event OnSaveRecord");
            Assert.Contains("message: This record already exists", l_Shown);
            Assert.DoesNotContain("popup closed", l_Shown);
            Assert.Equal(1, Count("DelinquencyGroup"));
        }

        [Fact]
        public void Job04_SchemeNeedsAManagerOrAnAgencyButNotBothExceptLiens()
        {
            Script l_Script = new Script().WithGroup();
            l_Script.Run("row Employee EmployeeID=E1 Name=Ann", "row ContactIdentity LastName=Agency",
                "node Group_0_2", "event OnContextMenuClick \"Create Scheme\"", "set ebSchemeKey S1");
            // Saving with neither a manager nor an agency shows the same message as saving with
            // both.
            Assert.Contains("message: Select a collections manager or a collections agency, not both.", l_Script.Run("event OnSaveRecord"));
            string l_Both = l_Script.Run("set ebCollectionsManager E1", "set ebCollectionsAgency 2", "event OnSaveRecord");
            Assert.Contains("not both", l_Both);
            Assert.DoesNotContain("popup closed", l_Both);
            // Agency 0 means none, so clearing it leaves only the manager and the save succeeds.
            Assert.Contains("popup closed", l_Script.Run("set ebCollectionsAgency 0", "event OnSaveRecord"));
            Assert.Equal("E1", Stored<DelinquencyScheme>().CollectionsManager.EmployeeID);

            // A scheme coded Liens saves with no manager or agency; as the second scheme its node
            // is Scheme_2_3, and the group is expanded again so that node is listed.
            l_Script.Run("node Group_0_2", "event OnContextMenuClick \"Create Scheme\"", "set ebSchemeKey Liens", "event OnSaveRecord");
            l_Script.Expand("Group_0_2").Run("node Scheme_2_3", "event OnContextMenuClick \"Open Scheme\"");
            Assert.Equal(2, Count("DelinquencyScheme"));
            // For the Liens scheme the manager box is hidden.
            Assert.Contains("ebCollectionsManager =  (hidden)", l_Script.Run("show"));
        }

        [Fact]
        public void Job05_MilestoneSpecifierSwapsItsViewAndAFormulaNeedsAName()
        {
            Script l_Script = new Script().WithScheme();
            l_Script.Run("row Formula WorkObject=Welririx.Billing.CollectionsMilestone EventName=DurationFormula DisplayName=Dur30",
                "node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"", "set ebMilestoneCode M1", "set ebLevel 1");
            // Choosing Formula swaps the duration control's view to the formula entry control.
            Assert.Contains("view: uccDuration shows CollectionsSetupMS_DurationFormula.ascx",
                l_Script.Run("set ddDurationSpecifier Formula", "event OnSelectDuration"));
            // With Formula chosen but no name entered, the save is refused and no milestone row is
            // written.
            Assert.Contains("message: Enter a formula name", l_Script.Run("event OnSaveRecord"));
            Assert.Equal(0, Count("DelinquencyMilestone"));

            // The text-change event resolves Dur30 to its formula row, which has key 2 as the
            // first Formula row.
            l_Script.Run("set ebDurationFormula Dur30", "event OnFormulaModeTextChange from ebDurationFormula", "event OnSaveRecord");
            Assert.Equal(2, Stored<DelinquencyMilestone>().DurationFormula.HandlerKey);
            Assert.Contains("add Milestone_2_2 \"M1(1)\"", l_Script.Run("node SchemeMilestone_2_2", "event OnExpandNode"));
        }

        [Fact]
        public void OpeningAMilestoneKeepsItsReversePaymentFormulaWhenResolveIsByValue()
        {
            Script l_Script = new Script().WithScheme();
            l_Script.Run("row Formula WorkObject=Welririx.Billing.CollectionsMilestone EventName=ReversePayMilestoneFormula DisplayName=Rev1",
                "node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"", "set ebMilestoneCode M1", "set ebLevel 1",
                "set ddPaymentReversalMileStone Formula", "event OnSelectReversePaymentFormula",
                "set ebPaymentReverseMilestoneFormula Rev1", "event OnFormulaModeTextChange from ebPaymentReverseMilestoneFormula", "event OnSaveRecord");
            // Reopens the saved milestone and saves it unchanged; the reverse payment formula must
            // keep key 2 and not be cleared by loading the screen.
            l_Script.Expand("SchemeMilestone_2_2").Run("node Milestone_2_2", "event OnContextMenuClick \"Open Milestone\"");
            Assert.Contains("popup closed", l_Script.Run("event OnSaveRecord"));
            Assert.Equal(2, Stored<DelinquencyMilestone>().ReversePayMilestoneFormula.HandlerKey);
        }

        [Fact]
        public void OpeningALienMilestoneLocksItsLienBox()
        {
            Script l_Script = new Script().WithGroup();
            l_Script.Run("node Group_0_2", "event OnContextMenuClick \"Create Scheme\"", "set ebSchemeKey Liens", "event OnSaveRecord");
            // With only WithGroup run, the Liens scheme is the first scheme, so its nodes carry
            // key 2.
            l_Script.Expand("Group_0_2", "Scheme_2_2").Run("node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"",
                "set ebMilestoneCode L1", "set ebLevel 1", "event OnSaveRecord");
            l_Script.Expand("SchemeMilestone_2_2").Run("node Milestone_2_2", "event OnContextMenuClick \"Open Milestone\"");
            // Once the milestone exists, its lien box shows unticked and locked.
            Assert.Contains("chkLien = False (read-only)", l_Script.Run("show"));
        }

        [Fact]
        public void Job06_ClickingASchemeOrAMilestoneShowsItReadOnly()
        {
            Script l_Script = new Script().WithMilestone();
            // A single click shows the record read-only, unlike Open from the context menu.
            l_Script.Run("node Scheme_2_2", "event OnClickNode");
            Assert.Contains("ebSchemeKey = S1 (read-only)", l_Script.Run("show"));
            // M1 has no duration formula, so the value view is loaded and the duration shows 0.
            Assert.Contains("view: uccDuration shows CollectionsSetupMS_DurationValue.ascx", l_Script.Run("node Milestone_2_2", "event OnClickNode"));
            string l_Shown = l_Script.Run("show");
            Assert.Contains("ebMilestoneCode = M1 (read-only)", l_Shown);
            Assert.Contains("ebDuration = 0 (read-only)", l_Shown);
        }

        [Fact]
        public void Job07_SchemeActionNodeShowsTheActionsOfAllItsMilestones()
        {
            Script l_Script = new Script().WithMilestone();
            // M2 is the second milestone and gets key 3, hence the node Milestone_2_3 in the
            // expansion below.
            l_Script.Run("node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"", "set ebMilestoneCode M2", "set ebLevel 2", "event OnSaveRecord");
            l_Script.Expand("SchemeMilestone_2_2", "Milestone_2_2", "Milestone_2_3", "SchemeAction_2_2").Run("row LogType Code=L1", "node MLLog_2_4", "event OnClickNode", "grid grdMSLogs add dgLog=L1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsLog",
                "node MLLog_3_4", "event OnClickNode", "grid grdMSLogs add dgLog=L1 gdPerformOn=All_Selected", "event OnCreateCollectionsMsLog",
                "node DALog_2_4", "event OnClickNode");
            string l_Shown = l_Script.Run("show");
            // The scheme-level grid is read-only and adds a milestone column, listing rows from
            // both milestones.
            Assert.Contains("grid grdMSLogs (read-only): gcMilestone", l_Shown);
            Assert.Contains(") M1 | L1", l_Shown);
            Assert.Contains(") M2 | L1", l_Shown);
            // The grid refuses the delete, and firing the delete event anyway still leaves both
            // log rows.
            Assert.Contains("The grid grdMSLogs does not allow delete", l_Script.Run("grid grdMSLogs delete 2"));
            l_Script.Run("event OnDeleteCollectionsMSLog");
            Assert.Equal(2, Count("DelinquencyMSLog"));
            Assert.Contains("result: Success", l_Script.Run("node DAAlert_2_2", "event OnClickNode"));
        }

        [Fact]
        public void ConsoleRowAddsOnlyReferenceDataAndNothingOnAnUnknownField()
        {
            Script l_Script = new Script().WithMilestone();
            // Row only adds reference tables: an action table is refused, as is an unknown field,
            // and neither leaves a row behind.
            Assert.Contains("no table DelinquencyMSDeposit", l_Script.Run("row DelinquencyMSDeposit Milestone=2 PerformOn=All_Selected"));
            Assert.Contains("no field LogType.Nope", l_Script.Run("row LogType Code=L1 Nope=1"));
            Assert.Equal(0, Count("DelinquencyMSDeposit") + Count("LogType"));
        }

        [Fact]
        public void Job09_AgencyAndManagerArePickedOrTypedAndClearEachOther()
        {
            Script l_Script = new Script().WithScheme();
            l_Script.Run("row ContactIdentity FirstName=Bob LastName=Agency", "node Scheme_2_2", "event OnContextMenuClick \"Open Scheme\"");
            // E9 has no employee row, so validation fires on change and the save stays blocked.
            Assert.Contains("validation: ebCollectionsManager: The employee ID is not valid.",
                l_Script.Run("set ebCollectionsManager E9", "event OnCollectionsManagerChange from ebCollectionsManager"));
            Assert.DoesNotContain("popup closed", l_Script.Run("event OnSaveRecord"));
            l_Script.Run("event OnClickCollectionsAgencyPopup from ebCollectionsAgency");
            // Picking the agency fills its name and clears the manager, so the scheme then holds
            // only the agency.
            string l_Picked = l_Script.Run("pick 1", "show");
            Assert.Contains("ebCollectionsAgencyName = Agency", l_Picked);
            Assert.Contains("ebCollectionsManager = \n", l_Picked);
            Assert.Contains("popup closed", l_Script.Run("event OnSaveRecord"));
            // The picked contact is stored by its key, which is 2 here.
            Assert.Equal(2, Stored<DelinquencyScheme>().CollectionsAgency.IdentityKey);

            l_Script.Expand("Group_0_2").Run("node Scheme_2_2", "event OnContextMenuClick \"Open Scheme\"",
                "set ebCollectionsManager E1", "event OnCollectionsManagerChange from ebCollectionsManager");
            // Typing a valid ID fills the employee's name from the Employee row.
            Assert.Contains("ebCollectionsManagerName = Ann Lee", l_Script.Run("show"));
            l_Script.Run("event OnSaveRecord");
            Assert.Equal("E1", Stored<DelinquencyScheme>().CollectionsManager.EmployeeID);
            // Choosing a manager resets the stored agency to key 0.
            Assert.Equal(0, Stored<DelinquencyScheme>().CollectionsAgency.IdentityKey);
        }

        [Fact]
        public void Job10_FormulasArePickedByPopupOrTypedByName()
        {
            Script l_Script = new Script().WithMilestone();
            l_Script.Run("row Formula WorkObject=Welririx.Billing.CollectionsGroup EventName=EntrySchemeFormula DisplayName=Entry1",
                "node Group_0_2", "event OnContextMenuClick \"Open Group\"", "event OnFormulaPopup from ebEntrySchemeFormula", "pick 1", "event OnSaveRecord");
            // Entry1 is the first Formula row, key 2; the popup pick stores it without any typing.
            Assert.Equal(2, Stored<DelinquencyGroup>().EntrySchemeFormula.HandlerKey);

            l_Script.Run("row Formula WorkObject=Welririx.Billing.CollectionsMilestone EventName=CreditRatingPointsFormula DisplayName=Cr1",
                "row Formula WorkObject=Welririx.Billing.CollectionsMilestone EventName=NextMilestoneFormula DisplayName=Next1",
                "node Milestone_2_2", "event OnContextMenuClick \"Open Milestone\"", "event OnFormulaPopup from ebCreditHistoryFormula", "pick 1",
                "set ddNextMileStone Formula", "event OnSelectNextFormula");
            // An unknown name is flagged on text change and blocks the save until a valid name is
            // typed.
            Assert.Contains("validation: ebNextMilestoneFormula: The formula is not valid.",
                l_Script.Run("set ebNextMilestoneFormula Nope", "event OnFormulaModeTextChange from ebNextMilestoneFormula"));
            Assert.DoesNotContain("popup closed", l_Script.Run("event OnSaveRecord"));
            Assert.Contains("popup closed", l_Script.Run("set ebNextMilestoneFormula Next1", "event OnFormulaModeTextChange from ebNextMilestoneFormula", "event OnSaveRecord"));
            // Formula keys follow the order the rows were added: Cr1 is 3 and Next1 is 4.
            Assert.Equal(3, Stored<DelinquencyMilestone>().CreditRatingPointsFormula.HandlerKey);
            Assert.Equal(4, Stored<DelinquencyMilestone>().NextMilestoneFormula.HandlerKey);
            l_Script.Expand("SchemeMilestone_2_2").Run("node Milestone_2_2", "event OnContextMenuClick \"Open Milestone\"");
            // Reopening shows the formula's display name, not its key.
            Assert.Contains("ebCreditHistoryFormula = Cr1", l_Script.Run("show"));

            l_Script.Run("event OnSaveRecord");
            l_Script.Expand("SchemeMilestone_2_2", "Milestone_2_2").Run("row Formula WorkObject=Welririx.Billing.DelinquencyMSNotice EventName=ConditionFormula DisplayName=Cond1",
                "row CorrespondenceProcessSetup Name=Letter1", "node MLNotice_2_3", "event OnClickNode", "event OnConditionFormulaPopup", "pick 1",
                "set gcCorrespondenceProcessSetupKey 2", "grid grdMSNotice add gdPerformOn=All_Selected", "event OnCreateCollectionsMsNotice");
            // The notice condition formula Cond1 is the fourth Formula row, key 5, picked from the
            // grid's popup before the row is added.
            Assert.Equal(5, Stored<DelinquencyMSNotice>().ConditionFormula.HandlerKey);
        }

        [Fact]
        public void Job11_DecrementMilestoneIsPickedFromItsSchemeOrTyped()
        {
            Script l_Script = new Script().WithMilestone();
            l_Script.Run("node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"", "set ebMilestoneCode M2", "set ebLevel 2");
            string l_Search = l_Script.Run("event OnDecrementMilestonePopupClick from ebDecrementMilestone");
            // Only M1 is listed because M2 is not saved yet; the line gives key 2 and code M1.
            Assert.Contains("1. (key 2) 2 | M1 | 1", l_Search);
            Assert.DoesNotContain("2. ", l_Search);
            Assert.Contains("ebDecrementMilestone = M1", l_Script.Run("pick 1", "show"));
            // A code that is not a milestone of this scheme is refused on text change.
            Assert.Contains("validation: ebNextMilestone: The milestone code is not a milestone of this scheme.",
                l_Script.Run("set ebNextMilestone M9", "event OnValueModeTextChange from ebNextMilestone"));
            l_Script.Run("set ebNextMilestone M1", "event OnValueModeTextChange from ebNextMilestone",
                "set ebPaymentReverseMilestone M1", "event OnValueModeTextChange from ebPaymentReverseMilestone", "event OnSaveRecord");

            // Index 1 is M2, and all three of its references resolve to M1's key 2.
            DelinquencyMilestone l_Saved = Stored<DelinquencyMilestone>(1);
            Assert.Equal(2, l_Saved.DecrementMilestone.MilestoneKey);
            Assert.Equal(2, l_Saved.NextMilestone.MilestoneKey);
            Assert.Equal(2, l_Saved.ReversePayMilestone.MilestoneKey);
            l_Script.Expand("SchemeMilestone_2_2").Run("node Milestone_2_3", "event OnContextMenuClick \"Open Milestone\"");
            // Reopening shows the referenced milestone by its code.
            Assert.Contains("ebDecrementMilestone = M1", l_Script.Run("show"));
        }

        [Fact]
        public void Job12_ResolutionCodeIsCheckedAgainstCollectionsOrLienResolutions()
        {
            Script l_Script = new Script().WithScheme();
            l_Script.Run("row CollectionsResolution Code=PAID", "row LienResolution Code=LIENPAID",
                "node SchemeMilestone_2_2", "event OnContextMenuClick \"Create Milestone\"", "set ebMilestoneCode M1", "set ebLevel 1");
            // LIENPAID exists only as a lien resolution, so a non-lien scheme refuses it.
            Assert.Contains("validation: ebResolutionCode: The resolution code is not valid.",
                l_Script.Run("set ebResolutionCode LIENPAID", "event OnValueModeTextChange from ebResolutionCode"));
            l_Script.Run("set ebResolutionCode PAID", "event OnSaveRecord");
            Assert.Equal("PAID", Stored<DelinquencyMilestone>().CollectionsResolutionCode.Code);

            l_Script.Run("node Group_0_2", "event OnContextMenuClick \"Create Scheme\"", "set ebSchemeKey Liens", "event OnSaveRecord");
            l_Script.Expand("Group_0_2", "Scheme_2_3").Run("node SchemeMilestone_3_3", "event OnContextMenuClick \"Create Milestone\"", "set ebMilestoneCode L1", "set ebLevel 1");
            // For a Liens scheme the lookup lists lien resolutions, and the pick lands in
            // LienResolutionCode.
            Assert.Contains("1. (key LIENPAID) LIENPAID", l_Script.Run("event OnResolutionCodeClick from ebResolutionCode"));
            l_Script.Run("pick 1", "event OnSaveRecord");
            Assert.Equal("LIENPAID", Stored<DelinquencyMilestone>(1).LienResolutionCode.Code);
        }

        [Fact]
        public void Job13_GridLookupsFillTheEditingRow()
        {
            Script l_Script = new Script().WithMilestone();
            l_Script.Run("row LineItemSetup Code=FEE TypeIndicator=ONE_OFF_CHARGE", "row LineItemSetup Code=DEP TypeIndicator=DEPOSIT",
                "row ServiceRequestType RequestType=SR1", "row CorrespondenceProcessSetup Name=Letter1", "row CreditRatingPoints Code=CR1",
                "node MLOneoffCharge_2_1", "event OnClickNode");
            // The one-off charge lookup lists only ONE_OFF_CHARGE items, so DEP is absent.
            string l_LineItems = l_Script.Run("event OnSelectOneoffCharge from gcOneoffCharge");
            Assert.Contains("FEE", l_LineItems);
            Assert.DoesNotContain("DEP", l_LineItems);
            l_Script.Run("pick 1", "grid grdOneoffCharge add gdPerformOn=All_Selected", "event OnCreateCollectionsMsOneoffCharge");
            Assert.Equal("FEE", Stored<DelinquencyMSOneoffCharge>().OneoffCharge.Code);
            // FEE2 is the second one-off item, hence pick 2; the edit updates the stored row
            // rather than adding one, so index 0 now holds FEE2 with its PerformOn kept.
            l_Script.Run("row LineItemSetup Code=FEE2 TypeIndicator=ONE_OFF_CHARGE", "event OnSelectOneoffCharge from gcOneoffCharge", "pick 2",
                "grid grdOneoffCharge edit 2", "event OnEditCollectionsMSOneoffCharge");
            Assert.Equal("FEE2", Stored<DelinquencyMSOneoffCharge>().OneoffCharge.Code);
            Assert.Equal(PerformDMSActionType.All_Selected, Stored<DelinquencyMSOneoffCharge>().PerformOn);

            // The service request, notice and credit rating lookups each fill the editing row
            // before it is created.
            l_Script.Run("node MLServiceRequest_2_0", "event OnClickNode", "event OnRequestTypePopup from gcServiceRequestCode", "pick 1",
                "grid grdServiceRequest add gdPerformOn=All_Selected", "event OnCreateCollectionsMsServiceRequest");
            Assert.Equal("SR1", Stored<DelinquencyMSServiceRequest>().ServiceRequest.RequestType);

            l_Script.Run("node MLNotice_2_3", "event OnClickNode", "event OnCorrespondenceProcessSetupPopup", "pick 1",
                "grid grdMSNotice add gdPerformOn=All_Selected", "event OnCreateCollectionsMsNotice");
            Assert.Equal("Letter1", Stored<DelinquencyMSNotice>().CorrespondenceProcessSetup.Name);

            l_Script.Run("node MLCreditRating_2_7", "event OnClickNode", "event OnCreditRatingCodePopupClick from gcCreditRatingPointCode", "pick 1",
                "grid grdCreditRate add gdPerformOn=All_Selected", "event OnCreateCollectionsMsCreditRating");
            Assert.Equal("CR1", Stored<DelinquencyMSCreditRate>().CreditRatingPointsCode.Code);
        }

        [Fact]
        public void Job14_DecrementMilestoneSearchListsTheMilestonesOfOneScheme()
        {
            Script l_Script = new Script().WithMilestone();
            l_Script.Run("node Group_0_2", "event OnContextMenuClick \"Create Scheme\"", "set ebSchemeKey S2", "set ebCollectionsManager E1", "event OnSaveRecord");
            l_Script.Expand("Group_0_2", "Scheme_2_3").Run("node SchemeMilestone_3_3", "event OnContextMenuClick \"Create Milestone\"", "set ebMilestoneCode X1", "set ebLevel 1", "event OnSaveRecord");
            // Opened directly with scheme key 3, the search lists that scheme's milestones, X1 and
            // not M1.
            string l_Shown = l_Script.Run("open Welririx.Billing.CollectionsSetupDecrementMilestoneApplet 3");
            Assert.Contains("| X1 |", l_Shown);
            Assert.DoesNotContain("| M1 |", l_Shown);
            // X1 is the second milestone row after M1 at 2, so the pick returns key 3.
            Assert.Contains("picked: 3", l_Script.Run("pick 1"));
        }

        [Fact]
        public void Job15_AgencyLookupListsThatContactOrAll()
        {
            Script l_Script = new Script();
            l_Script.Run("row ContactIdentity LastName=Adams", "row ContactIdentity LastName=Baker");
            // Adams and Baker get keys 2 and 3; key 3 lists only Baker, while key 1, which no
            // contact has, lists all.
            string l_One = l_Script.Run("open Welririx.Billing.IdentityLookupCollectionsAgencyPopupApplet 3");
            Assert.Contains("Baker", l_One);
            Assert.DoesNotContain("Adams", l_One);
            string l_All = l_Script.Run("open Welririx.Billing.IdentityLookupCollectionsAgencyPopupApplet 1");
            Assert.Contains("Adams", l_All);
            Assert.Contains("Baker", l_All);
        }
    }
}
