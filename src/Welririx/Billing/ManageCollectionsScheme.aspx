<%@ Page Language="C#" Inherits="Welririx.Billing.ManageCollectionsScheme" %>
<wx:NavigationBar ID="nbCollectionScheme" />
<wx:GroupArea ID="gaCollectionScheme" />
<wx:EditBox ID="ebSchemeKey" Bind="CollectionsScheme.Code" />
<wx:EditBox ID="ebCollectionsManager" Bind="CollectionsScheme.CollectionsManager.EmployeeID" />
<wx:EditBox ID="ebCollectionsManagerName" />
<wx:EditBox ID="ebCollectionsAgency" Bind="CollectionsScheme.CollectionsAgency.IdentityKey" />
<wx:EditBox ID="ebCollectionsAgencyName" />
<wx:EditBox ID="ebEntryMilestoneFormula" Bind="CollectionsScheme.EntryMilestoneFormula.DisplayName" />
<wx:EditBox ID="ebHiddenFormulaKey" Bind="CollectionsScheme.EntryMilestoneFormula.HandlerKey" Visible="false" />
<wx:EditBox ID="ebDisplayOrder" Bind="CollectionsScheme.DisplayOrder" />
<wx:GroupArea ID="gaCollectionsSchemeComments" />
<wx:HTMLComments ID="cmtSchemeComments" />
<wx:TextTemplate ID="ttCommentsLink" />
<wx:UserControlContainer ID="uccComments" />
