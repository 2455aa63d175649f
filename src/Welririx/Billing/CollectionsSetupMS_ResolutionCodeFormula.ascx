<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_ResolutionCodeFormula" %>
<wx:EditBox ID="ebResolutionCodeFormula" Bind="CollectionsMilestone.ResolutionCodeFormula.DisplayName" />
<wx:EditBox ID="ebHiddenResolutionCodeFormulaKey" Bind="CollectionsMilestone.ResolutionCodeFormula.HandlerKey" Visible="false" />
