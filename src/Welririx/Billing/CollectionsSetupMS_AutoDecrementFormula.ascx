<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_AutoDecrementFormula" %>
<wx:EditBox ID="ebAutoDecrementMilestoneFormula" Bind="CollectionsMilestone.AutoDecrementMSFormula.DisplayName" />
<wx:EditBox ID="ebHiddenAutoDecrementMilestoneFormulaKey" Bind="CollectionsMilestone.AutoDecrementMSFormula.HandlerKey" Visible="false" />
