<%@ Page Language="C#" %>
<wx:Tree ID="trCollectionsSetupTree">
  <wx:TreeNode NodeId="Setup_0_0" Text="Collections" />
</wx:Tree>
<wx:UserControlContainer ID="uccTypes" />
