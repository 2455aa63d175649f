<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_AutoDecrementValue" %>
<wx:GroupArea ID="gaAutoDecrementValue" />
<wx:EditBox ID="ebAutoDecrementMilestone" />
<wx:EditBox ID="ebAutoDecrementBelowAmount" Bind="CollectionsMilestone.AutoDecrementBelowAmount" />
