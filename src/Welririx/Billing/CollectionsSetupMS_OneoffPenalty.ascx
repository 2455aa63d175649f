<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_OneoffPenalty" %>
<wx:Grid ID="grdOneoffPenalty" Bind="DelinquencyMSOneoffPenaltyCollection">
  <wx:GridColumn ID="gcOneoffPenaltyKey" Bind="DelinquencyMSOneoffPenaltyKey" HideAlways="true" />
  <wx:GridColumn ID="gcMilestone" Bind="Milestone.Code" />
  <wx:GridColumn ID="gcOneoffCharge" Bind="OneOffCharge.Code" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gcOneoffPenaltyConditionalFormula" Bind="ConditionFormula.DisplayName" />
  <wx:GridColumn ID="gcHandlerKey" Bind="ConditionFormula.HandlerKey" HideAlways="true" />
  <wx:GridColumn ID="gdDisplayOrder" Bind="DisplayOrder" />
</wx:Grid>
