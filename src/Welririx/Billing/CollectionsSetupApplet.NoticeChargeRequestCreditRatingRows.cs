namespace Welririx.Billing
{
    using System;
    using System.Web.UI.WebControls;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Correspondence;
    using Welririx.CRM;
    using Welririx.Search;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
#if Build_ISD
    using Telerik.Web.UI;

    using tgc = Telerik.Web.UI;
#endif

    /// <summary>
    /// A visual applet to manage configuration for Collections Proccess
    /// </summary>
    public partial class CollectionsSetupApplet : UI.Web.VisualApplet
    {
        #region Applet Actions

        #region LoadMilestoneNoticebyGridRow

         /// <summary>
        /// Loads MilestoneNotice
        /// </summary>
        /// <param name="p_PageMode">
        /// The page mode.
        /// </param>
        private Result LoadMSNoticeByGridRow(
            CollectionsSetupApplet.COLLECTIONS_PAGE_MODE p_PageMode)
        {
            Result result = Result.Success;

            // Validate page controls.
            if (ValidatePageControls())
            { 
                // Type cast to interface type IDelinquencyMSNotice
                IDelinquencyMSNotice delinquencyMSNotice = 
                    (IDelinquencyMSNotice)this.CompList.GetByID(m_CollectionsMSNoticeComp);

                // grid Rows.
                GridState.GridRowCollection gridRows = new GridState.GridRowCollection();

                if (delinquencyMSNotice == null)
                {
                    // Result is set with code 2 if cannot get CollectionsMSNotice component.
                    result += new Result(
                        this,
                        2,
                        ResultSeverity.Error,
                        LoadLocalString(
                            "LoadMSNoticeByGridRowUnabletoLoadObj"));
                }

                // Retrieves the GridState control (grdMSNotice) that contains the grid.
                GridState gridStateCollectionMSNotice = this.GetControlValue(
                    this.GetDecoratedName("grdMSNotice")) as GridState;

                if (gridStateCollectionMSNotice == null)
                {
                    // Result is set with code 5 if  cannot retrieve the GridState control.
                    result += new Result(
                        this,
                        5,
                        ResultSeverity.Error,
                        LoadLocalString("CouldNotgetGrideState"));
                }

                // Get the visible grid's node ID. This is the key of the parent object.
                string parentNodeID = Converter.CastToString(GetStateValue("GridParentNodeID"));

                // Result is set with code 4 if could not gERT the node ID.
                if (parentNodeID == null)
                {
                    result += new Result(
                        this,
                        4,
                        ResultSeverity.Error,
                        LoadLocalString("LoadMSNoticeByGridRowUnabletoGetParentID"));
                }

                if (result.IsSuccess)
                {
                    // First of all, clear.
                    result += delinquencyMSNotice.Clear();

                    // Identifies the row from the GridState's AddedRows, UpdatedRows,
                    // DeletedKeys property.
                    if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                    {
                        gridRows = gridStateCollectionMSNotice.AddedRows;
                    }
                    else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                    {
                        gridRows = gridStateCollectionMSNotice.UpdatedRows;

                        // get MilestoneNotice Key and Load MilestoneNotice component
                        delinquencyMSNotice.MilestoneNoticeKey =
                            this.GetIntCellValue(gridRows[0].Cells["gcMilestoneNoticeKey"].Value);

                        // Result is set if delinquencyMSNotice could not be loaded.
                        result += delinquencyMSNotice.LoadByKey();
                    }
                    else if (((p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete) &&
                        (gridStateCollectionMSNotice.DeletedKeys.Count > 0)))
                    {
                        delinquencyMSNotice.MilestoneNoticeKey =
                            this.GetIntCellValue(gridStateCollectionMSNotice.DeletedKeys[0]);
                    }

                    // Do this for Create/Update - retrieves whether changes to the object were made.
                    if (result.IsSuccess)
                    {
                        // Set parent key Milestone.
                        if (p_PageMode != CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                        {
                            delinquencyMSNotice.Milestone.MilestoneKey =
                                Converter.CastToInt(parentNodeID);

                            // set Document
                            delinquencyMSNotice.CorrespondenceProcessSetup.CorrespondenceProcessSetupKey =
                                this.GetIntCellValue(gridRows[0].Cells["gcCorrespondenceProcessSetupKey"].Value);

                            // PerformDMSActionType 
                            PerformDMSActionType performDMSActionType =
                                (PerformDMSActionType)Enum.Parse(
                                typeof(PerformDMSActionType),
                                this.GetStringCellValue(gridRows[0].Cells["gdPerformOn"].Value));
                            delinquencyMSNotice.PerformOn = performDMSActionType;

                            // set DisplayOrder
                            delinquencyMSNotice.DisplayOrder =
                                this.GetIntCellValue(gridRows[0].Cells["gcDisplayOrder"].Value);

                            // Get the formula and validate it.
                            // This code will break if the value of ConditionFormulaHandlerKey column of the grid 
                            // is changed since it is just a hidden column on the inner grid.
                            string conditionFormula =
                                this.GetStringCellValue(gridRows[0].Cells["gcNoticeConditionFormula"].Value);

                            #region If Formula DisplayName selected, get value
                            // Check if the condition is Formula.
                            if (conditionFormula.Equals(NullDefault.StringDefault))
                            {
                                result +=
                                    delinquencyMSNotice.ConditionFormula.Clear();
                            }
                            else
                            {
                                AppletUtilities appletUtilities = new AppletUtilities();
                                int formulaHandlerKey;
                                string formulaDisplayName;

                                result += appletUtilities.ValidateFormula(
                                    this.CurrentUser,
                                    CollectionsSetupApplet.m_COLLECTIONSNOTICEMoniker,
                                    "ConditionFormula",
                                    conditionFormula,
                                    out formulaHandlerKey,
                                    out formulaDisplayName);

                                if (result.IsSuccess)
                                {
                                    if (formulaHandlerKey != NullDefault.IntDefault)
                                    {
                                        // set Key
                                        delinquencyMSNotice.ConditionFormula.HandlerKey = formulaHandlerKey;
                                    }
                                    else
                                    {
                                        result += DisplayMessage("InvalidConditionFormula");

                                        if (result.IsSuccess)
                                        {
                                            // For invalid key, retrieve key from grid
                                            string handlerKey = this.GetStringCellValue(gridRows[0].Cells["gcHandlerKey"].Value);

                                            if (handlerKey != NullDefault.StringDefault)
                                            {
                                                int keyValue = Converter.CastToInt(handlerKey);
                                                delinquencyMSNotice.ConditionFormula.HandlerKey = keyValue;
                                            }
                                        }
                                    }
                                }
                            }

                            #endregion
                        }
                       
                        // Add/Update/Delete the record to database depending on the PageMode.
                        if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                        {
                            result += delinquencyMSNotice.Add();
                        }
                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                        {
                            result += delinquencyMSNotice.Update();
                        }
                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // if Milestone Notice is deleted, need delete CorrespondenceProcessSetup record
                            // CorrespondenceProcessSetup only delete if CorrespondenceProcessSetupKey > 1
                            // Handle this in a new method for clarity.
                            result += this.DeleteCorrespondenceProcessSetupRecord();

                            // Delete Notice record
                            result += delinquencyMSNotice.Delete();
                        }

                        // If Add/Update/Delete is successuflly done, display the grid again to show
                        // the record added.
                        if (result.IsSuccess)
                        {
                            // Displays the grid again to show the record added in DB.
                            result += this.DisplayMilestoneGrid(
                                CollectionsSetupApplet.m_CollectionsMSNotices,
                                "/CollectionsSetupMS_Notice.ascx");
                        }

                        if (!result.IsSuccess)
                        {
                            // Reject if invalid data is inputted so user can
                            // retry entering the data.
                            Result tempresult = Result.Success;
                            tempresult += gridStateCollectionMSNotice.Refresh(true);

                            if (tempresult.IsSuccess)
                            {
                                // Check whether there are error.
                                tempresult = this.CheckFailure(result.Code, result.Description);
                            }   

                            result = tempresult;
                        }
                    }
                }
            }

            // Return the result.
            return result;
        }

        #endregion

        #region DeleteCorrespondenceProcessSetupRecord

        /// <summary>
        /// Delete CorrespondenceProcessSetup record created when creating MS Notice
        /// </summary>     
        private Result DeleteCorrespondenceProcessSetupRecord()    
        {
            // Result.
            Result result = Result.Success;

            // Type cast DelinquencyMSNotice component to interface.
            IDelinquencyMSNotice delinquencyMSNotice =
                (IDelinquencyMSNotice)this.CompList.GetByID(
                m_CollectionsMSNoticeComp);

            // create correspondenceprocesssetup object
            ICorrespondenceProcessSetup correspondenceProcessSetup = NewComponent(
                "Welririx.Core.Correspondence.CorrespondenceProcessSetup",
                this.CurrentUser) as ICorrespondenceProcessSetup;

            // grid Rows.
            GridState.GridRowCollection gridRows = new GridState.GridRowCollection();

            // Get the GridState control that holds the grid.
            GridState gridStateCollectionMSNotice = this.GetControlValue(
                    this.GetDecoratedName("grdMSNotice")) as GridState;

            if (gridStateCollectionMSNotice.DeletedKeys.Count > 0)
            {
                // Because there is only one row added/updated since the user can
                // add only one page attachment at a time.
                delinquencyMSNotice.MilestoneNoticeKey =
                    this.GetIntCellValue(gridStateCollectionMSNotice.DeletedKeys[0]);

                result += delinquencyMSNotice.LoadByKey();

                if (result.IsSuccess)
                {
                    // if CorrespondenceProcessSetup record available
                    if (delinquencyMSNotice.CorrespondenceProcessSetup.CorrespondenceProcessSetupKey > 1)
                    {
                        // set key and load info
                        correspondenceProcessSetup.CorrespondenceProcessSetupKey =
                            delinquencyMSNotice.CorrespondenceProcessSetup.CorrespondenceProcessSetupKey;

                        result += correspondenceProcessSetup.LoadByKey();

                        if (!result.IsSuccess)
                        {
                            // Result is set with code 2 if cannot find required CorrespondenceProcessSetup component.
                            result += new Result(
                                this,
                                2,
                                ResultSeverity.Error,
                                LoadLocalString(
                                "SetupDelinquencyApplet_LoadMSNoticeByGridRowUnabletoLoadObj"));
                        }
                    }
                }
            }     

            return result;
        }

        #endregion

        #region LoadOneoffChargebyGridRow

        /// <summary>
        /// Loads MilestoneOneofCharge
        /// </summary>
        /// <param name="p_PageMode">
        /// The page mode.
        /// </param>
        private Result LoadOneoffChargeByGridRow(
            CollectionsSetupApplet.COLLECTIONS_PAGE_MODE p_PageMode)
        {
            Result result = Result.Success;

            // Validate page controls.
            if (ValidatePageControls())
            {
                // Type cast to interface type IDelinquencyMSOneoffCharge
                IDelinquencyMSOneoffCharge delinquencyMSOneoffCharge = 
                    (IDelinquencyMSOneoffCharge)this.CompList.GetByID(CollectionsSetupApplet.m_CollectionsMSOneoffChargeComp);
                
                // grid Rows.
                GridState.GridRowCollection gridRows = new GridState.GridRowCollection();
                
                if (delinquencyMSOneoffCharge == null)
                {
                    // Result is set with code 2 if cannot find required MilestoneOneoffCharge component.
                    result += new Result(
                        this,
                        2,
                        ResultSeverity.Error,
                        LoadLocalString(
                            "LoadServiceRequestByGridRowUnabletoLoadObj"));
                }
                
                // Retrieves the GridState control (grdOneoffCharge) that contains the grid.
                GridState gridStateCollectionMSOneoffCharge = this.GetControlValue(
                    this.GetDecoratedName("grdOneoffCharge")) as GridState;
                
                if (gridStateCollectionMSOneoffCharge == null)
                {
                    // Result is set with code 6 if  cannot retrieve the GridState control.
                    result += new Result(
                        this,
                        6,
                        ResultSeverity.Error,
                        LoadLocalString("LoadOneoffChargeByGridRowCouldNotGetGridState"));
                }
                
                // Get the visible grid's node ID. This is the key of the parent object.
                string parentNodeID = Converter.CastToString(GetStateValue("GridParentNodeID"));
                

                // Result is set with code 4 if could not gERT the node ID.
                if (parentNodeID == null)
                {
                    result += new Result(
                        this,
                        4,
                        ResultSeverity.Error,
                        LoadLocalString("LoadOneoffChargeByGridRowUnabletoGetParentID"));
                }
                
                if (result.IsSuccess)
                {
                    // First of all, clear.
                    result += delinquencyMSOneoffCharge.Clear();

                    if (result.IsSuccess)
                    {
                        // Identifies the row from the GridState's AddedRows, UpdatedRows,
                        // DeletedKeys property.
                        if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                        {
                            gridRows = gridStateCollectionMSOneoffCharge.AddedRows;
                        }
                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                        {
                            gridRows = gridStateCollectionMSOneoffCharge.UpdatedRows;

                            // Because there is only one row added/updated since the user can
                            // add only one service request at a time.
                            delinquencyMSOneoffCharge.DelinquencyMSOneoffChargeKey =
                                this.GetIntCellValue(gridRows[0].Cells["gcOneoffChargeKey"].Value);
                            
                            // Result is set if MilestoneOneoffCharge could not be loaded.
                            result += delinquencyMSOneoffCharge.LoadByKey();
                        }
                        else if (((p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete) &&
                            (gridStateCollectionMSOneoffCharge.DeletedKeys.Count > 0)))
                        {
                            // Because there is only one row added/updated since the user can
                            // add only one service request at a time.
                            delinquencyMSOneoffCharge.DelinquencyMSOneoffChargeKey =
                                this.GetIntCellValue(gridStateCollectionMSOneoffCharge.DeletedKeys[0]);

                            // Result is set if MilestoneOneoffCharge could not be loaded.
                            result += delinquencyMSOneoffCharge.LoadByKey();
                        }
                    }

                    bool isValidCode = NullDefault.BoolDefault;

                    // Do this for Create/Update - retrieves whether changes to the object were made.
                    if (result.IsSuccess)
                    {
                        // Set parent key Milestone.
                        if (p_PageMode != CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // Milestone
                            delinquencyMSOneoffCharge.Milestone.MilestoneKey =
                                Converter.CastToInt(parentNodeID);

                            // PerformDMSActionType 
                            PerformDMSActionType performDMSActionType =
                                (PerformDMSActionType)Enum.Parse(
                                typeof(PerformDMSActionType),
                                this.GetStringCellValue(gridRows[0].Cells["gdPerformOn"].Value));
                            delinquencyMSOneoffCharge.PerformOn = performDMSActionType;

                            // DisplayOrder
                            delinquencyMSOneoffCharge.DisplayOrder =
                                this.GetIntCellValue(gridRows[0].Cells["gdDisplayOrder"].Value);
                            
                            // LineItemSetupKey 
                            delinquencyMSOneoffCharge.OneoffCharge.LineItemSetupKey =
                                this.GetIntCellValue(gridRows[0].Cells["gcLineItemSetupKey"].Value);

                            // Get the formula and validate it.
                            // This code will break if the value of ConditionFormulaHandlerKey column of the grid 
                            // is changed since it is just a hidden column on the inner grid.
                            string conditionFormula =
                                this.GetStringCellValue(gridRows[0].Cells["gcOneoffChargeConditionalFormula"].Value);

                            #region If Formula DisplayName selected, get value

                            // Check if the condition is Formula.
                            if (conditionFormula.Equals(NullDefault.StringDefault))
                            {
                                result +=
                                    delinquencyMSOneoffCharge.ConditionFormula.Clear();
                            }
                            else
                            {
                                AppletUtilities appletUtilities = new AppletUtilities();
                                int formulaHandlerKey;
                                string formulaDisplayName;

                                result += appletUtilities.ValidateFormula(
                                    this.CurrentUser,
                                    CollectionsSetupApplet.m_COLLECTIONSONEOFFCHARGEMoniker,
                                    "ConditionFormula",
                                    conditionFormula,
                                    out formulaHandlerKey,
                                    out formulaDisplayName);

                                if (result.IsSuccess)
                                {
                                    if (formulaHandlerKey != NullDefault.IntDefault)
                                    {
                                        // set Key
                                        delinquencyMSOneoffCharge.ConditionFormula.HandlerKey = formulaHandlerKey;
                                    }
                                    else
                                    {
                                        result += DisplayMessage("InvalidConditionFormula");

                                        if (result.IsSuccess)
                                        {
                                            // For invalid key, retrieve key from grid
                                            string handlerKey = this.GetStringCellValue(gridRows[0].Cells["gcHandlerKey"].Value);

                                            if (handlerKey != NullDefault.StringDefault)
                                            {
                                                int keyValue = Converter.CastToInt(handlerKey);
                                                delinquencyMSOneoffCharge.ConditionFormula.HandlerKey = keyValue;
                                            }
                                        }
                                    }
                                }
                            }

                            #endregion

                            if (result.IsSuccess)
                            {
                                // Set Code
                                delinquencyMSOneoffCharge.OneoffCharge.Code =
                                    this.GetStringCellValue(gridRows[0].Cells["gcOneoffCharge"].Value);

                                result += this.ValidateOneoffCharge(delinquencyMSOneoffCharge, ref isValidCode);

                                if (result.IsSuccess && !isValidCode)
                                {
                                    result += DisplayMessage("InvalidOneoffCharge");

                                    if (result.IsSuccess)
                                    {
                                        // Displays the grid again to show the record added in DB.
                                        result += this.DisplayMilestoneGrid(
                                            CollectionsSetupApplet.m_CollectionsMSOneoffCharges,
                                            "/CollectionsSetupMS_OneoffCharge.ascx");
                                    }
                                }
                            }
                        }

                        if (result.IsSuccess)
                        {
                            if (isValidCode || (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete))
                            {
                                int keyCount = NullDefault.IntDefault;

                                // call function checks primary key
                                result += delinquencyMSOneoffCharge.GetDelinquencyMSOneoffChargesCount(
                                    ref keyCount);

                                if (result.IsSuccess)
                                {
                                    if (keyCount > 0)
                                    {
                                        result += DisplayMessage("PRIMARYKeyViolation");

                                        // Refresh grid row.
                                        result += gridStateCollectionMSOneoffCharge.ClearData();
                                        result += gridStateCollectionMSOneoffCharge.Refresh(true);
                                    }
                                    // performOn 32 INVALID OPTION from B1_MILESTONE_OFFCHARGE
                                    else if (delinquencyMSOneoffCharge.PerformOn.Equals(
                                        PerformDMSActionType.Consider_Only))
                                    {
                                        result += DisplayMessage("INVALIDPerformOn");
                                        result += gridStateCollectionMSOneoffCharge.ClearData();
                                        result += gridStateCollectionMSOneoffCharge.Refresh(true);
                                    }

                                    else
                                    {
                                        // Add/Update/Delete the record to database depending on the PageMode.
                                        if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                                        {
                                            result += delinquencyMSOneoffCharge.Add();
                                        }
                                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                                        {
                                            result += delinquencyMSOneoffCharge.Update();
                                        }
                                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                                        {
                                            result += delinquencyMSOneoffCharge.Delete();
                                        }

                                        // If Add/Update/Delete is successuflly done, display the grid again to show
                                        // the record added.
                                        if (result.IsSuccess)
                                        {
                                            // Displays the grid again to show the record added in DB.
                                            result += this.DisplayMilestoneGrid(
                                                CollectionsSetupApplet.m_CollectionsMSOneoffCharges,
                                                "/CollectionsSetupMS_OneoffCharge.ascx");
                                        }

                                        if (!result.IsSuccess)
                                        {
                                            // Reject if invalid data is inputted so user can
                                            // retry entering the data.
                                            Result tempresult = Result.Success;
                                            tempresult += gridStateCollectionMSOneoffCharge.Refresh(true);

                                            if (tempresult.IsSuccess)
                                            {
                                                // Check whether there are error.
                                                tempresult = this.CheckFailure(result.Code, result.Description);
                                            }

                                            result = tempresult;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Return the result.
            return result;
         }
        #endregion

        #region LoadServiceRequestbyGridRow

        /// <summary>
        /// Loads MilestoneServiceRequest
        /// </summary>
        /// <param name="p_PageMode">
        /// The page mode.
        /// </param>
        private Result LoadServiceRequestByGridRow(
            CollectionsSetupApplet.COLLECTIONS_PAGE_MODE p_PageMode)
        {
            Result result = Result.Success;

            // Validate page controls.
            if (ValidatePageControls())
            { 
                // generate Component
                IDelinquencyMSServiceRequest delinquencyMSServiceRequest = 
                    (IDelinquencyMSServiceRequest)NewComponent(
                    CollectionsSetupApplet.m_COLLECTIONSSERVICEREQUESTMoniker, this.CurrentUser);
                
                // grid Rows.
                GridState.GridRowCollection gridRows = new GridState.GridRowCollection();
                
                if (delinquencyMSServiceRequest == null)
                {
                    // Result is set with code 2 if cannot find required MilestoneServiceRequest component.
                    result += new Result(
                        this,
                        2,
                        ResultSeverity.Error,
                        LoadLocalString(
                            "LoadServiceRequestByGridRowUnableLoadObj"));
                }
                
                // Retrieves the GridState control (grdServiceRequest) that contains the grid.
                GridState gridStateCollectionMSServiceTask = this.GetControlValue(
                    this.GetDecoratedName("grdServiceRequest")) as GridState;
                
                if (gridStateCollectionMSServiceTask == null)
                {
                    // Result is set with code 5 if  cannot retrieve the GridState control.
                    result += new Result(
                        this,
                        5,
                        ResultSeverity.Error,
                        LoadLocalString("LoadServiceRequestByGridRowCouldNotGetGridState"));
                }
                
                // Get the visible grid's node ID. This is the key of the parent object.
                string parentNodeID = Converter.CastToString(GetStateValue("GridParentNodeID"));
                

                // Result is set with code 4 if could not gERT the node ID.
                if (parentNodeID == null)
                {
                    result += new Result(
                        this,
                        4,
                        ResultSeverity.Error,
                        LoadLocalString("UnabletoGetParentID"));
                }
                
                if (result.IsSuccess)
                {
                    // First of all, clear.
                    result += delinquencyMSServiceRequest.Clear();

                    if (result.IsSuccess)
                    {
                        // Identifies the row from the GridState's AddedRows, UpdatedRows,
                        // DeletedKeys property.
                        if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                        {
                            gridRows = gridStateCollectionMSServiceTask.AddedRows;
                        }
                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                        {
                            gridRows = gridStateCollectionMSServiceTask.UpdatedRows;

                            // Because there is only one row added/updated since the user can
                            // add only one service request at a time.
                            delinquencyMSServiceRequest.MilestoneServiceRequestKey =
                                this.GetIntCellValue(gridRows[0].Cells["gcMilestoneServiceRequestKey"].Value);
                            
                            // Result is set if MilestoneServiceTask could not be loaded.
                            result += delinquencyMSServiceRequest.LoadByKey();
                        }
                        else if (((p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete) &&
                            (gridStateCollectionMSServiceTask.DeletedKeys.Count > 0)))
                        {
                            // Because there is only one row added/updated since the user can
                            // add only one service request at a time.
                            delinquencyMSServiceRequest.MilestoneServiceRequestKey =
                                this.GetIntCellValue(gridStateCollectionMSServiceTask.DeletedKeys[0]);

                            // Result is set if MilestoneServiceTask could not be loaded.
                            result += delinquencyMSServiceRequest.LoadByKey();
                        }
                    }

                    bool isValidCode = NullDefault.BoolDefault;

                    // Do this for Create/Update - retrieves whether changes to the object were made.
                    if (result.IsSuccess)
                    {
                        // Set parent key Milestone.
                        if (p_PageMode != CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // Milestone
                            delinquencyMSServiceRequest.Milestone.MilestoneKey =
                                Converter.CastToInt(parentNodeID);
                            
                            // PerformDMSActionType 
                            PerformDMSActionType performDMSActionType =
                                (PerformDMSActionType)Enum.Parse(
                                typeof(PerformDMSActionType),
                                this.GetStringCellValue(gridRows[0].Cells["gdPerformOn"].Value));
                            delinquencyMSServiceRequest.PerformOn = performDMSActionType;

                            // DisplayOrder
                            delinquencyMSServiceRequest.DisplayOrder =
                                this.GetIntCellValue(gridRows[0].Cells["gdDisplayOrder"].Value);

                            // AutoGenerate
                            delinquencyMSServiceRequest.AutoGenerate =
                                GetBooleanCellValue(Converter.CastToString(gridRows[0].Cells["gcAutoGenerate"].Value));

                            // ServiceRequest 
                            delinquencyMSServiceRequest.ServiceRequest.RequestTypeKey =
                                this.GetIntCellValue(gridRows[0].Cells["gcServiceRequestKey"].Value);

                            if (result.IsSuccess)
                            {
                                // Get the formula and validate it.
                                string conditionFormula =
                                    this.GetStringCellValue(gridRows[0].Cells["gcRequestConditionalFormula"].Value);
                                
                                #region If Formula DisplayName selected, get value

                                if (conditionFormula.Equals(NullDefault.StringDefault))
                                {
                                    result +=
                                        delinquencyMSServiceRequest.ConditionFormula.Clear();
                                }
                                else
                                {
                                    AppletUtilities appletUtilities = new AppletUtilities();
                                    int formulaHandlerKey;
                                    string formulaDisplayName;

                                    result += appletUtilities.ValidateFormula(
                                        this.CurrentUser,
                                        CollectionsSetupApplet.m_COLLECTIONSSERVICEREQUESTMoniker,
                                            "ConditionFormula",
                                        conditionFormula,
                                        out formulaHandlerKey,
                                        out formulaDisplayName);

                                    if (result.IsSuccess)
                                    {
                                        if (formulaHandlerKey != NullDefault.IntDefault)
                                        {
                                            // set Key
                                            delinquencyMSServiceRequest.ConditionFormula.HandlerKey = formulaHandlerKey;
                                        }
                                        else
                                        {
                                            result += DisplayMessage("InvalidConditionFormula");

                                            if (result.IsSuccess)
                                            {
                                                // For invalid key, retrieve key from grid
                                                string handlerKey = this.GetStringCellValue(gridRows[0].Cells["gcHandlerKey"].Value);

                                                if (handlerKey != NullDefault.StringDefault)
                                                {
                                                    int keyValue = Converter.CastToInt(handlerKey);
                                                    delinquencyMSServiceRequest.ConditionFormula.HandlerKey = keyValue;
                                                }
                                            }
                                        }
                                    }
                                }

                                #endregion
                            }

                            if (result.IsSuccess)
                            {
                                // Create a new result to store result of getting the charge.
                                Result tempResult = Result.Success;

                                // Set Code
                                delinquencyMSServiceRequest.ServiceRequest.RequestType =
                                  this.GetStringCellValue(gridRows[0].Cells["gcServiceRequestCode"].Value);
                                
                                // Load by ID
                                tempResult += delinquencyMSServiceRequest.ServiceRequest.LoadByID();

                                if (tempResult.IsSuccess)
                                {
                                    // Check if invalid code has been entered. If so, ask the user to retry.
                                    // Pattern: If NoDataFound returns true, it indicates an invalid code or ID.
                                    if (tempResult.IsNoDataFound)
                                    {
                                        // No need to add the result for the current flow.
                                        tempResult += DisplayMessage("InvalidServiceRequest");

                                        if (tempResult.IsSuccess)
                                        {
                                            // Displays the grid again to show the record added in DB.
                                            tempResult += this.DisplayMilestoneGrid(
                                                CollectionsSetupApplet.m_CollectionsMSServiceRequests,
                                                "/CollectionsSetupMS_ServiceRequest.ascx");
                                        }
                                    }
                                    else
                                    {
                                        isValidCode = true;
                                    }
                                }
                                else
                                {
                                    // The operation to load the charge is a failure.
                                    tempResult += new Result(
                                        this,
                                        2,
                                        ResultSeverity.Error,
                                        LoadLocalString(
                                        "LoadServiceRequestByGridRowUnabletoLoadSR"));
                                }

                                // Add the result to the main one.
                                result += tempResult;
                            }
                        }

                        if (result.IsSuccess)
                        {
                            if (isValidCode || (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete))
                            {
                                int keyCount = NullDefault.IntDefault;

                                // call function checks primary key
                                result += delinquencyMSServiceRequest.GetDelinquencyMSServiceRequestsCount(
                                    ref keyCount);

                                if (result.IsSuccess)
                                {
                                    if (keyCount > 0)
                                    {
                                        result += DisplayMessage("PRIMARYKeyViolation");

                                        // Refresh grid row.
                                        result += gridStateCollectionMSServiceTask.Refresh(true);
                                    }
                                    // performOn 32 INVALID OPTION from B1_MILESTONE_TASK
                                    else if (delinquencyMSServiceRequest.PerformOn.Equals(
                                        PerformDMSActionType.Consider_Only))
                                    {
                                        result += DisplayMessage("INVALIDPerformOn");
                                        result += gridStateCollectionMSServiceTask.Refresh(true);
                                    }

                                    else
                                    {
                                        // Add/Update/Delete the record to database depending on the PageMode.
                                        if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                                        {
                                            result += delinquencyMSServiceRequest.Add();
                                        }
                                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                                        {
                                            result += delinquencyMSServiceRequest.Update();
                                        }
                                        else if (p_PageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                                        {
                                            result += delinquencyMSServiceRequest.Delete();
                                        }

                                        // If Add/Update/Delete is successuflly done, display the grid again to show
                                        // the record added.
                                        if (result.IsSuccess)
                                        {
                                            // Displays the grid again to show the record added in DB.
                                            result += this.DisplayMilestoneGrid(
                                                CollectionsSetupApplet.m_CollectionsMSServiceRequests,
                                                "/CollectionsSetupMS_ServiceRequest.ascx");
                                        }

                                        if (!result.IsSuccess)
                                        {
                                            // Reject if invalid data is inputted so user can
                                            // retry entering the data.
                                            Result tempresult = Result.Success;
                                            tempresult += gridStateCollectionMSServiceTask.Refresh(true);

                                            if (tempresult.IsSuccess)
                                            {
                                                // Check whether there are error.
                                                tempresult = this.CheckFailure(result.Code, result.Description);
                                            } 

                                            result = tempresult;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Return the result.
            return result;
        }
        #endregion

        #region LoadCreditRatingByGridRow
        /// <summary>
        /// Load Credit Rating By Grid Row
        /// </summary>
        /// <param name="pageMode">The page mode.</param>
        /// <returns>Result</returns>
        private Result LoadCreditRatingByGridRow(
            CollectionsSetupApplet.COLLECTIONS_PAGE_MODE pageMode
            ) 
        {
            // create a result with success
            Result result = Result.Success;

            // Validate the page.
            if (this.ValidatePageControls())
            {
                // type cast DelinquencyMSCreditRate component to interface type IDelinquencyMSCreditRate
                IDelinquencyMSCreditRate delinquencyMSCreditRate = 
                    (IDelinquencyMSCreditRate)NewComponent(
                    DELINQUENCYCREDITRATE_MONIKER, this.CurrentUser);

                // GridRowCollection instance to store the Gridlist
                GridState.GridRowCollection gridRows = new GridState.GridRowCollection();

                // Result set with error code 6 if cannot initilaize the DelinquencyMSCreditRate object
                if (delinquencyMSCreditRate == null)
                {
                    result += new Result(
                        this,
                        6,
                        ResultSeverity.Error,
                        "Failed to initialize the DelinquencyMSCreditRate object");
                }

                // Retrieves the GridState control (that contains the grid)
                GridState gridStateCreditRatingGrid = this.GetControlValue(
                    this.GetDecoratedName("grdCreditRate")) as GridState;

                // Result set with code 5 if cannot retrieve the gridState
                if (gridStateCreditRatingGrid == null)
                {
                    result += new Result(
                        this,
                        5,
                        ResultSeverity.Error,
                        "Failed to get the GridSate");
                }

                // Get the parent node ID. This is the key of the parent object from the grid state
                string parentNodeID = 
                    Converter.CastToString(GetStateValue("GridParentNodeID"));

                // Result is set with code 4 if could not get the node ID
                if (parentNodeID == null)
                {
                    result += new Result(
                        this,
                        4,
                        ResultSeverity.Error,
                        LoadLocalString("UnabletoGetParentID"));
                }

                if (result.IsSuccess)
                {
                    // First of all, clear the delinquencyMSCreditRate object.
                    result += delinquencyMSCreditRate.Clear();

                    if (result.IsSuccess)
                    {
                        // Identifies the row from the GridState's AddedRows, UpdatedRows,
                        // DeletedKeys property.
                        if (pageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                        {
                            gridRows = gridStateCreditRatingGrid.AddedRows;
                        }
                        else if (pageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                        {
                            gridRows = gridStateCreditRatingGrid.UpdatedRows;

                            // because there would be one row 
                            delinquencyMSCreditRate.DelinquencyMSCreditRateKey = 
                                this.GetIntCellValue(gridRows[0].Cells["gcMilestoneCreditRateKey"].Value);

                            // Result is set if delinquencyMSCreditRate could not be loaded.
                            result += delinquencyMSCreditRate.LoadByKey();
                        }
                        else if ( (pageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete) &&
                            (gridStateCreditRatingGrid.DeletedKeys.Count > 0))
                        {
                            // because there would be one row 
                            delinquencyMSCreditRate.DelinquencyMSCreditRateKey =
                                this.GetIntCellValue(gridStateCreditRatingGrid.DeletedKeys[0]);

                            // Result is set if delinquencyMSCreditRate could not be loaded.
                            result += delinquencyMSCreditRate.LoadByKey();
                        }
                    }

                    // bool flag to indicate if the validation warrants
                    bool isValidCode = NullDefault.BoolDefault;

                    // Do this for Create/Update - retrieves whether changes to the object were made.
                    if (result.IsSuccess)
                    {
                        // Set parent key Milestone.
                        if (pageMode != CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                        {
                            // Milestone
                            delinquencyMSCreditRate.Milestone.MilestoneKey =
                                Converter.CastToInt(parentNodeID);

                            // PerformDMSActionType 
                            PerformDMSActionType performDMSActionType =
                                (PerformDMSActionType)Enum.Parse(
                                typeof(PerformDMSActionType),
                                this.GetStringCellValue(gridRows[0].Cells["gdPerformOn"].Value));
                            delinquencyMSCreditRate.PerformOn = performDMSActionType;

                            // DisplayOrder
                            delinquencyMSCreditRate.DisplayOrder =
                                this.GetIntCellValue(gridRows[0].Cells["gcDisplayOrder"].Value);

                            if (result.IsSuccess)
                            {
                                // If the condition is Formula.
                                if (this.GetStringCellValue(gridRows[0].Cells["gcCreditRatingConditionalFormula"].Value).Equals(
                                    NullDefault.StringDefault))
                                {
                                    result +=
                                        delinquencyMSCreditRate.ConditionFormula.Clear();
                                }
                                else
                                {
                                    string handlerKey = this.GetStringCellValue(gridRows[0].Cells["gcHandlerKey"].Value);

                                    if (handlerKey != NullDefault.StringDefault)
                                    {
                                        int keyValue = Converter.CastToInt(handlerKey);
                                        delinquencyMSCreditRate.ConditionFormula.HandlerKey = keyValue;
                                    }
                                }
                            }

                            if (result.IsSuccess)
                            {
                                // create a new result to store result of getting the creditratingpoints
                                Result tempResult = Result.Success;

                                // Set Code from grid
                                delinquencyMSCreditRate.CreditRatingPointsCode.Code =
                                    this.GetStringCellValue(gridRows[0].Cells["gcCreditRatingPointCode"].Value);

                                // Load by key
                                tempResult += delinquencyMSCreditRate.CreditRatingPointsCode.LoadByKey();

                                // if credit rating record was successfully retrieved, proceed
                                if (tempResult.IsSuccess)
                                {
                                    // Check if invalid code has been entered. If so, ask the user to retry.
                                    // Pattern: If NoDataFound returns true, it indicates an invalid code or ID.
                                    if (tempResult.IsNoDataFound)
                                    {
                                        // No need to add the result for the current flow.
                                        tempResult += DisplayMessage("InvalidCreditRateCode");

                                        if (tempResult.IsSuccess)
                                        {
                                            // Displays the grid again to show the record added in DB.
                                            tempResult += this.DisplayMilestoneGrid(
                                                CollectionsSetupApplet.DELINQUENCYMSCREDITRATE_COLLECTION,
                                                "/CollectionsSetupMS_CreditRatingPage.ascx");
                                        }
                                    }
                                    else
                                    {
                                        isValidCode = true;
                                    }
                                }
                                else
                                {
                                    // The operation to load the charge is a failure.
                                    tempResult += new Result(
                                        this,
                                        2,
                                        ResultSeverity.Error,
                                        LoadLocalString(
                                        "LoadServiceRequestByGridRowUnabletoLoadSR"));
                                }

                                // Add the result to the main one.
                                result += tempResult;
                            }
                        }

                        // if creditrating record are all where required, proceed
                        if (result.IsSuccess)
                        {
                            if (isValidCode || (pageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete))
                            {
                                // Retrieves the count of MSCreditRate
                                int keyCount = NullDefault.IntDefault;

                                // call function checks primary key
                                result += delinquencyMSCreditRate.GetDelinquencyMSCreditRateCount(ref keyCount);

                                if (result.IsSuccess)
                                {
                                    if (keyCount > 0)
                                    {
                                        result += DisplayMessage("PRIMARYKeyViolation");

                                        // Refresh grid row.
                                        result += gridStateCreditRatingGrid.Refresh(true);
                                    }
                                    // performOn 32 INVALID OPTION from B1_MILESTONE_TASK
                                    else if (delinquencyMSCreditRate.PerformOn.Equals(
                                        PerformDMSActionType.Consider_Only))
                                    {
                                        result += DisplayMessage("INVALIDPerformOn");
                                        result += gridStateCreditRatingGrid.Refresh(true);
                                    }

                                    else
                                    {
                                        // Add/Update/Delete the record to database depending on the PageMode.
                                        if (pageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Create)
                                        {
                                            result += delinquencyMSCreditRate.Add();
                                        }
                                        else if (pageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Edit)
                                        {
                                            result += delinquencyMSCreditRate.Update();
                                        }
                                        else if (pageMode == CollectionsSetupApplet.COLLECTIONS_PAGE_MODE.Delete)
                                        {
                                            result += delinquencyMSCreditRate.Delete();
                                        }

                                        // If Add/Update/Delete is successuflly done, display the grid again to show
                                        // the record added.
                                        if (result.IsSuccess)
                                        {
                                            // Displays the grid again to show the record added in DB.
                                            result += this.DisplayMilestoneGrid(
                                                CollectionsSetupApplet.DELINQUENCYMSCREDITRATE_COLLECTION,
                                                "/CollectionsSetupMS_CreditRatingPage.ascx");
                                        }

                                        if (!result.IsSuccess)
                                        {
                                            // Reject if invalid data is inputted so user can
                                            // retry entering the data.
                                            Result tempresult = Result.Success;
                                            tempresult += gridStateCreditRatingGrid.Refresh(true);

                                            if (tempresult.IsSuccess)
                                            {
                                                // Check whether there are error.
                                                tempresult = this.CheckFailure(result.Code, result.Description);
                                            }

                                            result = tempresult;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Return the result.
            return result;
        }
        #endregion

        #endregion
    }
}
