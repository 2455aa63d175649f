/*
 * Checks the data and result rules that the screen tests lean on, each against a fresh DataStore:
 * how Result values combine, the codes Add and Update return for a duplicate or a stale row, that
 * references load with their owner and can be filtered through, that a schema-built DataSource
 * counts matching rows, and how formula names are resolved.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Resources;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>The stand-in platform's rules that the jobs rest on.</summary>
    public class PlatformTests
    {
        public PlatformTests()
        {
            // xUnit builds a new instance for every test, so no rows carry over between tests.
            DataStore.Current = new DataStore();
        }

        [Fact]
        public void ResultKeepsFirstFailureAndNoDataFoundSurvivesSuccesses()
        {
            Result l_First = new Result(null, 5, ResultSeverity.Error, "first");
            // Adding keeps the first failure: code 5 and its text survive the later Fatal result
            // with code 6.
            Result l_Sum = Result.Success + l_First + new Result(null, 6, ResultSeverity.Fatal, "second");
            Assert.True(l_Sum.HasFailed);
            Assert.Equal(5, l_Sum.Code);
            Assert.Equal("first", l_Sum.Description);

            // NoDataFound stays flagged through later successes, yet the sum still counts as
            // success.
            Result l_NoData = Result.Success + Result.NoDataFound + Result.Success;
            Assert.True(l_NoData.IsSuccess);
            Assert.True(l_NoData.IsNoDataFound);
            // ApplicationError severity is not success, even with an empty description.
            Assert.False(new Result(null, 1, ResultSeverity.ApplicationError, "").IsSuccess);
        }

        [Fact]
        public void AddOfADuplicateIDFailsWith6011()
        {
            Assert.True(new DelinquencyGroup { Code = "G1" }.Add().IsSuccess);
            // Same code on the same entity: the second Add fails with 6011.
            Result l_Result = new DelinquencyGroup { Code = "G1" }.Add();
            Assert.Equal(6011, l_Result.Code);
        }

        [Fact]
        public void StaleUpdateFailsWith2018()
        {
            DelinquencyGroup l_Group = new DelinquencyGroup { Code = "G1" };
            l_Group.Add();
            DelinquencyGroup l_Other = new DelinquencyGroup { GroupKey = l_Group.GroupKey };
            // l_Other loads the saved row and updates it first, so l_Group still holds the state
            // from before that update and its Update returns 2018.
            l_Other.LoadByKey();
            Assert.True(l_Other.Update().IsSuccess);
            Assert.Equal(2018, l_Group.Update().Code);
        }

        [Fact]
        public void ReferenceIsLoadedWithItsOwner()
        {
            new Employee { EmployeeID = "E1", Name = "Ann Lee" }.Add();
            DelinquencyScheme l_Scheme = new DelinquencyScheme { Code = "S1" };
            l_Scheme.CollectionsManager.EmployeeID = "E1";
            l_Scheme.Add();

            DelinquencyScheme l_Loaded = new DelinquencyScheme { SchemeKey = l_Scheme.SchemeKey };
            // Loading the scheme also fills its manager's Name from the Employee row, not just the
            // stored ID.
            Assert.True(l_Loaded.LoadByKey().IsSuccess);
            Assert.Equal("Ann Lee", l_Loaded.CollectionsManager.Name);
        }

        [Fact]
        public void FilterGoesThroughAReferencePath()
        {
            DelinquencyScheme l_Scheme = new DelinquencyScheme { Code = "S1" };
            l_Scheme.Add();
            DelinquencyMilestone l_Milestone = new DelinquencyMilestone { Code = "M1" };
            l_Milestone.Scheme.SchemeKey = l_Scheme.SchemeKey;
            l_Milestone.Add();

            DBOperativeCollection l_Filter = new DBOperativeCollection();
            // The path walks from the milestone through its Scheme reference to the scheme's Code.
            l_Filter.Add(new IDOperativeByCommonID("Billing", "DelinquencyMilestone.Scheme.Code", ComparisonOperator.Equals, "S1"));
            DelinquencyMilestone l_Found = new DelinquencyMilestone();
            Assert.False(l_Found.Load(l_Filter).IsNoDataFound);
            Assert.Equal("M1", l_Found.Code);

            // Swapping the filter to S2, which no scheme has, gives no data.
            l_Filter[0] = new IDOperativeByCommonID("Billing", "DelinquencyMilestone.Scheme.Code", ComparisonOperator.Equals, "S2");
            Assert.True(new DelinquencyMilestone().Load(l_Filter).IsNoDataFound);
        }

        [Fact]
        public void SelectCountCountsTheMatchingRowsOfTheSchemaTable()
        {
            new DelinquencyGroup { Code = "G1" }.Add();
            DelinquencyGroup l_Group = new DelinquencyGroup { Code = "G2" };
            // G1 keeps the default setup key while G2 points to setup 7, so the count must skip
            // G1.
            l_Group.DelinquencySetup.DelinquencySetupKey = 7;
            l_Group.Add();

            CDBSchema l_Schema = new CDBSchema();
            SchemaLoader l_Loader = new SchemaLoader(DataStore.Current);
            Assert.True(l_Loader.GenerateSchemaByCommonID("Billing", "DelinquencyGroup", ref l_Schema).IsSuccess);
            DataSource l_Source = new DataSource();
            l_Source.Init(l_Schema, DataStore.Current);
            DBOperativeCollection l_Wheres = new DBOperativeCollection();
            l_Wheres.Add(new IDOperativeByCommonID("Billing", "DelinquencyGroup.DelinquencySetup", ComparisonOperator.EqualTo, "7"));
            int l_Count = 0;
            // The first collection is left empty; the where filter alone narrows the count to 1.
            l_Source.SelectCount(new DBOperativeCollection(), l_Wheres, ref l_Count);
            Assert.Equal(1, l_Count);
        }

        [Fact]
        public void ValidateFormulaFindsByDisplayNameOfTheWorkObjectEvent()
        {
            new Welririx.Core.Business.Formula { WorkObject = "W", EventName = "E", DisplayName = "F1" }.Add();
            int l_Key;
            string l_Name;
            // The match is on work object, event and display name; F1, as the first Formula row,
            // has key 2.
            Assert.True(new AppletUtilities().ValidateFormula(null, "W", "E", "F1", out l_Key, out l_Name).IsSuccess);
            Assert.Equal(2, l_Key);
            // The same name under another event is not found, and the key comes back as 0.
            new AppletUtilities().ValidateFormula(null, "W", "Other", "F1", out l_Key, out l_Name);
            Assert.Equal(0, l_Key);
        }
    }
}
