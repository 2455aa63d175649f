<%@ Control Language="C#" %>
<wx:Grid ID="grdMSNotice" Bind="DelinquencyMSNotices">
  <wx:GridColumn ID="gcMilestoneNoticeKey" Bind="MilestoneNoticeKey" HideAlways="true" />
  <wx:GridColumn ID="gcMilestone" Bind="Milestone.Code" />
  <wx:GridColumn ID="gcCorrespondenceProcessSetup" Bind="CorrespondenceProcessSetup.Name" />
  <wx:GridColumn ID="gcCorrespondenceProcessSetupKey" Bind="CorrespondenceProcessSetup.CorrespondenceProcessSetupKey" HideAlways="true" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gcNoticeConditionFormula" Bind="ConditionFormula.DisplayName" />
  <wx:GridColumn ID="gcHandlerKey" Bind="ConditionFormula.HandlerKey" HideAlways="true" />
  <wx:GridColumn ID="gcDisplayOrder" Bind="DisplayOrder" />
</wx:Grid>
