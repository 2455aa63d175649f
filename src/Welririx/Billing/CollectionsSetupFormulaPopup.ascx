<%@ Control Language="C#" Inherits="Welririx.Billing.CollectionsSetupFormulaPopup" %>
<wx:Grid ID="CalcGrid">
  <wx:GridColumn ID="Formula.HandlerKey" Bind="Formula.HandlerKey" />
  <wx:GridColumn ID="dispName" Bind="Formula.DisplayName" />
  <wx:GridColumn ID="Formula.WorkObject" Bind="Formula.WorkObject" />
  <wx:GridColumn ID="Formula.EventName" Bind="Formula.EventName" />
</wx:Grid>
<wx:NavigationBar ID="PageNavBar" />
<wx:Button ID="button1" />
<wx:Button ID="button2" />
<wx:Button ID="button3" />
