<%@ Control Language="C#" %>
<wx:EditBox ID="ebDurationFormula" Bind="CollectionsMilestone.DurationFormula.DisplayName" />
<wx:EditBox ID="ebHiddenDurationFormulaKey" Bind="CollectionsMilestone.DurationFormula.HandlerKey" Visible="false" />
