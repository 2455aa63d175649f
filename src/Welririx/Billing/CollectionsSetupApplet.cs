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
        private const string DELINQUENCYMSCREDITRATE_COMP = "DelinquencyMSCreditRate";
        private const string DELINQUENCYCREDITRATE_MONIKER = "Welririx.Billing.DelinquencyMSCreditRate";
        private const string DELINQUENCYCREDITRATES_MONIKER = "Welririx.Billing.DelinquencyMSCreditRateCollection";
        private const string DELINQUENCYMSCREDITRATE_COLLECTION = "DelinquencyMSCreditRateCollection";
        private const int m_ADDGROUPACCESSCODE = 42891;
        private const int m_ADDMILESTONEACCESSCODE = 42896;
        private const int m_ADDSCHEMEACCESSCODE = 42894;
        private const string m_ADDVIEWComment_Label = "lblAddViewComments";
        private const string m_AlertsName = "Alerts";
        private const string m_AUTODECREMENTFORMULA_Page = "CollectionsSetupMS_AutoDecrementFormula.ascx";
        private const string m_AUTODECREMENTVALUE_Page = "CollectionsSetupMS_AutoDecrementValue.ascx";
        private const string m_BILLTYPEPOPUPAPPLET_Moniker = "Welririx.Billing.TransactionLookupBillTypePopupApplet";
        private const string m_COLLECTIONS_Page = "ManageCollectionsSetup.aspx";
        private const string m_Collections_Tree_Id = "trCollectionsSetupTree";
        private const string m_CollectionsActions_Node_Type = "Collections Actions";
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
        public COLLECTIONS_NODE m_SelectedNode;
        private const string m_COLLECTIONSAGENCYEditBox = "ebCollectionsAgency";
        private const string m_COLLECTIONSAGENCYNAMEEditBox = "ebCollectionsAgencyName";
        private const string m_COLLECTIONSAGENCYPOPUPAPPLET_Moniker = "Welririx.Billing.IdentityLookupCollectionsAgencyPopupApplet";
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

        protected string SessionPopupSource =>
            $"{((Welririx.Core.Context)base.VContext).InstanceId}_SOURCE";

        protected override string PageUrl
        {
            get
            {
                return (base.PagePath + "/ManageCollectionsSetup.aspx");
            }
        }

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

        protected override Result InitialLoad(string p_ControlName)
        {
            Result p_Result = Result.Success;
            if ((p_ControlName != null) && !p_ControlName.StartsWith("uccComments"))
            {
                bool p_Value = NullDefault.BoolDefault;
                if (p_ControlName.StartsWith("uccResolutionCode"))
                {
                    p_Result += this.CheckIsLienScheme(Converter.CastToInt(base.GetStateValue("ParentId")), out p_Value);
                    if (p_Result.IsSuccess)
                    {
                        if (p_Value)
                        {
                            this.SaveStateValue("IsLienScheme", true);
                            p_Result += this.SetResolutionCodeBindProperty(true);
                            return p_Result;
                        }
                        this.SaveStateValue("IsLienScheme", false);
                        p_Result += this.SetResolutionCodeBindProperty(false);
                    }
                    return p_Result;
                }
                string stateValue = Converter.CastToString(base.GetStateValue("SelectedNodeName"));
                p_Result += this.ParseNode(stateValue, ref this.m_SelectedNode);
                if (p_Result.IsSuccess)
                {
                    switch (this.m_SelectedNode.NodeType)
                    {
                        case COLLECTIONS_NODE_TYPE.DAServiceRequest:
                            p_Result += this.DisableGrid("grdServiceRequest", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.DAOneoffCharge:
                            p_Result += this.DisableGrid("grdOneoffCharge", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.DANotice:
                            p_Result += this.DisableGrid("grdMSNotice", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.DALog:
                            p_Result += this.DisableGrid("grdMSLogs", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.DAAlert:
                            p_Result += this.DisableGrid("gridMSAlert", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.DADepositDemand:
                            p_Result += this.DisableGrid("grdDepositCharge", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.DAOneoffPenalty:
                            p_Result += this.DisableGrid("grdOneoffPenalty", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.DACreditRating:
                            p_Result += this.DisableGrid("grdCreditRate", false, false);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLServiceRequest:
                            p_Result += this.DisableGrid("grdServiceRequest", true, true);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLOneoffCharge:
                            p_Result += this.DisableGrid("grdOneoffCharge", true, true);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLNotice:
                            p_Result += this.DisableGrid("grdMSNotice", true, true);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLLog:
                            p_Result += this.DisableGrid("grdMSLogs", true, true);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLAlert:
                            p_Result += this.DisableGrid("gridMSAlert", true, true);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLDepositDemand:
                            p_Result += this.DisableGrid("grdDepositCharge", true, true);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLOneoffPenalty:
                            p_Result += this.DisableGrid("grdOneoffPenalty", true, true);
                            return p_Result;

                        case COLLECTIONS_NODE_TYPE.MLCreditRating:
                            p_Result += this.DisableGrid("grdCreditRate", true, true);
                            return p_Result;
                    }
                }
            }
            return p_Result;
        }

        protected override Result InitialLoad()
        {
            Result p_Result = Result.Success;
            p_Result = base.InitialLoad();
            if (p_Result.IsSuccess)
            {
                p_Result += base.SetViewTabTitle("Collections");
            }
            if (!p_Result.IsSuccess)
            {
                return p_Result;
            }
            Tree tree = (Tree)this.FindControl("trCollectionsSetupTree");
            if (tree != null)
            {
                int nullDefault = NullDefault.IntDefault;
                p_Result += this.CheckSetupNode(ref nullDefault);
                if (p_Result.IsSuccess && (nullDefault != NullDefault.IntDefault))
                {
                    m_CollectionsSetup_Node_Id = "Setup_0_" + nullDefault;
                    tree.RootNode.Children[0].NodeId = m_CollectionsSetup_Node_Id;
                }
                if (this.CheckforChildren(tree.RootNode.Children[0].NodeId).IsSuccess)
                {
                    tree.RootNode.Children[0].MightHaveChildren = true;
                }
                else
                {
                    this.AddContextMenu("Create Group", tree.RootNode.Children[0], m_ADDGROUPACCESSCODE);
                }
            }
            if (!p_Result.IsSuccess)
            {
                return p_Result;
            }
            object value = base.GetStateValue("CurrentPage");
            if (value == null)
            {
                return p_Result;
            }
            string p_Value = Converter.CastToString(value);
            if (p_Value.Equals("CollectionsGroup"))
            {
                p_Result += this.RenderCollectionsGroupPage();
                if (!p_Result.IsSuccess)
                {
                    return p_Result;
                }
                object obj3 = base.GetStateValue("Action");
                if (obj3 == null)
                {
                    return p_Result;
                }
                string str4 = Converter.CastToString(obj3);
                if (!str4.Equals("UpdateCollectionsMilestone"))
                {
                    return p_Result;
                }
                object obj4 = base.GetStateValue("IsLienScheme");
                if (obj4 != null)
                {
                    if (Converter.StringToBoolean(Converter.CastToString(obj4)))
                    {
                        p_Result += base.EnableControl("chkLien", false);
                    }
                }
                p_Result += this.OnSelectDuration();
                p_Result += this.OnSelectNextFormula();
                p_Result += this.OnSelectReversePaymentFormula();
                p_Result += this.OnSelectDecrementFormula();
                p_Result += this.OnSelectAutoDecrementFormula();
                p_Result += this.OnSelectResolutionCodeFormula();
                p_Result += this.OnSelectResolveFormula();
            }
            else if (p_Value.Equals("CollectionsScheme"))
            {
                p_Result += this.RenderCollectionsSchemePage();
            }
            else if (p_Value.Equals("CollectionsMilestone"))
            {
                p_Result += this.RenderCollectionsMilestonePage();
            }
            return p_Result;
        }

        public Result OnConditionFormulaPopup()
        {
            Result result = Result.Success;
            string workObject = NullDefault.StringDefault;
            string dispName = "ConditionFormula";
            string propertyName = NullDefault.StringDefault;
            try
            {
                if (base.VContext != null)
                {
                    ICollection keys = base.VContext.ControlValues.Keys;
                    IEnumerator enumerator = keys.GetEnumerator();
                    string str5 = NullDefault.StringDefault;
                    while (enumerator.MoveNext())
                    {
                        str5 = enumerator.Current.ToString();
                        if (str5.EndsWith("grdMSNotice"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSNotice";
                            propertyName = "gcNoticeConditionFormula";
                        }
                        else if (str5.EndsWith("grdOneoffCharge"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSOneoffCharge";
                            propertyName = "gcOneoffChargeConditionalFormula";
                        }
                        else if (str5.EndsWith("grdDepositCharge"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSDeposit";
                            propertyName = "gcDepositConditionalFormula";
                        }
                        else if (str5.EndsWith("grdServiceRequest"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSServiceRequest";
                            propertyName = "gcRequestConditionalFormula";
                        }
                        else if (str5.EndsWith("gridMSAlert"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSAlert";
                            propertyName = "gcAlertConditionFormula";
                        }
                        else if (str5.EndsWith("grdOneoffPenalty"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSOneoffPenalty";
                            propertyName = "gcOneoffPenaltyConditionalFormula";
                        }
                        else if (str5.EndsWith("grdCreditRate"))
                        {
                            workObject = "Welririx.Billing.DelinquencyMSCreditRate";
                            propertyName = "gcCreditRatingConditionalFormula";
                        }
                        if (!propertyName.Equals(NullDefault.StringDefault))
                        {
                            base.VContext.Session[this.SessionPopupSource] = propertyName;
                            break;
                        }
                    }
                    result += base.CallChildApplet("Welririx.Billing.CollectionsSetupFormulaPopupApplet", new EventDelegate(this.OnConditionFormulaPopupClosed), new object[] { workObject, dispName, "Formula Popup", 0, 0, 0 });
                }
            }
            catch (Exception exception)
            {
                result += new Result(this, 8L, ResultSeverity.Error, "Unhandled exception occurred in OnConditionFormulaPopup method", exception);
            }
            return result;
        }

        public Result OnConditionFormulaPopupClosed(params object[] p_SelectedRecord)
        {
            Result result = Result.Success;
            string p_Name = NullDefault.StringDefault;
            if (base.VContext.Session[this.SessionPopupSource] != null)
            {
                p_Name = (string)base.VContext.Session[this.SessionPopupSource];
                base.VContext.Session.Remove(this.SessionPopupSource);
            }
            if (p_SelectedRecord == null)
            {
                result += new Result(this, 2L, ResultSeverity.Error, base.LoadLocalString("OnFormulaPopupClosedUnabletoGetRecords", new string[0]));
                return result;
            }
            if (p_SelectedRecord.Length <= 0)
            {
                return result;
            }
            GridState state = (GridState)p_SelectedRecord[0];
            if (state == null)
            {
                result += new Result(this, 2L, ResultSeverity.Error, base.LoadLocalString("OnFormulaPopupClosedUnabletoGetRecords", new string[0]));
                return result;
            }
            int num = Converter.CastToInt(Converter.CastToString(state.SelectedKey));
            if (num > 1)
            {
                result += this.SetConditionFormulaKey(p_Name, Converter.CastToString(state.SelectedRows[0].Cells["dispName"].Value), num);
                return result;
            }
            result += new Result(this, 2L, ResultSeverity.Error, base.LoadLocalString("OnFormulaPopupClosedUnabletoGetFormulaKey", new string[0]));
            return result;
        }
        protected override Result SetDefaultValues()
        {
            Result p_Result = Result.Success;
            p_Result = base.SetDefaultValues();
            if (!p_Result.IsSuccess)
            {
                return p_Result;
            }
            IDelinquencyGroup comp = (IDelinquencyGroup)base.NewComponent("Welririx.Billing.DelinquencyGroup", base.CurrentUser);
            IDelinquencyGroupCollection comps = (IDelinquencyGroupCollection)base.NewComponent("Welririx.Billing.DelinquencyGroupCollection", base.CurrentUser);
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
            IDelinquencyMSDeposit depositCharge = (IDelinquencyMSDeposit)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSDeposit", null, base.CurrentUser);
            IDelinquencyMSDepositCollection depositCharges = (IDelinquencyMSDepositCollection)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSDepositCollection", null, base.CurrentUser);
            IDelinquencyMSOneoffPenalty oneoffPenalty = (IDelinquencyMSOneoffPenalty)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSOneoffPenalty", null, base.CurrentUser);
            IDelinquencyMSOneoffPenaltyCollection oneoffPenalties = (IDelinquencyMSOneoffPenaltyCollection)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSOneoffPenaltyCollection", null, base.CurrentUser);
            IDelinquencyMSCreditRate creditRate = (IDelinquencyMSCreditRate)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSCreditRate", null, base.CurrentUser);
            IDelinquencyMSCreditRateCollection creditRates = (IDelinquencyMSCreditRateCollection)ServerApplication.NewComponent("Welririx.Billing.DelinquencyMSCreditRateCollection", null, base.CurrentUser);
            base.AddToComplist(comp, "CollectionsGroup");
            base.AddToComplist(comps, "CollectionsGroups");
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
            return p_Result;
        }

        public override Result InitView()
        {
            Result p_Result = Result.Success;
            this.SaveStateValue("CurrentPage", "ManageCollectionsSetup.aspx");
            if (p_Result.IsSuccess)
            {
                p_Result += base.SetViewPage(this.PageUrl);
            }
            return p_Result;
        }
    }
}
