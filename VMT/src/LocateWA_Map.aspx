<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LocateWA_Map.aspx.cs" Inherits="VMT.LocateWA_Map" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Locate Work Area</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div><span id="lblWa" runat="server">Work Area:</span> <span id="lblWaValue" runat="server"><%= hdnEventCode.Value %> <%= hdnWworkArea.Value %></span></div>
        <asp:HiddenField ID="hdnEventCode" runat="server" />
        <asp:HiddenField ID="hdnWworkArea" runat="server" />
    </form>
</body>
</html>
