<%@ Control Language="C#" Inherits="Welririx.Billing.IdentityLookupCollectionsAgencyPopup" %>
<wx:Grid ID="grdCollectionsAgency">
  <wx:GridColumn ID="ContactIdentity.IdentityKey" Bind="ContactIdentity.IdentityKey" />
  <wx:GridColumn ID="ContactIdentity.FirstName" Bind="ContactIdentity.FirstName" />
  <wx:GridColumn ID="ContactIdentity.MiddleName" Bind="ContactIdentity.MiddleName" />
  <wx:GridColumn ID="ContactIdentity.LastName" Bind="ContactIdentity.LastName" />
</wx:Grid>
