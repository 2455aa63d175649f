<%@ Control Language="C#" %>
<wx:Grid ID="grdOneoffCharge" Bind="DelinquencyMSOneoffCharges">
  <wx:GridColumn ID="gcOneoffChargeKey" Bind="DelinquencyMSOneoffChargeKey" HideAlways="true" />
  <wx:GridColumn ID="gcMilestone" Bind="Milestone.Code" />
  <wx:GridColumn ID="gcOneoffCharge" Bind="OneoffCharge.Code" />
  <wx:GridColumn ID="gcLineItemSetupKey" Bind="OneoffCharge.LineItemSetupKey" HideAlways="true" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gcOneoffChargeConditionalFormula" Bind="ConditionFormula.DisplayName" />
  <wx:GridColumn ID="gcHandlerKey" Bind="ConditionFormula.HandlerKey" HideAlways="true" />
  <wx:GridColumn ID="gdDisplayOrder" Bind="DisplayOrder" />
</wx:Grid>
