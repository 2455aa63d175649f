<%@ Control Language="C#" %>
<wx:Grid ID="grdServiceRequest" Bind="DelinquencyMSServiceRequests">
  <wx:GridColumn ID="gcMilestoneServiceRequestKey" Bind="MilestoneServiceRequestKey" HideAlways="true" />
  <wx:GridColumn ID="gcMilestone" Bind="Milestone.Code" />
  <wx:GridColumn ID="gcServiceRequestCode" Bind="ServiceRequest.RequestType" />
  <wx:GridColumn ID="gcServiceRequestKey" Bind="ServiceRequest.RequestTypeKey" HideAlways="true" />
  <wx:GridColumn ID="gdPerformOn" Bind="PerformOn" />
  <wx:GridColumn ID="gcAutoGenerate" Bind="AutoGenerate" />
  <wx:GridColumn ID="gcRequestConditionalFormula" Bind="ConditionFormula.DisplayName" />
  <wx:GridColumn ID="gcHandlerKey" Bind="ConditionFormula.HandlerKey" HideAlways="true" />
  <wx:GridColumn ID="gdDisplayOrder" Bind="DisplayOrder" />
</wx:Grid>
