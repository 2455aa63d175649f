<%@ Control Language="C#" %>
<wx:EditBox ID="ebNextMilestoneFormula" Bind="CollectionsMilestone.NextMilestoneFormula.DisplayName" />
<wx:EditBox ID="ebHiddenNextMilestoneFormulaKey" Bind="CollectionsMilestone.NextMilestoneFormula.HandlerKey" Visible="false" />
