<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_PaymentReverseFormula" %>
<wx:EditBox ID="ebPaymentReverseMilestoneFormula" Bind="CollectionsMilestone.ReversePayMilestoneFormula.DisplayName" />
<wx:EditBox ID="ebHiddenReversePaymentMilestoneFormulaKey" Bind="CollectionsMilestone.ReversePayMilestoneFormula.HandlerKey" Visible="false" />
