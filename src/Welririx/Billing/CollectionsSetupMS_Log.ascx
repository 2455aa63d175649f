<%@ Control Language="C#" %>
<wx:Grid ID="grdMSLogs" Bind="DelinquencyMSLogs">
  <wx:GridColumn ID="gdkey" Bind="MilestoneLogKey" HideAlways="true" />
  <wx:GridColumn ID="gcMilestone" Bind="Milestone.Code" />
  <wx:GridColumn ID="dgLog" Bind="LogType.Code" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gdDisplayOrder" Bind="DisplayOrder" />
</wx:Grid>
