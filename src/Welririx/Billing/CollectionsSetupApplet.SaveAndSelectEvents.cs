using System;
using System.Data;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Correspondence;
using Welririx.Core.Data;

namespace Welririx.Billing
{
    public partial class CollectionsSetupApplet : Welririx.UI.Web.VisualApplet
    {
        #region Public Methods

        #region event handlers

        /// <summary>
        /// This function runs when the Resolution Code lookup popup closes.
        /// </summary>
        /// <param name="p_GridRow"></param>
        public Result OnResolutionCodePopupClose(params object[] p_GridRow)
        {
            Result returnResult = Result.Success;

            // An empty argument list, or a first argument that is not a GridState, returns success
            // with no change.
            if (p_GridRow != null && p_GridRow.Length > 0 && (p_GridRow[0] is GridState))
            {
                GridState gridState = (GridState)p_GridRow[0];

                if (gridState != null)
                {
                    IDelinquencyMilestone objMilestone = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);

                    if (objMilestone != null)
                    {
                        // The "SourceId" state is only tested for presence and is not used
                        // further.
                        object sourceIdState = GetStateValue("SourceId");

                        if (sourceIdState != null)
                        {
                            //used to display record in grid.
                            GridState.GridRow rowSelected = gridState.SelectedRows[0];

                            if (rowSelected != null)
                            {
                                object objResolutionCode = null;
                                // If "IsLienScheme" was never cached, neither resolution code is
                                // updated and the result stays successful.
                                object objisLienScheme=  GetStateValue("IsLienScheme");

                                if(objisLienScheme !=null)
                                {
                                    bool isLienScheme= (bool)objisLienScheme;

                                    if(!isLienScheme)
                                    {
                                        objResolutionCode = rowSelected.Cells["CollectionsResolution.Code"].Value;
                                        objMilestone.CollectionsResolutionCode.Code = Converter.CastToString(objResolutionCode);
                                    }
                                    else
                                    {
                                        objResolutionCode = rowSelected.Cells["LienResolution.Code"].Value;

                                        objMilestone.LienResolutionCode.Code= Converter.CastToString(objResolutionCode);

                                    }

                                }

                            }
                        }
                        else
                        {
                            returnResult += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnResolutionCodePopupCloseUnabletoFindID"));
                        }
                        
                    }
                    else
                    {
                        returnResult += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnResolutionCodePopupCloseUnabletoLoadCollection"));
                    }

                }
                else
                {
                    returnResult += new Result(this, ResultCodesApplet.NOGridState, ResultSeverity.Error, LoadLocalString("OnResolutionCodePopupCloseUnabletoGetGridState"));
                }


            }

            return returnResult;
        }



        public Result OnSaveRecord()
        {
            Result returnResult = Result.Success;

            // When page validation fails, success is returned without saving or closing.
            if (ValidatePageControls())
            {
                string sAction = NullDefault.StringDefault;
                int iParentId = NullDefault.IntDefault;
                int iChildId = NullDefault.IntDefault;

                object actionState = GetStateValue("Action");
                object parentIdState = GetStateValue("ParentId");
                object childIdState = GetStateValue("ChildId");

                // All three state values must be present. If any is missing, the error result
                // skips the whole save block, nothing is saved and the window stays open.
                if (actionState != null && parentIdState != null && childIdState != null)
                {
                    // Trim and ToUpper make the action comparisons below ignore case and
                    // surrounding spaces.
                    sAction = Converter.CastToString(actionState).Trim().ToUpper();
                    iParentId = Converter.CastToInt(Converter.CastToString(parentIdState));
                    iChildId = Converter.CastToInt(Converter.CastToString(childIdState));
                }
                else
                {
                    returnResult +=
                        new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error,
                                   LoadLocalString("OnSaveRecordUnabletoGetSessionValue"));
                }


                if (returnResult.IsSuccess)
                {
                    // Only the scheme save can keep the window open, through its out parameter. An
                    // action matching none of the branches saves nothing and, since the result is
                    // still successful, closes the window.
                    bool bCloseWindow = true;

                    // This is set before saving, so it is stored whatever the save outcome.
                    SaveStateValue("CurrentPage", "ManageCollectionsSetup.aspx");

                    if (sAction.Equals("ADDCOLLECTIONSGROUP") || sAction.Equals("UPDATECOLLECTIONSGROUP"))
                    {
                        returnResult += OnSaveCollectionsGroupRecord(sAction, iParentId, iChildId);
                    }
                    else if (sAction.Equals("ADDCOLLECTIONSSCHEME") || sAction.Equals("UPDATECOLLECTIONSSCHEME"))
                    {
                        returnResult += OnSaveCollectionsSchemeRecord(sAction, iParentId, iChildId, out bCloseWindow);
                    }
                    else if (sAction.Equals("ADDCOLLECTIONSMILESTONE") || sAction.Equals("UPDATECOLLECTIONSMILESTONE"))
                    {
                        // A failed formula-name check returns here, before the close logic, so the
                        // window stays open and only the message box result is returned.
                        if(!ValidateFormulaNames())
                        {
                            string sMessage = NullDefault.StringDefault;
                            LoadLocalString(ref sMessage, "FormulaNameNotProvided");
                            returnResult += OpenMessageBox(sMessage,CmdShowMessageBox.MessageBoxType.Information);
                            return returnResult;
                        }
                        returnResult += OnSaveCollectionsMilestoneRecord(sAction, iParentId, iChildId);
                    }

                    if (bCloseWindow)
                    {
                        if (returnResult.IsSuccess)
                        {
                            returnResult += CloseModalView("OnCloseWindow");
                        }
                        else
                        {
                            // On failure the accumulated result is replaced by CheckFailure's
                            // result rather than added to.
                            returnResult = CheckFailure(returnResult.Code, returnResult.Description);
                        }
                    }
                }
            }
            return returnResult;
        }

        /// <summary>
        /// This is used to set the correct user control containing the Duration value depending on what the user 
        /// selected in the Duration drop down menu.
        /// </summary>
        /// <returns> returns a Result containg the status of the operation.</returns>
        public Result OnSelectDuration()
        {
            Result returnResult = Result.Success;
            // In order to determine if a tree node has been selected otherwise when the user
            // selects the milestone option without having an appropriate tree node selected it 
            // is possible that we will attempt to add a code node.
            SaveStateValue("SelectedNodeName", NullDefault.StringDefault);
            //Gets the type of control needed depending on the selection of the user in the drop down menu. 
            IDelinquencyMilestone objDelinquencyMS = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);
            // The specifier's string form is compared with "Formula". Any other value loads the
            // value control.
            string sDDLValue = objDelinquencyMS.DurationSpecifier.ToString();
            if (sDDLValue.Equals("Formula"))
            {
                returnResult += SwapView(GetControlContainerId("uccDuration"), base.PagePath + "\\CollectionsSetupMS_DurationFormula.ascx");
            }
            else
            {
                returnResult += SwapView(GetControlContainerId("uccDuration"), base.PagePath + "\\CollectionsSetupMS_DurationValue.ascx");
            }

            return returnResult;
        }

        /// <summary>
        /// This is used to set the correct user control containing the next milestone value.
        /// </summary>
        /// <returns> returns a Result containg the status of the operation.</returns>
        public Result OnSelectNextFormula()
        {
            Result returnResult = Result.Success;
            // Nuking the value of this state if it was previously set.
            SaveStateValue("SelectedNodeName", NullDefault.StringDefault);
            //Gets the type of control needed depending on the selection of the user in the drop down menu. 
            IDelinquencyMilestone objMilestone = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);
            string sDDLValue = Converter.CastToString(objMilestone.NextMilestoneSpecifier);
            if (sDDLValue.Equals("Formula"))
            {
                // The control being used requires a formula to execute the value. In order to prevent a FK violation 
                //  rowset should be set to null otherwise set to default. 
                objMilestone.NextMilestone.MilestoneKey = NullDefault.IntDefault;
                returnResult += SwapView(GetControlContainerId("uccNextFormula"), base.PagePath + "\\CollectionsSetupMS_NextFormula.ascx");
            }
            else
            {
                // The formula is cleared when switching to a plain value, so only one of formula
                // or milestone key stays set.
                returnResult += objMilestone.NextMilestoneFormula.Clear();
                returnResult += SwapView(GetControlContainerId("uccNextFormula"), base.PagePath + "\\CollectionsSetupMS_NextValue.ascx");
                // The stored milestone code is shown only when the swap succeeded and a real key
                // (above 0) exists.
                if (returnResult.IsSuccess && objMilestone.NextMilestone.MilestoneKey > 0)
                {
                    returnResult += DisplayMilestoneCode(GetControlContainerId("ebNextMilestone"), objMilestone.NextMilestone.MilestoneKey);
                }
            }
            return returnResult;
        }

        /// <summary>
        /// This is used to set the correct user control containing the Decrement milestone value
        /// </summary>
        /// <returns> returns a Result containg the status of the operation.</returns>
        public Result OnSelectDecrementFormula()
        {
            Result returnResult = Result.Success;
            SaveStateValue("SelectedNodeName", NullDefault.StringDefault);
            //Gets the type of control needed depending on the selection of the user in the drop down menu. 
            IDelinquencyMilestone objMilestone = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);
            if (objMilestone.DecrementMilestoneSpecifier == FormulaOrValue.Formula)
            {
                // The control being used requires a formula to execute the value. In order to prevent a FK violation 
                //  rowset should be set to null otherwise set to default. 
                objMilestone.DecrementMilestone.MilestoneKey = NullDefault.IntDefault;
                returnResult += SwapView(GetControlContainerId("uccDecrementFormula"), base.PagePath + "\\CollectionsSetupMS_DecrementFormula.ascx");
            }
            else
            {
                returnResult += objMilestone.DecrementMilestoneFormula.Clear();
                returnResult += SwapView(GetControlContainerId("uccDecrementFormula"), base.PagePath + "\\CollectionsSetupMS_DecrementValue.ascx");
                if (returnResult.IsSuccess && objMilestone.DecrementMilestone.MilestoneKey > 0)
                {
                    returnResult += DisplayMilestoneCode(GetControlContainerId("ebDecrementMilestone"), objMilestone.DecrementMilestone.MilestoneKey);
                }
            }
            return returnResult;
        }

        /// <summary>
        /// This is used to set the correct user control containing the Payment reversal milestone.
        /// </summary>
        /// <returns> returns a Result containg the status of the operation.</returns>
        public Result OnSelectReversePaymentFormula()
        {
            Result returnResult = Result.Success;
            SaveStateValue("SelectedNodeName", NullDefault.StringDefault);
            //Gets the type of control needed depending on the selection of the user in the drop down menu. 
            IDelinquencyMilestone objMilestone = base.CompList.GetByID(m_CollectionsMilestone) as IDelinquencyMilestone;
            if (objMilestone.ReversePayMilestoneSpecifier == FormulaOrValue.Formula)
            {
                // The control being used requires a formula to execute the value. In order to prevent a FK violation 
                // rowset should be set to null otherwise set to default. 
                objMilestone.ReversePayMilestone.MilestoneKey = NullDefault.IntDefault;
                returnResult += SwapView(GetControlContainerId("uccPaymentReversal"), base.PagePath + "\\CollectionsSetupMS_PaymentReverseFormula.ascx");
            }
            else
            {
                returnResult += objMilestone.ReversePayMilestoneFormula.Clear();
                returnResult += SwapView(GetControlContainerId("uccPaymentReversal"), base.PagePath + "\\CollectionsSetupMS_PaymentReverseValue.ascx");
                if (returnResult.IsSuccess && objMilestone.ReversePayMilestone.MilestoneKey > 0)
                {
                    returnResult += DisplayMilestoneCode(GetControlContainerId("ebPaymentReverseMilestone"), objMilestone.ReversePayMilestone.MilestoneKey);
                }
            }
            return returnResult;
        }

        /// <summary>
        /// This is used to set the correct user control containing the AutoDecrement milestone.
        /// </summary>
        /// <returns> returns a Result containg the status of the operation.</returns>
        public Result OnSelectAutoDecrementFormula()
        {
            Result returnResult = Result.Success;
            SaveStateValue("SelectedNodeName", NullDefault.StringDefault);
            //Gets the type of control needed depending on the selection of the user in the drop down menu. 
            IDelinquencyMilestone objDelinquencyMilestone = base.CompList.GetByID(m_CollectionsMilestone) as IDelinquencyMilestone;
            if (objDelinquencyMilestone.AutoDecrementMSSpecifier == FormulaOrValue.Formula)
            {
                // The control being used requires a formula to execute the value. In order to prevent a FK violation 
                // rowset should be set to null otherwise set to default. 
                objDelinquencyMilestone.AutoDecrementMilestone.MilestoneKey = NullDefault.IntDefault;
                // Formula mode also drops the below-amount value, which belongs to the value form.
                objDelinquencyMilestone.AutoDecrementBelowAmount = NullDefault.DecimalDefault;
                returnResult += SwapView(GetControlContainerId("uccAutoDecrementFormula"), base.PagePath + "\\CollectionsSetupMS_AutoDecrementFormula.ascx");
            }
            else
            {
                returnResult += objDelinquencyMilestone.AutoDecrementMSFormula.Clear();
                returnResult += SwapView(GetControlContainerId("uccAutoDecrementFormula"), base.PagePath + "\\CollectionsSetupMS_AutoDecrementValue.ascx");
                if (returnResult.IsSuccess && objDelinquencyMilestone.AutoDecrementMilestone.MilestoneKey > 0)
                {
                    returnResult += DisplayMilestoneCode(GetControlContainerId("ebAutoDecrementMilestone"), objDelinquencyMilestone.AutoDecrementMilestone.MilestoneKey);
                }
            }
            return returnResult;
        }

        /// <summary>
        /// This is used to set the correct user control containing the Resolve milestone.
        /// </summary>
        /// <returns> returns a Result containg the status of the operation.</returns>
        public Result OnSelectResolveFormula()
        {
            Result returnResult = Result.Success;
            SaveStateValue("SelectedNodeName", NullDefault.StringDefault);
            //Gets the type of control needed depending on the selection of the user in the drop down menu. 
            IDelinquencyMilestone objDelinquencyMilestone = base.CompList.GetByID(m_CollectionsMilestone) as IDelinquencyMilestone;
            if (objDelinquencyMilestone.ResolveSpecifier == FormulaOrValue.Formula)
            {
                // The control being used requires a formula to execute the value. In order to prevent a FK violation 
                // rowset should be set to null otherwise set to default. 
                objDelinquencyMilestone.ResolveBelowAmount = NullDefault.DecimalDefault;
                returnResult += SwapView(GetControlContainerId("uccResolveFormula"), base.PagePath + "\\CollectionsSetupMS_ResolveFormula.ascx");
            }
            else
            {
                returnResult += objDelinquencyMilestone.ResolveFormula.Clear();
                returnResult += SwapView(GetControlContainerId("uccResolveFormula"), base.PagePath + "\\CollectionsSetupMS_ResolveValue.ascx");
            }
            return returnResult;
        }

        /// <summary>
        /// This is used to set the correct user control containing the Resolution Code.
        /// </summary>
        /// <returns> returns a Result containg the status of the operation.</returns>
        public Result OnSelectResolutionCodeFormula()
        {
            Result returnResult = Result.Success;
            SaveStateValue("SelectedNodeName", NullDefault.StringDefault);
            //Gets the selected type of control needed.  
            IDelinquencyMilestone objDelinquencyMilestone = base.CompList.GetByID(m_CollectionsMilestone) as IDelinquencyMilestone;

            if (objDelinquencyMilestone.ResolutionCodeSpecifier == FormulaOrValue.Formula)
            {
                // Formula mode drops the plain code, mirroring the milestone-key reset in the
                // other specifier handlers.
                objDelinquencyMilestone.ResolutionCode.Code = NullDefault.StringDefault;
                returnResult += SwapView(GetControlContainerId("uccResolutionCode"), base.PagePath + "\\CollectionsSetupMS_ResolutionCodeFormula.ascx");
            }
            else
            {
                returnResult += objDelinquencyMilestone.ResolutionCodeFormula.Clear();
                returnResult += SwapView(GetControlContainerId("uccResolutionCode"), base.PagePath + "\\CollectionsSetupMS_ResolutionCodeValue.ascx");

                //Renew the collectionresolution code to the page

                if (returnResult.IsSuccess)
                {
                    bool isLienScheme = false;
                    // With a parent key the lien flag is worked out again and cached under
                    // "IsLienScheme" for OnResolutionCodePopupClose. Without one the cached flag
                    // is reused, and if nothing is cached the scheme counts as non-lien. A failed
                    // scheme load still caches false.
                    if (m_SelectedNode.ParentKey != null)
                    {
                        returnResult += CheckIsLienScheme(Converter.CastToInt(m_SelectedNode.ParentKey), out isLienScheme);
                        SaveStateValue("IsLienScheme", isLienScheme);

                    }
                    else
                    {
                        object objisLienScheme = GetStateValue("IsLienScheme");

                        if (objisLienScheme != null)
                        {
                            isLienScheme = (bool)objisLienScheme;
                        }

                    }
                    
                    // Lien schemes keep their code in LienResolutionCode and all others in
                    // CollectionsResolutionCode. The popup close handler writes to the same pair.
                    if(!isLienScheme)
                    {
                        returnResult += SetControlValue(GetControlContainerId(m_ebRESOLUTIONCODE),
                                                        objDelinquencyMilestone.CollectionsResolutionCode.Code);
                    }
                    else
                    {
                        returnResult += SetControlValue(GetControlContainerId(m_ebRESOLUTIONCODE),
                                                        objDelinquencyMilestone.LienResolutionCode.Code);

                    }
                }

            }
            return returnResult;
        }
        #endregion event handlers

        #region Helper

        /// <summary>
        /// This refreshes the tree after the user has completed changes.
        /// </summary>
        /// <returns> Result containing success or failure.</returns>
        public Result RefreshTree()
        {
            // Resets the whole collections setup node.
            return Page.AddCommand(new CmdResetNode(m_Collections_Tree_Id, m_CollectionsSetup_Node_Id));
        }

        public Result RefreshTree(COLLECTIONS_NODE p_SelectedNodeInfo)
        {
            Result returnResult = Result.Success;
            object actionState = GetStateValue("Action");

            if (actionState != null)
            {
                // Any action containing "UPDATE", in any case, reloads the grandparent node and
                // does nothing if GrandParentId is empty. Any other action reloads the parent
                // node.
                if (Converter.CastToString(actionState).ToUpper().Contains("UPDATE"))
                {
                    if (p_SelectedNodeInfo.GrandParentId.Length > 0)
                    {
                        returnResult =
                            Page.AddCommand(new CmdResetNode(m_Collections_Tree_Id, p_SelectedNodeInfo.GrandParentId));
                    }
                }
                else
                {
                    returnResult = Page.AddCommand(new CmdResetNode(m_Collections_Tree_Id, p_SelectedNodeInfo.ParentNodeId));
                    // Deleting the child nodes of the tree as the new ones can be added. (Non-Continuous Scrolling Challenges) 
                    if (!CheckforChildren(p_SelectedNodeInfo.ParentNodeId).IsSuccess)
                    {
                        // A parent with no children left is told to expect no further nodes, so
                        // the tree does not offer to fetch more.
                        returnResult += Page.AddCommand(new CmdNoMoreTreeNodes(m_Collections_Tree_Id, p_SelectedNodeInfo.ParentNodeId));
                    }
                }
            }
            else
            {
                returnResult += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Action State value NOT FOUND in RefreshTree()");
            }
            return returnResult;
        }

        /// <summary>
        /// Uses a Validation plugin to check the specified event formula for validity
        /// </summary>
        public Result ValidateFormula(string p_sSourceId, string p_sEventNameCondition, string p_sFormulaNameToValidate, ref int p_iHandlerKey, ref string p_sHandlerDisplayName)
        {
            Result returnResult = Result.Success;

            int iHandlerKey = NullDefault.IntDefault;
            string sDisplayName = NullDefault.StringDefault;

            AppletUtilities fmlUtilities = new AppletUtilities();
            // Formulas are always checked against the CollectionsMilestone type, whatever source
            // control triggered the check.
            returnResult += fmlUtilities.ValidateFormula(CurrentUser, "Welririx.Billing.CollectionsMilestone", p_sEventNameCondition, p_sFormulaNameToValidate, out iHandlerKey, out sDisplayName);
            if (returnResult.IsSuccess)
            {
                // Only handler keys above 1 count as valid. A key of 0 or 1 puts a validation
                // message on the source control, leaves both ref parameters untouched and still
                // returns success.
                if (iHandlerKey > 1)
                {
                    p_iHandlerKey = iHandlerKey;
                    p_sHandlerDisplayName = sDisplayName;
                }
                else
                {
                    returnResult += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_sSourceId), LoadLocalString("InvalidConditionFormula")));
                }
            }
            else
            {
                returnResult += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnConditionFormulaChangeCouldnotValidateFormula"));
            }

            return returnResult;
        }

        private Result CheckIsLienScheme(int p_iParentID,out bool p_IsLien)
        {
            Result result = Result.Success;
            // An out parameter must be assigned on every path, including when the load below
            // fails.
            p_IsLien = NullDefault.BoolDefault;

            // A new component is loaded by key, so the components held in CompList for the page
            // are not touched.
            IDelinquencyScheme delinquencyScheme = (IDelinquencyScheme)NewComponent(m_COLLECTIONSSCHEMEMoniker, CurrentUser);

            delinquencyScheme.SchemeKey = p_iParentID;

            result += delinquencyScheme.LoadByKey();

            if(result.IsSuccess)
            {

                // The match is exact and case-sensitive, unlike the ignore-case "LIENS" check in
                // OnCorrespondenceProcessSetupPopup. If the load fails, p_IsLien keeps
                // NullDefault.BoolDefault and the failing result is returned.
                if(delinquencyScheme.Code.Equals("Liens"))
                {
                     p_IsLien = true;
                }
                else
                {
                    p_IsLien=false;
                }
            }
            return result;
        }
       
        private Result ValidateMilestone(string sourceId, string milestoneCode, ref int milestoneKey)
        {
            Result result = Result.Success;
            // A fresh component is used, so the milestone being edited in CompList is not
            // overwritten by this lookup.
            IDelinquencyMilestone objMilestone = NewComponent<IDelinquencyMilestone>(CurrentUser);
            if (objMilestone != null)
            {
                DBOperativeCollection collection = new DBOperativeCollection();
                collection.Add(new IDOperativeByCommonID(m_FamilyNAME, "DelinquencyMilestone.Scheme", ComparisonOperator.Equal, Converter.CastToString(GetStateValue("ParentId"))));
                collection.Add(new IDOperativeByCommonID(m_FamilyNAME, "DelinquencyMilestone.Code", ComparisonOperator.Equal, milestoneCode));
                result += objMilestone.Load(collection);
                if (result.IsSuccess)
                {
                    // A load that finds nothing is still a success, so the no-data flag must be
                    // checked. The ref key is written only when a matching milestone exists. The
                    // lookup is limited to the scheme in the "ParentId" state, so a code names a
                    // milestone only within the current scheme.
                    if (result.IsNoDataFound)
                    {
                        result += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(sourceId), LoadLocalString("InvalidMilestone")));
                    }
                    else
                    {
                        milestoneKey = objMilestone.MilestoneKey;
                    }
                }
                else
                {
                    result += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(sourceId), LoadLocalString("InvalidMilestone")));
                }
            }
            return result;
        }

        /// <summary>
        /// This is used to send the user to the setup for the CorrespondenceProcessSetup component.
        /// </summary>
        /// <returns> Returns a Result containing success. </returns>
        public Result OnCorrespondenceProcessSetupPopup()
        {
            Result returnResult = Result.Success;
            int correspondenceProcessSetupKey = NullDefault.IntDefault;
            int searchType = NullDefault.IntDefault;
            IDelinquencyMSNotice objDelinquencyMilestoneCorrespondence = (IDelinquencyMSNotice)CompList.GetByID(m_CollectionsMSNoticeComp);
            GridState grdMilestoneCorrespondence = (GridState)GetControlValueContaining("grdMSNotice");
            // The notice is reloaded from the grid only when a row is selected. Otherwise the
            // component's current state is used.
            if (grdMilestoneCorrespondence != null && grdMilestoneCorrespondence.SelectedKey != null)
            {
                objDelinquencyMilestoneCorrespondence.MilestoneNoticeKey = Converter.CastToInt(grdMilestoneCorrespondence.SelectedKey);
                returnResult += objDelinquencyMilestoneCorrespondence.LoadByKey();
            }
            if (objDelinquencyMilestoneCorrespondence != null)
            {
                correspondenceProcessSetupKey = objDelinquencyMilestoneCorrespondence.CorrespondenceProcessSetup.CorrespondenceProcessSetupKey;
            }
            else
            {
                returnResult += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, "CorrespondenceProcessSetup component is NULL in OnCorrespondenceProcessSetupZoom().", returnResult.Exception);
            }

            // For getting correct process type.
            if (!objDelinquencyMilestoneCorrespondence.Milestone.Scheme.Code.ToUpper().Equals("LIENS"))
            {

                searchType = 6;
            
            }
            else
            {

                searchType = 7;
            }
            //Call the CorrespondenceSetupLookup applet
            if (correspondenceProcessSetupKey != NullDefault.IntDefault && correspondenceProcessSetupKey > 1)
            {
                returnResult += CallChildApplet("Welririx.Core.Correspondence.CorrespondenceSetupLookupApplet", new EventDelegate(OnCorrespondenceProcessSetupPopupClose), true, correspondenceProcessSetupKey, searchType);
            }
            else
            {
                returnResult += CallChildApplet("Welririx.Core.Correspondence.CorrespondenceSetupLookupApplet", new EventDelegate(OnCorrespondenceProcessSetupPopupClose), true, 1, searchType);
            }

            return returnResult;
        }

        /// <summary>
        /// This is called when the user is returned from the CorrespondenceSetupLookup applet. 
        /// </summary>
        /// <param name="p_Return">Returns parameters passed from the child applet. </param>
        /// <returns> Returns a Result containing success. </returns>
        public Result OnCorrespondenceProcessSetupPopupClose(params object[] p_Return)
        {
            Result returnResult = Result.Success;
            // An empty return, or a first value equal to NullDefault.IntDefault, leaves the notice
            // and grid unchanged.
            if (p_Return != null && p_Return.Length > 0 && Converter.CastToInt(p_Return[0]) != NullDefault.IntDefault)
            {
                IDelinquencyMSNotice objDelinquencyMilestoneCorrespondence =
                    this.CompList.GetByID(CollectionsSetupApplet.m_CollectionsMSNoticeComp) as
                    IDelinquencyMSNotice;
                if (objDelinquencyMilestoneCorrespondence != null)
                {
                    objDelinquencyMilestoneCorrespondence.CorrespondenceProcessSetup.
                        CorrespondenceProcessSetupKey = Converter.CastToInt(p_Return[0]);
                    GridState grdMilestoneCorrespondence = (GridState)GetControlValueContaining("grdMSNotice");
                    if (grdMilestoneCorrespondence != null)
                    {
                        // Both cells are written into the grid's editor row, so the chosen process
                        // setup's name and key appear in the row being edited.
                        returnResult += grdMilestoneCorrespondence.SetCellValue("_EDITOR_RECORD_", grdMilestoneCorrespondence.Columns["gcCorrespondenceProcessSetup"],
                                objDelinquencyMilestoneCorrespondence.CorrespondenceProcessSetup.Name);
                        returnResult += grdMilestoneCorrespondence.SetCellValue("_EDITOR_RECORD_", grdMilestoneCorrespondence.Columns["gcCorrespondenceProcessSetupKey"],
                                objDelinquencyMilestoneCorrespondence.CorrespondenceProcessSetup.CorrespondenceProcessSetupKey);
                    }
                    else
                    {
                        returnResult += new Result(this, ResultCodesApplet.NOGridState, ResultSeverity.Error, LoadLocalString("CannotFindGridState","grdMSNotice"));
                    }
                }
            }
            return returnResult;
        }

        private Result GetProcessTypeValue(string p_sProcessType, out int p_iProcessTypeValue)
        {
            Result returnResult = Result.Success;
            int iProcessKey = NullDefault.IntDefault;
            bool isValidProcessType = false;
            DataTable processTypeTable = new DataTable();
            ICorrespondenceProcessSetup correspondenceProcessSetup = NewComponent("Welririx.Core.Correspondence.CorrespondenceProcessSetup", CurrentUser) as ICorrespondenceProcessSetup;

            if (correspondenceProcessSetup != null)
            {
                returnResult += correspondenceProcessSetup.GetCorrespondenceProcessFromConfig(ref processTypeTable);
                if (processTypeTable != null && processTypeTable.Rows.Count > 0)
                {
                    // Single quotes in the process name are doubled so the DataTable filter
                    // literal stays intact; O'Neil becomes ProcessName='O''Neil'. Only the first
                    // matching row's ProcessId is used.
                    DataRow[] foundRows = processTypeTable.Select("ProcessName='" + Converter.CastToString(p_sProcessType).Replace("'", "''") + "'");
                    if (foundRows.Length > 0)
                    {
                        iProcessKey = Converter.CastToInt(foundRows[0]["ProcessId"]);
                        isValidProcessType = true;
                    }
                }
            }
            else
            {
                returnResult += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, "Null object");
            }

            // The message is shown when the component is null, the config table is empty or no row
            // matches. The out value is then NullDefault.IntDefault.
            if (!isValidProcessType)
            {
                returnResult += DisplayMessage(m_NOTEXISTSPROCESSTYPEKEY);
            }

            p_iProcessTypeValue = iProcessKey;

            return returnResult;
        }

        /// <summary>
        /// Add node any to the tree
        /// </summary>
        private Result AddCodeNode(COLLECTIONS_NODE p_NodeInfo, string p_MenuFirstOption, int p_iFirstAccessId,
                                   string p_MenuSecondOption, int p_iSecondAccessId, string IconUrl)
        {
            Result returnResult = Result.Success;

            TreeNodeWeb treeNode = new TreeNodeWeb(p_NodeInfo.NodeId, p_NodeInfo.NodeText);
            treeNode.IconUrl = IconUrl;
            // The node shows as expandable only when CheckforChildren succeeds for its id.
            if (CheckforChildren(p_NodeInfo.NodeId).IsSuccess)
            {
                treeNode.MightHaveChildren = true;
            }
            else
            {
                treeNode.MightHaveChildren = false;
            }


            returnResult += Page.AddCommand(new CmdAddTreeNode(m_Collections_Tree_Id, p_NodeInfo.ParentNodeId, treeNode));

            //Add the context menu

            if (returnResult.IsSuccess)
            {

                // Menus are added only after the add-node command succeeded. An option equal to
                // NullDefault.StringDefault adds no menu.
                if (!p_MenuFirstOption.Equals(NullDefault.StringDefault))
                {
                    AddContextMenu(p_MenuFirstOption, treeNode, p_iFirstAccessId);
                }

                if (!p_MenuSecondOption.Equals(NullDefault.StringDefault))
                {
                    AddContextMenu(p_MenuSecondOption, treeNode, p_iSecondAccessId);
                }
            }
            return returnResult;
        }

        /// <summary>
        /// Add node any to the tree
        /// </summary>
        private Result AddCodeNode(COLLECTIONS_NODE p_NodeInfo)
        {
            Result returnResult = Result.Success;

            TreeNodeWeb treeNode = new TreeNodeWeb(p_NodeInfo.NodeId, p_NodeInfo.NodeText);
            // Leaf node with no icon, no expander and no context menu.
            treeNode.IconUrl = "none";
            treeNode.MightHaveChildren = false;
            returnResult += Page.AddCommand(new CmdAddTreeNode(m_Collections_Tree_Id, p_NodeInfo.ParentNodeId, treeNode));

            return returnResult;
        }

        /// <summary>
        /// Add CollectionsGroup Child node into the tree
        /// </summary>
        private Result AddCollectionsGroupChildNode(Object p_objCollections)
        {
            Result returnResult = Result.Success;
            IDelinquencyScheme objCollectionsScheme = (IDelinquencyScheme)p_objCollections;
            COLLECTIONS_NODE collectionsScheme_node = default(COLLECTIONS_NODE);

            // The id joins the type, the selected node id and the scheme key with underscores; a
            // selected id N1 and key 12 give an id ending in _N1_12. The node is added under the
            // selected node's parent, beside the selected node.
            collectionsScheme_node.NodeId = COLLECTIONS_NODE_TYPE.Scheme + "_" + m_SelectedNode.NodeId + "_" +
                                            objCollectionsScheme.SchemeKey;
            collectionsScheme_node.NodeText = objCollectionsScheme.Code;
            collectionsScheme_node.ParentNodeId = m_SelectedNode.ParentNodeId;
            returnResult += AddCodeNode(collectionsScheme_node, m_OpenSchemeContextMenu, m_OPENSCHEMEACCESSCODE,
                                        NullDefault.StringDefault, 0, "page");

            return returnResult;
        }

        /// <summary>
        /// Add CollectionsScheme Action node into the tree
        /// </summary>
        private Result AddCollectionsSchemeActionNode()
        {
            Result returnResult = Result.Success;
            COLLECTIONS_NODE collectionsSchemeAction_node = default(COLLECTIONS_NODE);

            // The selected node id appears twice, so each selected node yields one action node id.
            collectionsSchemeAction_node.NodeId = COLLECTIONS_NODE_TYPE.SchemeAction + "_" + m_SelectedNode.NodeId + "_" + m_SelectedNode.NodeId;
            collectionsSchemeAction_node.NodeText = m_CollectionsActions_Node_Type;
            collectionsSchemeAction_node.ParentNodeId = m_SelectedNode.ParentNodeId;
            returnResult += AddCodeNode(collectionsSchemeAction_node, NullDefault.StringDefault, 0,
                                        NullDefault.StringDefault, 0, "none");

            return returnResult;
        }

        /// <summary>
        /// Add CollectionsScheme Milestone node into the tree
        /// </summary>
        private Result AddCollectionsSchemeMilestoneNode()
        {
            Result returnResult = Result.Success;
            COLLECTIONS_NODE collectionsSchemeMilestone_node = default(COLLECTIONS_NODE);

            // Same id pattern as the action node but with the milestone type. Unlike the action
            // node, this one carries the create-milestone menu.
            collectionsSchemeMilestone_node.NodeId = COLLECTIONS_NODE_TYPE.SchemeMilestone + "_" + m_SelectedNode.NodeId + "_" + m_SelectedNode.NodeId;
            collectionsSchemeMilestone_node.NodeText = m_CollectionsMilestones_Node_Type;
            collectionsSchemeMilestone_node.ParentNodeId = m_SelectedNode.ParentNodeId;
            returnResult += AddCodeNode(collectionsSchemeMilestone_node, m_CreateMilestoneContextMenu, m_ADDMILESTONEACCESSCODE,
                                        NullDefault.StringDefault, 0, "none");

            return returnResult;
        }
        
        #endregion
        
        #endregion Public Methods
    }
}
