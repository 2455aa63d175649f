/*
 * Drives the collections setup screen: a tree of setup, groups, schemes and milestones, plus grids
 * of notices, logs, alerts, one-off charges, service requests, deposit demands, one-off penalties
 * and credit ratings. SetDefaultValues creates a business component for each entity and each
 * collection and registers it by name. InitView stores the current page and shows
 * ManageCollectionsSetup.aspx. InitialLoad() sets up the tree root and re-renders whichever page
 * the CurrentPage state names, while InitialLoad(string) runs per control to set resolution-code
 * binding from the lien flag or to configure the grid for the selected node. Editing a condition
 * formula takes two calls: OnConditionFormulaPopup records in session which grid column asked and
 * opens the popup, and OnConditionFormulaPopupClosed reads and clears that entry before passing
 * the chosen formula on.
 */
namespace Welririx.Billing
{
    using Welririx;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using System;
    using System.Collections;
    using System.Web.UI;

    public partial class CollectionsSetupApplet : VisualApplet
    {
        /// <summary>
        /// Component-list name and monikers for credit rating entries; SetDefaultValues uses the
        /// same strings to create the single item and the collection and to register them.
        /// </summary>
        private const string DELINQUENCYMSCREDITRATE_COMP = "DelinquencyMSCreditRate";
        private const string DELINQUENCYCREDITRATE_MONIKER = "Welririx.Billing.DelinquencyMSCreditRate";
        private const string DELINQUENCYCREDITRATES_MONIKER = "Welririx.Billing.DelinquencyMSCreditRateCollection";
        private const string DELINQUENCYMSCREDITRATE_COLLECTION = "DelinquencyMSCreditRateCollection";
        /// <summary>
        /// Access codes attached to tree context menu entries through AddContextMenu; InitialLoad
        /// passes m_ADDGROUPACCESSCODE with the Create Group entry when the setup node has no
        /// children.
        /// </summary>
        private const int m_ADDGROUPACCESSCODE = 42891;
        private const int m_ADDMILESTONEACCESSCODE = 42896;
        private const int m_ADDSCHEMEACCESSCODE = 42894;
        /// <summary>
        /// Ids of controls on the hosted pages, such as edit boxes, labels and the comments user
        /// control container.
        /// </summary>
        private const string m_ADDVIEWComment_Label = "lblAddViewComments";
        private const string m_AlertsName = "Alerts";
        /// <summary>
        /// Values ending in .ascx name user controls and values ending in .aspx name pages;
        /// ManageCollectionsSetup.aspx is held by both m_COLLECTIONS_Page and m_SETUP_Page and is
        /// the same file PageUrl builds.
        /// </summary>
        private const string m_AUTODECREMENTFORMULA_Page = "CollectionsSetupMS_AutoDecrementFormula.ascx";
        private const string m_AUTODECREMENTVALUE_Page = "CollectionsSetupMS_AutoDecrementValue.ascx";
        /// <summary>
        /// Monikers ending in Applet identify child applets opened through CallChildApplet;
        /// OnConditionFormulaPopup opens the formula popup by the same string as
        /// m_FormulaEditorPopupMoniker.
        /// </summary>
        private const string m_BILLTYPEPOPUPAPPLET_Moniker = "Welririx.Billing.TransactionLookupBillTypePopupApplet";
        private const string m_COLLECTIONS_Page = "ManageCollectionsSetup.aspx";
        /// <summary>
        /// Control id InitialLoad passes to FindControl; if no control on the page has this id, the
        /// tree setup is skipped.
        /// </summary>
        private const string m_Collections_Tree_Id = "trCollectionsSetupTree";
        private const string m_CollectionsActions_Node_Type = "Collections Actions";
        /// <summary>
        /// Component-list keys: these are the names under which SetDefaultValues registers
        /// components, so any lookup must use them exactly as written here.
        /// </summary>
        private const string m_CollectionsGroup = "CollectionsGroup";
        private const string m_CollectionsGroups = "CollectionsGroups";
        private const string m_CollectionsMilestone = "CollectionsMilestone";
        private const string m_CollectionsMilestones = "CollectionsMilstones";
        private const string m_CollectionsMilestones_Node_Type = "Collections Milestones";
        private const string m_CollectionsMSAlertComp = "DelinquencyMSAlert";
        private const string m_CollectionsMSAlerts = "DelinquencyMSAlerts";
        private const string m_CollectionsMSDepositChargeComp = "DelinquencyMSDeposit";
        private const string m_CollectionsMSDepositCollection = "DelinquencyMSDepositCollection";
        private const string m_CollectionsMSLogComp = "DelinquencyMSLog";
        private const string m_CollectionsMSLogs = "DelinquencyMSLogs";
        private const string m_CollectionsMSNoticeComp = "DelinquencyMSNotice";
        private const string m_CollectionsMSNotices = "DelinquencyMSNotices";
        private const string m_CollectionsMSOneoffChargeComp = "DelinquencyMSOneoffCharge";
        private const string m_CollectionsMSOneoffCharges = "DelinquencyMSOneoffCharges";
        private const string m_CollectionsMSOneoffPenaltyComp = "DelinquencyMSPenalty";
        private const string m_CollectionsMSOneoffPenaltyCollection = "DelinquencyMSOneoffPenaltyCollection";
        private const string m_CollectionsMSServiceRequestComp = "DelinquencyMSServiceRequest";
        private const string m_CollectionsMSServiceRequests = "DelinquencyMSServiceRequests";
        private const string m_CollectionsScheme = "CollectionsScheme";
        private const string m_CollectionsSchemes = "CollectionsSchemes";
        /// <summary>
        /// Filled by ParseNode from the SelectedNodeName state in InitialLoad(string); its NodeType
        /// decides which grid DisableGrid is called for. The field is reassigned on each control
        /// load, so it holds the result of the most recent parse.
        /// </summary>
        public COLLECTIONS_NODE m_SelectedNode;
        private const string m_COLLECTIONSAGENCYEditBox = "ebCollectionsAgency";
        private const string m_COLLECTIONSAGENCYNAMEEditBox = "ebCollectionsAgencyName";
        private const string m_COLLECTIONSAGENCYPOPUPAPPLET_Moniker = "Welririx.Billing.IdentityLookupCollectionsAgencyPopupApplet";
        /// <summary>
        /// Monikers are full type names passed to NewComponent to create business components.
        /// </summary>
        private const string m_COLLECTIONSALERTMoniker = "Welririx.Billing.DelinquencyMSAlert";
        private const string m_COLLECTIONSALERTSMoniker = "Welririx.Billing.DelinquencyMSAlertCollection";
        private const string m_COLLECTIONSGROUPMoniker = "Welririx.Billing.DelinquencyGroup";
        private const string m_COLLECTIONSGROUPSMoniker = "Welririx.Billing.DelinquencyGroupCollection";
        private const string m_COLLECTIONSLOGMoniker = "Welririx.Billing.DelinquencyMSLog";
        private const string m_COLLECTIONSLOGSMoniker = "Welririx.Billing.DelinquencyMSLogCollection";
        private const string m_COLLECTIONSMANAGEREditBox = "ebCollectionsManager";
        private const string m_COLLECTIONSMANAGERNAMEEditBox = "ebCollectionsManagerName";
        private const string m_COLLECTIONSMILESTONEMoniker = "Welririx.Billing.DelinquencyMilestone";
        private const string m_COLLECTIONSMILESTONESMoniker = "Welririx.Billing.DelinquencyMilestoneCollection";
        private const string m_COLLECTIONSNOTICEMoniker = "Welririx.Billing.DelinquencyMSNotice";
        private const string m_COLLECTIONSNOTICESMoniker = "Welririx.Billing.DelinquencyMSNoticeCollection";
        private const string m_COLLECTIONSONEOFFCHARGEMoniker = "Welririx.Billing.DelinquencyMSOneoffCharge";
        private const string m_COLLECTIONSONEOFFCHARGESMoniker = "Welririx.Billing.DelinquencyMSOneoffChargeCollection";
        private const string m_COLLECTIONSSCHEMEMoniker = "Welririx.Billing.DelinquencyScheme";
        private const string m_COLLECTIONSSCHEMESMoniker = "Welririx.Billing.DelinquencySchemeCollection";
        private const string m_COLLECTIONSSERVICEREQUESTMoniker = "Welririx.Billing.DelinquencyMSServiceRequest";
        private const string m_COLLECTIONSSERVICEREQUESTSMoniker = "Welririx.Billing.DelinquencyMSServiceRequestCollection";
        private const string m_COLLECTIONSETUPMoniker = "Welririx.Billing.DelinquencySetup";
        private const string m_COMMENT_Page = "CollectionsSetupComments.ascx";
        private const string m_COMMENT_UserContainerControl = "uccComments";
        private const string m_CORRESPONDENCEPROCESSSETUPApplet = "Welririx.Core.Correspondence.CorrespondenceSetupApplet";
        private const string CREDITRATING_PAGE = "CollectionsSetupMS_CreditRatingPage.ascx";
        /// <summary>
        /// Context menu captions; InitialLoad adds "Create Group" to a setup node without children.
        /// </summary>
        private const string m_CreateGroupContextMenu = "Create Group";
        private const string m_CreateMilestoneContextMenu = "Create Milestone";
        private const string m_CreateSchemeContextMenu = "Create Scheme";
        private const string m_DECREMENTFORMULA_Page = "CollectionsSetupMS_DecrementFormula.ascx";
        private const string m_DECREMENTVALUE_Page = "CollectionsSetupMS_DecrementValue.ascx";
        private const string m_DecrementMilestonePopupMoniker = "Welririx.Billing.CollectionsSetupDecrementMilestoneApplet";
        private const int m_DEFAULTACCESSCODE = 0;
        private const string m_DELINQUENCYDEPOSITMoniker = "Welririx.Billing.DelinquencyMSDeposit";
        private const string m_DELINQUENCYDEPOSITSMoniker = "Welririx.Billing.DelinquencyMSDepositCollection";
        private const string m_DELINQUENCYONEOFFPENALTIESMoniker = "Welririx.Billing.DelinquencyMSOneoffPenaltyCollection";
        private const string m_DELINQUENCYONEOFFPENALTYMoniker = "Welririx.Billing.DelinquencyMSOneoffPenalty";
        private const string m_DELINQUENCYRESOLUTIONMoniker = "Welririx.Billing.DelinquencyResolution";
        private const string m_DEPOSITCHARGE_Page = "CollectionsSetupMS_DepositCharge.ascx";
        private const string m_DepositDemand = "Deposit Demand";
        private const string m_DURATIONVALUE_Page = "CollectionsSetupMS_DurationValue.ascx";
        private const string m_ebRESOLUTIONCODE = "ebResolutionCode";
        private const string m_FamilyNAME = "Billing";
        private const string m_FormulaEditorPopupMoniker = "Welririx.Billing.CollectionsSetupFormulaPopupApplet";
        private const string m_GROUP_Page = "ManageCollectionsGroup.aspx";
        private const string m_LINEITEMSearchAppletMoniker = "Welririx.Billing.LineItemSearchApplet";
        private const string m_LINEITEMSETUPMoniker = "Welririx.Billing.LineItemSetup";
        private const string m_LINEITEMSETUPSMoniker = "Welririx.Billing.LineItemSetupCollection";
        private const string m_LogsName = "Logs";
        private const string m_MILESTONE_Page = "ManageCollectionsMilestone.aspx";
        private const string m_MSALERT_Page = "CollectionsSetupMS_Alert.ascx";
        private const string m_MSBLANK_Page = "CollectionsSetupMS_Blank.ascx";
        private const string m_MSDURATIONFORMULA_Page = "CollectionsSetupMS_DurationFormula.ascx";
        private const string m_MSLOG_Page = "CollectionsSetupMS_Log.ascx";
        private const string m_NameSpace = "Welririx.Billing.";
        private const string m_NEXTFORMULA_Page = "CollectionsSetupMS_NextFormula.ascx";
        private const string m_NEXTVALUE_Page = "CollectionsSetupMS_NextValue.ascx";
        private const string m_NoticesName = "Notices";
        private const string _CREDITRATING_NAME = "Credit Rating";
        private const string m_NOTICE_Page = "CollectionsSetupMS_Notice.ascx";
        private const string m_NOTEXISTSPROCESSTYPEKEY = "NotExistsProcessType";
        private const string m_OneoffChargesName = "Oneoff Charges";
        private const string m_ONEOFFPENALTY_Page = "CollectionsSetupMS_OneoffPenalty.ascx";
        private const int m_OPENCOLLECTIONSACCESSCODE = 42889;
        private const string m_OpenCollectionContextMenu = "Create Collections Setup";
        private const string m_OpenGroupContextMenu = "Open Group";
        private const int m_OPENGROUPACCESSCODE = 42892;
        private const string m_OneoffPenalty = "One-Off Penalty";
        private const string m_OpenMilestoneContextMenu = "Open Milestone";
        private const int m_OPENMILESTONEACCESSCODE = 42897;
        private const string m_OpenSchemeContextMenu = "Open Scheme";
        private const int m_OPENSCHEMEACCESSCODE = 42893;
        private const string m_OpenSetupContextMenu = "Open Collections Setup";
        private const string m_PAGE_VIEW_MILESTONE = "ManageCollectionsMilestoneSwap.ascx";
        private const string m_PAGE_VIEW_SCHEME = "ManageCollectionsSchemeSwap.ascx";
        private const string m_PAYMENTREVERSEFORMULA_Page = "CollectionsSetupMS_PaymentReverseFormula.ascx";
        private const string m_PAYMENTREVERSEVALUE_Page = "CollectionsSetupMS_PaymentReverseValue.ascx";
        private const string m_REQUESTTYPELookApplet = "Welririx.CRM.RequestTypeLookupApplet";
        private const string m_RESOLUTIONCODEFORMULA_Page = "CollectionsSetupMS_ResolutionCodeFormula.ascx";
        private const string m_RESOLUTIONCODEVALUE_Page = "CollectionsSetupMS_ResolutionCodeValue.ascx";
        private const string m_RESOLVEFORMULA_Page = "CollectionsSetupMS_ResolveFormula.ascx";
        private const string m_RESOLVEVALUE_Page = "CollectionsSetupMS_ResolveValue.ascx";
        private const string m_SCHEME_Page = "ManageCollectionsScheme.aspx";
        private const string m_SERVICECHARGE_Page = "CollectionsSetupMS_OneoffCharge.ascx";
        private const string m_ServiceRequestName = "Service Requests";
        private const string m_SERVICEREQUEST_Page = "CollectionsSetupMS_ServiceRequest.ascx";
        private const string m_SERVICEREQUESTTYPEMoniker = "Welririx.CRM.ServiceRequestType";
        private const string m_SETUP_Page = "ManageCollectionsSetup.aspx";

        /// <summary>
        /// Session key for the formula popup exchange, built from the context's InstanceId so that
        /// two open instances in one session keep separate entries; for an InstanceId of A1 the key
        /// is "A1_SOURCE". OnConditionFormulaPopup writes it and OnConditionFormulaPopupClosed
        /// reads and removes it.
        /// </summary>
        protected string SessionPopupSource =>
            $"{((Welririx.Core.Context)base.VContext).InstanceId}_SOURCE";

        /// <summary>
        /// Built from base.PagePath; InitView passes this URL to SetViewPage.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return (base.PagePath + "/ManageCollectionsSetup.aspx");
            }
        }

        /// <summary>
        /// Clears the state keys this applet stores, after the base cleanup, so a later use of the
        /// applet does not restore a stale page, action, selected node, parent or lien flag.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("CurrentPage");
            this.ClearStateValue("Action");
            this.ClearStateValue("SelectedNodeId");
            this.ClearStateValue("SelectedNodeInfo");
            this.ClearStateValue("ParentId");
            this.ClearStateValue("DecrementMilestoneCode");
            this.ClearStateValue("HandlerKey");
            this.ClearStateValue("GridParentNodeID");
            this.ClearStateValue("RootNoodId");
            this.ClearStateValue("SourceId");
            this.ClearStateValue("SelectedNodeName");
            this.ClearStateValue("ChildId");
            this.ClearStateValue("IsLienScheme");
        }

        /// <summary>
        /// Called per control. A null name, or a name starting with uccComments, returns Success
        /// with no work. Names starting with uccResolutionCode set their binding from the lien flag
        /// of the parent, and every other control parses the selected node and configures the grid
        /// for that node type.
        /// </summary>
        protected override Result InitialLoad(string p_ControlName)
        {
            Result result = Result.Success;
            if ((p_ControlName != null) && !p_ControlName.StartsWith("uccComments"))
            {
                // Because CheckIsLienScheme takes this as an out parameter, the call always
                // assigns it and this initial value is never read.
                bool isLienScheme = NullDefault.BoolDefault;
                if (p_ControlName.StartsWith("uccResolutionCode"))
                {
                    // The ParentId state value is converted to int and checked. The resulting flag
                    // is saved as IsLienScheme, so that InitialLoad() can later disable chkLien,
                    // and it is also passed to SetResolutionCodeBindProperty.
                    result += this.CheckIsLienScheme(Converter.CastToInt(base.GetStateValue("ParentId")), out isLienScheme);
                    if (result.IsSuccess)
                    {
                        if (isLienScheme)
                        {
                            this.SaveStateValue("IsLienScheme", true);
                            result += this.SetResolutionCodeBindProperty(true);
                            // Both branches return, so resolution code controls never reach
                            // ParseNode. If CheckIsLienScheme fails, neither the flag nor the
                            // binding is set and the failed result is returned.
                            return result;
                        }
                        this.SaveStateValue("IsLienScheme", false);
                        result += this.SetResolutionCodeBindProperty(false);
                    }
                    return result;
                }
                // ParseNode fills m_SelectedNode from the SelectedNodeName state; if parsing
                // fails, no grid is configured.
                result += this.ParseNode(Converter.CastToString(base.GetStateValue("SelectedNodeName")), ref this.m_SelectedNode);
                if (result.IsSuccess)
                {
                    // Each node type maps to one grid id. DA types call DisableGrid with false,
                    // false and ML types with true, true, so the same grid, for example
                    // grdServiceRequest, is set up differently depending on which kind of node is
                    // selected. Types without a case fall through and return the accumulated
                    // result.
                    switch (this.m_SelectedNode.NodeType)
                    {
                        case COLLECTIONS_NODE_TYPE.DAServiceRequest:
                            result += this.DisableGrid("grdServiceRequest", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.DAOneoffCharge:
                            result += this.DisableGrid("grdOneoffCharge", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.DANotice:
                            result += this.DisableGrid("grdMSNotice", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.DALog:
                            result += this.DisableGrid("grdMSLogs", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.DAAlert:
                            result += this.DisableGrid("gridMSAlert", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.DADepositDemand:
                            result += this.DisableGrid("grdDepositCharge", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.DAOneoffPenalty:
                            result += this.DisableGrid("grdOneoffPenalty", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.DACreditRating:
                            result += this.DisableGrid("grdCreditRate", false, false);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLServiceRequest:
                            result += this.DisableGrid("grdServiceRequest", true, true);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLOneoffCharge:
                            result += this.DisableGrid("grdOneoffCharge", true, true);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLNotice:
                            result += this.DisableGrid("grdMSNotice", true, true);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLLog:
                            result += this.DisableGrid("grdMSLogs", true, true);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLAlert:
                            result += this.DisableGrid("gridMSAlert", true, true);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLDepositDemand:
                            result += this.DisableGrid("grdDepositCharge", true, true);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLOneoffPenalty:
                            result += this.DisableGrid("grdOneoffPenalty", true, true);
                            return result;

                        case COLLECTIONS_NODE_TYPE.MLCreditRating:
                            result += this.DisableGrid("grdCreditRate", true, true);
                            return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs base initialization, titles the view tab, sets up the tree's first root child, and
        /// then re-renders the page named by the CurrentPage state. A failed result is returned at
        /// the checks after the tab title and after the tree setup.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = base.InitialLoad();
            if (result.IsSuccess)
            {
                result += base.SetViewTabTitle("Collections");
            }
            if (!result.IsSuccess)
            {
                return result;
            }
            // FindControl gives null when the tree is not on the current page; the tree work is
            // then skipped but page restoration still runs.
            Tree tree = (Tree)this.FindControl("trCollectionsSetupTree");
            if (tree != null)
            {
                int setupKey = NullDefault.IntDefault;
                // setupKey stays NullDefault.IntDefault when no setup record is found, and the
                // first root child then keeps its existing NodeId.
                result += this.CheckSetupNode(ref setupKey);
                if (result.IsSuccess && (setupKey != NullDefault.IntDefault))
                {
                    // The setup node id is "Setup_0_" plus the key, so key 12 gives "Setup_0_12";
                    // the id is kept in m_CollectionsSetup_Node_Id as well as on the tree node.
                    m_CollectionsSetup_Node_Id = "Setup_0_" + setupKey;
                    tree.RootNode.Children[0].NodeId = m_CollectionsSetup_Node_Id;
                }
                // CheckforChildren receives the node id as it stands after any reassignment above.
                // With children the node is flagged MightHaveChildren; without them it instead
                // gets a Create Group menu entry guarded by the add-group access code.
                if (this.CheckforChildren(tree.RootNode.Children[0].NodeId).IsSuccess)
                {
                    tree.RootNode.Children[0].MightHaveChildren = true;
                }
                else
                {
                    this.AddContextMenu("Create Group", tree.RootNode.Children[0], m_ADDGROUPACCESSCODE);
                }
            }
            if (!result.IsSuccess)
            {
                return result;
            }
            // With no CurrentPage state there is no page to restore, and only the tree setup has
            // run.
            object currentPageState = base.GetStateValue("CurrentPage");
            if (currentPageState == null)
            {
                return result;
            }
            string currentPage = Converter.CastToString(currentPageState);
            // "CollectionsGroup" re-renders the group page. When Action is also
            // "UpdateCollectionsMilestone", the milestone editor controls are restored too.
            if (currentPage.Equals("CollectionsGroup"))
            {
                result += this.RenderCollectionsGroupPage();
                if (!result.IsSuccess)
                {
                    return result;
                }
                object action = base.GetStateValue("Action");
                if (action == null)
                {
                    return result;
                }
                if (!Converter.CastToString(action).Equals("UpdateCollectionsMilestone"))
                {
                    return result;
                }
                // IsLienScheme is saved as a bool by InitialLoad(string) but is read back here
                // through a string conversion; when it is true, the chkLien control is disabled.
                object isLienScheme = base.GetStateValue("IsLienScheme");
                if (isLienScheme != null)
                {
                    if (Converter.StringToBoolean(Converter.CastToString(isLienScheme)))
                    {
                        result += base.EnableControl("chkLien", false);
                    }
                }
                // Each selection handler is re-run in this order and its result is added, so a
                // failure in one does not stop the ones after it.
                result += this.OnSelectDuration();
                result += this.OnSelectNextFormula();
                result += this.OnSelectReversePaymentFormula();
                result += this.OnSelectDecrementFormula();
                result += this.OnSelectAutoDecrementFormula();
                result += this.OnSelectResolutionCodeFormula();
                result += this.OnSelectResolveFormula();
            }
            else if (currentPage.Equals("CollectionsScheme"))
            {
                result += this.RenderCollectionsSchemePage();
            }
            else if (currentPage.Equals("CollectionsMilestone"))
            {
                result += this.RenderCollectionsMilestonePage();
            }
            return result;
        }

        /// <summary>
        /// Opens the formula popup for a condition formula column. It scans the posted control keys
        /// for the first one ending in a known grid id, maps that grid to a component moniker and a
        /// column property name, and stores the property name in session so the close handler knows
        /// which column to fill.
        /// </summary>
        public Result OnConditionFormulaPopup()
        {
            Result result = Result.Success;
            string workObject = NullDefault.StringDefault;
            string eventName = "ConditionFormula";
            string propertyName = NullDefault.StringDefault;
            try
            {
                if (base.VContext != null)
                {
                    // Keys are matched with EndsWith, so a key such as "x_grdMSNotice" counts as
                    // the notice grid.
                    IEnumerator enumerator = base.VContext.ControlValues.Keys.GetEnumerator();
                    string controlName = NullDefault.StringDefault;
                    while (enumerator.MoveNext())
                    {
                        controlName = enumerator.Current.ToString();
                        if (controlName.EndsWith("grdMSNotice"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSNotice";
                            propertyName = "gcNoticeConditionFormula";
                        }
                        else if (controlName.EndsWith("grdOneoffCharge"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSOneoffCharge";
                            propertyName = "gcOneoffChargeConditionalFormula";
                        }
                        else if (controlName.EndsWith("grdDepositCharge"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSDeposit";
                            propertyName = "gcDepositConditionalFormula";
                        }
                        else if (controlName.EndsWith("grdServiceRequest"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSServiceRequest";
                            propertyName = "gcRequestConditionalFormula";
                        }
                        else if (controlName.EndsWith("gridMSAlert"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSAlert";
                            propertyName = "gcAlertConditionFormula";
                        }
                        else if (controlName.EndsWith("grdOneoffPenalty"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSOneoffPenalty";
                            propertyName = "gcOneoffPenaltyConditionalFormula";
                        }
                        else if (controlName.EndsWith("grdCreditRate"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSCreditRate";
                            propertyName = "gcCreditRatingConditionalFormula";
                        }
                        // The loop stops at the first matching key once the property name is in
                        // session. If no key matches, the session entry is not written and the
                        // popup still opens, with workObject left at NullDefault.StringDefault.
                        if (!propertyName.Equals(NullDefault.StringDefault))
                        {
                            base.VContext.Session[this.SessionPopupSource] = propertyName;
                            break;
                        }
                    }
                    // OnConditionFormulaPopupClosed is registered as the callback, and
                    // "ConditionFormula" is passed as the event name along with the matched
                    // moniker.
                    result += base.CallChildApplet("Welririx.Billing.CollectionsSetupFormulaPopupApplet", new EventDelegate(this.OnConditionFormulaPopupClosed), workObject, eventName, "Formula Popup", 0, 0, 0);
                }
            }
            catch (Exception exception)
            {
                // Any exception is turned into an error Result instead of propagating to the
                // caller.
                result += new Result(this, ResultCodesApplet.UnHandledException, ResultSeverity.Error, "Unhandled exception occurred in OnConditionFormulaPopup method", exception);
            }
            return result;
        }

        /// <summary>
        /// Receives the popup selection as a GridState in the first argument and passes the
        /// selected formula key and its display name to SetConditionFormulaKey for the column
        /// recorded in session.
        /// </summary>
        public Result OnConditionFormulaPopupClosed(params object[] p_SelectedRecord)
        {
            Result result = Result.Success;
            string propertyName = NullDefault.StringDefault;
            // The session entry is read and removed before the selection is checked, so it is
            // cleared even when this call ends in failure.
            if (base.VContext.Session[this.SessionPopupSource] != null)
            {
                propertyName = (string)base.VContext.Session[this.SessionPopupSource];
                base.VContext.Session.Remove(this.SessionPopupSource);
            }
            if (p_SelectedRecord == null)
            {
                result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, base.LoadLocalString("OnFormulaPopupClosedUnabletoGetRecords"));
                return result;
            }
            // An empty array returns Success and changes nothing, whereas a null array or a null
            // first element returns an error.
            if (p_SelectedRecord.Length <= 0)
            {
                return result;
            }
            GridState state = (GridState)p_SelectedRecord[0];
            if (state == null)
            {
                result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, base.LoadLocalString("OnFormulaPopupClosedUnabletoGetRecords"));
                return result;
            }
            // SelectedKey is converted through a string to an int, and only keys above 1 are
            // accepted. A key of 5 is passed to SetConditionFormulaKey together with the first
            // selected row's dispName cell and the property name, while a key of 0 or 1 produces
            // the "unable to get formula key" error.
            int formulaKey = Converter.CastToInt(Converter.CastToString(state.SelectedKey));
            if (formulaKey > 1)
            {
                result += this.SetConditionFormulaKey(propertyName, Converter.CastToString(state.SelectedRows[0].Cells["dispName"].Value), formulaKey);
                return result;
            }
            result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, base.LoadLocalString("OnFormulaPopupClosedUnabletoGetFormulaKey"));
            return result;
        }
        /// <summary>
        /// After the base defaults, creates one business component per entity and per collection
        /// and registers each in the component list under its key. If the base call fails, nothing
        /// is created.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            if (!result.IsSuccess)
            {
                return result;
            }
            IDelinquencyGroup group = (IDelinquencyGroup)base.NewComponent("Welririx.Billing.DelinquencyGroup", base.CurrentUser);
            IDelinquencyGroupCollection groups = (IDelinquencyGroupCollection)base.NewComponent("Welririx.Billing.DelinquencyGroupCollection", base.CurrentUser);
            IDelinquencyScheme scheme = (IDelinquencyScheme)base.NewComponent("Welririx.Billing.DelinquencyScheme", base.CurrentUser);
            IDelinquencySchemeCollection schemes = (IDelinquencySchemeCollection)base.NewComponent("Welririx.Billing.DelinquencySchemeCollection", base.CurrentUser);
            IDelinquencyMilestone milestone = (IDelinquencyMilestone)base.NewComponent("Welririx.Billing.DelinquencyMilestone", base.CurrentUser);
            IDelinquencyMilestoneCollection milestones = (IDelinquencyMilestoneCollection)base.NewComponent("Welririx.Billing.DelinquencyMilestoneCollection", base.CurrentUser);
            IDelinquencyMSLog log = (IDelinquencyMSLog)base.NewComponent("Welririx.Billing.DelinquencyMSLog", base.CurrentUser);
            IDelinquencyMSLogCollection logs = (IDelinquencyMSLogCollection)base.NewComponent("Welririx.Billing.DelinquencyMSLogCollection", base.CurrentUser);
            IDelinquencyMSNotice notice = (IDelinquencyMSNotice)base.NewComponent("Welririx.Billing.DelinquencyMSNotice", base.CurrentUser);
            IDelinquencyMSNoticeCollection notices = (IDelinquencyMSNoticeCollection)base.NewComponent("Welririx.Billing.DelinquencyMSNoticeCollection", base.CurrentUser);
            IDelinquencyMSOneoffCharge oneoffCharge = (IDelinquencyMSOneoffCharge)base.NewComponent("Welririx.Billing.DelinquencyMSOneoffCharge", base.CurrentUser);
            IDelinquencyMSOneoffChargeCollection oneoffCharges = (IDelinquencyMSOneoffChargeCollection)base.NewComponent("Welririx.Billing.DelinquencyMSOneoffChargeCollection", base.CurrentUser);
            IDelinquencyMSServiceRequestCollection serviceRequests = (IDelinquencyMSServiceRequestCollection)base.NewComponent("Welririx.Billing.DelinquencyMSServiceRequestCollection", base.CurrentUser);
            IDelinquencyMSServiceRequest request = (IDelinquencyMSServiceRequest)base.NewComponent("Welririx.Billing.DelinquencyMSServiceRequest", base.CurrentUser);
            IDelinquencyMSAlert alert = (IDelinquencyMSAlert)base.NewComponent("Welririx.Billing.DelinquencyMSAlert", base.CurrentUser);
            IDelinquencyMSAlertCollection alerts = (IDelinquencyMSAlertCollection)base.NewComponent("Welririx.Billing.DelinquencyMSAlertCollection", base.CurrentUser);
            // These six are created through ServerApplication.NewComponent with a null second
            // argument rather than through base.NewComponent; both paths are given
            // base.CurrentUser.
            IDelinquencyMSDeposit depositCharge = (IDelinquencyMSDeposit)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSDeposit", null, base.CurrentUser);
            IDelinquencyMSDepositCollection depositCharges = (IDelinquencyMSDepositCollection)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSDepositCollection", null, base.CurrentUser);
            IDelinquencyMSOneoffPenalty oneoffPenalty = (IDelinquencyMSOneoffPenalty)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSOneoffPenalty", null, base.CurrentUser);
            IDelinquencyMSOneoffPenaltyCollection oneoffPenalties = (IDelinquencyMSOneoffPenaltyCollection)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSOneoffPenaltyCollection", null, base.CurrentUser);
            IDelinquencyMSCreditRate creditRate = (IDelinquencyMSCreditRate)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSCreditRate", null, base.CurrentUser);
            IDelinquencyMSCreditRateCollection creditRates = (IDelinquencyMSCreditRateCollection)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSCreditRateCollection", null, base.CurrentUser);
            // Most keys follow the type name, but the milestone collection is registered as
            // "CollectionsMilstones" and the single one-off penalty as "DelinquencyMSPenalty", and
            // later lookups must use those exact strings.
            base.AddToComplist(group, "CollectionsGroup");
            base.AddToComplist(groups, "CollectionsGroups");
            base.AddToComplist(scheme, "CollectionsScheme");
            base.AddToComplist(schemes, "CollectionsSchemes");
            base.AddToComplist(milestone, "CollectionsMilestone");
            base.AddToComplist(milestones, "CollectionsMilstones");
            base.AddToComplist(alert, "DelinquencyMSAlert");
            base.AddToComplist(alerts, "DelinquencyMSAlerts");
            base.AddToComplist(log, "DelinquencyMSLog");
            base.AddToComplist(logs, "DelinquencyMSLogs");
            base.AddToComplist(notice, "DelinquencyMSNotice");
            base.AddToComplist(notices, "DelinquencyMSNotices");
            base.AddToComplist(oneoffCharges, "DelinquencyMSOneoffCharges");
            base.AddToComplist(oneoffCharge, "DelinquencyMSOneoffCharge");
            base.AddToComplist(serviceRequests, "DelinquencyMSServiceRequests");
            base.AddToComplist(request, "DelinquencyMSServiceRequest");
            base.AddToComplist(depositCharge, "DelinquencyMSDeposit");
            base.AddToComplist(depositCharges, "DelinquencyMSDepositCollection");
            base.AddToComplist(oneoffPenalty, "DelinquencyMSPenalty");
            base.AddToComplist(oneoffPenalties, "DelinquencyMSOneoffPenaltyCollection");
            base.AddToComplist(creditRate, "DelinquencyMSCreditRate");
            base.AddToComplist(creditRates, "DelinquencyMSCreditRateCollection");
            return result;
        }

        /// <summary>
        /// Stores the setup page as CurrentPage before switching the view. A later InitialLoad()
        /// then finds state that matches none of the group, scheme or milestone branches, so it
        /// only sets up the tree.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;
            this.SaveStateValue("CurrentPage", "ManageCollectionsSetup.aspx");
            if (result.IsSuccess)
            {
                result += base.SetViewPage(this.PageUrl);
            }
            return result;
        }
    }
}
