<%@ Page Language="C#" Inherits="Welririx.Billing.ManageCollectionsGroup" %>
<wx:NavigationBar ID="nbCollectionsGroup" />
<wx:GroupArea ID="gaCollectionsGroup" />
<wx:EditBox ID="ebGroupKey" Bind="CollectionsGroup.Code" Enabled="false" />
<wx:EditBox ID="ebEntrySchemeFormula" Bind="CollectionsGroup.EntrySchemeFormula.DisplayName" />
<wx:EditBox ID="ebHiddenFormulaKey" Bind="CollectionsGroup.EntrySchemeFormula.HandlerKey" Visible="false" />
<wx:EditBox ID="ebDisplayOrder" Bind="CollectionsGroup.DisplayOrder" />
<wx:GroupArea ID="gaCollectionsGroupComments" />
<wx:TextTemplate ID="ttCommentsLink" />
<wx:UserControlContainer ID="uccComments" />
