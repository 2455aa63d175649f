/*
 * Opens, renders and saves the modal popups used to add or update collections groups, schemes and
 * milestones from a tree of nodes. ParseNode turns a node string of the form
 * "Type_ParentKey_NodeId" into a COLLECTIONS_NODE. The OnLoad…Popup methods read m_SelectedNode,
 * load the matching business object from CompList, and write state values such as Action,
 * IsLienScheme and DecrementMilestoneCode. The Render…Page methods read those values back when the
 * popup page is built, and the OnSave… methods pick add or update from an upper-case action
 * string. Each step adds its Result into one returned Result with +=.
 */
using System;
using System.Web;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Billing;

namespace Welririx.Billing
{
    public partial class CollectionsSetupApplet : VisualApplet
    {
        /// <summary>
        /// Stores the parent id, the selected node's NodeId and its ParentNodeId, which ParseNode
        /// sets to the whole node string, plus the page mode under "Action". Then it opens PagePath
        /// + p_Page as a modal window of the given size. The state is written before the window
        /// opens so the popup page can read it back, for example in the Render…Page methods.
        /// </summary>
        private Result OpenCollectionsPopup(string p_Page, int p_Width, int p_Height, string p_WindowTitle, string p_PageMode, string p_ParentId)
        {
            Result l_ResultReturn = Result.Success;

            SaveStateValue("ParentId", p_ParentId);

            SaveStateValue("ChildId", m_SelectedNode.NodeId);

            SaveStateValue("SelectedNodeId", m_SelectedNode.ParentNodeId);

            SaveStateValue("Action", p_PageMode);

            l_ResultReturn += OpenModalWindow(PagePath + p_Page, p_Width, p_Height, p_WindowTitle);

            return l_ResultReturn;
        }
        /// <summary>
        /// This overload also stores the decrement milestone code. It then delegates to the
        /// six-argument overload, so the other state values are written the same way.
        /// RenderCollectionsMilestonePage reads "DecrementMilestoneCode" when it builds the page in
        /// update mode.
        /// </summary>
        private Result OpenCollectionsPopup(string p_Page, int p_Width, int p_Height, string p_WindowTitle, string p_PageMode, string p_ParentId, string p_MilestoneCode)
        {
            Result l_ResultReturn = Result.Success;

            SaveStateValue("DecrementMilestoneCode", p_MilestoneCode);

            l_ResultReturn += this.OpenCollectionsPopup(p_Page, p_Width, p_Height, p_WindowTitle, p_PageMode, p_ParentId);

            return l_ResultReturn;
        }

        /// <summary>
        /// Chooses the scheme popup mode from the selected node. A Group node opens the page in add
        /// mode, with the group's NodeId as parent. Any other node is loaded by its NodeId and
        /// opened in update mode, with its ParentKey as parent. If no row is found, a message box
        /// is shown instead of the popup.
        /// </summary>
        private Result OnLoadCollectionsSchemePopup()
        {
            var l_ResultReturn = Result.Success;

            var l_CollectionsScheme = (IDelinquencyScheme)CompList.GetByID(m_CollectionsScheme);

            if (null != l_CollectionsScheme)
            {
                // Clearing the shared CompList scheme first keeps values from an earlier use of
                // the same object out of the add form. Nothing further runs unless the clear
                // succeeds.
                l_ResultReturn += l_CollectionsScheme.Clear();

                if (l_ResultReturn.IsSuccess)
                {
                    // A group node means a new scheme is being created under that group, so
                    // nothing is loaded here.
                    if (m_SelectedNode.NodeType.Equals(COLLECTIONS_NODE_TYPE.Group))
                    {
                        SaveStateValue("CurrentPage", CURRENT_PAGE.CollectionsScheme);
                        l_ResultReturn += OpenCollectionsPopup("/ManageCollectionsScheme.aspx", 650, 438, "Collections Scheme", "AddCollectionsScheme", m_SelectedNode.NodeId);
                    }
                    else
                    {
                        // The node id is a string and is cast to the integer key. For example,
                        // node "Scheme_4_17" gives SchemeKey 17 and passes ParentKey "4" as the
                        // parent id.
                        l_CollectionsScheme.SchemeKey = Converter.CastToInt(m_SelectedNode.NodeId);

                        // Plain assignment here replaces the accumulated result with the Load
                        // result, so the branches below test only the load outcome.
                        l_ResultReturn = l_CollectionsScheme.Load();

                        if (l_ResultReturn.IsSuccess)
                        {
                            // A successful load that finds no row shows the localized
                            // "NoDataFound" text and does not open the popup.
                            if (l_ResultReturn.IsNoDataFound)
                            {
                                string l_Message = NullDefault.StringDefault;
                                l_ResultReturn += LoadLocalString(ref l_Message, "NoDataFound");
                                l_ResultReturn += OpenMessageBox(l_Message);
                            }
                            else
                            {
                                SaveStateValue("CurrentPage", CURRENT_PAGE.CollectionsScheme);
                                l_ResultReturn += OpenCollectionsPopup("/ManageCollectionsScheme.aspx", 650, 438, "Collections Scheme", "UpdateCollectionsScheme", m_SelectedNode.ParentKey);
                            }
                        }
                        else
                        {
                            l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnLoadCollectionsSchemePopupUnabletoLoadCollection"));
                        }
                    }
                }
            }
            else
            {
                // Emergency severity marks that the scheme component itself was missing from
                // CompList, rather than a failed load.
                l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Emergency, LoadLocalString("OnLoadCollectionsSchemePopupUnabletoLoadObj"));
            }

            return l_ResultReturn;
        }
        /// <summary>
        /// Chooses the milestone popup mode from the selected node. A SchemeMilestone node opens
        /// the page in add mode under its scheme. A Milestone node loads that milestone and its
        /// decrement milestone, then opens the page in update mode. Any other node type only clears
        /// the component and opens nothing.
        /// </summary>
        private Result OnLoadCollectionsMilestonePopup()
        {
            var l_ResultReturn = Result.Success;

            var l_CollectionsMilestone = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);

            if (null != l_CollectionsMilestone)
            {
                l_ResultReturn += l_CollectionsMilestone.Clear();

                if (l_ResultReturn.IsSuccess)
                {
                    // The lien check uses the scheme key in ParentKey. It changes the window
                    // title, and the flag is saved as "IsLienScheme", which
                    // RenderCollectionsMilestonePage requires.
                    if (m_SelectedNode.NodeType.Equals(COLLECTIONS_NODE_TYPE.SchemeMilestone))
                    {
                        SaveStateValue("CurrentPage", CURRENT_PAGE.CollectionsMilestone);
                        var l_bIsLienScheme = NullDefault.BoolDefault;
                        l_ResultReturn += CheckIsLienScheme(Converter.CastToInt(m_SelectedNode.ParentKey), out l_bIsLienScheme);
                        SaveStateValue("IsLienScheme", l_bIsLienScheme);
                        if (l_bIsLienScheme)
                            l_ResultReturn += OpenCollectionsPopup("/ManageCollectionsMilestone.aspx", 784, 476, "Liens Milestone", "AddCollectionsMilestone", m_SelectedNode.ParentKey);
                        else
                            l_ResultReturn += OpenCollectionsPopup("/ManageCollectionsMilestone.aspx", 784, 476, "Collections Milestone", "AddCollectionsMilestone", m_SelectedNode.ParentKey);

                    }
                    else if (m_SelectedNode.NodeType.Equals(COLLECTIONS_NODE_TYPE.Milestone))
                    {
                        // The milestone key comes from the node's third part, which is cast to int
                        // like the scheme key above.
                        l_CollectionsMilestone.MilestoneKey = Converter.CastToInt(m_SelectedNode.NodeId);

                        l_ResultReturn = l_CollectionsMilestone.Load();

                        if (l_ResultReturn.IsSuccess)
                        {
                            if (l_ResultReturn.IsNoDataFound)
                            {
                                string l_Message = NullDefault.StringDefault;
                                l_ResultReturn += LoadLocalString(ref l_Message, "NoDataFound");
                                l_ResultReturn += OpenMessageBox(l_Message);
                            }
                            else
                            {
                                // A separate new component is created for the decrement milestone,
                                // so loading it does not overwrite the milestone already loaded in
                                // the CompList instance.
                                var l_DecrementMilestone = (IDelinquencyMilestone)ServerApplication.NewComponent(m_COLLECTIONSMILESTONEMoniker, null, CurrentUser);

                                if (null != l_DecrementMilestone)
                                {
                                    // The key is taken from the reference held by the loaded
                                    // milestone. Loading by that key supplies the Code that is
                                    // passed to the popup.
                                    l_DecrementMilestone.MilestoneKey = l_CollectionsMilestone.DecrementMilestone.MilestoneKey;

                                    l_ResultReturn += l_DecrementMilestone.Load();

                                    if (l_ResultReturn.IsSuccess)
                                    {
                                        // Only when the decrement milestone has loaded is the
                                        // popup opened, and the decrement code goes in through the
                                        // seven-argument overload.
                                        SaveStateValue("CurrentPage", CURRENT_PAGE.CollectionsGroup);
                                        var l_bIsLienScheme = NullDefault.BoolDefault;
                                        l_ResultReturn += CheckIsLienScheme(Converter.CastToInt(m_SelectedNode.ParentKey), out l_bIsLienScheme);
                                        SaveStateValue("IsLienScheme", l_bIsLienScheme);
                                        if (l_bIsLienScheme)
                                            l_ResultReturn += OpenCollectionsPopup("/ManageCollectionsMilestone.aspx", 784, 476, "Liens Milestone", "UpdateCollectionsMilestone", m_SelectedNode.ParentKey, l_DecrementMilestone.Code);
                                        else
                                            l_ResultReturn += OpenCollectionsPopup("/ManageCollectionsMilestone.aspx", 784, 476, "Collections Milestone", "UpdateCollectionsMilestone", m_SelectedNode.ParentKey, l_DecrementMilestone.Code);
                                    }
                                    else
                                    {
                                        l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnLoadCollectionsMilestonePopupUnabletoLoadCollectionDatebase"));
                                    }
                                }
                                else
                                {
                                    l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnLoadCollectionsMilestonePopupUnabletoCreateObj"));
                                }
                            }
                        }
                        else
                        {
                            l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnLoadCollectionsMilestonePopupUnabletoLoadObj"));
                        }
                    }
                }
            }
            else
            {
                l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Emergency, LoadLocalString("OnLoadCollectionsMilestonePopupUnabletoLoadBusObj"));
            }

            return l_ResultReturn;
        }

        /// <summary>
        /// Saves the shared group object. If the entry scheme formula box holds no value, that
        /// reference is cleared first. "ADDCOLLECTIONSGROUP" sets the setup key from p_NodeId and
        /// adds the group; any other action updates it. The comparison is exact and case-sensitive,
        /// so callers must pass the action in upper case.
        /// </summary>
        private Result OnSaveCollectionsGroupRecord(string p_CurrentAction, int p_ParentId, int p_NodeId)
        {
            var l_ResultReturn = Result.Success;

            var l_CollectionsGroup = (IDelinquencyGroup)CompList.GetByID(m_CollectionsGroup);

            if (null != l_CollectionsGroup)
            {
                // CheckControlValue is false when the control has no value. In that case the
                // formula reference is cleared so an empty field is not saved as a stale link.
                if (!CheckControlValue("ebEntrySchemeFormula"))
                {
                    l_ResultReturn += l_CollectionsGroup.EntrySchemeFormula.Clear();
                }

                if (p_CurrentAction.Equals("ADDCOLLECTIONSGROUP"))
                {
                    //Add Collections Group Record to database
                    l_CollectionsGroup.DelinquencySetup.DelinquencySetupKey = p_NodeId;
                    l_ResultReturn += l_CollectionsGroup.AddCollectionsGroup();
                }
                else
                {
                    //Update Collections Group Record to database
                    l_ResultReturn += l_CollectionsGroup.Update();
                }
            }
            else
            {
                l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnSaveCollectionsGroupRecordUnabletoLoadObj"));
            }

            return l_ResultReturn;
        }
        /// <summary>
        /// Checks and then saves the shared scheme object. p_bValidScheme reports whether
        /// validation allowed the save. When the CompList component is missing, it stays true and
        /// an error result is returned.
        /// </summary>
        private Result OnSaveCollectionsSchemeRecord(string p_CurrentAction, int p_ParentId, int p_NodeId, out bool p_bValidScheme)
        {
            var l_ResultReturn = Result.Success;
            var l_bValidScheme = true;

            var l_CollectionsScheme = (IDelinquencyScheme)CompList.GetByID(m_CollectionsScheme);

            if (null != l_CollectionsScheme)
            {
                // Schemes whose Code is exactly "Liens" skip the manager or agency rule. The
                // render step hides those fields for them.
                if (!l_CollectionsScheme.Code.Equals("Liens"))
                {
                    // A non-lien scheme needs exactly one of a manager or an agency. An agency key
                    // of 1 or less counts as no agency. For example, EmployeeID equal to
                    // NullDefault.StringDefault with IdentityKey 1 means neither is set, so a
                    // message is shown and nothing is saved.
                    if (l_CollectionsScheme.CollectionsManager.EmployeeID.Equals(NullDefault.StringDefault) && (l_CollectionsScheme.CollectionsAgency.IdentityKey <= 1))
                    {
                        l_ResultReturn += DisplayMessage("ManagerNotSelected");
                        l_bValidScheme = false;
                    }
                    else if ((l_CollectionsScheme.CollectionsManager.EmployeeID.Length > 0) && (l_CollectionsScheme.CollectionsAgency.IdentityKey > 1))
                    {
                        // Both a manager EmployeeID and an agency key above 1 is also rejected,
                        // with the same "ManagerNotSelected" message.
                        l_ResultReturn += DisplayMessage("ManagerNotSelected");
                        l_bValidScheme = false;
                    }
                }

                if (l_bValidScheme)
                {
                    // As in the group save, a milestone formula box with no value clears the
                    // stored formula reference before add or update.
                    if (!CheckControlValue("ebEntryMilestoneFormula"))
                    {
                        l_ResultReturn += l_CollectionsScheme.EntryMilestoneFormula.Clear();
                    }

                    if (p_CurrentAction.Equals("ADDCOLLECTIONSSCHEME"))
                    {
                        //Add Collections Scheme Record to database
                        l_CollectionsScheme.Group.GroupKey = p_ParentId;
                        // In add mode the new scheme is attached to its group through p_ParentId,
                        // which the popup receives as the group node's id.
                        l_ResultReturn += l_CollectionsScheme.Add();
                    }
                    else
                    {
                        //Update Collections Scheme Record to database
                        l_ResultReturn += l_CollectionsScheme.Update();
                    }
                }
            }
            else
            {
                l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnSaveCollectionsSchemeRecordUnabletoLoadCollectionsScheme "));
            }

            // The out value is assigned on every path before returning, as C# requires.
            p_bValidScheme = l_bValidScheme;
            return l_ResultReturn;
        }
        /// <summary>
        /// Saves the shared milestone object. Each optional formula or milestone reference whose
        /// edit box has no value is cleared first. The object is then added under scheme p_ParentId
        /// for "ADDCOLLECTIONSMILESTONE", or updated for any other action.
        /// </summary>
        private Result OnSaveCollectionsMilestoneRecord(string p_CurrentAction, int p_ParentId, int p_NodeId)
        {
            var l_ResultReturn = Result.Success;

            var l_Milestone = (IDelinquencyMilestone)this.CompList.GetByID(CollectionsSetupApplet.m_CollectionsMilestone);

            // Each lambda runs only when its control is empty, so references whose fields hold
            // values are left as loaded.
            l_ResultReturn += this.ValidateDefaultFKReference("ebDurationFormula", () => l_Milestone.DurationFormula.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebCreditHistoryFormula", () => l_Milestone.CreditRatingPointsFormula.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebNextMilestoneFormula", () => l_Milestone.NextMilestoneFormula.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebNextMilestone", () => l_Milestone.NextMilestone.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebAutoDecrementMilestoneFormula", () => l_Milestone.AutoDecrementMSFormula.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebAutoDecrementMilestone", () => l_Milestone.AutoDecrementMilestone.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebResolveFormula", () => l_Milestone.ResolveFormula.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebDecrementMilestoneFormula", () => l_Milestone.DecrementMilestoneFormula.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebDecrementMilestone", () => l_Milestone.DecrementMilestone.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebResolutionCodeFormula", () => l_Milestone.ResolutionCodeFormula.Clear());
            // This control's name comes from the m_ebRESOLUTIONCODE field rather than a string
            // literal.
            l_ResultReturn += this.ValidateDefaultFKReference(m_ebRESOLUTIONCODE, () => l_Milestone.ResolutionCode.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebPaymentReverseMilestoneFormula", () => l_Milestone.ReversePayMilestoneFormula.Clear());
            l_ResultReturn += this.ValidateDefaultFKReference("ebPaymentReverseMilestone", () => l_Milestone.ReversePayMilestone.Clear());

            if (p_CurrentAction.Equals("ADDCOLLECTIONSMILESTONE"))
            {
                //Add Collections Milestone Record to database
                l_Milestone.Scheme.SchemeKey = p_ParentId;
                // Add runs only after all the clears above, so the cleared references are what
                // gets stored.
                l_ResultReturn += l_Milestone.Add();
            }
            else
            {
                //Update Collections Milestone Record to database
                l_ResultReturn += l_Milestone.Update();
            }

            return l_ResultReturn;
        }

        /// <summary>
        /// Runs failureAction only when the named control has no value, and returns its Result.
        /// Otherwise it returns Result.Success. Because the action is passed as a Func, the clear
        /// it wraps is deferred until the control has been checked.
        /// </summary>
        public Result ValidateDefaultFKReference(string controlID, Func<Result> failureAction)
        {
            Result result = Result.Success;
            if (!this.CheckControlValue(controlID))
            {
                result += failureAction();
            }

            return result;
        }

        /// <summary>
        /// Returns true only when every dropdown set to "Formula" has a value in its paired formula
        /// edit box. The &amp;&amp; chain stops at the first failing pair, so later pairs are not
        /// checked after a failure.
        /// </summary>
        private bool ValidateFormulaNames()
        {
            return
                ValidateFormulaName("ddDurationSpecifier", "ebDurationFormula") &&
                ValidateFormulaName("ddNextMileStone", "ebNextMilestoneFormula") &&
                ValidateFormulaName("ddDecrementMilestone", "ebDecrementMilestoneFormula") &&
                ValidateFormulaName("ddAutoDecrementMilestone", "ebAutoDecrementMilestoneFormula") &&
                ValidateFormulaName("ddResolve", "ebResolveFormula") &&
                ValidateFormulaName("ddResolutionCode", "ebResolutionCodeFormula") &&
                ValidateFormulaName("ddPaymentReversalMileStone", "ebPaymentReverseMilestoneFormula");
        }

        /// <summary>
        /// A pair passes when the dropdown is not set to "Formula", or when the edit box has a
        /// value. For example, dropdown "Formula" with an empty box gives false || false, which is
        /// false.
        /// </summary>
        private bool ValidateFormulaName(string ddControlID, string ebControlID)
        {
            return
                !CheckControlValueIfFormula(ddControlID) ||
                CheckControlValue(ebControlID);
        }

        /// <summary>
        /// A null control name or a null value gives false. Otherwise the value's text must equal
        /// "Formula" exactly, and the match is case-sensitive.
        /// </summary>
        private bool CheckControlValueIfFormula(string controlName)
        {
            object l_ControlValue = controlName != null ? GetControlValueContaining(controlName) : null;
            return l_ControlValue != null && l_ControlValue.ToString() == "Formula";
        }

        /// <summary>
        /// A control counts as filled when its value is non-null and its trimmed string form
        /// differs from NullDefault.StringDefault. A null name is treated as an empty control.
        /// </summary>
        private bool CheckControlValue(string p_ControlName)
        {
            object l_ControlValue = p_ControlName != null ? GetControlValueContaining(p_ControlName) : null;
            return
                l_ControlValue != null &&
                !Converter.CastToString(l_ControlValue).Trim().Equals(NullDefault.StringDefault);
        }
        /// <summary>
        /// Fills p_NodeInfo from a string of the form "Type_ParentKey_NodeId" and derives
        /// GrandParentId for the node's type. For example, "Scheme_4_17" gives type Scheme,
        /// ParentKey "4" and NodeId "17". If group 4 loads, it also gives GrandParentId
        /// "Group_0_4". Strings that do not split into exactly three parts leave p_NodeInfo
        /// unchanged and return Success.
        /// </summary>
        private Result ParseNode(string p_Node, ref COLLECTIONS_NODE p_NodeInfo)
        {
            var l_ResultReturn = Result.Success;

            // A key containing an underscore would yield more than three parts, so such nodes are
            // skipped by the length check.
            var l_NodeParts = p_Node.Split(Convert.ToChar("_"));
            if (l_NodeParts.Length == 3)
            {
                // Enum.Parse is case-sensitive and throws if the first part is not a
                // COLLECTIONS_NODE_TYPE name.
                var l_NodeType = (COLLECTIONS_NODE_TYPE)Enum.Parse(typeof(COLLECTIONS_NODE_TYPE), l_NodeParts[0]);

                p_NodeInfo.NodeType = l_NodeType;
                p_NodeInfo.ParentKey = l_NodeParts[1];
                p_NodeInfo.NodeId = l_NodeParts[2];

                // ParentNodeId holds the entire node string, not just the parent part.
                // OpenCollectionsPopup saves it as "SelectedNodeId".
                p_NodeInfo.ParentNodeId = p_Node;

                if (!p_NodeInfo.NodeType.Equals(COLLECTIONS_NODE_TYPE.UnDefined))
                {
                    if (p_NodeInfo.NodeType.Equals(COLLECTIONS_NODE_TYPE.Group))
                    {
                        p_NodeInfo.GrandParentId = NullDefault.StringDefault;
                    }
                    else if (p_NodeInfo.NodeType.Equals(COLLECTIONS_NODE_TYPE.Scheme))
                    {
                        // A fresh group component is created for the lookup, so the shared
                        // CompList objects are not disturbed.
                        var l_CollectionsGroup = (NewComponent(m_COLLECTIONSGROUPMoniker, CurrentUser)) as IDelinquencyGroup;
                        if (null != l_CollectionsGroup)
                        {
                            l_CollectionsGroup.GroupKey = Converter.CastToInt(p_NodeInfo.ParentKey);

                            l_ResultReturn += l_CollectionsGroup.LoadByKey();

                            if (l_ResultReturn.IsSuccess)
                            {
                                if (!l_ResultReturn.IsNoDataFound)
                                {
                                    // Concatenating the enum with a string uses its name, so group
                                    // key 4 gives "Group_0_4". The middle part is fixed at 0.
                                    p_NodeInfo.GrandParentId = COLLECTIONS_NODE_TYPE.Group + "_0_" + p_NodeInfo.ParentKey;
                                }
                                else
                                {
                                    // A load that finds no row and a failed load both add the same
                                    // error text, which includes the key.
                                    l_ResultReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Failed to Load DelinquencyGroup object with the given GroupKey = " + l_CollectionsGroup.GroupKey);
                                }
                            }
                            else
                            {
                                l_ResultReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Failed to Load DelinquencyGroup object with the given GroupKey = " + l_CollectionsGroup.GroupKey);
                            }
                        }
                    }
                    else if (p_NodeInfo.NodeType.Equals(COLLECTIONS_NODE_TYPE.SchemeMilestone))
                    {
                        // For a scheme-milestone node, ParentKey is the scheme key. The scheme is
                        // loaded to find its group key.
                        var l_CollectionsScheme = (NewComponent(m_COLLECTIONSSCHEMEMoniker, CurrentUser)) as IDelinquencyScheme;
                        if (null != l_CollectionsScheme)
                        {
                            l_CollectionsScheme.SchemeKey = Converter.CastToInt(p_NodeInfo.ParentKey);

                            l_ResultReturn += l_CollectionsScheme.LoadByKey();

                            if (l_ResultReturn.IsSuccess)
                            {
                                if (!l_ResultReturn.IsNoDataFound)
                                {
                                    // With group 4 and scheme 9, this gives "SchemeMilestone_4_9".
                                    p_NodeInfo.GrandParentId =
                                        COLLECTIONS_NODE_TYPE.SchemeMilestone
                                        + "_" + l_CollectionsScheme.Group.GroupKey
                                        + "_" + p_NodeInfo.ParentKey;
                                }
                                else
                                {
                                    l_ResultReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Failed to Load DelinquencyScheme object with the given SchemeKey = " + l_CollectionsScheme.SchemeKey);
                                }
                            }
                            else
                            {
                                l_ResultReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Failed to Load DelinquencyGroup object with the given SchemeKey = " + l_CollectionsScheme.SchemeKey);
                            }
                        }
                    }
                    else if (p_NodeInfo.NodeType.Equals(COLLECTIONS_NODE_TYPE.Milestone))
                    {
                        // A milestone node's ParentKey is its scheme key, used twice. Scheme 9
                        // gives "SchemeMilestone_9_9" without any load.
                        if (l_ResultReturn.IsSuccess && !l_ResultReturn.IsNoDataFound)
                            p_NodeInfo.GrandParentId =
                                COLLECTIONS_NODE_TYPE.SchemeMilestone
                                + "_" + p_NodeInfo.ParentKey
                                + "_" + p_NodeInfo.ParentKey;
                    }

                }
            }


            return l_ResultReturn;
        }
        /// <summary>
        /// Reads the page mode saved as "Action" and upper-cases it. The group key box is enabled
        /// only when adding, since an existing group's key is not editable here. A missing value
        /// adds an error. The save navigation button is set disabled only if everything so far
        /// succeeded.
        /// </summary>
        private Result RenderCollectionsGroupPage()
        {
            var l_ResultReturn = Result.Success;
            var l_Action = GetStateValue("Action");

            if (l_Action != null)
            {
                var l_OriginalAction = Converter.CastToString(l_Action).Trim().ToUpper();
                if (l_OriginalAction.Equals("ADDCOLLECTIONSGROUP"))
                {
                    l_ResultReturn += EnableControl("ebGroupKey", true);
                }
            }
            else
            {
                l_ResultReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("RenderCollectionsGroupPageUnabletoGetSessionValue"));
            }

            if (l_ResultReturn.IsSuccess)
            {
                l_ResultReturn += this.EnableNavigationButton("nbCollectionsGroup", "btnCollectionsGroupTypeSave", false);
            }

            return l_ResultReturn;
        }
        /// <summary>
        /// In any mode other than add, fills the manager and agency name boxes from the loaded
        /// scheme. It uses the same "agency key above 1" test as the save validation. For a "Liens"
        /// scheme it locks the key and hides the manager and agency fields.
        /// </summary>
        private Result RenderCollectionsSchemePage()
        {
            var l_ResultReturn = Result.Success;
            var l_Action = GetStateValue("Action");

            if (l_Action != null)
            {
                var l_OriginalAction = Converter.CastToString(l_Action).Trim().ToUpper();

                if (!l_OriginalAction.Equals("ADDCOLLECTIONSSCHEME"))
                {
                    var l_CollectionsScheme = (IDelinquencyScheme)CompList.GetByID(m_CollectionsScheme);
                    if (null != l_CollectionsScheme)
                    {
                        if (l_CollectionsScheme.CollectionsManager.Name.Trim() != NullDefault.StringDefault)
                        {
                            l_ResultReturn += SetControlValue(GetDecoratedName(m_COLLECTIONSMANAGERNAMEEditBox), l_CollectionsScheme.CollectionsManager.Name);
                        }

                        if (l_CollectionsScheme.CollectionsAgency.IdentityKey > 1)
                        {
                            string l_AgencyName;
                            // The return value of GetIdentityFullName is not added to the result.
                            // Only the SetControlValue outcome is recorded.
                            GetIdentityFullName(l_CollectionsScheme.CollectionsAgency, out l_AgencyName);
                            l_ResultReturn += SetControlValue(GetDecoratedName(m_COLLECTIONSAGENCYNAMEEditBox), l_AgencyName);
                        }

                        if (l_CollectionsScheme.Code.Equals("Liens"))
                        {
                            l_ResultReturn += EnableControl("ebSchemeKey", false);
                            l_ResultReturn += HideNonLienItems();
                        }
                    }
                    else
                    {
                        l_ResultReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Emergency, LoadLocalString("RenderCollectionsSchemePageNullComponent"));
                    }
                }
            }
            else
            {
                l_ResultReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("RenderCollectionsSchemePageUnabletoGetSessionValue"));
            }

            if (l_ResultReturn.IsSuccess)
            {
                l_ResultReturn += this.EnableNavigationButton("nbCollectionsScheme", "btnCollectionsSchemeSave", false);
            }
            return l_ResultReturn;
        }
        /// <summary>
        /// Hides the four manager and agency boxes and moves the display order box and the comments
        /// area up to fixed top positions to close the gap. The casts assume each control exists
        /// with the stated type. The method returns Success whatever happens to the controls.
        /// </summary>
        private Result HideNonLienItems()
        {
            var l_ResultReturn = Result.Success;

            ((EditBox)FindControl(m_COLLECTIONSMANAGEREditBox)).Visible = false;
            ((EditBox)FindControl(m_COLLECTIONSMANAGERNAMEEditBox)).Visible = false;
            ((EditBox)FindControl(m_COLLECTIONSAGENCYEditBox)).Visible = false;
            ((EditBox)FindControl(m_COLLECTIONSAGENCYNAMEEditBox)).Visible = false;
            ((EditBox)FindControl("ebDisplayOrder")).Style.Add("top", "56px");
            ((GroupArea)FindControl("gaCollectionsSchemeComments")).Style.Add("top", "80px");

            return l_ResultReturn;
        }
        /// <summary>
        /// Needs both "Action" and "IsLienScheme" in state, and OnLoadCollectionsMilestonePopup
        /// writes both before opening the page. If either is missing, only an error is added. Lien
        /// schemes lock the lien checkbox. Add mode enables code and level and runs each OnSelect…
        /// handler to set the initial state of the formula fields.
        /// </summary>
        private Result RenderCollectionsMilestonePage()
        {
            var l_ResultReturn = Result.Success;
            var l_Action = GetStateValue("Action");
            var l_IsLienScheme = GetStateValue("IsLienScheme");

            if (l_Action != null && l_IsLienScheme != null)
            {
                var l_OriginalAction = Converter.CastToString(l_Action).Trim().ToUpper();
                // The flag was saved as a bool and is read back through its string form.
                // Converter.StringToBoolean turns that text back into a bool.
                var l_bIsLienScheme = Converter.StringToBoolean(Converter.CastToString(l_IsLienScheme));

                if (l_bIsLienScheme)
                {
                    l_ResultReturn += EnableControl("chkLien", false);
                }
                if (l_OriginalAction.Equals("ADDCOLLECTIONSMILESTONE"))
                {
                    l_ResultReturn += EnableControl("ebMilestoneCode", true);
                    l_ResultReturn += EnableControl("ebLevel", true);

                    l_ResultReturn += OnSelectDuration();
                    l_ResultReturn += OnSelectNextFormula();
                    l_ResultReturn += OnSelectReversePaymentFormula();
                    l_ResultReturn += OnSelectDecrementFormula();
                    l_ResultReturn += OnSelectAutoDecrementFormula();
                    l_ResultReturn += OnSelectResolveFormula();
                    l_ResultReturn += OnSelectResolutionCodeFormula();
                }
                else
                {
                    // In update mode the decrement milestone box is filled with the code saved by
                    // the seven-argument OpenCollectionsPopup overload.
                    var decrementMilestoneCode = Converter.CastToString(GetStateValue("DecrementMilestoneCode")).Trim();
                    l_ResultReturn += SetControlValue(GetDecoratedName("ebDecrementMilestone"), decrementMilestoneCode);
                }
            }
            else
            {
                l_ResultReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("RenderCollectionsMilestonePageUnabletoGetSessionValue"));
            }

            return l_ResultReturn;
        }
        /// <summary>
        /// Writes a chosen formula into the grid row "_EDITOR_RECORD_". The key goes to column
        /// "gcHandlerKey" and the display name to p_GridColumnName. The key is also saved in state
        /// as "HandlerKey". If the grid's value is null, an error naming the grid is added and
        /// nothing is written.
        /// </summary>
        private Result SetGridFormulaKey(string p_GridName, string p_GridColumnName, string p_FormulaDisplayName, int p_FormulaKey)
        {
            var l_ResultReturn = Result.Success;

            // The direct cast means a control value of another type throws here instead of
            // reaching the null check.
            var l_GridState = (GridState)GetControlValueContaining(p_GridName);

            if (null != l_GridState)
            {
                SaveStateValue("HandlerKey", p_FormulaKey);

                l_ResultReturn += l_GridState.SetCellValue("_EDITOR_RECORD_", l_GridState.Columns["gcHandlerKey"], p_FormulaKey);
                l_ResultReturn += l_GridState.SetCellValue("_EDITOR_RECORD_", l_GridState.Columns[p_GridColumnName], p_FormulaDisplayName);
            }
            else
            {
                l_ResultReturn += new Result(this, ResultCodesApplet.NOGridState, ResultSeverity.Error, LoadLocalString("SetGridFormulaKeyCannotFindGridState", p_GridName));
            }

            return l_ResultReturn;
        }
    }
}
