using System;
using System.Collections;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.Core.Business;
using Welririx.Core.Data;

using Welririx.CRM;
using Welririx.Resources;
using Welririx.UI.Web.Controls;
using Welririx.Billing;
using System.IO;
using System.Collections.Generic;

namespace Welririx.Billing
{
	#region class CollectionsSetupApplet
	/// <summary>
	/// 
	/// The user interface for the DelinquencyScheme and Milestone component. 
	/// 
	/// </summary>
	public partial class CollectionsSetupApplet : VisualApplet
	{
		/// <summary>
		/// Handles uiOnFormulaPopup Event for several link buttons.
		/// to determine which applet should be popped up in which popup window.
		/// </summary>
		/// <returns></returns>
		public Result OnFormulaPopup()
		{
			Result result = Result.Success;

			string formulaSetupMoniker = NullDefault.StringDefault;
            string srcId = NullDefault.StringDefault;

			//Popup formula page based on the name of the textbox
			if (VContext != null)
			{
				// The source control is parked in session because the close callback runs on a
				// later request and has no other way to know which text box opened the formula
				// editor. OnFormulaPopupClosed reads it and then removes it.
				VContext.Session[SessionPopupSource] = VContext.SourceID;
				srcId = VContext.SourceID;
			}

			string formulaEventName = NullDefault.StringDefault;

            // Each entry formula gets its own setup moniker. Every other formula box shares the
            // milestone moniker and differs only in the event name passed to the editor.
            switch (srcId)
            {
                case ("ebEntrySchemeFormula"):
                    //EntrySchemeFormula
                    formulaEventName = "EntrySchemeFormula";
                    formulaSetupMoniker = "Welririx.Billing.CollectionsGroup";
                    break;
                case ("ebEntryMilestoneFormula"):
                    //EntryMilestoneFormula
                    formulaEventName = "EntryMilestoneFormula";
                    formulaSetupMoniker = "Welririx.Billing.CollectionsScheme";
                    break;
                case ("ebDurationFormula"):
                case ("ebCreditHistoryFormula"):
                case ("ebNextMilestoneFormula"):
                case ("ebPaymentReverseMilestoneFormula"):
                case ("ebDecrementMilestoneFormula"):
                case ("ebAutoDecrementMilestoneFormula"):
                case ("ebResolutionCodeFormula"):
                case ("ebResolveFormula"):
                    {
                        if (srcId.Equals(GetDecoratedName("ebDurationFormula")))
                        {
                            //DurationFormula
                            formulaEventName = "DurationFormula";
                        }
                        else if (srcId.Equals(GetDecoratedName("ebCreditHistoryFormula")))
                        {
                            // The credit history box opens the editor under the
                            // CreditRatingPointsFormula event, so here the event name does not
                            // follow the control name.
                            formulaEventName = "CreditRatingPointsFormula";
                        }
                        else if (srcId.Equals(GetDecoratedName("ebNextMilestoneFormula")))
                        {
                            //NextMilestoneFormula
                            formulaEventName = "NextMilestoneFormula";
                        }
                        else if (srcId.Equals(GetDecoratedName("ebPaymentReverseMilestoneFormula")))
                        {
                            //ReversePayMilestoneFormula
                            formulaEventName = "ReversePayMilestoneFormula";
                        }
                        else if (srcId.Equals(GetDecoratedName("ebDecrementMilestoneFormula")))
                        {
                            //DecrementMilestoneFormula
                            formulaEventName = "DecrementMilestoneFormula";
                        }
                        else if (srcId.Equals(GetDecoratedName("ebAutoDecrementMilestoneFormula")))
                        {
                            //AutoDecrementMilestoneFormula
                            formulaEventName = "AutoDecrementMilestoneFormula";
                        }
                        else if (srcId.Equals(GetDecoratedName("ebResolveFormula")))
                        {
                            formulaEventName = "ResolveFormula";
                        }
                        else if (srcId.Equals(GetDecoratedName("ebResolutionCodeFormula")))
                        {
                            formulaEventName = "ResolutionCodeFormula";
                        }

                        formulaSetupMoniker = "Welririx.Billing.CollectionsMilestone";
                        break;
                    }
            }

			// The editor is opened even when no case matched; the moniker and event name then stay
			// at the string default.
			result += CallChildApplet(m_FormulaEditorPopupMoniker, new EventDelegate(OnFormulaPopupClosed), formulaSetupMoniker, formulaEventName, "Formula Popup", 0, 0, 0);
			return result;
		}

		/// <summary>
		/// Handles uiOnFormulaPopupClosed Event for several link buttons.
		/// to determine which applet should be popped up in which popup window.
		/// </summary>
		/// <returns></returns>
        public Result OnFormulaPopupClosed(params object[] p_SelectedRecord)
		{
			Result result = Result.Success;
			string srcControlName = NullDefault.StringDefault;
			// The popup source is removed as soon as it is read, so a later formula popup cannot
			// pick up a stale control name. When it is absent, srcControlName stays at the string
			// default.
			if(VContext.Session[SessionPopupSource]!=null)
			{
				srcControlName = (string)VContext.Session[SessionPopupSource];
				VContext.Session.Remove(SessionPopupSource);
			}
			if (p_SelectedRecord != null)
			{
				// A non-null argument whose first element is not a GridState falls through with no
				// error added. The caller then sees success and nothing changes.
				if (p_SelectedRecord.Length > 0 && p_SelectedRecord[0] is GridState)
				{
					GridState gridState = (GridState)p_SelectedRecord[0];
					if (gridState != null)
					{
						int key = Converter.CastToInt(Converter.CastToString(gridState.SelectedKey));
						// Only keys above SYSTEM_FORMULA.NONE count as a selection. Any other key
						// ends in an error result, and no control is changed.
						if (key > (int)SystemConstant.SYSTEM_FORMULA.NONE)
						{
							// The formula key is stored before the display name, and the name is
							// written only if storing the key succeeded. This keeps the text box
							// from showing a formula that was not recorded. The name comes from
							// the "dispName" cell of the first selected row.
							result += SetFormulaKey(srcControlName,key);

							if(result.IsSuccess)
								result += SetControlValue(GetDecoratedName(srcControlName), Converter.CastToString(gridState.SelectedRows[0].Cells["dispName"].Value));
						}
						else
							result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnFormulaPopupClosedUnableTogetKey"));
					}
					else
						result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnFormulaPopupClosedUnabletoGetRecords"));
				}
			}
			else
				result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnFormulaPopupClosedUnabletoGetRecords"));
			return result;
		}

		/// <summary>
		/// Handles uiOnDecrementMilestonePopup Event for lbDecrementMilestone link button.
		/// The popup milestone selected by the user will be returned in the parameter of the callback function.
		/// </summary>
		/// <returns></returns>
		public Result OnDecrementMilestonePopupClick()
		{
			Result result = Result.Success;
			string schemeKey = NullDefault.StringDefault;
			object objParentID = GetStateValue("ParentId");
			// Without a "ParentId" in state, no popup opens and success is returned, so a parent
			// id must be saved in state before milestones can be picked.
			if (objParentID != null)
			{
				schemeKey = Converter.CastToString(objParentID);
				// The source control is saved in applet state so OnDecrementMilestonePopupClosed
				// can tell which milestone text box to fill.
				SaveStateValue("SourceId", VContext.SourceID);
				// The scheme key is the only argument handed to the milestone popup.
				result += CallChildApplet(m_DecrementMilestonePopupMoniker, new EventDelegate(OnDecrementMilestonePopupClosed), schemeKey);
			}
			return result;
		}

		/// <summary>
		/// Handles uiOnDecrementMilestonePopupClosed Event for lbDecrementMilestone link button.
		/// The popup milestone selected by the user will be returned in the parameter of this callback function.
		/// </summary>
		/// <returns></returns>
		public Result OnDecrementMilestonePopupClosed(params object[] p_GridRow)
		{
			Result result = Result.Success;
			// When no GridState comes back, nothing is changed and success is returned.
			if (p_GridRow != null && p_GridRow.Length > 0 && p_GridRow[0] is GridState)
			{
				GridState gridState = (GridState)p_GridRow[0];
				if (gridState != null)
				{
					// The milestone being edited is taken from CompList under
					// m_CollectionsMilestone, so it must be registered there before this popup
					// returns.
					IDelinquencyMilestone objMilestone = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);
					if (objMilestone != null)
					{
						object objID = GetStateValue("SourceId");
						if (objID != null)
						{
							string srcControlName = Converter.CastToString(objID);
							GridState.GridRow row = gridState.SelectedRows[0];
							if (row != null)
							{
                                // The key from the gcDelinquencyMilestoneKey cell goes to the
                                // milestone reference that matches the source control. The text
                                // box itself is filled with the milestone code cell.
                                object objValue = row.Cells[gridState.Columns["gcDelinquencyMilestoneKey"]].Value;
								if (srcControlName.Equals(GetDecoratedName("ebDecrementMilestone")))
									objMilestone.DecrementMilestone.MilestoneKey = Converter.CastToInt(objValue);
								else if (srcControlName.Equals("ebNextMilestone"))
									objMilestone.NextMilestone.MilestoneKey = Converter.CastToInt(objValue);
								else if (srcControlName.Equals("ebPaymentReverseMilestone"))
									objMilestone.ReversePayMilestone.MilestoneKey = Converter.CastToInt(objValue);
								else if (srcControlName.Equals("ebAutoDecrementMilestone"))
									objMilestone.AutoDecrementMilestone.MilestoneKey = Converter.CastToInt(objValue);

							}
                            result += SetControlValue(GetDecoratedName(srcControlName), Converter.CastToString(row.Cells[gridState.Columns["gcDelinquencyMilestone.Code"]].Value));
						}
						else
							result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnDecrementMilestonePopupClosedUnabletoFindID"));
					}
					else
						result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnDecrementMilestonePopupClosedUnabletoLoadCollection"));
				}
				else
					result += new Result(this, ResultCodesApplet.NOGridState, ResultSeverity.Error, LoadLocalString("OnDecrementMilestonePopupClosedUnabletoGetGridState"));
			}
			return result;
		}

        #region "Load Collections Milestone Log "
        
        /// <summary>
        /// to create new row for Collections MS Log 
        /// </summary>
        /// <returns></returns>
        public Result OnCreateCollectionsMsLog()
        {
            Result result = Result.Success;

            // Create, edit and delete for each grid all go through one Load...ByGridRow method,
            // differing only in the page mode passed. The same holds for the other grids below.
            result += LoadMSLogByGridRow(COLLECTIONS_PAGE_MODE.Create);

            return result;
        }

        /// <summary>
        /// to edit Row of Collections MS Log 
        /// </summary>
        /// <returns></returns>
        public Result OnEditCollectionsMsLog()
        {
            Result result = Result.Success;

            result += LoadMSLogByGridRow(COLLECTIONS_PAGE_MODE.Edit);

            return result;
        }

        /// <summary>
        /// to delete Row of Collections MS Log 
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteCollectionsMSLog()
        {
            Result result = Result.Success;
            result += LoadMSLogByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }
        #endregion

        #region "Load Collections Milestone Notice "
        /// <summary>
        /// to create new row for Collections MS Notice 
        /// </summary>
        /// <returns></returns>
        public Result OnCreateCollectionsMsNotice()
        {
            Result result = Result.Success;

            result += LoadMSNoticeByGridRow(COLLECTIONS_PAGE_MODE.Create);

            return result;
        }

        /// <summary>
        /// to edit Row of Collections MS Notice 
        /// </summary>
        /// <returns></returns>
        public Result OnEditCollectionsMsNotice()
        {
            Result result = Result.Success;

            result += LoadMSNoticeByGridRow(COLLECTIONS_PAGE_MODE.Edit);

            return result;
        }

        /// <summary>
        /// to delete Row of Collections MS Notice 
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteCollectionsMSNotice()
        {
            Result result = Result.Success;
            result += LoadMSNoticeByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }

        /// <summary>
        /// Load Collections Oneoff Charge 
        /// </summary>
        /// <returns></returns>
        public Result OnCreateCollectionsMsOneoffCharge()
        {
            Result result = Result.Success;
            result += LoadOneoffChargeByGridRow(COLLECTIONS_PAGE_MODE.Create);
            return result;
        }

        /// <summary>
        /// to edit Row of Collections Oneoff Charge 
        /// </summary>
        /// <returns></returns>
        public Result OnEditCollectionsMSOneoffCharge()
        {
            Result result = Result.Success;

            result += LoadOneoffChargeByGridRow(COLLECTIONS_PAGE_MODE.Edit);

            return result;
        }

        /// <summary>
        /// to delete Row of Collections Oneoff Charge 
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteCollectionsMSOneoffCharge()
        {
            Result result = Result.Success;
            result += LoadOneoffChargeByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }
        /// <summary>
        /// to handle Lookup Form line item set up event in Collections mode
        /// </summary>
        /// <returns></returns>
        public Result OnSelectOneoffCharge()
        {
            Result result = Result.Success;

            // The current text of the source control is handed to the line item search as its
            // starting value, limited to one-off charge setups.
            result += CallChildApplet(m_LINEITEMSearchAppletMoniker, new EventDelegate(OnOneoffChargePopupClosed), LineItemSetupTypeIndicator.ONE_OFF_CHARGE, GetControlValue(VContext.SourceID), true, BillingFamily.NONE, LineItemSetupOneOffOption.NONE);

            return result;
        }
        /// <summary>
        /// to handle source returned from Lookup Form line item set up event in Collections mode
        /// </summary>
        /// <returns></returns>
        public Result OnOneoffChargePopupClosed(params object[] p_Return)
        {
            Result result = Result.Success;

            if ((p_Return != null) && (p_Return.Length > 0))
            {
                GridState gridState = p_Return[0] as GridState;

                // An empty selection or a missing GridState returns success without touching any
                // control.
                if ((gridState != null) && (gridState.SelectedRows.Count > 0))
                {
                    GridState.GridRow row = gridState.SelectedRows[0];
                    int key = Converter.CastToInt(row.Cells[gridState.Columns["LineItemSetup.LineItemSetupKey"]].Value);
                    // The code chosen in the lookup is written back to the text box first. The key
                    // is then used to load the full line item setup, and only a successful load
                    // lets the key reach the grid.
                    result += SetControlValue(VContext.SourceID, Converter.CastToString(row.Cells[gridState.Columns["LineItemSetup.Code"]].Value));
                    ILineItemSetup objLineItemSetup = ServerApplication.NewComponent(m_LINEITEMSETUPMoniker, CurrentUser) as ILineItemSetup;

                    if (objLineItemSetup != null)
                    {
                        objLineItemSetup.LineItemSetupKey = Converter.CastToInt(MemberName.LINE_ITEM_SETUP_KEY, row.Cells[gridState.Columns["LineItemSetup.LineItemSetupKey"]].Value);
                        result += objLineItemSetup.LoadByKey();

                        if (result.IsSuccess)
                        {
                            try
                            {
                                // Control values are searched for the first GridState whose name
                                // contains "grdOneoffCharge". Only that grid's editor record is
                                // updated, and the loop stops there.
                                IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    if (enumerator.Key != null && Converter.CastToString(enumerator.Key).Contains("grdOneoffCharge")
                                    && (enumerator.Value is GridState))
                                    {
                                        GridState oneoffChargeGridState = enumerator.Value as GridState;
                                        result += oneoffChargeGridState.SetCellValue(GridState.EDITOR_RECORD, oneoffChargeGridState.Columns["gcLineItemSetupKey"], objLineItemSetup.LineItemSetupKey);
                                        break;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Any exception raised while walking the control values or setting
                                // the cell becomes an error result instead of leaving the handler.
                                result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, e.Message + " in OnOneoffChargePopupClosed()");
                            }
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnOneoffChargePopupClosedUabletoLoadObj"));
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnOneoffChargePopupClosedUnabletoCreateObj"));
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Auto validate line item set up id in the control for oneoff charge.
        /// Return the validation result
        /// </summary>
        /// <param name="p_objMSOneoffCharge">The collections ms oneoffcharge object</param>
        /// <param name="p_bValidOneoffCharge">The validation result of oneoff charge</param>
        /// <returns></returns>
        public Result ValidateOneoffCharge(IDelinquencyMSOneoffCharge p_objMSOneoffCharge, ref bool p_bValidOneoffCharge)
        {
            Result result = Result.Success;

            // The flag is only ever set to true, never reset, so callers must start it at false.
            // It stays unchanged when no line item setup matches the code, and that case adds no
            // error to the result.
            ILineItemSetupCollection objLineItemSetupCollection = NewComponent(m_LINEITEMSETUPSMoniker, CurrentUser) as ILineItemSetupCollection;
            if (objLineItemSetupCollection != null)
            {
                result += objLineItemSetupCollection.LoadLineItemSetupCodeForOneoffCharge(p_objMSOneoffCharge.OneoffCharge.Code);
                if (result.IsSuccess)
                {
                    if ((!result.IsNoDataFound) && objLineItemSetupCollection.Count >= 1)
                    {
                        // When several setups match the code, only the first is copied into the
                        // one-off charge. The flag is raised only if that copy succeeds.
                        result += p_objMSOneoffCharge.OneoffCharge.CopyFrom(objLineItemSetupCollection[0]);
                        if (result.IsSuccess)
                        {
                            p_bValidOneoffCharge = true;
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("ValidateOneoffChargeFailedtoLoadCollection"));
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("ValidateOneoffChargeNullCollection"));
            }

            return result;
        }
        #endregion

        #region "Load Collections Milestone Service Request "
      

        /// <summary>
        /// to create a new row for Collections ms Service Request
        /// </summary>
        /// <returns></returns>

        public Result OnCreateCollectionsMsServiceRequest()
        {
            Result result = Result.Success;
            result += LoadServiceRequestByGridRow(COLLECTIONS_PAGE_MODE.Create);
            return result;
        }

        /// <summary>
        /// to edit a row for Collections ms Service Request
        /// </summary>
        /// <returns></returns>

        public Result OnEditCollectionsMSServiceRequest()
        {
            Result result = Result.Success;
            result += LoadServiceRequestByGridRow(COLLECTIONS_PAGE_MODE.Edit);
            return result;
        }

        /// <summary>
        /// to delete a row for Collections ms Service Request
        /// </summary>
        /// <returns></returns>

        public Result OnDeleteCollectionsMSServiceRequest()
        {
            Result result = Result.Success;
            result += LoadServiceRequestByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }
        #region Apply for Fee Type
        /// <summary>
        /// to handle Service Request Lookup
        /// </summary>
        /// <returns></returns>

        public Result OnRequestTypePopup()
        {
            Result result = Result.Success;
            string requestType = NullDefault.StringDefault;

            // The request type already typed in the control is passed to the lookup as its
            // starting value. A null control value leaves it at the string default.
            object objRequestType = GetControlValue(VContext.SourceID);
            if (objRequestType != null)
            {
                requestType = Converter.CastToString(objRequestType);
            }

            result = CallChildApplet(m_REQUESTTYPELookApplet, new EventDelegate(OnSelectRequestType), requestType);

            return result;

        }

        /// <summary>
        /// to handle selected request event for DL and Collections
        /// </summary>
        /// <returns></returns>

        public Result OnSelectRequestType(params object[] p_objRequestType)
        {
            Result result = Result.Success;

            //auto populate the service request based on the request type selected            
            if ((p_objRequestType != null) && (p_objRequestType.Length > 0))
            {
                // The lookup returns the chosen request type as its first argument. It is written
                // to the text box, then loaded by ID so that its key can be stored in the grid.
                string requestType = Converter.CastToString(p_objRequestType[0]);

                result += SetControlValue(VContext.SourceID, requestType);

                IServiceRequestType objRequestType = ServerApplication.NewComponent(m_SERVICEREQUESTTYPEMoniker, CurrentUser) as IServiceRequestType;
                if (objRequestType != null)
                {
                    objRequestType.RequestType = requestType;
                    result += objRequestType.LoadByID();

                    if (result.IsSuccess)
                    {
                        try
                        {
                            IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                if (Converter.CastToString(enumerator.Key).Contains("grdServiceRequest")
                                && (enumerator.Value is GridState))
                                {
                                    GridState ServiceRequestGridState = enumerator.Value as GridState;

                                    // The grid keeps the request type key in gcServiceRequestKey,
                                    // while the text box keeps the request type itself.
                                    result += ServiceRequestGridState.SetCellValue(GridState.EDITOR_RECORD, ServiceRequestGridState.Columns["gcServiceRequestKey"], objRequestType.RequestTypeKey);

                                    break;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, "OnSelectRequestType(): " + e.Message);
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnSelectRequestTypeUnabletoLoadObj"));
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("OnSelectRequestTypeUnabletoCreateObj"));
                }
            }

            return result;
        }

        #endregion 
        #endregion 
        #region "Load Collections Milestone Alert "
        /// <summary>
        /// to create new row for Collections MS Alert 
        /// </summary>
        /// <returns></returns>
        public Result OnCreateCollectionsMSAlert()
        {
            Result result = Result.Success;

            result += LoadMSAlertByGridRow(COLLECTIONS_PAGE_MODE.Create);

            return result;
        }

        /// <summary>
        /// to edit Row of Collections MS Alert 
        /// </summary>
        /// <returns></returns>
        public Result OnEditCollectionsMSAlert()
        {
            Result result = Result.Success;

            result += LoadMSAlertByGridRow(COLLECTIONS_PAGE_MODE.Edit);

            return result;
        }

        /// <summary>
        /// to delete Row of Collections MS Alert 
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteCollectionsMSAlert()
        {
            Result result = Result.Success;
            result += LoadMSAlertByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }
       
       
        /// <summary>
        /// Load Collections Oneoff Penalty 
        /// </summary>
        /// <returns></returns>
        public Result OnCreateCollectionsMsOneoffPenalty()
        {
            Result result = Result.Success;
            result += LoadOneoffPenaltyByGridRow(COLLECTIONS_PAGE_MODE.Create);
            return result;
        }

        /// <summary>
        /// to edit Row of Collections Oneoff Penalty 
        /// </summary>
        /// <returns></returns>
        public Result OnEditCollectionsMSOneoffPenalty()
        {
            Result result = Result.Success;

            result += LoadOneoffPenaltyByGridRow(COLLECTIONS_PAGE_MODE.Edit);

            return result;
        }

        /// <summary>
        /// to delete Row of Collections Oneoff Penalty 
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteCollectionsMSOneoffPenalty()
        {
            Result result = Result.Success;
            result += LoadOneoffPenaltyByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }
        #endregion 
        #region "Load Collections Milestone Deposit "
        /// <summary>
        /// to create new row for Collections MS Deposit Charge
        /// </summary>
        /// <returns></returns>
        public Result OnCreateCollectionsMSDepositCharge()
        {
            Result result = Result.Success;

            result += LoadDepositChargeByGridRow(COLLECTIONS_PAGE_MODE.Create);

            return result;
        }

        /// <summary>
        /// to edit Row of Collections MSDeposit Charge
        /// </summary>
        /// <returns></returns>
        public Result OnEditCollectionsMSDepositCharge()
        {
            Result result = Result.Success;

            result += LoadDepositChargeByGridRow(COLLECTIONS_PAGE_MODE.Edit);

            return result;
        }

        /// <summary>
        /// to delete Row of Collections MS Deposit Charge
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteCollectionsMSDepositCharge()
        {
            Result result = Result.Success;
            result += LoadDepositChargeByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }

        /// <summary>
        /// to handle Lookup Form line item set up event in Collections MS Deposit mode
        /// </summary>
        /// <returns></returns>
        public Result OnSelectDepositCharge()
        {
            Result result = Result.Success;

            // This is the same lookup as for one-off charges, but it is limited to deposit setups
            // and passes no one-off option.
            result += CallChildApplet(m_LINEITEMSearchAppletMoniker, new EventDelegate(OnDepositChargePopupClosed), LineItemSetupTypeIndicator.DEPOSIT, GetControlValue(VContext.SourceID),true, BillingFamily.NONE);

            return result;
        }
        /// <summary>
        /// to handle source returned from Lookup Form line item set up event in Collections deposit mode
        /// </summary>
        /// <returns></returns>
        public Result OnDepositChargePopupClosed(params object[] p_Return)
        {
            Result result = Result.Success;

            if ((p_Return != null) && (p_Return.Length > 0))
            {
                GridState gridState = p_Return[0] as GridState;

                if ((gridState != null) && (gridState.SelectedRows.Count > 0))
                {
                    GridState.GridRow row = gridState.SelectedRows[0];
                    int key = Converter.CastToInt(row.Cells[gridState.Columns["LineItemSetup.LineItemSetupKey"]].Value);
                    // The code chosen in the lookup is written back to the text box first. The key
                    // is then used to load the full line item setup, and only a successful load
                    // lets the key reach the grid.
                    result += SetControlValue(VContext.SourceID, Converter.CastToString(row.Cells[gridState.Columns["LineItemSetup.Code"]].Value));
                    ILineItemSetup objLineItemSetup = ServerApplication.NewComponent(m_LINEITEMSETUPMoniker, CurrentUser) as ILineItemSetup;

                    if (objLineItemSetup != null)
                    {
                        objLineItemSetup.LineItemSetupKey = Converter.CastToInt(MemberName.LINE_ITEM_SETUP_KEY, row.Cells[gridState.Columns["LineItemSetup.LineItemSetupKey"]].Value);
                        result += objLineItemSetup.LoadByKey();

                        if (result.IsSuccess)
                        {
                            try
                            {
                                // Control values are searched for the first GridState whose name
                                // contains "grdDepositCharge". Only that grid's editor record is
                                // updated, and the loop stops there.
                                IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    if (enumerator.Key != null && Converter.CastToString(enumerator.Key).Contains("grdDepositCharge")
                                    && (enumerator.Value is GridState))
                                    {
                                        GridState depositChargeGridState = enumerator.Value as GridState;
                                        result += depositChargeGridState.SetCellValue(GridState.EDITOR_RECORD, depositChargeGridState.Columns["gcLineItemSetupKey"], objLineItemSetup.LineItemSetupKey);
                                        break;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, e.Message + " in OnDepositChargePopupClosed()");
                            }
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_OnDepositChargePopupClosedUnabletoLoadObj"));
                        }
                    }
                    else
                    {
                        result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_OnDepositChargePopupClosedUnabletoCreateObj"));
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Auto validate line item set up id in the control for deposit charge.
        /// Return the validation result
        /// </summary>
        /// <param name="p_objMSDepositCharge">The collections ms deposit charge object</param>
        /// <param name="p_bValidDepositCharge">The validation result of deposit charge</param>
        /// <returns></returns>
        public Result ValidateDepositCharge(IDelinquencyMSDeposit p_objMSDepositCharge, ref bool p_bValidDepositCharge)
        {
            Result result = Result.Success;

            // The flag is only ever set to true, never reset, so callers must start it at false.
            // It stays unchanged when no line item setup matches the code, and that case adds no
            // error to the result.
            ILineItemSetupCollection objLineItemSetupCollection = NewComponent(m_LINEITEMSETUPSMoniker, CurrentUser) as ILineItemSetupCollection;
            if (objLineItemSetupCollection != null)
            {
                result += objLineItemSetupCollection.LoadLineItemSetupCodeForDepositCharge(p_objMSDepositCharge.DepositCharge.Code);
                if (result.IsSuccess)
                {
                    if ((!result.IsNoDataFound) && objLineItemSetupCollection.Count >= 1)
                    {
                        // When several setups match the code, only the first is copied into the
                        // deposit charge. The flag is raised only if that copy succeeds.
                        result += p_objMSDepositCharge.DepositCharge.CopyFrom(objLineItemSetupCollection[0]);

                        if (result.IsSuccess)
                        {
                            p_bValidDepositCharge = true;
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILOperation, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_OnDepositChargeTextChangeFailedtoLoadCollection"));
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("SetupDelinquencyApplet_ValidateDepositChargeNullComponent"));
            }

            return result;
        }
        #endregion 
        #region "Load Collections Milestone CreditRating"
        /// <summary>
        /// to create new row for Collections MS CreditRating 
        /// </summary>
        /// <returns></returns>
        public Result OnCreateCollectionsMsCreditRating()
        {
            Result result = Result.Success;

            result += LoadCreditRatingByGridRow(COLLECTIONS_PAGE_MODE.Create);

            return result;
        }

        /// <summary>
        /// to edit Row of Collections MS CreditRating 
        /// </summary>
        /// <returns></returns>
        public Result OnEditCollectionsMSCreditRating()
        {
            Result result = Result.Success;

            result += LoadCreditRatingByGridRow(COLLECTIONS_PAGE_MODE.Edit);

            return result;
        }

        /// <summary>
        /// to delete Row of Collections MS CreditRating 
        /// </summary>
        /// <returns></returns>
        public Result OnDeleteCollectionsMSCreditRating()
        {
            Result result = Result.Success;
            result += LoadCreditRatingByGridRow(COLLECTIONS_PAGE_MODE.Delete);
            return result;
        }


        /// <summary>
        /// Handles uiOnResolutionCodePopup Event for lbDelinquencyResolutionCode link button.
        /// The popup record selected by the user will be returned in the parameter of this callback function.
        /// </summary>
        /// <returns></returns>
        public Result OnCreditRatingCodePopupClick()
        {
            Result result = Result.Success;
            OpenGenericSearchWindow(new EventDelegate(OnCreditRatingCodePopupClose), true, true);
            return result;
        }

        /// <summary>
        /// Handles uiOnResolutionCodePopupClosed Event for lbDelinquencyResolutionCode link button.
        /// The popup record selected by the user will be returned in the parameter of this callback function.
        /// </summary>
        /// <returns></returns>
        public Result OnCreditRatingCodePopupClose(params object[] p_GridRow)
        {
            Result result = Result.Success;
            if (p_GridRow != null && p_GridRow.Length > 0 && p_GridRow[0] is GridState)
            {
                GridState gridState = (GridState)p_GridRow[0];
                if (gridState != null)
                {
                    // The milestone being edited must already be in CompList under
                    // m_CollectionsMilestone; otherwise an error result is returned.
                    IDelinquencyMilestone objMilestone = (IDelinquencyMilestone)CompList.GetByID(m_CollectionsMilestone);
                    if (objMilestone != null)
                    {
                        GridState.GridRow row = gridState.SelectedRows[0];
                        if (row != null)
                        {
                            // The gcProcessCode cell of the first selected row becomes the
                            // milestone's resolution code. Nothing is written when that row is
                            // null.
                            object objProcessCode = row.Cells[gridState.Columns["gcProcessCode"]].Value;

                            objMilestone.ResolutionCode.Code = Converter.CastToString(objProcessCode);
                        }
                    }
                    else
                        result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnResolutionCodePopupCloseUnabletoLoadObj"));
                }
                else
                    result += new Result(this, ResultCodesApplet.NOGridState, ResultSeverity.Error, LoadLocalString("OnResolutionCodePopupCloseUnabletoGetGridState"));
            }
            return result;
        }
        #endregion  

		#region "ApplicationType"
		/// <summary>
		/// Handles uiOnClickCollectionsAgencyPopup Event for the collections agency link button.
		/// The popup record selected by the user will be returned in the parameter of this callback function.
		/// </summary>
		/// <returns></returns>
		public Result OnClickCollectionsAgencyPopup()
		{
			Result result = Result.Success;
			// The scheme must already be in CompList under m_CollectionsScheme; otherwise an error
			// result is returned and no search opens.
			IDelinquencyScheme objDelinquencyScheme = CompList.GetByID(m_CollectionsScheme) as IDelinquencyScheme;
			if (objDelinquencyScheme != null)
			{
				DBOperativeCollection collSearchData = new DBOperativeCollection();
				// The contact search is pre-filtered by the identity key of the scheme's current
				// collections agency. It is shown through the agency lookup control under
				// PagePath, and the choice comes back in OnCollectionsAgencyPopupClose.
				collSearchData.Add(new IDOperativeByCommonID(MemberName.RESOURCES, MemberName.CONTACT_IDENTITY_IDENTITY_KEY, objDelinquencyScheme.CollectionsAgency.IdentityKey));
				result = CallChildApplet("Welririx.Resources.ContactCustomSearchApplet", new EventDelegate(OnCollectionsAgencyPopupClose), "cbExpire", Welririx.Core.Entity.ResourcesEntity.CONTACT_IDENTITY, true, true, PagePath + "/IdentityLookupCollectionsAgencyPopup.ascx", collSearchData);
			}
			else
				result += new Result(this, ResultCodesApplet.NOComponent, ResultSeverity.Error, LoadLocalString("OnClickCollectionsAgencyPopupNullComponent"));
			return result;
		}

		/// <summary>
		/// Handles uiOnClickCollectionsManagerPopup Event for lbClickCollectionsManagerPopup link button.
		/// The popup record selected by the user will be returned in the parameter of this callback function.
		/// </summary>
		/// <returns></returns>
		public Result OnClickCollectionsManagerPopup()
		{
			Result result = Result.Success;
			// The manager choice comes back in OnCollectionsManagerPopupClose; only the result of
			// opening the search is returned here.
			result += OpenGenericSearchWindow(new EventDelegate(this.OnCollectionsManagerPopupClose), true, true);
			return result;
		}

		#endregion

		#region "Load setup view"
		/// <summary>
		/// Get component by key and swap view to set up view.
		/// </summary>
		/// <param name="complistId">Component's moniker</param>
		/// <param name="key">Component's primary key</param>
		/// <param name="swapPage">The name of the page that you need to swap to.</param>
		/// <returns>Return result value.</returns>
		private Result LoadSetupView(string complistId, int key, string swapPage)
		{
			Result result = Result.Success;
			// complistId must name a component already in CompList. Its primary key is replaced
			// with key, and it is reloaded before the view changes.
			Welririx.Core.Business.IComponent objItem = CompList.GetByID(complistId);
			objItem.PrimaryKey = key;
			result += objItem.LoadByKey();

			// The view is swapped only after a successful load, so a failed load leaves the
			// current view in place.
			if (result.IsSuccess)
			{
				result += SwapView("uccTypes", this.PagePath + "/" + swapPage);
			}
			return result;
		}

	    #endregion
	}
	#endregion
}
