/*
 * Gives each failure of the Collections Setup applet its own fixed numeric code.
 */
namespace Welririx.Billing
{
    /// <summary>
    /// Error codes of the Collections Setup applet; apart from the platform's codes it tests for (2016, 2018, 6011).
    /// </summary>
    public enum AddCollectionsSetupAppletError
    {
        /// <summary>
        /// Only this member has an explicit value, and each later one is one more than the one
        /// before, so the list runs from 1001 to 1018. Adding a member anywhere but the end
        /// renumbers every member after it.
        /// </summary>
        AddHardCodedNodesError = 1001,
        CheckforChildrenError,
        CheckforChildrenNoChildren,
        DisableGridGridNotFound,
        DisplayActionGridUnabletoSwapGridPage,
        DisplayMessageUnableReadFile,
        DisplayMilestoneGridUnabletoLoadCollection,
        DisplayMilestoneGridUnabletoLoadObj,
        DisplayMilestoneGridUnabletoRetrieveStateValue,
        DisplayMilestoneGridUnabletoSetCollectionObjProperty,
        GetMilestoneCodeUnabletoCreateNewComponent,
        GetMilestoneCodeUnabletoLoadByKey,
        LoadChildrenForCollectionsGroupUnabletoLoadCollection,
        LoadChildrenForCollectionsMilestonesUnabletoLoadCollectionDatebase,
        LoadChildrenForRootNodeUnabletoCreateCollectionsGroup,
        LoadChildrenForRootNodeUnabletoLoadCollection,
        UnabletoLoadDatebaseCollection,
        LoadChildrenForCollectionsMilestonesUnabletoLoadCollection
    }
}
