<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_PaymentReverseValue" %>
<wx:EditBox ID="ebPaymentReverseMilestone" />
