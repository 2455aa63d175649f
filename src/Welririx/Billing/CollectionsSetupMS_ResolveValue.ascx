<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_ResolveValue" %>
<wx:GroupArea ID="gaResolveValue" />
<wx:EditBox ID="ebResolveBelowAmount" Bind="CollectionsMilestone.ResolveBelowAmount" />
