<%@ Control Language="C#" %>
<wx:NavigationBar ID="nbCollectionsMilestone" />
<wx:GroupArea ID="graMilestone" />
<wx:EditBox ID="ebMilestoneCode" Bind="CollectionsMilestone.Code" Enabled="false" />
<wx:EditBox ID="ebLevel" Bind="CollectionsMilestone.Level" Enabled="false" />
<wx:EditBox ID="ebDisplayOrder" Bind="CollectionsMilestone.DisplayOrder" />
<wx:CheckBox ID="chkLien" Bind="CollectionsMilestone.Lien" />
<wx:CheckBox ID="chkEntry" Bind="CollectionsMilestone.Entry" />
<wx:CheckBox ID="chkIncrement" Bind="CollectionsMilestone.Increment" />
<wx:CheckBox ID="chkDecrement" Bind="CollectionsMilestone.Decrement" />
<wx:CheckBox ID="chkDisconnectMilestone" Bind="CollectionsMilestone.DisconnectMilestone" />
<wx:DropDownBox ID="ddDurationSpecifier" Bind="CollectionsMilestone.DurationSpecifier" />
<wx:UserControlContainer ID="uccDuration" />
<wx:DropDownBox ID="ddDurationDayType" Bind="CollectionsMilestone.DurationDayType" />
<wx:EditBox ID="ebDueAfter" Bind="CollectionsMilestone.DueAfter" />
<wx:DropDownBox ID="ddDueAfterDateType" Bind="CollectionsMilestone.DueAfterDateType" />
<wx:DropDownBox ID="ddbFindValidEndDate" Bind="CollectionsMilestone.FindValidEndDate" />
<wx:DropDownBox ID="ddEndOn" Bind="CollectionsMilestone.EndOn" />
<wx:DropDownBox ID="ddNextMileStone" Bind="CollectionsMilestone.NextMilestoneSpecifier" />
<wx:UserControlContainer ID="uccNextFormula" />
<wx:EditBox ID="ebNextMilestoneValue" />
<wx:DropDownBox ID="ddDecrementMilestone" Bind="CollectionsMilestone.DecrementMilestoneSpecifier" />
<wx:UserControlContainer ID="uccDecrementFormula" />
<wx:EditBox ID="ebDecrementMilestoneValue" />
<wx:DropDownBox ID="ddPaymentReversalMileStone" Bind="CollectionsMilestone.ReversePayMilestoneSpecifier" />
<wx:UserControlContainer ID="uccPaymentReversal" />
<wx:DropDownBox ID="ddAutoDecrementMilestone" Bind="CollectionsMilestone.AutoDecrementMSSpecifier" />
<wx:UserControlContainer ID="uccAutoDecrementFormula" />
<wx:EditBox ID="ebAutoDecrementFormula" />
<wx:EditBox ID="ebFullPayment" Bind="CollectionsMilestone.FullPayment" />
<wx:DropDownBox ID="ddResolve" Bind="CollectionsMilestone.ResolveSpecifier" />
<wx:UserControlContainer ID="uccResolveFormula" />
<wx:DropDownBox ID="ddResolutionCode" Bind="CollectionsMilestone.ResolutionCodeSpecifier" />
<wx:UserControlContainer ID="uccResolutionCode" />
<wx:GroupBox ID="GroupBox3" />
<wx:DropDownBox ID="ddCreditHistoryPoint" Bind="CollectionsMilestone.CreditHistoryPoint" />
<wx:DropDownBox ID="ddCreditRatingApplyto" Bind="CollectionsMilestone.CreditRatingApplyTo" />
<wx:UserControlContainer ID="uccCreditPoint" />
<wx:EditBox ID="ebCreditHistoryFormula" Bind="CollectionsMilestone.CreditRatingPointsFormula.DisplayName" />
