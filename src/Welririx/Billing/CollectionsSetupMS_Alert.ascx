<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_Alert" %>
<wx:Grid ID="gridMSAlert" Bind="DelinquencyMSAlerts">
  <wx:GridColumn ID="gcMilestoneAlertKey" Bind="MilestoneAlertKey" HideAlways="true" />
  <wx:GridColumn ID="gcMilestone" Bind="Milestone.Code" />
  <wx:GridColumn ID="gcAlertDefineKey" Bind="Alert.Code" />
  <wx:GridColumn ID="gcAlertReason" Bind="Reason.Code" />
  <wx:GridColumn ID="gcIncrement" Bind="IncrementResolution.Code" />
  <wx:GridColumn ID="gcDecrement" Bind="DecrementResolution.Code" />
  <wx:GridColumn ID="gcFullPayment" Bind="PaidOffResolution.Code" />
  <wx:GridColumn ID="gcFormula" Bind="BelowResolution.Code" />
  <wx:GridColumn ID="gcApplyToAccount" Bind="ApplyToAccount" />
  <wx:GridColumn ID="gcApplyToContact" Bind="ApplyToContact" />
  <wx:GridColumn ID="gcApplyToAddress" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gcAlertConditionFormula" Bind="ConditionFormula.DisplayName" />
  <wx:GridColumn ID="gcHandlerKey" Bind="ConditionFormula.HandlerKey" HideAlways="true" />
  <wx:GridColumn ID="gcDisplayorder" Bind="DisplayOrder" />
</wx:Grid>
