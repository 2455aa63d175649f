<%@ Control Language="C#" %>
<wx:EditBox ID="ebDuration" Bind="CollectionsMilestone.Duration" />
