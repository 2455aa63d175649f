<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_DepositCharge" %>
<wx:Grid ID="grdDepositCharge" Bind="DelinquencyMSDepositCollection">
  <wx:GridColumn ID="gcDepositKey" Bind="DelinquencyMSDepositKey" HideAlways="true" />
  <wx:GridColumn ID="gcMilestone" Bind="Milestone.Code" />
  <wx:GridColumn ID="gcDepositCharge" Bind="DepositCharge.Code" />
  <wx:GridColumn ID="gcLineItemSetupKey" Bind="DepositCharge.LineItemSetupKey" HideAlways="true" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gcDepositConditionalFormula" Bind="ConditionFormula.DisplayName" />
  <wx:GridColumn ID="gcHandlerKey" Bind="ConditionFormula.HandlerKey" HideAlways="true" />
  <wx:GridColumn ID="gdDisplayOrder" Bind="DisplayOrder" />
</wx:Grid>
