<%@ Control Language="C#" %>
<wx:NavigationBar ID="nbCollectionScheme" />
<wx:GroupArea ID="gaCollectionScheme" />
<wx:EditBox ID="ebSchemeKey" Bind="CollectionsScheme.Code" Enabled="false" />
<wx:EditBox ID="ebCollectionsManager" Bind="CollectionsScheme.CollectionsManager.EmployeeID" Enabled="false" />
<wx:EditBox ID="ebCollectionsManagerName" Enabled="false" />
<wx:EditBox ID="ebCollectionsAgency" Bind="CollectionsScheme.CollectionsAgency.IdentityKey" Enabled="false" />
<wx:EditBox ID="ebCollectionsAgencyName" Enabled="false" />
<wx:EditBox ID="ebEntryMilestoneFormula" Bind="CollectionsScheme.EntryMilestoneFormula.DisplayName" Enabled="false" />
<wx:EditBox ID="ebHiddenFormulaKey" Bind="CollectionsScheme.EntryMilestoneFormula.HandlerKey" Visible="false" Enabled="false" />
<wx:EditBox ID="ebDisplayOrder" Bind="CollectionsScheme.DisplayOrder" Enabled="false" />
<wx:GroupArea ID="gaCollectionsSchemeComments" />
<wx:HTMLComments ID="cmtSchemeComments" />
<wx:TextTemplate ID="ttCommentsLink" />
<wx:UserControlContainer ID="uccComments" />
