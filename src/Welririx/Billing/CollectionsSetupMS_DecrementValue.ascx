<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_DecrementValue" %>
<wx:EditBox ID="ebDecrementMilestone" />
