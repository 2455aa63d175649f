// Billing business components of the collections setup: the setup record, its collections group,
// the group's schemes and each scheme's milestones, with their collections.
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.Resources;

namespace Welririx.Billing
{
    /// <summary>Whether a milestone setting is a plain value or the result of a formula.</summary>
    public enum FormulaOrValue
    {
        /// <summary>
        /// Value is the first member and so numbered 0, which makes it the value an unset
        /// FormulaOrValue takes.
        /// </summary>
        Value,
        Formula
    }

    #region DelinquencySetup

    /// <summary>
    /// The setup record's interface; groups reach their setup through it.
    /// </summary>
    public interface IDelinquencySetup : IComponent
    {
        int DelinquencySetupKey { get; set; }
        string DelinquencySetupName { get; set; }
        bool IsCollectionsRecord { get; set; }
    }

    /// <summary>The collections setup record, the root of the collections tree; unique by name.</summary>
    public class DelinquencySetup : Component, IDelinquencySetup
    {
        /// <summary>
        /// The key field comes first, then DelinquencySetupName, the name the record is unique by.
        /// </summary>
        public DelinquencySetup() : base("DelinquencySetupKey", "DelinquencySetupName")
        {
        }

        public int DelinquencySetupKey { get { return Get<int>(); } set { Set(value); } }
        public string DelinquencySetupName { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// A plain flag; nothing in these components reads it.
        /// </summary>
        public bool IsCollectionsRecord { get { return Get<bool>(); } set { Set(value); } }
    }

    #endregion

    #region DelinquencyGroup

    public interface IDelinquencyGroup : IComponent
    {
        int GroupKey { get; set; }
        string Code { get; set; }
        FormulaReference EntrySchemeFormula { get; }
        /// <summary>
        /// The group's link to its setup record, exposed by interface while read as a
        /// DelinquencySetup.
        /// </summary>
        IDelinquencySetup DelinquencySetup { get; }
        /// <summary>
        /// Lets callers that hold only the interface add a group.
        /// </summary>
        Result AddCollectionsGroup();
    }

    /// <summary>A collections group of the setup record; unique by code.</summary>
    public class DelinquencyGroup : Component, IDelinquencyGroup
    {
        /// <summary>
        /// Unlike DelinquencyScheme and DelinquencyMilestone, only Code follows the key here, with
        /// no parent reference before it.
        /// </summary>
        public DelinquencyGroup() : base("GroupKey", "Code")
        {
        }

        public int GroupKey { get { return Get<int>(); } set { Set(value); } }
        public string Code { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// DisplayOrder is on the class only, so code holding IDelinquencyGroup must cast to reach
        /// it; the same holds for the scheme's and the milestone's DisplayOrder.
        /// </summary>
        public int DisplayOrder { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Read through Formula(), like each FormulaReference in these components.
        /// </summary>
        public FormulaReference EntrySchemeFormula { get { return Formula(); } }
        public IDelinquencySetup DelinquencySetup { get { return Ref<DelinquencySetup>(); } }

        /// <summary>Adds the group under the setup record its DelinquencySetup holds.</summary>
        public Result AddCollectionsGroup()
        {
            // Starting from Result.Success and adding Add's result gives back just the outcome of
            // Add. The method sets no field, so the DelinquencySetup link must already be set for
            // the group to land under the intended record.
            Result l_Result = Result.Success;
            l_Result += Add();
            return l_Result;
        }
    }

    public interface IDelinquencyGroupCollection : IComponentCollection
    {
        /// <summary>
        /// A non-generic indexer for callers of the interface, who get each group back as object
        /// and must cast it.
        /// </summary>
        object this[int p_Index] { get; }
        /// <summary>
        /// Takes the setup record's key, an int like DelinquencySetupKey.
        /// </summary>
        Result LoadDelinquencyGroupBySetup(int p_SetupKey);
    }

    /// <summary>The collections groups of a setup record.</summary>
    public class DelinquencyGroupCollection : ComponentCollection<DelinquencyGroup>, IDelinquencyGroupCollection
    {
        /// <summary>
        /// Explicit, so it shows only through the interface; it forwards to the collection's own
        /// indexer.
        /// </summary>
        object IDelinquencyGroupCollection.this[int p_Index] { get { return this[p_Index]; } }

        public Result LoadDelinquencyGroupBySetup(int p_SetupKey)
        {
            // The string names the group's DelinquencySetup reference, so renaming that property
            // means changing this string too.
            return LoadBy("DelinquencySetup", p_SetupKey);
        }
    }

    #endregion

    #region DelinquencyScheme

    public interface IDelinquencySchemeBase
    {
        string Code { get; set; }
    }

    public interface IDelinquencyScheme : IDelinquencySchemeBase, IComponent
    {
        int SchemeKey { get; set; }
        IDelinquencyGroup Group { get; }
        IEmployee CollectionsManager { get; }
        IContactIdentity CollectionsAgency { get; }
        FormulaReference EntryMilestoneFormula { get; }
    }

    /// <summary>A collections scheme of a group, run by a collections manager or an agency; its code is unique within its group.</summary>
    public class DelinquencyScheme : Component, IDelinquencyScheme
    {
        /// <summary>
        /// The key, then Group and Code: the parent reference comes before the code, as a code is
        /// unique only within its group.
        /// </summary>
        public DelinquencyScheme() : base("SchemeKey", "Group", "Code")
        {
        }

        public int SchemeKey { get { return Get<int>(); } set { Set(value); } }
        public string Code { get { return Get<string>(); } set { Set(value); } }
        public int DisplayOrder { get { return Get<int>(); } set { Set(value); } }
        public IDelinquencyGroup Group { get { return Ref<DelinquencyGroup>(); } }
        /// <summary>
        /// A scheme's manager is an Employee and its agency a ContactIdentity, both tables the
        /// console lets a user fill with row.
        /// </summary>
        public IEmployee CollectionsManager { get { return Ref<Employee>(); } }
        public IContactIdentity CollectionsAgency { get { return Ref<ContactIdentity>(); } }
        public FormulaReference EntryMilestoneFormula { get { return Formula(); } }
    }

    public interface IDelinquencySchemeCollection : IComponentCollection
    {
        Result LoadDelinquencySchemeByGroup(int p_GroupKey);
    }

    /// <summary>The schemes of a collections group.</summary>
    public class DelinquencySchemeCollection : ComponentCollection<DelinquencyScheme>, IDelinquencySchemeCollection
    {
        public Result LoadDelinquencySchemeByGroup(int p_GroupKey)
        {
            // "Group" names the scheme's Group reference and must stay in step with that
            // property's name.
            return LoadBy("Group", p_GroupKey);
        }
    }

    #endregion

    #region DelinquencyMilestone

    public interface IDelinquencyMilestoneBase
    {
        /// <summary>
        /// The key that the milestone's action rows filter on when they count the same action held
        /// twice.
        /// </summary>
        int MilestoneKey { get; set; }
    }

    public interface IDelinquencyMilestone : IDelinquencyMilestoneBase, IComponent
    {
        string Code { get; set; }
        /// <summary>
        /// A plain integer; no range is checked here.
        /// </summary>
        int Level { get; set; }
        IDelinquencyScheme Scheme { get; }

        /// <summary>
        /// Seven specifiers, each starting as Value when unset, since Value is the enum's zero
        /// member.
        /// </summary>
        FormulaOrValue DurationSpecifier { get; set; }
        FormulaOrValue NextMilestoneSpecifier { get; set; }
        FormulaOrValue DecrementMilestoneSpecifier { get; set; }
        FormulaOrValue ReversePayMilestoneSpecifier { get; set; }
        FormulaOrValue AutoDecrementMSSpecifier { get; set; }
        FormulaOrValue ResolveSpecifier { get; set; }
        FormulaOrValue ResolutionCodeSpecifier { get; set; }

        FormulaReference DurationFormula { get; }
        FormulaReference NextMilestoneFormula { get; }
        FormulaReference ReversePayMilestoneFormula { get; }
        FormulaReference DecrementMilestoneFormula { get; }
        FormulaReference AutoDecrementMSFormula { get; }
        FormulaReference ResolveFormula { get; }
        FormulaReference ResolutionCodeFormula { get; }
        /// <summary>
        /// The one formula here with no FormulaOrValue specifier beside it.
        /// </summary>
        FormulaReference CreditRatingPointsFormula { get; }

        /// <summary>
        /// Four links to other milestones, all of the milestone's own type.
        /// </summary>
        IDelinquencyMilestone NextMilestone { get; }
        IDelinquencyMilestone DecrementMilestone { get; }
        IDelinquencyMilestone ReversePayMilestone { get; }
        IDelinquencyMilestone AutoDecrementMilestone { get; }

        /// <summary>
        /// Both amounts are decimal, so money values are not rounded as binary fractions.
        /// </summary>
        decimal AutoDecrementBelowAmount { get; set; }
        decimal ResolveBelowAmount { get; set; }

        /// <summary>
        /// ResolutionCode is typed by its class and the other two by interface; each points to its
        /// own code table.
        /// </summary>
        DelinquencyResolution ResolutionCode { get; }
        ICollectionsResolution CollectionsResolutionCode { get; }
        ILienResolution LienResolutionCode { get; }
    }

    /// <summary>A milestone of a collections scheme: its duration, the milestones it moves to and how it resolves; its code is unique within its scheme.</summary>
    public class DelinquencyMilestone : Component, IDelinquencyMilestone
    {
        /// <summary>
        /// Key, then Scheme and Code: a milestone's code is unique within its scheme, as a scheme's
        /// is within its group.
        /// </summary>
        public DelinquencyMilestone() : base("MilestoneKey", "Scheme", "Code")
        {
        }

        #region identity

        public int MilestoneKey { get { return Get<int>(); } set { Set(value); } }
        public string Code { get { return Get<string>(); } set { Set(value); } }
        public int Level { get { return Get<int>(); } set { Set(value); } }
        public int DisplayOrder { get { return Get<int>(); } set { Set(value); } }
        public IDelinquencyScheme Scheme { get { return Ref<DelinquencyScheme>(); } }

        #endregion

        #region specifiers

        public FormulaOrValue DurationSpecifier { get { return Get<FormulaOrValue>(); } set { Set(value); } }
        public FormulaOrValue NextMilestoneSpecifier { get { return Get<FormulaOrValue>(); } set { Set(value); } }
        public FormulaOrValue DecrementMilestoneSpecifier { get { return Get<FormulaOrValue>(); } set { Set(value); } }
        public FormulaOrValue ReversePayMilestoneSpecifier { get { return Get<FormulaOrValue>(); } set { Set(value); } }
        public FormulaOrValue AutoDecrementMSSpecifier { get { return Get<FormulaOrValue>(); } set { Set(value); } }
        public FormulaOrValue ResolveSpecifier { get { return Get<FormulaOrValue>(); } set { Set(value); } }
        public FormulaOrValue ResolutionCodeSpecifier { get { return Get<FormulaOrValue>(); } set { Set(value); } }

        #endregion

        #region formulas

        public FormulaReference DurationFormula { get { return Formula(); } }
        public FormulaReference NextMilestoneFormula { get { return Formula(); } }
        public FormulaReference ReversePayMilestoneFormula { get { return Formula(); } }
        public FormulaReference DecrementMilestoneFormula { get { return Formula(); } }
        public FormulaReference AutoDecrementMSFormula { get { return Formula(); } }
        public FormulaReference ResolveFormula { get { return Formula(); } }
        public FormulaReference ResolutionCodeFormula { get { return Formula(); } }
        public FormulaReference CreditRatingPointsFormula { get { return Formula(); } }

        #endregion

        #region values

        public IDelinquencyMilestone NextMilestone { get { return Ref<DelinquencyMilestone>(); } }
        public IDelinquencyMilestone DecrementMilestone { get { return Ref<DelinquencyMilestone>(); } }
        public IDelinquencyMilestone ReversePayMilestone { get { return Ref<DelinquencyMilestone>(); } }
        public IDelinquencyMilestone AutoDecrementMilestone { get { return Ref<DelinquencyMilestone>(); } }
        public decimal AutoDecrementBelowAmount { get { return Get<decimal>(); } set { Set(value); } }
        public decimal ResolveBelowAmount { get { return Get<decimal>(); } set { Set(value); } }
        public DelinquencyResolution ResolutionCode { get { return Ref<DelinquencyResolution>(); } }
        public ICollectionsResolution CollectionsResolutionCode { get { return Ref<CollectionsResolution>(); } }
        public ILienResolution LienResolutionCode { get { return Ref<LienResolution>(); } }

        #endregion

        #region page fields

        /// <summary>
        /// These page fields are on the class only; code holding IDelinquencyMilestone cannot reach
        /// them without a cast.
        /// </summary>
        public int Duration { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Day and date types are kept as strings; no set of allowed values is checked here.
        /// </summary>
        public string DurationDayType { get { return Get<string>(); } set { Set(value); } }
        public int DueAfter { get { return Get<int>(); } set { Set(value); } }
        public string DueAfterDateType { get { return Get<string>(); } set { Set(value); } }
        public string FindValidEndDate { get { return Get<string>(); } set { Set(value); } }
        public string EndOn { get { return Get<string>(); } set { Set(value); } }
        public string CreditHistoryPoint { get { return Get<string>(); } set { Set(value); } }
        public string CreditRatingApplyTo { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// FullPayment is a decimal amount like the other amounts of the milestone.
        /// </summary>
        public decimal FullPayment { get { return Get<decimal>(); } set { Set(value); } }
        /// <summary>
        /// Plain flags; nothing in these components reads them.
        /// </summary>
        public bool DisconnectMilestone { get { return Get<bool>(); } set { Set(value); } }
        public bool Entry { get { return Get<bool>(); } set { Set(value); } }
        public bool Increment { get { return Get<bool>(); } set { Set(value); } }
        public bool Decrement { get { return Get<bool>(); } set { Set(value); } }
        public bool Lien { get { return Get<bool>(); } set { Set(value); } }

        #endregion
    }

    public interface IDelinquencyMilestoneCollection : IComponentCollection
    {
        Result LoadDelinquencyMilestoneByScheme(int p_SchemeKey);
    }

    /// <summary>The milestones of a collections scheme.</summary>
    public class DelinquencyMilestoneCollection : ComponentCollection<DelinquencyMilestone>, IDelinquencyMilestoneCollection
    {
        public Result LoadDelinquencyMilestoneByScheme(int p_SchemeKey)
        {
            // "Scheme" names the milestone's Scheme reference and must stay in step with that
            // property's name.
            return LoadBy("Scheme", p_SchemeKey);
        }
    }

    #endregion
}
