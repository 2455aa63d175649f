/*
 * Applies one pending change from a milestone grid (an added, updated or deleted row) to a
 * milestone's alert, log, deposit-charge or one-off-penalty record in the collections setup
 * applet. The four Load...ByGridRow methods share one path. Each validates the page controls, gets
 * a component and the grid state, reads the milestone key from the GridParentNodeID state value
 * and clears the component. It then picks the row by page mode and, except on delete, copies cell
 * values onto the component. A code lookup decides whether the row may be saved; an unknown code
 * shows a message and redraws the milestone grid instead. A count query blocks duplicates before
 * Add, Update or Delete runs, and Results from each step are combined with += so that later stages
 * run only while the combined result is a success.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Billing;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
namespace Welririx.Billing
{
    public partial class CollectionsSetupApplet : VisualApplet
    {
        #region private methods
        /// <summary>
        /// Loads Alert row from grid state
        /// </summary>
        /// <param name="p_PageMode">p_PageMode</param>
        private Result LoadMSAlertByGridRow(COLLECTIONS_PAGE_MODE p_PageMode)
        {
            // Every step's Result is merged into this value, which is what the caller gets back;
            // if page validation fails below, it is returned untouched and nothing is loaded or
            // saved.
            Result rsltReturn = Result.Success;

            // The whole body depends on the page controls passing validation, so field-level
            // errors reported by the page stop the method before any component is created.
            if(base.ValidatePageControls())
            {
                // New Component
                IDelinquencyMSAlert objMSAlert = base.NewComponent(m_COLLECTIONSALERTMoniker, base.CurrentUser) as IDelinquencyMSAlert;
                // Starts empty and is replaced by AddedRows or UpdatedRows depending on the mode;
                // in Delete mode it stays empty, which is why every cell read further down sits
                // behind a check that the mode is not Delete.
                GridState.GridRowCollection objGridRow = new GridState.GridRowCollection();
               
                // A missing component, grid state or parent ID each adds its own error instead of
                // returning at once, so several problems can be reported together and the
                // IsSuccess check below stops all further work.
                if (objMSAlert == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("LoadMSAlertByGridRowUnabletoLoadObj"));
                }
                //GridStateRow
               
                GridState objAlertGridState = base.GetControlValue(base.GetDecoratedName("gridMSAlert")) as GridState;
                if (objAlertGridState == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.NOGridState, ResultSeverity.Error, LoadLocalString("LoadMSAlertByGridRowCouldNotGetGridState"));
                }

                // Get the parent ID
                string strParentID = Converter.CastToString(this.GetStateValue("GridParentNodeID"));
                // GridParentNodeID supplies the milestone key that new and edited alerts are
                // attached to; only null counts as missing here, and the string is cast to int
                // later.
                if (strParentID == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.NOParentId, ResultSeverity.Error, LoadLocalString("LoadMSAlertByGridRowUnabletoGetParentID"));
                }

                if (rsltReturn.IsSuccess)
                {
                    // Clearing before any key or field is set means that, in Create mode, every
                    // field not copied from the grid keeps its cleared value when Add runs.
                    rsltReturn += objMSAlert.Clear();
                    if (rsltReturn.IsSuccess)
                    {
                        // The mode chooses the data source: Create reads added rows, Edit reads
                        // updated rows and reloads the stored record, and Delete loads by a
                        // deleted key. Only index 0 of each collection is used, so one call
                        // handles one row.
                        if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                        {
                            objGridRow = objAlertGridState.AddedRows;
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                        {
                            objGridRow = objAlertGridState.UpdatedRows;
                            // Loading the existing alert by its key before the cell values
                            // overwrite it means that any field not copied from the grid keeps its
                            // stored value when Update runs.
                            objMSAlert.MilestoneAlertKey = GetIntCellValue(objGridRow[0].Cells["gcMilestoneAlertKey"].Value);
                            rsltReturn += objMSAlert.LoadByKey();
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // With no deleted keys nothing is loaded, and the component stays in
                            // its cleared state for the count check and Delete call that follow.
                            if (objAlertGridState.DeletedKeys.Count > 0)
                            {
                                objMSAlert.MilestoneAlertKey = GetIntCellValue(objAlertGridState.DeletedKeys[0]);
                                rsltReturn += objMSAlert.LoadByKey();
                            }
                        }

                    }

                    //DIRECTION: AlertCode need validation
                    bool boolValidCode = NullDefault.BoolDefault;
                    // Delete skips all cell reads because objGridRow is still empty in that mode;
                    // the record loaded by key is what gets deleted.
                    if (rsltReturn.IsSuccess && p_PageMode != COLLECTIONS_PAGE_MODE.Delete)
                    {
                        // Converter.CastToInt turns the GridParentNodeID string into the milestone
                        // key, so each created or edited alert belongs to the milestone whose grid
                        // is shown.
                        objMSAlert.Milestone.MilestoneKey = Converter.CastToInt(strParentID);
                        objMSAlert.Alert.Code = GetStringCellValue(objGridRow[0].Cells["gcAlertDefineKey"].Value);
                        //check if this alert is valid
                        Result validateCodeRslt = Result.Success;
                        // LoadByID looks up the alert by the code typed in the gcAlertDefineKey
                        // cell; a successful load that reports no data means the code does not
                        // exist.
                        validateCodeRslt += objMSAlert.Alert.LoadByID();
                        if (validateCodeRslt.IsSuccess)
                        {
                            // An unknown code shows InvalidAlertCode and redraws the alert grid so
                            // the old values come back, while boolValidCode stays at its starting
                            // value; the save is then skipped even though the result can still be
                            // a success.
                            if (validateCodeRslt.IsNoDataFound)
                            {                                
                                validateCodeRslt += this.DisplayMessage("InvalidAlertCode");
                                if (validateCodeRslt.IsSuccess)
                                {
                                    validateCodeRslt += DisplayMilestoneGrid(m_CollectionsMSAlerts, "/CollectionsSetupMS_Alert.ascx");
                                }
                            }
                            else
                            {
                                // Only a code that was found marks the row valid; this flag, or
                                // Delete mode, is what lets the duplicate check and the save run
                                // further down.
                                boolValidCode = true;
                            }
                        }
                        // A lookup that failed outright, as opposed to finding no data, is merged
                        // here and stops the field copy and the save.
                        rsltReturn += validateCodeRslt;
                        //Direction: ConditionFormula. 
                        if (rsltReturn.IsSuccess)
                        {
                            // The four resolution codes are copied straight from their cells as
                            // codes; nothing in this method checks that they exist.
                            objMSAlert.IncrementResolution.Code = this.GetStringCellValue(objGridRow[0].Cells["gcIncrement"].Value);
                            objMSAlert.DecrementResolution.Code = this.GetStringCellValue(objGridRow[0].Cells["gcDecrement"].Value);
                            objMSAlert.BelowResolution.Code = this.GetStringCellValue(objGridRow[0].Cells["gcFormula"].Value);
                            objMSAlert.PaidOffResolution.Code = this.GetStringCellValue(objGridRow[0].Cells["gcFullPayment"].Value);

                            // The two apply flags come from boolean cells through
                            // GetBooleanCellValue.
                            objMSAlert.ApplyToAccount = this.GetBooleanCellValue(objGridRow[0].Cells["gcApplyToAccount"].Value);
                            objMSAlert.ApplyToContact = this.GetBooleanCellValue(objGridRow[0].Cells["gcApplyToContact"].Value);
                            objMSAlert.Reason.Code = this.GetStringCellValue(objGridRow[0].Cells["gcAlertReason"].Value);
                            // The display order cell is read as an int through GetIntCellValue.
                            objMSAlert.DisplayOrder = this.GetIntCellValue(objGridRow[0].Cells["gcDisplayorder"].Value);


                            //perform on
                            PerformDMSActionType performOn = (PerformDMSActionType)Enum.Parse(typeof(PerformDMSActionType), GetStringCellValue(objGridRow[0].Cells["gdPerformOn"].Value));
                            // Enum.Parse here is case-sensitive and throws when the gdPerformOn
                            // text names no PerformDMSActionType member, so such a value ends the
                            // method with an exception rather than an error Result.
                            objMSAlert.PerformOn = performOn;

                            //Direction: convert some 
                            if (objMSAlert.PerformOn.Equals(PerformDMSActionType.Consider_Only))
                            {
                                // Alerts never keep Consider_Only: it is stored as All_Selected.
                                // The log, deposit and penalty methods instead reject
                                // Consider_Only with an INVALIDPerformOn message.
                                objMSAlert.PerformOn = PerformDMSActionType.All_Selected;
                            }


                            string ConditionFormula = this.GetStringCellValue(objGridRow[0].Cells["gcAlertConditionFormula"].Value);
                            // A formula cell equal to NullDefault.StringDefault counts as no
                            // formula, so the condition formula is cleared and the alert is saved
                            // without one.
                            if (ConditionFormula.Equals(NullDefault.StringDefault))
                            {
                                //this condition is not mandatory. 
                                rsltReturn += objMSAlert.ConditionFormula.Clear();
                            }
                            else
                            {
                                //that may have been changed. Revalidate them. 
                                AppletUtilities appletUtil = new AppletUtilities();
                                int lookuphandlerKey;
                                string strHandlerDisplayName;
                                // ValidateFormula checks the possibly edited text against the
                                // ConditionFormula property of the alert moniker and returns a
                                // handler key through lookuphandlerKey; a value of
                                // NullDefault.IntDefault there means no handler matched.
                                rsltReturn += appletUtil.ValidateFormula(this.CurrentUser, m_COLLECTIONSALERTMoniker, "ConditionFormula", ConditionFormula, out lookuphandlerKey, out strHandlerDisplayName);

                                if (rsltReturn.IsSuccess)
                                {
                                    // A matched handler key replaces whatever key the component
                                    // held from Clear or LoadByKey.
                                    if (lookuphandlerKey != NullDefault.IntDefault)
                                    {
                                        objMSAlert.ConditionFormula.HandlerKey = lookuphandlerKey;
                                    }
                                    else
                                    {
                                        //invalid condition formula has been entered. Display a message and reload a grid with old value
                                        rsltReturn += this.DisplayMessage("InvalidConditionFormula");
                                        // After the InvalidConditionFormula message, the handler
                                        // key falls back to the gcHandlerKey cell, so the alert is
                                        // still saved with its earlier handler; if that cell is
                                        // empty the key keeps whatever Clear or LoadByKey left.
                                        if (rsltReturn.IsSuccess)
                                        {
                                            //load with old handler key. 
                                            string strHandlerKey = this.GetStringCellValue(objGridRow[0].Cells["gcHandlerKey"].Value);
                                            if (strHandlerKey != NullDefault.StringDefault)
                                            {
                                                // The stored handler key travels as a string cell
                                                // and is converted back to int before it is
                                                // assigned.
                                                int handlerKey = Converter.CastToInt(strHandlerKey);
                                                objMSAlert.ConditionFormula.HandlerKey = handlerKey;
                                            }                                        
                                        }
                                    }
                                }


                            }

                        }

                    }
                    // Only a result that is still a success after loading, validation and field
                    // copying reaches the duplicate check and the save.
                    if (rsltReturn.IsSuccess)
                    {
                        // This runs for a found alert code, or for Delete, where no code check
                        // runs at all.
                        if (boolValidCode || p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                        {
                            //check MSAlerts count, if there are more than 1 alerts with this perform on, display a message
                            int intMSAlerts = NullDefault.IntDefault;
                            // The count arrives through the ref parameter, starting from
                            // NullDefault.IntDefault, so the test below reads whatever the call
                            // writes back.
                            rsltReturn += objMSAlert.GetDelinquencyMSAlertsCount(ref intMSAlerts);

                            if (rsltReturn.IsSuccess)
                            {
                                // Any count above zero counts as a conflict: PRIMARYKeyViolation
                                // is shown, the grid state is refreshed with its own result
                                // merged, and none of Add, Update or Delete runs.
                                if (intMSAlerts > 0)
                                {
                                    rsltReturn += this.DisplayMessage("PRIMARYKeyViolation");
                                    rsltReturn += objAlertGridState.Refresh(true);
                                }
                                else
                                {
                                    // In Delete mode this is the only place Consider_Only is
                                    // converted, because the field block above is skipped; in
                                    // other modes it repeats the earlier conversion.
                                    if (objMSAlert.PerformOn.Equals(PerformDMSActionType.Consider_Only))
                                    {
                                        objMSAlert.PerformOn = PerformDMSActionType.All_Selected;
                                    }
                                    // The page mode selects exactly one persistence call; if
                                    // p_PageMode is none of the three values, nothing is persisted
                                    // but the grid is still redrawn.
                                    if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                                    {
                                        rsltReturn += objMSAlert.Add();
                                    }
                                    else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                                    {
                                        rsltReturn += objMSAlert.Update();
                                    }
                                    else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                                    {
                                        rsltReturn += objMSAlert.Delete();
                                    }

                                    if (rsltReturn.IsSuccess)
                                    {
                                        // After a successful save the alert grid is redrawn from
                                        // m_CollectionsMSAlerts with the alert control path, so it
                                        // shows the saved state.
                                        rsltReturn += DisplayMilestoneGrid(m_CollectionsMSAlerts, "/CollectionsSetupMS_Alert.ascx");
                                    }

                                    //Failure Handling
                                    if (!rsltReturn.IsSuccess)
                                    {
                                        // On any failure the grid state is refreshed first, and
                                        // CheckFailure receives the failing code and description
                                        // only if that refresh succeeds; its result then replaces
                                        // the refresh result.
                                        Result failureHandlingResult = Result.Success;
                                        failureHandlingResult += objAlertGridState.Refresh(true);
                                        if (failureHandlingResult.IsSuccess)
                                        {
                                            failureHandlingResult = this.CheckFailure(rsltReturn.Code, rsltReturn.Description);
                                        }
                                        // Here the handling result is added to the original
                                        // failure, so the returned value still carries the save
                                        // error; the log, deposit and penalty methods assign it
                                        // instead.
                                        rsltReturn += failureHandlingResult;
                                    }
                                }
                            }
                        }
                    }

                }

            } //end of validatePageControl.
           
            // The combined result is returned even when the row was skipped because of an invalid
            // code, in which case it can be a success with nothing saved.
            return rsltReturn;
        }

        /// <summary>
        /// Loads Log row from grid state
        /// </summary>
        /// <param name="p_PageMode">p_PageMode</param>
        private Result LoadMSLogByGridRow(COLLECTIONS_PAGE_MODE p_PageMode)
        {
            // This result collects every step's outcome for the log row and is returned to the
            // caller; failed page validation returns it untouched.
            Result rsltReturn = Result.Success;
            //Validate user inputs
            if (base.ValidatePageControls())
            {
                // New Component
                IDelinquencyMSLog objMSLog = ServerApplication.NewComponent(m_COLLECTIONSLOGMoniker, null, this.CurrentUser) as IDelinquencyMSLog;                
                // It stays empty in Delete mode, so cell reads below are limited to Create and
                // Edit.
                GridState.GridRowCollection objGridRow = new GridState.GridRowCollection();
                //GridStateRow
                GridState objLogGridState = base.GetControlValue(base.GetDecoratedName("grdMSLogs")) as GridState;
                // Get the parent ID
                string strParentID = Converter.CastToString(this.GetStateValue("GridParentNodeID"));
                // Component, grid state and parent ID are all fetched above before any of them is
                // checked; each missing one adds its own localized error.
                if (rsltReturn.IsSuccess)
                {

                    if (objMSLog == null)
                    {
                        rsltReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("LoadMSLogByGridRowUnabletoLoadObj"));
                    }

                    if (objLogGridState == null)
                    {
                        rsltReturn += new Result(this, ResultCodesApplet.NOGridState, ResultSeverity.Error, LoadLocalString("LoadMSLogByGridRowCouldnotGetGridState"));
                    }
                    if (strParentID == null)
                    {
                        rsltReturn += new Result(this, ResultCodesApplet.NOParentId, ResultSeverity.Error, LoadLocalString("LoadMSLogByGridRowUnabletoGetParentID"));
                    }
                }

                if (rsltReturn.IsSuccess)
                {
                    // Clearing the log component first means unset fields in Create mode keep
                    // their cleared values.
                    rsltReturn += objMSLog.Clear();
                    if (rsltReturn.IsSuccess)
                    {
                        // Create uses the first added row, Edit the first updated row, and Delete
                        // the first deleted key; one call applies one row.
                        if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                        {
                            objGridRow = objLogGridState.AddedRows;
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                        {
                            objGridRow = objLogGridState.UpdatedRows;
                            // The log key is read from the gdkey cell, and LoadByKey fills the
                            // stored values before grid cells overwrite the edited fields.
                            objMSLog.MilestoneLogKey = GetIntCellValue(objGridRow[0].Cells["gdkey"].Value);
                            rsltReturn += objMSLog.LoadByKey();
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // With no deleted keys the component stays cleared, and the count
                            // check and Delete still run on that cleared state.
                            if (objLogGridState.DeletedKeys.Count > 0)
                            {
                                objMSLog.MilestoneLogKey = GetIntCellValue(objLogGridState.DeletedKeys[0]);
                                rsltReturn += objMSLog.LoadByKey();
                            }

                        }
                    }
                }
                
                //DIRECTION: LogType, convert it into code.
                bool boolValidCode = NullDefault.BoolDefault;
                if (rsltReturn.IsSuccess)
                {
                    // Delete skips the field block entirely, since no grid row was picked in that
                    // mode.
                    if (p_PageMode != COLLECTIONS_PAGE_MODE.Delete)
                    {
                        objMSLog.Milestone.MilestoneKey = Converter.CastToInt(strParentID);
                        // The log type arrives as a code from the dgLog cell and is checked by
                        // LoadByID below.
                        objMSLog.LogType.Code = this.GetStringCellValue(objGridRow[0].Cells["dgLog"].Value);

                        //DIRECTION: PerformOn
                        PerformDMSActionType performOn = (PerformDMSActionType)Enum.Parse(typeof(PerformDMSActionType), GetStringCellValue(objGridRow[0].Cells["gdPerformOn"].Value));
                        // PerformOn is set before the code check, so a Consider_Only value is
                        // stopped later by the INVALIDPerformOn branch rather than being converted
                        // as alerts are.
                        objMSLog.PerformOn = performOn;

                        //DIRECTION: Display Order
                        objMSLog.DisplayOrder = GetIntCellValue(objGridRow[0].Cells["gdDisplayOrder"].Value);

                        //check if this log type is valid
                        Result validateCodeRslt = Result.Success;
                        // A successful lookup that finds no data means the log type code does not
                        // exist.
                        validateCodeRslt += objMSLog.LogType.LoadByID();
                        if (validateCodeRslt.IsSuccess)
                        {
                            // An unknown code shows InvalidLogCode and redraws the log grid with
                            // its old values; boolValidCode stays unset, so the save is skipped.
                            if (validateCodeRslt.IsNoDataFound)
                            {
                                //an invalid Log code is entered, display message and display old value
                                validateCodeRslt += this.DisplayMessage("InvalidLogCode");
                                if (validateCodeRslt.IsSuccess)
                                {
                                    validateCodeRslt += DisplayMilestoneGrid(m_CollectionsMSLogs, "/CollectionsSetupMS_Log.ascx");
                                }
                            }
                            else
                            {
                                // Only a found log type marks the row valid for the save below.
                                boolValidCode = true;
                            }
                        }
                        else
                        {
                            //Failed to load log type
                            rsltReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("LoadMSLogByGridRow(UnabletoLoadLogType"));
                        }

                        // When the lookup itself failed, both the FAILOperation error added above
                        // and the failed lookup result end up merged here.
                        rsltReturn += validateCodeRslt;
                    }
                    if (rsltReturn.IsSuccess)
                    {
                        // The save gate opens for a valid log type, or for Delete, where no type
                        // check runs.
                        if (boolValidCode || p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                        {
                            //check MSLogs count, if there are more than 1 Logs with this perform on, display a message
                            int intMSLogs = NullDefault.IntDefault;
                            // The count comes back through the ref parameter and is compared
                            // against zero below.
                            rsltReturn += objMSLog.GetDelinquencyMSLogsCount(ref intMSLogs);

                            if (rsltReturn.IsSuccess)
                            {
                                // Any existing matching log blocks the save; the message is shown
                                // and the grid state refreshed.
                                if (intMSLogs > 0)
                                {
                                    rsltReturn += this.DisplayMessage("PRIMARYKeyViolation");
                                    rsltReturn += objLogGridState.Refresh(true);
                                }
                                else if (objMSLog.PerformOn.Equals(PerformDMSActionType.Consider_Only))
                                {
                                    // A log whose PerformOn is Consider_Only is refused with
                                    // INVALIDPerformOn and nothing is saved, whereas the alert
                                    // method silently stores All_Selected.
                                    rsltReturn += this.DisplayMessage("INVALIDPerformOn");
                                    rsltReturn += objLogGridState.Refresh(true);
                                }
                                else
                                {
                                    //Don't save changes if error occured
                                    if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                                    {
                                        // The page mode selects one persistence call; other mode
                                        // values persist nothing but still redraw the grid.
                                        rsltReturn += objMSLog.Add();
                                    }
                                    else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                                    {
                                        rsltReturn += objMSLog.Update();
                                    }
                                    else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                                    {
                                        rsltReturn += objMSLog.Delete();
                                    }

                                    if (rsltReturn.IsSuccess)
                                    {
                                        // A successful change redraws the log grid from
                                        // m_CollectionsMSLogs using the log control path.
                                        rsltReturn += DisplayMilestoneGrid(m_CollectionsMSLogs, "/CollectionsSetupMS_Log.ascx");
                                    }

                                    //Failure Handling
                                    if (!rsltReturn.IsSuccess)
                                    {
                                        // Failure handling refreshes the grid state first and
                                        // calls CheckFailure with the failing code and description
                                        // only if that refresh succeeds.
                                        Result failureHandlingResult = Result.Success;
                                        failureHandlingResult += objLogGridState.Refresh(true);
                                        if (failureHandlingResult.IsSuccess)
                                        {
                                            failureHandlingResult = this.CheckFailure(rsltReturn.Code, rsltReturn.Description);
                                        }
                                        // The assignment replaces the save error with the refresh
                                        // or CheckFailure outcome, so what the caller receives is
                                        // decided by that handling.
                                        rsltReturn = failureHandlingResult;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            // The result is returned even when an invalid code skipped the save, which can leave
            // it a success with nothing stored.
            return rsltReturn;
        }

        /// <summary>
        /// Loads Charge Deposit row from grid state
        /// </summary>
        /// <param name="p_PageMode">p_PageMode</param>
        private Result LoadDepositChargeByGridRow(COLLECTIONS_PAGE_MODE p_PageMode)
        {
            // Collects each step's outcome for the deposit-charge row; it is returned untouched if
            // page validation fails.
            Result rsltReturn = Result.Success;
            if(base.ValidatePageControls())
            {
                // New Component
                IDelinquencyMSDeposit objMSDeposit = base.CompList.GetByID(m_CollectionsMSDepositChargeComp) as IDelinquencyMSDeposit;
                // Remains empty in Delete mode, which is why cell reads below are limited to
                // Create and Edit.
                GridState.GridRowCollection objGridRow = new GridState.GridRowCollection();
                // Each missing piece (component, grid state, parent ID) adds an error and the
                // later IsSuccess check stops the work.
                if (objMSDeposit == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_LoadServiceRequestByGridRowUnabletoLoadObj"));
                }
                //GridRow
                GridState objGridState = base.GetControlValue(base.GetDecoratedName("grdDepositCharge")) as GridState;
                if (objGridState == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_LoadDepositChargeByGridRowUnabletoGetGridState"));
                }

                // Get the parent ID
                string strParentID = Converter.CastToString(this.GetStateValue("GridParentNodeID"));
                // Only a null parent ID is rejected; the value is cast to the milestone key
                // further down.
                if (strParentID == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.NOParentId, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_LoadDepositChargeByGridRowUnabletoGetParentID"));
                }

                if (rsltReturn.IsSuccess)
                {
                    // Clear resets the shared component before the mode decides whether an
                    // existing deposit charge is loaded.
                    rsltReturn += objMSDeposit.Clear();
                    // Determine if we are operating on a new deposit charge or an existing one
                    if (rsltReturn.IsSuccess)
                    {

                        // Create reads the first added row, Edit the first updated row plus its
                        // stored record, and Delete the first deleted key.
                        if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                        {
                            objGridRow = objGridState.AddedRows;
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                        {
                            objGridRow = objGridState.UpdatedRows;
                            // The deposit key comes from the gcDepositKey cell, and LoadByKey
                            // fills in stored values before grid cells overwrite the edited
                            // fields.
                            objMSDeposit.DelinquencyMSDepositKey = GetIntCellValue(objGridRow[0].Cells["gcDepositKey"].Value);
                            rsltReturn += objMSDeposit.LoadByKey();
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // With no deleted keys nothing is loaded and the cleared component
                            // goes on to the count check and Delete.
                            if (objGridState.DeletedKeys.Count > 0)
                            {
                                objMSDeposit.DelinquencyMSDepositKey = GetIntCellValue(objGridState.DeletedKeys[0]);
                                rsltReturn += objMSDeposit.LoadByKey();
                            }

                        }
                    }
                    // The flag starts at NullDefault.BoolDefault and is set by
                    // ValidateDepositCharge below; it gates the save outside Delete mode.
                    bool boolValidCode = NullDefault.BoolDefault;
                    if (rsltReturn.IsSuccess)
                    {
                        // Delete skips reading cells, because no row was picked in that mode.
                        if (p_PageMode != COLLECTIONS_PAGE_MODE.Delete)
                        {
                            objMSDeposit.Milestone.MilestoneKey = Converter.CastToInt(strParentID);

                            //Perform On/
                            PerformDMSActionType performOn = (PerformDMSActionType)Enum.Parse(typeof(PerformDMSActionType), GetStringCellValue(objGridRow[0].Cells["gdPerformOn"].Value));
                            // Enum.Parse here is case-sensitive and throws for gdPerformOn text
                            // that matches no member, rather than returning an error Result.
                            objMSDeposit.PerformOn = performOn;

                            //DIRECTION: Display Order
                            objMSDeposit.DisplayOrder = GetIntCellValue(objGridRow[0].Cells["gdDisplayOrder"].Value);

                            //ConditionFormula may be manually updated
                            string ConditionFormula = this.GetStringCellValue(objGridRow[0].Cells["gcDepositConditionalFormula"].Value);
                            // Deposit formulas are not revalidated: an empty cell clears the
                            // condition formula, otherwise the handler key is taken from the
                            // gcHandlerKey cell.
                            if (ConditionFormula.Equals(NullDefault.StringDefault))
                            {
                                rsltReturn += objMSDeposit.ConditionFormula.Clear();
                            }
                            else
                            {
                                string strHandlerKey = GetStringCellValue(objGridRow[0].Cells["gcHandlerKey"].Value);
                                // If gcHandlerKey is empty while the formula text is not, the
                                // handler key keeps whatever Clear or LoadByKey left.
                                if (strHandlerKey != NullDefault.StringDefault)
                                {
                                    int handlerKey = Converter.CastToInt(strHandlerKey);

                                    //Load HandlerKey if there is value in VisualApplet
                                    objMSDeposit.ConditionFormula.HandlerKey = handlerKey;
                                }
                            }

                            // The charge is only checked if clearing the condition formula did not
                            // fail.
                            if (rsltReturn.IsSuccess)
                            {
                                // The charge code comes from the gcDepositCharge cell and is
                                // validated next.
                                objMSDeposit.DepositCharge.Code = this.GetStringCellValue(objGridRow[0].Cells["gcDepositCharge"].Value);

                                // boolValidCode is passed by ref to ValidateDepositCharge; both
                                // the invalid-charge branch below and the save gate read it
                                // afterwards.
                                rsltReturn += this.ValidateDepositCharge(objMSDeposit, ref boolValidCode);
                                //if the invalid charge was just entered, display message and display old value
                                if (rsltReturn.IsSuccess && !boolValidCode)
                                {
                                    // An invalid charge shows InvalidDepositCharge and redraws the
                                    // deposit grid with its old values; the flag stays unset, so
                                    // the save is skipped.
                                    rsltReturn += this.DisplayMessage("InvalidDepositCharge");
                                    if (rsltReturn.IsSuccess)
                                    {
                                        rsltReturn += DisplayMilestoneGrid(m_CollectionsMSDepositCollection, "/CollectionsSetupMS_DepositCharge.ascx");
                                    }
                                }
                            }
                        }

                        if (rsltReturn.IsSuccess)
                        {
                            // The save gate opens for a valid charge, or for Delete, where no
                            // charge check runs.
                            if (boolValidCode || p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                            {
                                //check deposit charges count, if there are more than 1 deposit charges with this perform on, display a message
                                int intMSDepositCharges = NullDefault.IntDefault;
                                // The count arrives through the ref parameter, starting at
                                // NullDefault.IntDefault.
                                rsltReturn += objMSDeposit.GetDelinquencyMSDepositChargesCount(ref intMSDepositCharges);

                                if (rsltReturn.IsSuccess)
                                {
                                    // Any count above zero blocks the save and shows
                                    // PRIMARYKeyViolation.
                                    if (intMSDepositCharges > 0)
                                    {
                                        rsltReturn += this.DisplayMessage("PRIMARYKeyViolation");
                                        // On this conflict the grid state's data is cleared before
                                        // the refresh, whereas the alert and log methods only
                                        // refresh.
                                        rsltReturn += objGridState.ClearData();
                                        rsltReturn += objGridState.Refresh(true);
                                    }
                                    else if (objMSDeposit.PerformOn.Equals(PerformDMSActionType.Consider_Only))
                                    {
                                        // A Consider_Only PerformOn is refused with
                                        // INVALIDPerformOn, and the grid data is cleared and
                                        // refreshed as in the conflict case.
                                        rsltReturn += this.DisplayMessage("INVALIDPerformOn");
                                        rsltReturn += objGridState.ClearData();
                                        rsltReturn += objGridState.Refresh(true);
                                    }
                                    else
                                    {
                                        //Don't save changes if error occured
                                        if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                                        {
                                            // The page mode selects one persistence call; other
                                            // mode values persist nothing but still redraw the
                                            // grid.
                                            rsltReturn += objMSDeposit.Add();
                                        }
                                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                                        {
                                            rsltReturn += objMSDeposit.Update();
                                        }
                                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                                        {
                                            rsltReturn += objMSDeposit.Delete();
                                        }

                                        if (rsltReturn.IsSuccess)
                                        {
                                            // After success the deposit grid is redrawn from
                                            // m_CollectionsMSDepositCollection with the deposit
                                            // control path.
                                            rsltReturn += DisplayMilestoneGrid(m_CollectionsMSDepositCollection, "/CollectionsSetupMS_DepositCharge.ascx");
                                        }

                                        //Failure Handling
                                        if (!rsltReturn.IsSuccess)
                                        {
                                            // Failure handling refreshes the grid state and calls
                                            // CheckFailure with the failing code and description
                                            // only when that refresh succeeds.
                                            Result failureHandlingResult = Result.Success;
                                            failureHandlingResult += objGridState.Refresh(true);
                                            if (failureHandlingResult.IsSuccess)
                                            {
                                                failureHandlingResult = this.CheckFailure(rsltReturn.Code, rsltReturn.Description);
                                            }
                                            // Assigning rather than adding means the caller
                                            // receives the handling outcome in place of the
                                            // original save error.
                                            rsltReturn = failureHandlingResult;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

            }
            // The result can be a success with nothing saved when an invalid charge skipped the
            // save.
            return rsltReturn;
        }

        /// <summary>
        /// Loads One-off Penalty row from grid state
        /// </summary>
        /// <param name="p_PageMode">p_PageMode</param>
        private Result LoadOneoffPenaltyByGridRow(COLLECTIONS_PAGE_MODE p_PageMode)
        {
            // Collects each step's outcome for the one-off penalty row; it is returned untouched
            // if page validation fails.
            Result rsltReturn = Result.Success;
            if (base.ValidatePageControls())
            {
                // New Component
                IDelinquencyMSOneoffPenalty objMSOneoffPenalty = base.CompList.GetByID(m_CollectionsMSOneoffPenaltyComp) as IDelinquencyMSOneoffPenalty;
                // The penalty component comes from the applet's component list by
                // m_CollectionsMSOneoffPenaltyComp, so the Clear below is what resets values from
                // earlier calls; this row collection stays empty in Delete mode.
                GridState.GridRowCollection objGridRow = new GridState.GridRowCollection();
                // Missing component, grid state or parent ID each add their own localized error
                // before the IsSuccess check stops the work.
                if (objMSOneoffPenalty == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_LoadOneoffPenaltyByGridRowUnabletoLoadObj"));
                }
                //GridRow
                GridState objGridState = base.GetControlValue(base.GetDecoratedName("grdOneoffPenalty")) as GridState;
                if (objGridState == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_LoadOneoffPenaltyByGridRowUnabletoGetGridState"));
                }

                // Get the parent ID
                string strParentID = Converter.CastToString(this.GetStateValue("GridParentNodeID"));
                if (strParentID == null)
                {
                    rsltReturn += new Result(this, ResultCodesApplet.NOParentId, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_LoadOneoffPenaltyByGridRowUnabletoGetParentID"));
                }

                if (rsltReturn.IsSuccess)
                {
                    // Clear runs before the mode decides which row or key is used.
                    rsltReturn += objMSOneoffPenalty.Clear();
                    // Determine if we are operating on a new one-off penalty or an existing one
                    if (rsltReturn.IsSuccess)
                    {

                        // Create reads the first added row, Edit the first updated row plus its
                        // stored record, and Delete the first deleted key.
                        if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                        {
                            objGridRow = objGridState.AddedRows;
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                        {
                            objGridRow = objGridState.UpdatedRows;
                            // The penalty key comes from the gcOneoffPenaltyKey cell, and
                            // LoadByKey fills stored values before cells overwrite the edited
                            // fields.
                            objMSOneoffPenalty.DelinquencyMSOneoffPenaltyKey = GetIntCellValue(objGridRow[0].Cells["gcOneoffPenaltyKey"].Value);
                            rsltReturn += objMSOneoffPenalty.LoadByKey();
                        }
                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // With no deleted keys nothing is loaded and the cleared component
                            // continues to the count check and Delete.
                            if (objGridState.DeletedKeys.Count > 0)
                            {
                                objMSOneoffPenalty.DelinquencyMSOneoffPenaltyKey = GetIntCellValue(objGridState.DeletedKeys[0]);
                                rsltReturn += objMSOneoffPenalty.LoadByKey();
                            }

                        }
                    }
                    // Set only by ValidateOneoffChargeForPenalty, which leaves it unchanged when
                    // no charge matches; together with Delete mode it gates the save.
                    bool boolValidCode = NullDefault.BoolDefault;
                    if (rsltReturn.IsSuccess)
                    {
                        // Delete skips the field block because no grid row was picked.
                        if (p_PageMode != COLLECTIONS_PAGE_MODE.Delete)
                        {
                            objMSOneoffPenalty.Milestone.MilestoneKey = Converter.CastToInt(strParentID);

                            //Perform On/
                            PerformDMSActionType performOn = (PerformDMSActionType)Enum.Parse(typeof(PerformDMSActionType), GetStringCellValue(objGridRow[0].Cells["gdPerformOn"].Value));
                            // Enum.Parse is case-sensitive and throws for gdPerformOn text naming
                            // no PerformDMSActionType member.
                            objMSOneoffPenalty.PerformOn = performOn;

                            //DIRECTION: Display Order
                            objMSOneoffPenalty.DisplayOrder = GetIntCellValue(objGridRow[0].Cells["gdDisplayOrder"].Value);


                            if (rsltReturn.IsSuccess)
                            {
                                // The one-off charge code from the gcOneoffCharge cell is
                                // validated before the condition formula is handled, the reverse
                                // of the deposit method's order.
                                objMSOneoffPenalty.OneOffCharge.Code = this.GetStringCellValue(objGridRow[0].Cells["gcOneoffCharge"].Value);

                                // For a code with a matching line item setup, the setup is copied
                                // into OneOffCharge and the flag becomes true; with no match the
                                // flag keeps its starting value.
                                rsltReturn += this.ValidateOneoffChargeForPenalty(objMSOneoffPenalty, ref boolValidCode);
                                //if the invalid charge was just entered, display message and display old value
                                if (rsltReturn.IsSuccess && !boolValidCode)
                                {
                                    // An invalid charge shows InvalidOneoffPenalty and redraws the
                                    // penalty grid with its old values; the save is skipped
                                    // through the flag.
                                    rsltReturn += this.DisplayMessage("InvalidOneoffPenalty");
                                    if (rsltReturn.IsSuccess)
                                    {
                                        rsltReturn += DisplayMilestoneGrid(m_CollectionsMSOneoffPenaltyCollection, "/CollectionsSetupMS_OneoffPenalty.ascx");
                                    }
                                }
                            }

                            //ConditionFormula may be manually updated
                            string ConditionFormula = this.GetStringCellValue(objGridRow[0].Cells["gcOneoffPenaltyConditionalFormula"].Value);
                            // The formula step runs even when the charge was invalid, and its
                            // Clear result is added to rsltReturn; only the flag keeps an invalid
                            // row from being saved.
                            if (ConditionFormula.Equals(NullDefault.StringDefault))
                            {
                                rsltReturn += objMSOneoffPenalty.ConditionFormula.Clear();
                            }
                            else
                            {
                                // The handler key is not revalidated; the gcHandlerKey cell, when
                                // filled, supplies it, and otherwise the key keeps its cleared or
                                // loaded value.
                                string strHandlerKey = GetStringCellValue(objGridRow[0].Cells["gcHandlerKey"].Value);
                                if (strHandlerKey != NullDefault.StringDefault)
                                {
                                    int handlerKey = Converter.CastToInt(strHandlerKey);

                                    //Load HandlerKey if there is value in VisualApplet
                                    objMSOneoffPenalty.ConditionFormula.HandlerKey = handlerKey;
                                }
                            }
                        }

                        if (rsltReturn.IsSuccess)
                        {
                            // The save gate opens for a valid charge, or for Delete, where no
                            // charge check runs.
                            if (boolValidCode || p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                            {
                                //check one-off penalties count, if there are more than 1 penalties with this perform on, display a message
                                int intMSOneoffPenaltys = NullDefault.IntDefault;
                                // The count arrives through the ref parameter and any value above
                                // zero is a conflict.
                                rsltReturn += objMSOneoffPenalty.GetDelinquencyMSOneoffPenaltiesCount(ref intMSOneoffPenaltys);

                                if (rsltReturn.IsSuccess)
                                {
                                    if (intMSOneoffPenaltys > 0)
                                    {
                                        rsltReturn += this.DisplayMessage("PRIMARYKeyViolation");
                                        // On a conflict the grid data is cleared before the
                                        // refresh so the pending edit is not kept.
                                        rsltReturn += objGridState.ClearData();
                                        rsltReturn += objGridState.Refresh(true);
                                    }
                                    else if (objMSOneoffPenalty.PerformOn.Equals(PerformDMSActionType.Consider_Only))
                                    {
                                        // Consider_Only is refused for penalties with
                                        // INVALIDPerformOn, and nothing is saved.
                                        rsltReturn += this.DisplayMessage("INVALIDPerformOn");
                                        rsltReturn += objGridState.ClearData();
                                        rsltReturn += objGridState.Refresh(true);
                                    }
                                    else
                                    {
                                        //Don't save changes if error occured
                                        if (p_PageMode == COLLECTIONS_PAGE_MODE.Create)
                                        {
                                            // The page mode selects one persistence call; other
                                            // mode values persist nothing but still redraw the
                                            // grid.
                                            rsltReturn += objMSOneoffPenalty.Add();
                                        }
                                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Edit)
                                        {
                                            rsltReturn += objMSOneoffPenalty.Update();
                                        }
                                        else if (p_PageMode == COLLECTIONS_PAGE_MODE.Delete)
                                        {
                                            rsltReturn += objMSOneoffPenalty.Delete();
                                        }

                                        if (rsltReturn.IsSuccess)
                                        {
                                            // After success the penalty grid is redrawn from
                                            // m_CollectionsMSOneoffPenaltyCollection with the
                                            // penalty control path.
                                            rsltReturn += DisplayMilestoneGrid(m_CollectionsMSOneoffPenaltyCollection, "/CollectionsSetupMS_OneoffPenalty.ascx");
                                        }

                                        //Failure Handling
                                        if (!rsltReturn.IsSuccess)
                                        {
                                            // Failure handling refreshes the grid state and calls
                                            // CheckFailure only when that refresh succeeds.
                                            Result failureHandlingResult = Result.Success;
                                            failureHandlingResult += objGridState.Refresh(true);
                                            if (failureHandlingResult.IsSuccess)
                                            {
                                                failureHandlingResult = this.CheckFailure(rsltReturn.Code, rsltReturn.Description);
                                            }
                                            // Assigning replaces the save error, so the caller
                                            // sees the refresh or CheckFailure outcome.
                                            rsltReturn = failureHandlingResult;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

            }
            return rsltReturn;            
        }

        /// <summary>
        /// Validates that the one-off charge of the penalty exists
        /// </summary>
        /// <param name="p_objMSOneoffPenalty">p_objMSOneoffPenalty</param>
        /// <param name="p_bValidOneoffCharge">p_bValidOneoffCharge</param>
        private Result ValidateOneoffChargeForPenalty(IDelinquencyMSOneoffPenalty p_objMSOneoffPenalty, ref bool p_bValidOneoffCharge)
        {
            // The returned result reports load problems; whether the charge exists is signalled
            // only through p_bValidOneoffCharge.
            Result rsltReturn = Result.Success;
            // A new line item setup collection is created from m_LINEITEMSETUPSMoniker for each
            // call, so no earlier lookup carries over.
            ILineItemSetupCollection objLineItemSetups = base.NewComponent(m_LINEITEMSETUPSMoniker, base.CurrentUser) as ILineItemSetupCollection;
            if (objLineItemSetups != null)
            {
                // Loads the line item setups that match the penalty's one-off charge code.
                rsltReturn += objLineItemSetups.LoadLineItemSetupCodeForOneoffCharge(p_objMSOneoffPenalty.OneOffCharge.Code);
                if (rsltReturn.IsSuccess)
                {
                    // A success with no data, or an empty collection, leaves p_bValidOneoffCharge
                    // untouched, so the caller must set its starting value before the call.
                    if (!rsltReturn.IsNoDataFound && objLineItemSetups.Count >= 1)
                    {
                        // Only the first match is copied into OneOffCharge; if two setups match,
                        // the second is ignored.
                        rsltReturn += p_objMSOneoffPenalty.OneOffCharge.CopyFrom(objLineItemSetups[0]);
                        if (rsltReturn.IsSuccess)
                        {
                            // The flag is set only after the copy succeeds, so a failed copy
                            // leaves it unchanged and adds its error to the result.
                            p_bValidOneoffCharge = true;
                        }
                    }
                }
                else
                {
                    // A failed load adds a FAILOperation error with a fixed English message
                    // instead of a localized string.
                    rsltReturn += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "Load is failed on LineItemSetupCollection in ValidateOneoffChargeForPenalty().");
                }
            }
            else
            {
                // A null collection component is reported with NOComponent, and the flag is left
                // unchanged.
                rsltReturn += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, "Null LineItemSetupCollection component in ValidateOneoffChargeForPenalty().");
            }
            // Callers read the flag only when this result is a success.
            return rsltReturn;
        }
        #endregion
    }
}
