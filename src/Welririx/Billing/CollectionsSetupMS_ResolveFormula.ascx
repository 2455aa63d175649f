<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupMS_ResolveFormula" %>
<wx:EditBox ID="ebResolveFormula" Bind="CollectionsMilestone.ResolveFormula.DisplayName" />
<wx:EditBox ID="ebHiddenResolveFormulaKey" Bind="CollectionsMilestone.ResolveFormula.HandlerKey" Visible="false" />
