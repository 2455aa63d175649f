/*
 * Builds the collections setup tree and switches the detail grid that sits beside it.
 * LoadChildrenRule reads the shared m_SelectedNode, which must already be parsed, and picks a
 * loader for its node type. Each loader fetches business collections, either from CompList or
 * through NewComponent, and turns each record into a COLLECTIONS_NODE passed to AddCodeNode. Node
 * ids follow the pattern "{type}_{parent id}_{key}". The grid helpers fill shared CompList
 * collections with milestone actions and then call SwapView into "uccTypes". Every step adds to
 * one Result with +=, so a caller sees every error appended along the way.
 */
using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.Resources;
using Welririx.Core.Correspondence;

namespace Welririx.Billing
{
    public partial class CollectionsSetupApplet : VisualApplet
    {
        #region Locals

        /// <summary>
        /// Adds one milestone node. Its id is the Milestone type string, then the selected node's
        /// NodeId, then MilestoneKey, joined by underscores. Its text is the code with the level in
        /// brackets, so code "LATE" at level 2 shows as "LATE(2)".
        /// </summary>
        private Result AddCollectionsMilestoneChildNode(object p_objCollections)
        {
            Result l_resReturn = Result.Success;
            COLLECTIONS_NODE l_Node = new COLLECTIONS_NODE();

            // The cast throws InvalidCastException if the caller passes anything other than an
            // IDelinquencyMilestone.
            IDelinquencyMilestone l_objCollectionMilestone = (IDelinquencyMilestone)p_objCollections;

            l_Node.NodeId = Converter.CastToString(COLLECTIONS_NODE_TYPE.Milestone)
                + "_" + m_SelectedNode.NodeId + "_"
                + l_objCollectionMilestone.MilestoneKey;

            l_Node.NodeText = l_objCollectionMilestone.Code
                               + "(" + l_objCollectionMilestone.Level + ")";

            // The new node takes the selected node's ParentNodeId, not its NodeId.
            l_Node.ParentNodeId = m_SelectedNode.ParentNodeId;

            // Milestones get only the open-milestone menu. The empty string and 0 leave the second
            // menu slot unused, and "page" is passed where group nodes pass "folder".
            l_resReturn += AddCodeNode(l_Node, m_OpenMilestoneContextMenu, m_OPENMILESTONEACCESSCODE, NullDefault.StringDefault, 0, "page");

            return l_resReturn;
        }

        /// <summary>
        /// Builds a context-menu entry that routes clicks to the "OnContextMenuClick" server rule.
        /// The menu text doubles as the rule parameter, so the handler can tell which entry was
        /// chosen.
        /// </summary>
        private void AddContextMenu(string p_MenuText, TreeNodeWeb p_Node, int p_iAccessID)
        {
            MenuCommand l_cmdMenuCommand = new MenuCommand(p_MenuText, "OnContextMenuClick");
            if (l_cmdMenuCommand != null)
            {
                //Set the internal command data to the String inputed in this function
                l_cmdMenuCommand.ServerRuleParameter = p_MenuText;
                // Attaches the caller's access id to the command.
                l_cmdMenuCommand.ViewAccessId = p_iAccessID;

                //Add the MenuCommand to the node
                p_Node.ContextMenu.Add(l_cmdMenuCommand);
            }
        }

        /// <summary>
        /// Adds the fixed action nodes under the selected node. p_NodePrefix must have at least
        /// eight entries and be in the same order as l_NodeText, because index i pairs prefix i
        /// with text i. The index i also becomes the id suffix: the alert entry at index 2 gets
        /// "{alert prefix}_{selected NodeId}_2".
        /// </summary>
        private Result AddHardCodedNodes(string[] p_NodePrefix)
        {
            Result l_resReturn = Result.Success;
            COLLECTIONS_NODE l_Node = new COLLECTIONS_NODE();
            
            // Without the "Utility Billing" license the deposit text is null. It still keeps slot
            // 5, so the one-off penalty and credit rating entries stay at suffixes 6 and 7 in
            // every case.
            string[] l_NodeText = { m_ServiceRequestName, m_OneoffChargesName, m_AlertsName, m_NoticesName, m_LogsName, (CurrentUser.HasLicense("Utility Billing") ? m_DepositDemand : null), m_OneoffPenalty,_CREDITRATING_NAME };
            for (int l_iCounter = 0; l_iCounter < l_NodeText.Length; l_iCounter++)
            {
               
                // The same COLLECTIONS_NODE variable is refilled on every pass, so all three
                // fields are set before each AddCodeNode call.
                l_Node.NodeId = p_NodePrefix[l_iCounter]
                    + "_" + m_SelectedNode.NodeId + "_"
                    + Converter.CastToString(l_iCounter);

                l_Node.NodeText = l_NodeText[l_iCounter];

                l_Node.ParentNodeId = m_SelectedNode.ParentNodeId;
                //Deposit Demand has no text when it is not licensed
                if (!string.IsNullOrEmpty(l_Node.NodeText))
                {
                    l_resReturn += AddCodeNode(l_Node);
                }

                // Stops at the first failure and appends a dedicated error. Nodes added in earlier
                // passes stay in the tree.
                if (!l_resReturn.IsSuccess)
                {
                    l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.AddHardCodedNodesError),
                        ResultSeverity.Error, LoadLocalString("AddHardCodedNodesError"));
                    break;
                }
            }
            return l_resReturn;
        }

        /// <summary>
        /// Queues two page commands: one adds the node under p_ParentnodeId, and one marks that
        /// node as having no further children. The second command is queued only if the add
        /// succeeded.
        /// </summary>
        private Result AddPredefinedNodes(string p_ParentnodeId, string p_NodeId, string p_NodeDisplayName)
        {
            Result l_resReturn = Result.Success;

            TreeNodeWeb l_webNode = new TreeNodeWeb(p_NodeId, p_NodeDisplayName);

            l_resReturn += Page.AddCommand(new CmdAddTreeNode(m_Collections_Tree_Id, p_ParentnodeId, l_webNode, true));

            if (l_resReturn.IsSuccess)
            {
                l_resReturn += Page.AddCommand(new CmdNoMoreTreeNodes(m_Collections_Tree_Id, p_NodeId));
            }

            return l_resReturn;
        }

        /// <summary>
        /// Adds a group node directly under the setup root. Its middle id part is
        /// NullDefault.IntDefault rather than a parent node id. Groups get both the open-group menu
        /// and the create-scheme menu.
        /// </summary>
        private Result AddRootChildNode(IDelinquencyGroup p_objCollectionsGroup)
        {
            Result result = Result.Success;
            COLLECTIONS_NODE l_NodeItem = new COLLECTIONS_NODE();

            if (result.IsSuccess)
            {
                l_NodeItem.NodeId = Converter.CastToString(COLLECTIONS_NODE_TYPE.Group) + "_"
                    + NullDefault.IntDefault + "_" + p_objCollectionsGroup.GroupKey;

                l_NodeItem.NodeText = p_objCollectionsGroup.Code;
                l_NodeItem.ParentNodeId = m_CollectionsSetup_Node_Id;

                result += AddCodeNode(l_NodeItem, m_OpenGroupContextMenu, m_OPENGROUPACCESSCODE, m_CreateSchemeContextMenu, m_ADDSCHEMEACCESSCODE, "folder");
            }

            return result;
        }

        /// <summary>
        /// Builds the scheme-level action prefixes, one per DA node type, and hands them to
        /// AddHardCodedNodes. Their order must match that method's text list.
        /// </summary>
        private Result AddSchemeActionNodes()
        {
            Result l_resReturn = Result.Success;

            #region prefixes
            string c_ServiceRequestNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.DAServiceRequest);
            string c_OneoffChargeNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.DAOneoffCharge);
            string c_AlertNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.DAAlert);
            string c_NoticeNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.DANotice);
            string c_LogNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.DALog);
            // When the license is missing this prefix is null. Concatenating null in C# gives an
            // empty string, and the node is never added anyway, because its text slot is null
            // under the same license check.
            string c_DepositNodePrefix = (CurrentUser.HasLicense("Utility Billing") ? Converter.CastToString(COLLECTIONS_NODE_TYPE.DADepositDemand) : null);
            string c_OneoffPenaltyPrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.DAOneoffPenalty);
            string c_CreditNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.DACreditRating);

            string[] l_strPrefixes = { c_ServiceRequestNodePrefix, c_OneoffChargeNodePrefix, c_AlertNodePrefix,
            c_NoticeNodePrefix, c_LogNodePrefix, c_DepositNodePrefix, c_OneoffPenaltyPrefix,c_CreditNodePrefix};

            #endregion
            //Actions are a scheme's service requests, Charges, Alerts, Notices, Logs, Deposit Demand, Oneoff Penalty and Credit Rating
            l_resReturn += AddHardCodedNodes(l_strPrefixes); // '{COLLECTIONS_NODE_TYPE_STRING}_{ParentNodeKey}_{i}'
            return l_resReturn;
        }

        /// <summary>
        /// Same as AddSchemeActionNodes, but uses the ML node types for the children of a single
        /// milestone.
        /// </summary>
        private Result AddSchemeMilestoneNodes()
        {
            //Actions are a milestone's service requests, Charges, Alerts, Notices, Logs, Deposit Demand, Oneoff Penalty and Credit Rating
            Result l_resReturn = Result.Success;

            #region prefixes
            string c_ServiceRequestNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLServiceRequest);
            string c_OneoffChargeNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLOneoffCharge);
            string c_AlertNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLAlert);
            string c_NoticeNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLNotice);
            string c_LogNodePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLLog);
            // Unlike the scheme variant, this prefix does not depend on the license. The deposit
            // node is still left out when unlicensed, because AddHardCodedNodes nulls the matching
            // text.
            string c_DepositPrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLDepositDemand);
            string c_OneoffPenaltyPrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLOneoffPenalty);
            string c_CreditRatePrefix = Converter.CastToString(COLLECTIONS_NODE_TYPE.MLCreditRating);

            string[] l_strPrefixes = { c_ServiceRequestNodePrefix, c_OneoffChargeNodePrefix, c_AlertNodePrefix,
            c_NoticeNodePrefix, c_LogNodePrefix, c_DepositPrefix, c_OneoffPenaltyPrefix, c_CreditRatePrefix };

            #endregion

            l_resReturn += AddHardCodedNodes(l_strPrefixes); // '{COLLECTIONS_NODE_TYPE_STRING}_{ParentNodeKey}_{i}'

            return l_resReturn;
        }

        /// <summary>
        /// Registers a component in CompList under an alias, so later calls can fetch it with
        /// GetByID. Null components are silently ignored.
        /// </summary>
        private void AddToComplist(IComponent p_objCollections, string p_AliasName)
        {
            if (p_objCollections != null)
            {
                CompList.Add(p_objCollections, p_AliasName);
            }
        }

        /// <summary>
        /// Turns a failure code from a save into user feedback. Codes 6011 and 2018 show a
        /// localized message box; every other code becomes an Error Result that carries the
        /// original code and description.
        /// </summary>
        private Result CheckFailure(long p_Code, string p_Description)
        {
            Result result = Result.Success;
            if (p_Code == 6011)
            {
                // PRIMARY KEY Violation
                string l_sMessage = NullDefault.StringDefault;
                result = result + LoadLocalString(ref l_sMessage, "PRIMARYKeyViolation");
                
                // The message box call replaces result, so for these two codes the method returns
                // whatever OpenMessageBox returns.
                result = OpenMessageBox(l_sMessage);
            }
            else if (p_Code == 2018)
            {
                // RECORD Changed
                string l_sMessage = NullDefault.StringDefault;
                result = result + LoadLocalString(ref l_sMessage, "RECORDChanged");
              
                result = OpenMessageBox(l_sMessage);
            }
            else
            {
                result = new Result(this, p_Code, ResultSeverity.Error, p_Description);
            }

            return result;
        }

        /// <summary>
        /// Checks whether the node named by p_NodeId has children. It parses the id, then counts
        /// related records through a relation path. Setup and Group nodes count by their own
        /// NodeId, while SchemeMilestone nodes count by ParentKey.
        /// </summary>
        private Result CheckforChildren(string p_NodeId)
        {
            Result result = Result.Success;
            COLLECTIONS_NODE l_Node = new COLLECTIONS_NODE();
            int l_iCount = NullDefault.IntDefault;
            result = result + ParseNode(p_NodeId, ref l_Node);
            if (result.IsSuccess)
            {
                if (l_Node.NodeType == COLLECTIONS_NODE_TYPE.Setup)
                {
                    result = result + GetCountNumber("DelinquencyGroup.DelinquencySetup", l_Node.NodeId, out l_iCount);
                }
                else if (COLLECTIONS_NODE_TYPE.Group == l_Node.NodeType)
                {
                    result = result + GetCountNumber("DelinquencyScheme.Group", l_Node.NodeId, out l_iCount);
                }
                else if (COLLECTIONS_NODE_TYPE.SchemeMilestone == l_Node.NodeType)
                {
                    result = result + GetCountNumber("DelinquencyMilestone.Scheme", l_Node.ParentKey, out l_iCount);                    
                }
                else //Scheme
                {
                    // Every other node type is treated as having one child, so it always passes
                    // the check below.
                    l_iCount = 1;
                }

            }
            if (result.IsSuccess)
            {
                // A count of zero or less yields a "no children" ApplicationError. A parse or
                // count failure instead appends the general CheckforChildren error.
                if (l_iCount <= 0)
                {
                    result = result + new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.CheckforChildrenNoChildren),
                        ResultSeverity.ApplicationError, LoadLocalString("CheckforChildrenNoChildren"));
                }
            }
            else
            {
                result = result + new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.CheckforChildrenError),
                    ResultSeverity.ApplicationError, LoadLocalString("CheckforChildrenError"));
                
            }
            return result;
        }

        /// <summary>
        /// Shows the scheme-level action grid. It loads every milestone of the scheme whose key is
        /// m_SelectedNode.ParentKey, collects their keys, and fills the shared collection that
        /// matches the selected DA node type.
        /// </summary>
        private Result DisplayActionGrid(string p_ComponentName, string p_PageName)
        {
            Result result = Result.Success;
            IDelinquencyMilestoneCollection l_objDelinquencyMilestoneColl =
                (IDelinquencyMilestoneCollection)CompList.GetByID(m_CollectionsMilestones);

            result += l_objDelinquencyMilestoneColl.LoadDelinquencyMilestoneByScheme(Convert.ToInt32(m_SelectedNode.ParentKey));

            if (result.IsSuccess)
            {
                ArrayList l_MilestoneKeyList = new ArrayList();

                // On no data the key list stays empty. The matching action collection is then
                // cleared and left empty, but the grid is still shown.
                if (!result.IsNoDataFound)
                {
                    foreach (IDelinquencyMilestone l_objDelinquencyMilestone in l_objDelinquencyMilestoneColl)
                    {
                        l_MilestoneKeyList.Add(l_objDelinquencyMilestone.MilestoneKey);
                    }
                }

                // These checks are separate ifs rather than else-ifs, but NodeType holds one
                // value, so at most one branch runs.
                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DAServiceRequest)
                {
                    result += SetActionsInComplist<IDelinquencyMSServiceRequestCollection>(m_CollectionsMSServiceRequests, l_MilestoneKeyList);
                }
                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DAOneoffCharge)
                {
                    result += SetActionsInComplist<IDelinquencyMSOneoffChargeCollection>(m_CollectionsMSOneoffCharges, l_MilestoneKeyList);
                }
                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DALog)
                {
                    result += SetActionsInComplist<IDelinquencyMSLogCollection>(m_CollectionsMSLogs, l_MilestoneKeyList);
                }
                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DANotice)
                {
                    result += SetActionsInComplist<IDelinquencyMSNoticeCollection>(m_CollectionsMSNotices, l_MilestoneKeyList);

                    IDelinquencyMSNoticeCollection l_objNoticeCollection = (IDelinquencyMSNoticeCollection)CompList.GetByID(m_CollectionsMSNotices);

                    foreach (IDelinquencyMSNotice l_objNotice in l_objNoticeCollection)
                    {
                        // Notices whose correspondence setup key is 1 or less, or whose name is
                        // empty, are shown as "Not Defined". Only the in-memory object changes.
                        if(l_objNotice.CorrespondenceProcessSetup.CorrespondenceProcessSetupKey <= 1 || l_objNotice.CorrespondenceProcessSetup.Name.Length <= 0)
                        l_objNotice.CorrespondenceProcessSetup.Name = "Not Defined";
                        
                    }
                }
                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DAAlert)
                {
                    result += SetActionsInComplist<IDelinquencyMSAlertCollection>(m_CollectionsMSAlerts, l_MilestoneKeyList);
                }
                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DADepositDemand)
                {
                    result += SetActionsInComplist<IDelinquencyMSDepositCollection>(m_CollectionsMSDepositCollection, l_MilestoneKeyList);
                }

                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DAOneoffPenalty)
                {
                    result += SetActionsInComplist<IDelinquencyMSOneoffPenaltyCollection>(m_CollectionsMSOneoffPenaltyCollection, l_MilestoneKeyList);
                }
                if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.DACreditRating)
                {
                    result += SetActionsInComplist<IDelinquencyMSCreditRateCollection>(DELINQUENCYMSCREDITRATE_COLLECTION, l_MilestoneKeyList);
                }
                // The view is swapped only if the milestone load and the action merge both
                // succeeded; otherwise a swap error is appended.
                if (result.IsSuccess)
                {
                    result += SwapView("uccTypes", PagePath + p_PageName);
                }
                else
                {
                    result += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisplayActionGridUnabletoSwapGridPage),
                        ResultSeverity.Error, LoadLocalString("DisplayActionGridUnabletoSwapGridPage"));
                }
            }

            return result;
        }

        /// <summary>
        /// Refills the shared collection stored under p_AliasName with the actions of every
        /// milestone key. For each key it creates a fresh collection of the same runtime type, sets
        /// its Milestone property, loads it, and copies the items across. For example, keys 4 and 9
        /// with two and zero actions leave two items.
        /// </summary>
        private Result SetActionsInComplist<T>(string p_AliasName, ArrayList p_MilestoneKeys) where T : class, IComponentCollection
        {
            Result l_resReturn = Result.Success;

            T l_objActions = CompList.GetByID(p_AliasName) as T;

            if (l_objActions != null)
            {
                // Clears first so that actions from an earlier selection do not pile up.
                l_resReturn += l_objActions.Clear();

                //The actions of each milestone are loaded and added to the collection
                foreach (object l_MilestoneKey in p_MilestoneKeys)
                {
                    // NewComponent gets the full type name of the shared collection, so the
                    // temporary collection has the same type and loads the same kind of action.
                    T l_objMilestoneActions = NewComponent(l_objActions.GetType().FullName, CurrentUser) as T;
                    l_resReturn += l_objMilestoneActions.SetProperty("Milestone", l_MilestoneKey);
                    Result l_resLoad = l_objMilestoneActions.Load();
                    // Only a failed load is added to the result. Any other outcome, such as a
                    // milestone with no actions, does not mark the merge as failed, and the loop
                    // goes on with the next key.
                    if (l_resLoad.HasFailed) l_resReturn += l_resLoad;

                    foreach (object l_objAction in l_objMilestoneActions)
                    {
                        l_resReturn += l_objActions.Add(l_objAction);
                    }
                }
            }
            else
            {
                l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisplayMilestoneGridUnabletoLoadCollection),
                    ResultSeverity.Error, LoadLocalString("DisplayMilestoneGridUnabletoLoadCollection"));
            }

            return l_resReturn;
        }

        /// <summary>
        /// Sets the grid's column 1, which the code treats as the milestone column, to always
        /// hidden or not. One flag sets edit, add and delete together: p_AllowEdit true turns all
        /// three on, false turns them off.
        /// </summary>
        private Result DisableGrid(string p_ControlName,bool p_AllowEdit, bool p_HideMilestoneColumn)
        {
            Result l_resReturn = Result.Success;

            Grid l_Grid = (Grid)FindControl(p_ControlName);

            if (l_Grid != null)
            {
                l_Grid.Columns[1].HideAlways = p_HideMilestoneColumn; //Disable Milestone columns
                l_Grid.CanEdit = p_AllowEdit;
                l_Grid.CanAdd = p_AllowEdit;
                l_Grid.CanDelete = p_AllowEdit;

            }
            else
            {
                // A missing control gives an ApplicationError, and no grid settings are changed.
                l_resReturn = l_resReturn + new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisableGridGridNotFound),
                    ResultSeverity.ApplicationError, LoadLocalString("DisableGridGridNotFound"));
            }

            return l_resReturn;
        }
        /// <summary>
        /// Shows a localized OK-only message. The message starts as the id itself before the lookup
        /// fills it in. If the lookup fails, no box is shown and a read error is appended instead.
        /// </summary>
        private Result DisplayMessage(string p_strMsgID)
        {
            Result l_resReturn = Result.Success;

            String l_sMessage = p_strMsgID;

            l_resReturn += LoadLocalString(ref l_sMessage, p_strMsgID);

            if (l_resReturn.IsSuccess)
            {
                l_resReturn += OpenMessageBox(l_sMessage, CmdShowMessageBox.MessageBoxType.OkOnly);
            }
            else
            {
                l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisplayMessageUnableReadFile),
                    ResultSeverity.Error, LoadLocalString("DisplayMessageUnableReadFile"));
            }

            return l_resReturn;
        }

        /// <summary>
        /// Looks up the code of the given milestone and writes it through SetControlValueContaining
        /// using p_ControlName. A failed lookup leaves the control untouched.
        /// </summary>
        private Result DisplayMilestoneCode(string p_ControlName, int p_MilestoneKey)
        {
            Result l_resReturn = Result.Success;

            string l_MilestoneCode = NullDefault.StringDefault;

            l_resReturn += GetMilestoneCode(p_MilestoneKey, out l_MilestoneCode);

            if (l_resReturn.IsSuccess)
            {
                l_resReturn += SetControlValueContaining(p_ControlName, l_MilestoneCode);
            }

            return l_resReturn;
        }

        /// <summary>
        /// Shows the grid for one milestone's actions. The milestone key is read from the
        /// "GridParentNodeID" state value, which must be set before this call. Each failed stage
        /// (missing collection, missing state, property set, load) appends its own error code, so
        /// the caller can tell which one failed.
        /// </summary>
        private Result DisplayMilestoneGrid(string p_ComponentName, string p_UserControlName)
        {
            Result l_resReturn = Result.Success;

            IComponentCollection l_objDataColl = (IComponentCollection)CompList.GetByID(p_ComponentName);

            if (l_objDataColl != null)
            {
                object l_objGridParentNodeId = GetStateValue("GridParentNodeID");

                if (l_objGridParentNodeId != null)
                {
                    l_resReturn += l_objDataColl.SetProperty("Milestone", Converter.CastToInt(l_objGridParentNodeId));

                    if (l_resReturn.IsSuccess)
                    {
                        l_resReturn += l_objDataColl.Load();

                        // After a successful load of the notice collection, notices with no usable
                        // correspondence setup get the "Not Defined" display name, the same as in
                        // the scheme-level grid.
                        if (l_resReturn.IsSuccess && p_ComponentName == m_CollectionsMSNotices)//Back from the procedure, assign default Notice Name
                        {
                            foreach (IDelinquencyMSNotice l_objNotice in l_objDataColl)
                            {
                                if(l_objNotice.CorrespondenceProcessSetup.CorrespondenceProcessSetupKey <= 1 || l_objNotice.CorrespondenceProcessSetup.Name.Length <= 0)
                                l_objNotice.CorrespondenceProcessSetup.Name = "Not Defined";
                            }
                        }

                        if (l_resReturn.IsSuccess)
                        {
                            l_resReturn += SwapView("uccTypes", PagePath + p_UserControlName);
                        }
                        else
                        {
                            l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisplayMilestoneGridUnabletoLoadObj),
                                ResultSeverity.Error,LoadLocalString("DisplayMilestoneGridUnabletoLoadObj"));
                        }
                    }
                    else
                    {
                        l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisplayMilestoneGridUnabletoSetCollectionObjProperty),
                            ResultSeverity.Error, LoadLocalString("DisplayMilestoneGridUnabletoSetCollectionObjProperty"));
                    }
                }
                else
                {
                    l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisplayMilestoneGridUnabletoRetrieveStateValue),
                        ResultSeverity.Error, LoadLocalString("DisplayMilestoneGridUnabletoRetrieveStateValue"));
                }
            }
            else
            {
                l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.DisplayMilestoneGridUnabletoLoadCollection),
                    ResultSeverity.Error, LoadLocalString("DisplayMilestoneGridUnabletoLoadCollection"));
            }

            return l_resReturn;
        }

        /// <summary>
        /// Queues a command that sets a button's disabled state. p_Disable is passed through as is,
        /// so true disables the button. p_Navbar does not reach the command.
        /// </summary>
        private Result EnableNavigationButton(string p_Navbar, string p_BtnName, bool p_Disable)
        {
            Result l_resReturn = Result.Success;

            l_resReturn += Page.AddCommand(new CmdSetInternalButtonDisabled(p_BtnName, p_Disable));

            return l_resReturn;
        }

        /// <summary>
        /// Reads a grid cell as a bool. A null cell, or one whose text is empty, gives
        /// NullDefault.BoolDefault; any other value is converted from its string form.
        /// </summary>
        private bool GetBooleanCellValue(object p_Value)
        {
            bool l_blReturn = NullDefault.BoolDefault;

            if (p_Value != null && Converter.CastToString(p_Value).Length > 0)
            {
                l_blReturn = Converter.StringToBoolean(Converter.CastToString(p_Value));
            }

            return l_blReturn;
        }

        /// <summary>
        /// Maps a control id, compared against its decorated name, to the formula event name used
        /// for refreshing it. An id with no match gives NullDefault.StringDefault, and the Result
        /// is always Success.
        /// </summary>
        private Result GetEventName(string p_sSourceId, out string p_sEventName)
        {
            Result result = Result.Success;
            string l_sEventName = NullDefault.StringDefault;

            // Pointing the Event Mask to the corresponding decorated name, because
            // for the divider controls, they will need to right click and select refresh
            // from the Action bar.

            if (p_sSourceId.Equals(GetDecoratedName("ebDurationFormula")))
            {
                l_sEventName = "DurationFormula";
            }
            else if (p_sSourceId.Equals(GetDecoratedName("ebNextMilestoneFormula")))
            {
                l_sEventName = "NextMilestoneFormula";
            }
            else if (p_sSourceId.Equals(GetDecoratedName("ebPaymentReverseMilestoneFormula")))
            {
                l_sEventName = "ReversePayMilestoneFormula";
            }
            else if (p_sSourceId.Equals(GetDecoratedName("ebDecrementMilestoneFormula")))
            {
                l_sEventName = "DecrementMilestoneFormula";
            }
            else if (p_sSourceId.Equals(GetDecoratedName("ebAutoDecrementMilestoneFormula")))
            {
                l_sEventName = "AutoDecrementMilestoneFormula";
            }
            else if (p_sSourceId.Equals(GetDecoratedName("ebResolutionCodeFormula")))
            {
                l_sEventName = "ResolutionCodeFormula";
            }
            else if (p_sSourceId.Equals(GetDecoratedName("ebResolveFormula")))
            {
                l_sEventName = "ResolveFormula";
            }
            

            p_sEventName = l_sEventName;

            return result;
        }

        /// <summary>
        /// Joins first, middle and last name with single spaces, skipping parts that are blank
        /// after trimming. "Ann", "", "Lee" gives "Ann Lee". Each part must be non-null, because
        /// Trim is called on it.
        /// </summary>
        private void GetIdentityFullName(IContactIdentity p_objContactIdentity, out string p_sName)
        {
            string l_sName = NullDefault.StringDefault;

            //Make sure Identity Name is set
            if ((p_objContactIdentity.FirstName).Trim().Length > 0)
            {
                l_sName = p_objContactIdentity.FirstName + " ";
            }

            if (p_objContactIdentity.MiddleName.Trim().Length > 0)
            {
                l_sName = l_sName + p_objContactIdentity.MiddleName + " ";
            }

            if (p_objContactIdentity.LastName.Trim().Length > 0)
            {
                l_sName = l_sName + p_objContactIdentity.LastName;
            }
            else
            {
                // Without a last name the trailing space left by the first or middle name is
                // removed, so "Ann", "B", "" gives "Ann B".
                l_sName = l_sName.TrimEnd(new char[] { ' ' });
            }

            p_sName = l_sName;
        }

        /// <summary>
        /// Reads a grid cell as an int. A null cell or an empty string gives
        /// NullDefault.IntDefault.
        /// </summary>
        private int GetIntCellValue(object p_Value)
        {
            int l_iReturn = NullDefault.IntDefault;

            if (p_Value != null && Converter.CastToString(p_Value).Length > 0)
            {
                l_iReturn = Converter.CastToInt(p_Value);
            }

            return l_iReturn;
        }

        /// <summary>
        /// Loads one milestone by key and returns its code. The out value is set to the default
        /// first, so callers get a defined value even when creation or loading fails.
        /// </summary>
        private Result GetMilestoneCode(int p_MilestoneKey, out string p_MilestoneCode)
        {
            Result l_resReturn = Result.Success;

            p_MilestoneCode = NullDefault.StringDefault;

            // A fresh component is created on every call, so lookups do not share or disturb the
            // milestone collection stored in CompList.
            IDelinquencyMilestone l_objMilestone = (IDelinquencyMilestone)NewComponent(m_COLLECTIONSMILESTONEMoniker);

            if (l_objMilestone != null)
            {
                l_objMilestone.MilestoneKey = p_MilestoneKey;
                l_resReturn += l_objMilestone.LoadByKey();

                if (l_resReturn.IsSuccess)
                {
                    p_MilestoneCode = l_objMilestone.Code;
                }
                else
                {
                    l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.GetMilestoneCodeUnabletoLoadByKey),
                        ResultSeverity.Error, LoadLocalString("GetMilestoneCodeUnabletoLoadByKey"));
                }
            }
            else
            {
                l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.GetMilestoneCodeUnabletoCreateNewComponent),
                    ResultSeverity.Error, LoadLocalString("GetMilestoneCodeUnabletoCreateNewComponent"));
            }

            return l_resReturn;
        }

        /// <summary>
        /// Unlike the int and bool readers, an empty string here is returned as is; only null maps
        /// to NullDefault.StringDefault.
        /// </summary>
        private string GetStringCellValue(object p_Value)
        {
            string l_sReturn = NullDefault.StringDefault;

            if (p_Value != null)
            {
                l_sReturn = Converter.CastToString(p_Value);
            }

            return l_sReturn;
        }

        /// <summary>
        /// Expands the selected node according to its type. Node types not listed here add nothing
        /// and return Success.
        /// </summary>
        private Result LoadChildrenRule()
        {
            Result l_resReturn = Result.Success;

            if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.Setup)
            {
                l_resReturn += LoadChildrenForRootNode();
            }
            else if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.Group)
            {
                l_resReturn += LoadChildrenForCollectionsGroup();
            }
            else if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.Scheme)
            {
                // Both calls run even if the first fails, because their results are combined
                // rather than checked in between.
                l_resReturn += AddCollectionsSchemeActionNode();
                l_resReturn += AddCollectionsSchemeMilestoneNode();
            }
            else if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.SchemeAction)
            {
                l_resReturn += AddSchemeActionNodes();
            }
            else if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.SchemeMilestone)
            {
                l_resReturn += LoadChildrenForCollectionsMilestones();
            }
            else if (m_SelectedNode.NodeType == COLLECTIONS_NODE_TYPE.Milestone)
            {
                l_resReturn += AddSchemeMilestoneNodes();
            }

            return l_resReturn;
        }

        /// <summary>
        /// Loads the groups of the setup whose id is the selected NodeId. It creates a new
        /// collection each time rather than using CompList. Only the first group returned is added
        /// to the tree.
        /// </summary>
        private Result LoadChildrenForRootNode()
        {
            Result l_resReturn = Result.Success;

           
            IDelinquencyGroupCollection l_objCollectionsGroupColl =
                 NewComponent(m_COLLECTIONSGROUPSMoniker, CurrentUser) as IDelinquencyGroupCollection;
            
            if (l_objCollectionsGroupColl != null)
            {
                l_resReturn += l_objCollectionsGroupColl.LoadDelinquencyGroupBySetup(Converter.CastToInt(m_SelectedNode.NodeId));

                if (l_resReturn.IsSuccess)
                {
                    if (l_resReturn.IsNoDataFound)
                    {
                        // With no groups found the tree is refreshed and no child node is added.
                        l_resReturn += RefreshTree();
                    }
                    else if (l_objCollectionsGroupColl.Count > NullDefault.IntDefault)
                    {
                        IDelinquencyGroup l_objCollectionsGroup = l_objCollectionsGroupColl[0] as IDelinquencyGroup;
                        l_resReturn += AddRootChildNode(l_objCollectionsGroup);
                    }
                }
                else
                {
                    l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.LoadChildrenForRootNodeUnabletoLoadCollection),
                        ResultSeverity.Error, LoadLocalString("LoadChildrenForRootNodeUnabletoLoadCollection"));
                }
            }
            else
            {
                l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.LoadChildrenForRootNodeUnabletoCreateCollectionsGroup),	ResultSeverity.Error, 
                    "LoadChildrenForRootNode(): Unable to create CollectionsGroup Collection business object.");
            }

            return l_resReturn;
        }

        /// <summary>
        /// Reloads the shared scheme collection for the selected group and adds one child node per
        /// scheme.
        /// </summary>
        private Result LoadChildrenForCollectionsGroup()
        {
            Result result = Result.Success;

            IDelinquencySchemeCollection l_objCollectionsSchemeColl =
                (IDelinquencySchemeCollection)CompList.GetByID(m_CollectionsSchemes);

            if (l_objCollectionsSchemeColl != null)
            {
                result += l_objCollectionsSchemeColl.Clear();
            }
            else
            {
                result += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.LoadChildrenForCollectionsGroupUnabletoLoadCollection),
                    ResultSeverity.Error, LoadLocalString("LoadChildrenForCollectionsGroupUnabletoLoadCollection"));
            }


            if (result.IsSuccess)
            {
                // Plain assignment replaces the accumulated result, so the branches below depend
                // only on this load. It is reached only when the collection existed and Clear
                // succeeded.
                result = l_objCollectionsSchemeColl.LoadDelinquencySchemeByGroup(Converter.CastToInt(m_SelectedNode.NodeId));

                if (result.IsSuccess)
                {
                    // No data shows the localized "NoDataFound" message and refreshes the tree
                    // instead of adding nodes.
                    if (result.IsNoDataFound)
                    {
                        string l_Message = NullDefault.StringDefault;

                        result += LoadLocalString(ref l_Message, "NoDataFound");
                        result += OpenMessageBox(l_Message);
                        result += RefreshTree();
                    }
                    else
                    {
                        //This for loop adds a child node to the tree view for each collections scheme
                        //in the collections scheme collection
                        foreach (IDelinquencyScheme l_objDelinquencyScheme in l_objCollectionsSchemeColl)
                        {
                            result += AddCollectionsGroupChildNode(l_objDelinquencyScheme);

                            // Stops adding schemes at the first failure. Nodes added before it
                            // stay in the tree.
                            if (!result.IsSuccess)
                            {
                                break;  //Break out of the foreach loop
                            }
                        }
                    }
                }
                else
                {
                    result += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.UnabletoLoadDatebaseCollection),
                        ResultSeverity.Error, LoadLocalString("UnabletoLoadDatebaseCollection"));
                }
            }

            return result;
        }

        /// <summary>
        /// Reloads the shared milestone collection for the scheme whose key is the selected node's
        /// ParentKey, then adds one node per milestone through AddCollectionsMilestoneChildNode.
        /// Like the group loader, it shows "NoDataFound" and refreshes the tree when nothing is
        /// found.
        /// </summary>
        private Result LoadChildrenForCollectionsMilestones()
        {
            Result l_resReturn = Result.Success;

           
            IDelinquencyMilestoneCollection l_objCollectionsMilestoneColl =
               (IDelinquencyMilestoneCollection)CompList.GetByID(m_CollectionsMilestones);

            if (l_objCollectionsMilestoneColl != null)
            {
                l_resReturn += l_objCollectionsMilestoneColl.Clear();
            }
            else
            {
                l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.LoadChildrenForCollectionsMilestonesUnabletoLoadCollection),
                    ResultSeverity.Error, LoadLocalString("LoadChildrenForCollectionsMilestonesUnabletoLoadCollection"));
            }


            if (l_resReturn.IsSuccess)
            {
                // Assignment rather than += means only this load's Result drives what follows, as
                // in the scheme loader.
                l_resReturn = l_objCollectionsMilestoneColl.LoadDelinquencyMilestoneByScheme(Converter.CastToInt(m_SelectedNode.ParentKey));

                if (l_resReturn.IsSuccess)
                {
                    if (l_resReturn.IsNoDataFound)
                    {
                        string l_Message = NullDefault.StringDefault;

                        l_resReturn += LoadLocalString(ref l_Message, "NoDataFound");
                        l_resReturn += OpenMessageBox(l_Message);
                        l_resReturn += RefreshTree();
                    }
                    else
                    {
                        foreach (IDelinquencyMilestone l_objCollectionsMilestone in l_objCollectionsMilestoneColl)
                        {
                            l_resReturn += AddCollectionsMilestoneChildNode(l_objCollectionsMilestone);

                            // The first milestone that fails to add ends the loop, and its error
                            // stays in the returned Result.
                            if (!l_resReturn.IsSuccess)
                            {
                                break;  //Break out of the foreach loop
                            }
                        }
                    }
                }
                else
                {
                    l_resReturn += new Result(this, Convert.ToInt64(AddCollectionsSetupAppletError.LoadChildrenForCollectionsMilestonesUnabletoLoadCollectionDatebase),
                        ResultSeverity.Error, LoadLocalString("LoadChildrenForCollectionsMilestonesUnabletoLoadCollectionDatebase"));
                }
            }

            return l_resReturn;
        }


        #endregion
    }
}
