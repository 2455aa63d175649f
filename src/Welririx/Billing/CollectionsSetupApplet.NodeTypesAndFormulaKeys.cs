/*
 * Sets formula handler keys and resolution-code bindings on the collections group, scheme and
 * milestone components, queues validation feedback on the page, and makes sure a collections setup
 * record exists. Formula keys are written to a component that CompList finds by the ID held in
 * m_CollectionsGroup, m_CollectionsScheme or m_CollectionsMilestone, so that ID must be set before
 * the setter runs. Condition formula keys are routed by the end of the formula name to a grid
 * through SetGridFormulaKey. Each method starts from Result.Success, so a formula name that
 * matches no branch returns success and changes nothing.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.Billing
{
    public partial class CollectionsSetupApplet : VisualApplet
    {
        /// <summary>
        /// Describes one node: its type, its own ID, its parent and grandparent IDs, a parent key
        /// and the display text. As a struct it is copied on assignment, so changing a copy leaves
        /// the original unchanged.
        /// </summary>
        public struct COLLECTIONS_NODE
        {
            //Node type
            public COLLECTIONS_NODE_TYPE NodeType;

            //RefKey
            public string ParentKey;

            //Node Id
            public string NodeId;

            //ParentNodeID
            public string ParentNodeId;

            //GrandParentId
            public string GrandParentId;

            // Text
            public string NodeText;
        }       

        /// <summary>
        /// Members take implicit values from 0 in declaration order (Setup is 0, Group is 1), so
        /// inserting a member in the middle shifts every later value. UnDefined is last.
        /// </summary>
        public enum COLLECTIONS_NODE_TYPE
        {
            Setup,
            Group,
            Scheme,
            SchemeAction,
            SchemeMilestone,
            Milestone,
            MilestoneChild,
            CollectionsAction,
            DAServiceRequest,
            DAOneoffCharge,
            DAAlert,
            DANotice,
            DALog,
            DADepositDemand,
            DAOneoffPenalty,
            DACreditRating,
            MLServiceRequest,
            MLOneoffCharge,
            MLAlert,
            MLNotice,
            MLLog,
            MLDepositDemand,
            MLOneoffPenalty,
            MLCreditRating,
            UnDefined
        }

        /// <summary>
        /// Values start at 1, so default(COLLECTIONS_PAGE_MODE), which is 0, matches no named mode.
        /// </summary>
        private enum COLLECTIONS_PAGE_MODE
        {
            Create = 1,
            Edit = 2,
            Delete = 3
        }

        /// <summary>
        /// Values start at 0, so an unassigned field of this type reads as CollectionsGroup.
        /// </summary>
        private enum CURRENT_PAGE
        {
            CollectionsGroup = 0,
            CollectionsScheme = 1,
            CollectionsMilestone = 2
        }

        /// <summary>
        /// These codes 1 to 8 are the code argument of the Result objects the applet builds; in
        /// this file only NOComponent is raised.
        /// </summary>
        public struct ResultCodesApplet
        {
            public const long DUPLICATECode = 1L;
            public const long FAILOperation = 2L;
            public const long NORefresh = 3L;
            public const long NOParentId = 4L;
            public const long NOGridState = 5L;
            public const long NOComponent = 6L;
            public const long NOTFoundControl = 7L;
            public const long UnHandledException = 8L;
        }
        
        /// <summary>
        /// Because the field is static, one value is shared by every instance of the applet.
        /// </summary>
        private static string m_CollectionsSetup_Node_Id = "Setup_0_0";

        /// <summary>
        /// The formula name selects both the component and the formula slot. Entry scheme formulas
        /// go to the group and entry milestone formulas go to the scheme, both compared by raw
        /// name. The eight milestone formulas are compared against GetDecoratedName output, so the
        /// caller must pass them in decorated form or nothing is set.
        /// </summary>
        private Result SetFormulaKey(string p_FormulaName, int p_Key)
        {
            //KeyResult
            Result l_Result = Result.Success;

            // Calling Equals on p_FormulaName throws NullReferenceException when the name is null.
            if (p_FormulaName.Equals("ebEntrySchemeFormula"))
            {
                // The direct cast lets a null lookup through to the null check below, but it
                // throws InvalidCastException if the ID maps to a component of another type.
                IDelinquencyGroup l_objGroup = (IDelinquencyGroup)CompList.GetByID(m_CollectionsGroup);

                if (l_objGroup != null)
                {
                    l_objGroup.EntrySchemeFormula.HandlerKey = p_Key;
                }
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, base.LoadLocalString("SetParentNodeFormulaKeyUnabletoLoadObj"));
                }
            }
            else if (p_FormulaName.Equals("ebEntryMilestoneFormula"))
            {
                IDelinquencyScheme l_objScheme = (IDelinquencyScheme)CompList.GetByID(m_CollectionsScheme);

                if (l_objScheme != null)
                {
                    l_objScheme.EntryMilestoneFormula.HandlerKey = p_Key;
                }
                else
                {
                    l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, base.LoadLocalString("SetParentNodeFormulaKeyUnabletoLoadCollectionsScheme Obj"));
                }
            }
            else if (p_FormulaName.Equals(GetDecoratedName("ebDurationFormula")) ||
                     p_FormulaName.Equals(GetDecoratedName("ebCreditHistoryFormula")) ||
                     p_FormulaName.Equals(GetDecoratedName("ebNextMilestoneFormula")) ||
                     p_FormulaName.Equals(GetDecoratedName("ebPaymentReverseMilestoneFormula")) ||
                     p_FormulaName.Equals(GetDecoratedName("ebDecrementMilestoneFormula")) ||
                     p_FormulaName.Equals(GetDecoratedName("ebAutoDecrementMilestoneFormula")) ||
                      p_FormulaName.Equals(GetDecoratedName("ebResolutionCodeFormula")) ||
                     p_FormulaName.Equals(GetDecoratedName("ebResolveFormula")))
            {

                // The milestone is fetched once for all eight names. A name added to this outer
                // list must also get its own branch in the inner chain; otherwise it is accepted
                // here but sets nothing.
                IDelinquencyMilestone l_objMilestone = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);

                if (l_objMilestone != null)
                {
                    // The inner chain repeats the outer comparisons to pick the HandlerKey to set.
                    // Each GetDecoratedName call runs again here for every name.
                    if (p_FormulaName.Equals(GetDecoratedName("ebDurationFormula")))
                    {
                        l_objMilestone.DurationFormula.HandlerKey = p_Key;
                    }
                    else if (p_FormulaName.Equals(GetDecoratedName("ebCreditHistoryFormula")))
                    {
                        l_objMilestone.CreditRatingPointsFormula.HandlerKey = p_Key;
                    }
                    else if (p_FormulaName.Equals(GetDecoratedName("ebNextMilestoneFormula")))
                    {
                        l_objMilestone.NextMilestoneFormula.HandlerKey = p_Key;
                    }
                    else if (p_FormulaName.Equals(GetDecoratedName("ebPaymentReverseMilestoneFormula")))
                    {
                        l_objMilestone.ReversePayMilestoneFormula.HandlerKey = p_Key;
                    }
                    else if (p_FormulaName.Equals(GetDecoratedName("ebDecrementMilestoneFormula")))
                    {
                        l_objMilestone.DecrementMilestoneFormula.HandlerKey = p_Key;
                    }
                    else if (p_FormulaName.Equals(GetDecoratedName("ebAutoDecrementMilestoneFormula")))
                    {
                        l_objMilestone.AutoDecrementMSFormula.HandlerKey = p_Key;
                    }
                    else if (p_FormulaName.Equals(GetDecoratedName("ebResolutionCodeFormula")))
                    {
                        l_objMilestone.ResolutionCodeFormula.HandlerKey = p_Key;
                    }
                    else if (p_FormulaName.Equals(GetDecoratedName("ebResolveFormula")))
                    {
                        l_objMilestone.ResolveFormula.HandlerKey = p_Key;
                    }
                }
                else
                {
                    // A missing milestone adds an Error severity result with the NOComponent code.
                    // The key is lost, and no exception is thrown.
                    l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, base.LoadLocalString("SetParentNodeFormulaKeyUnabletoLoadCollectionsMilestoneObj"));
                }
            }

            return l_Result;
        }

        /// <summary>
        /// The grid is chosen by suffix, so any prefix on the column name is ignored. For example,
        /// a name ending in "gcAlertConditionFormula" is passed on to SetGridFormulaKey with
        /// "gridMSAlert". None of the seven suffixes is a suffix of another, so the order of the
        /// tests does not change the result.
        /// </summary>
        private Result SetConditionFormulaKey(string p_FormulaName, string p_sFormulaDisplayName, int p_Key)
        {
            Result l_Result = Result.Success;

            if (p_FormulaName.EndsWith("gcNoticeConditionFormula"))
            {
                l_Result += SetGridFormulaKey("grdMSNotice", p_FormulaName, p_sFormulaDisplayName, p_Key);
            }
            else if (p_FormulaName.EndsWith("gcOneoffChargeConditionalFormula"))
            {
                l_Result += SetGridFormulaKey("grdOneoffCharge", p_FormulaName, p_sFormulaDisplayName, p_Key);
            }
            else if (p_FormulaName.EndsWith("gcDepositConditionalFormula"))
            {
                l_Result += SetGridFormulaKey("grdDepositCharge", p_FormulaName, p_sFormulaDisplayName, p_Key);
            }
            else if (p_FormulaName.EndsWith("gcRequestConditionalFormula"))
            {
                l_Result += SetGridFormulaKey("grdServiceRequest", p_FormulaName, p_sFormulaDisplayName, p_Key);
            }
            else if (p_FormulaName.EndsWith("gcAlertConditionFormula"))
            {
                l_Result += SetGridFormulaKey("gridMSAlert", p_FormulaName, p_sFormulaDisplayName, p_Key);
            }
            else if (p_FormulaName.EndsWith("gcOneoffPenaltyConditionalFormula"))
            {
                l_Result += SetGridFormulaKey("grdOneoffPenalty", p_FormulaName, p_sFormulaDisplayName, p_Key);
            }
            else if (p_FormulaName.EndsWith("gcCreditRatingConditionalFormula"))
            {
                l_Result += SetGridFormulaKey("grdCreditRate", p_FormulaName, p_sFormulaDisplayName, p_Key);
            }

            return l_Result;
        }

        /// <summary>
        /// Points the resolution code edit box at either the lien or the collections resolution
        /// code path under the milestone component. For example, with m_CollectionsMilestone "M1"
        /// and p_ISLiens true, Bind becomes "M1.LienResolutionCode.Code".
        /// </summary>
        private Result SetResolutionCodeBindProperty(bool p_ISLiens)
        {
             Result l_Result = Result.Success;

             // The as cast yields null when the control is missing or is not an EditBox. The
             // method then changes nothing and still returns success.
             EditBox l_ebResolutionCode = this.FindControl(m_ebRESOLUTIONCODE) as EditBox;

             if (l_ebResolutionCode != null)
             {
                 if (p_ISLiens)
                 {
                     l_ebResolutionCode.Bind = m_CollectionsMilestone + ".LienResolutionCode.Code";
                 }
                 else
                 {
                     l_ebResolutionCode.Bind = m_CollectionsMilestone + ".CollectionsResolutionCode.Code";
                 }
             }

             return l_Result;
        }

        /// <summary>
        /// The message is seeded with its own ID before the lookup. The focus command and the
        /// message command are each queued only if every earlier step succeeded, so focus is always
        /// queued before the message.
        /// </summary>
        private Result SetLocalValidationMessage(string p_sControlID, string p_sMessageID)
        {
            Result l_Result = Result.Success;

            //Get Error Message
            String l_sErrorMessage = p_sMessageID;
            l_Result += base.LoadLocalString(ref l_sErrorMessage, p_sMessageID);

            //focus on control
            if (l_Result.IsSuccess)
            {
                l_Result += Page.AddCommand(new CmdSetFocus(p_sControlID));
            }

            //display validation message
            if (l_Result.IsSuccess)
            {
                l_Result += Page.AddCommand(new CmdSetValidationMsg(p_sControlID, l_sErrorMessage));
            }
            
            return l_Result;
        }

        /// <summary>
        /// Looks up the setup record by its localized name through LoadByID and adds it when
        /// nothing is found. Unlike the overload below, this one neither filters on nor sets
        /// IsCollectionsRecord.
        /// </summary>
        private Result CheckSetupNode()
        {
            Result l_Result = Result.Success;

            IDelinquencySetup l_objSetup = base.NewComponent(m_COLLECTIONSETUPMoniker, base.CurrentUser) as IDelinquencySetup;

            if (l_objSetup != null)
            {
                l_objSetup.DelinquencySetupName = base.LoadLocalString("CollectionNodeText");
                l_Result += l_objSetup.LoadByID();

                // A successful load that found no rows still reports IsSuccess. The no-data flag
                // is what decides whether to create the record, and a failed load skips the Add.
                if ((l_Result.IsSuccess) && (l_Result.IsNoDataFound))
                {
                    l_Result += l_objSetup.Add();
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, base.LoadLocalString("SetupDelinquencyApplet_CheckBillTypeUnabletoLoadObj"));
            }

            return l_Result;
        }

        /// <summary>
        /// Same find-or-create step as above, but it matches on the localized name and the
        /// collections flag "Y" and returns the record's key through the ref parameter.
        /// </summary>
        private Result CheckSetupNode(ref int p_iDelinquencySetupKey)
        {
            Result l_Result = Result.Success;

            IDelinquencySetup l_objSetup = base.NewComponent(m_COLLECTIONSETUPMoniker, base.CurrentUser) as IDelinquencySetup;

            if (l_objSetup != null)
            {
                DBOperativeCollection l_filter = new DBOperativeCollection();
                l_filter.Add(new IDOperativeByCommonID(m_FamilyNAME, "DelinquencySetup.DelinquencySetupName", ComparisonOperator.Equals, base.LoadLocalString("CollectionNodeText")));
                // Both conditions go into one filter collection passed to Load.
                l_filter.Add(new IDOperativeByCommonID(m_FamilyNAME, "DelinquencySetup.IsCollectionsRecord", ComparisonOperator.Equals, "Y"));

                l_Result += l_objSetup.Load(l_filter);

                if ((l_Result.IsSuccess) && (l_Result.IsNoDataFound))
                {
                    l_objSetup.DelinquencySetupName = base.LoadLocalString("CollectionNodeText");
                    // The new record gets the same name and flag the filter looks for, so a later
                    // call can find it instead of adding another.
                    l_objSetup.IsCollectionsRecord = true;

                    l_Result += l_objSetup.Add();
                }

                if (l_Result.IsSuccess)
                {
                    // The key is copied only on success; on any failure the caller's value in
                    // p_iDelinquencySetupKey stays as it was.
                    p_iDelinquencySetupKey = l_objSetup.DelinquencySetupKey;
                }
            }
            else
            {
                l_Result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, base.LoadLocalString("SetupDelinquencyApplet_CheckBillTypeUnabletoLoadObj"));
            }

            return l_Result;
        }
    }
}
