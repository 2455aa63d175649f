<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_CreditRatingPage" %>
<wx:Grid ID="grdCreditRate" Bind="DelinquencyMSCreditRateCollection">
  <wx:GridColumn ID="gcMilestoneCreditRateKey" Bind="DelinquencyMSCreditRateKey" HideAlways="true" />
  <wx:GridColumn ID="gcMileStoneKey" Bind="Milestone.Code" />
  <wx:GridColumn ID="gcCreditRatingPointCode" Bind="CreditRatingPointsCode.Code" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gcAutoGenerate" />
  <wx:GridColumn ID="gcCreditRatingConditionalFormula" Bind="ConditionFormula.DisplayName" />
  <wx:GridColumn ID="gcHandlerKey" Bind="ConditionFormula.HandlerKey" HideAlways="true" />
  <wx:GridColumn ID="gcDisplayOrder" Bind="DisplayOrder" />
</wx:Grid>
