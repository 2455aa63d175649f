/*
 * Checks the Billing components' data rules directly against a fresh DataStore, without the
 * console: child collections load only the rows of the parent given, a milestone code clashes only
 * inside its scheme, the alert count skips the row doing the counting, and line-item lookups
 * filter by type. Rows are linked by setting keys on their reference members and saved with Add,
 * and the extension class lets a milestone be linked and added in one chain.
 */
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>The Billing components' rules that the jobs rest on.</summary>
    public class ComponentTests
    {
        public ComponentTests()
        {
            // xUnit makes a new instance for every test, so each test starts on an empty store and
            // no rows carry over.
            DataStore.Current = new DataStore();
        }

        [Fact]
        public void CollectionsLoadTheChildrenOfTheirParentOnly()
        {
            // G1 sits under setup 2, S1 under G1 and S2 under no group; M1 sits under S1 and M2
            // under key 99, which no scheme has, so each load below must skip one decoy.
            DelinquencyGroup l_Group = new DelinquencyGroup { Code = "G1" };
            l_Group.DelinquencySetup.DelinquencySetupKey = 2;
            l_Group.Add();
            DelinquencyScheme l_Scheme = new DelinquencyScheme { Code = "S1" };
            l_Scheme.Group.GroupKey = l_Group.GroupKey;
            l_Scheme.Add();
            new DelinquencyScheme { Code = "S2" }.Add();
            new DelinquencyMilestone { Code = "M1" }.WithScheme(l_Scheme.SchemeKey).Add();
            new DelinquencyMilestone { Code = "M2" }.WithScheme(99).Add();

            DelinquencyGroupCollection l_Groups = new DelinquencyGroupCollection();
            Assert.False(l_Groups.LoadDelinquencyGroupBySetup(2).IsNoDataFound);
            Assert.Equal(1, l_Groups.Count);
            // Setup 3 has no group, so the load reports no data rather than a failure.
            Assert.True(new DelinquencyGroupCollection().LoadDelinquencyGroupBySetup(3).IsNoDataFound);

            DelinquencySchemeCollection l_Schemes = new DelinquencySchemeCollection();
            l_Schemes.LoadDelinquencySchemeByGroup(l_Group.GroupKey);
            Assert.Equal("S1", Assert.Single(l_Schemes.Items()).Code);

            DelinquencyMilestoneCollection l_Milestones = new DelinquencyMilestoneCollection();
            l_Milestones.LoadDelinquencyMilestoneByScheme(l_Scheme.SchemeKey);
            Assert.Equal("M1", Assert.Single(l_Milestones.Items()).Code);
        }

        [Fact]
        public void MilestoneCodeIsUniqueWithinItsSchemeOnly()
        {
            new DelinquencyMilestone { Code = "M1" }.WithScheme(2).Add();
            // A second M1 in scheme 2 fails with 6011, while the same code in scheme 3 is
            // accepted.
            Assert.Equal(6011, new DelinquencyMilestone { Code = "M1" }.WithScheme(2).Add().Code);
            Assert.True(new DelinquencyMilestone { Code = "M1" }.WithScheme(3).Add().IsSuccess);
        }

        [Fact]
        public void CountRuleCountsOtherRowsOfTheSameMilestoneActionAndPerformOn()
        {
            new AlertDefinition { Code = "A1" }.Add();
            // A1 must exist before the alerts name it; only l_First is stored, and the other
            // alerts are unsaved probes.
            DelinquencyMSAlert l_First = NewAlert(2, PerformDMSActionType.All_Selected);
            l_First.Add();
            int l_Count = 0;

            // Each call overwrites l_Count: a probe on milestone 2 with All_Selected sees l_First,
            // changing either field gives 0, and l_First counting itself gives 0 because its own
            // row is left out.
            NewAlert(2, PerformDMSActionType.All_Selected).GetDelinquencyMSAlertsCount(ref l_Count);
            Assert.Equal(1, l_Count);
            NewAlert(2, PerformDMSActionType.Consider_Only).GetDelinquencyMSAlertsCount(ref l_Count);
            Assert.Equal(0, l_Count);
            NewAlert(3, PerformDMSActionType.All_Selected).GetDelinquencyMSAlertsCount(ref l_Count);
            Assert.Equal(0, l_Count);
            l_First.GetDelinquencyMSAlertsCount(ref l_Count);
            Assert.Equal(0, l_Count);
        }

        private static DelinquencyMSAlert NewAlert(int p_MilestoneKey, PerformDMSActionType p_PerformOn)
        {
            DelinquencyMSAlert l_Alert = new DelinquencyMSAlert { PerformOn = p_PerformOn };
            l_Alert.Milestone.MilestoneKey = p_MilestoneKey;
            l_Alert.Alert.Code = "A1";
            return l_Alert;
        }

        [Fact]
        public void LineItemLookupsFindTheCodeOfTheirTypeOnly()
        {
            new LineItemSetup { Code = "FEE", TypeIndicator = LineItemSetupTypeIndicator.ONE_OFF_CHARGE }.Add();
            LineItemSetupCollection l_LineItems = new LineItemSetupCollection();
            // No data maps to 0, so the assertion needs both a hit and exactly one row.
            Assert.Equal(1, (l_LineItems.LoadLineItemSetupCodeForOneoffCharge("FEE").IsNoDataFound ? 0 : l_LineItems.Count));
            Assert.True(l_LineItems.LoadLineItemSetupCodeForDepositCharge("FEE").IsNoDataFound);
        }
    }

    internal static class ComponentTestExtensions
    {
        public static DelinquencyMilestone WithScheme(this DelinquencyMilestone p_Milestone, int p_SchemeKey)
        {
            p_Milestone.Scheme.SchemeKey = p_SchemeKey;
            return p_Milestone;
        }

        /// <summary>
        /// Copies the enumeration into a List so that Assert.Single can check it.
        /// </summary>
        public static System.Collections.Generic.List<T> Items<T>(this Welririx.Core.Business.ComponentCollection<T> p_Collection) where T : Welririx.Core.Business.Component, new()
        {
            System.Collections.Generic.List<T> l_Items = new System.Collections.Generic.List<T>();
            foreach (T l_Item in p_Collection) l_Items.Add(l_Item);
            return l_Items;
        }
    }
}
