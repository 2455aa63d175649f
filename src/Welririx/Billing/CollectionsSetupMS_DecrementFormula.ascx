<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_DecrementFormula" %>
<wx:EditBox ID="ebDecrementMilestoneFormula" Bind="CollectionsMilestone.DecrementMilestoneFormula.DisplayName" />
<wx:EditBox ID="ebHiddenDecrementMilestoneFormulaKey" Bind="CollectionsMilestone.DecrementMilestoneFormula.HandlerKey" Visible="false" />
