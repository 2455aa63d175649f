<%@ Control Language="C#" %>
<wx:EditBox ID="ebNextMilestone" />
