<%@ Control Language="C#" %>
<wx:Grid ID="grdDecrementMilestone">
  <wx:GridColumn ID="gcDelinquencyMilestoneKey" Bind="DelinquencyMilestone.MilestoneKey" />
  <wx:GridColumn ID="gcDelinquencyMilestone.Code" Bind="DelinquencyMilestone.Code" />
  <wx:GridColumn ID="DelinquencyMilestone.Level" Bind="DelinquencyMilestone.Level" />
</wx:Grid>
