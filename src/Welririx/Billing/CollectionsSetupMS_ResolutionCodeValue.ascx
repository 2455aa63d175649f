<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_ResolutionCodeValue" %>
<wx:EditBox ID="ebResolutionCode" Bind="CollectionsMilestone.CollectionsResolutionCode.Code" />
