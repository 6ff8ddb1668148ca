<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LocateWAHist_Map.aspx.cs" Inherits="VMT.LocateWAHist_Map" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Spray Work Area History</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div>
            <asp:CheckBox ID="chkSprayAssigned" runat="server" Text="Spray assigned" Checked="true" />
            <asp:CheckBox ID="chkRetreatAssigned" runat="server" Text="Re-treatment assigned" Checked="true" />
            <asp:CheckBox ID="chkSprayCompleted" runat="server" Text="Spray completed" Checked="true" />
            <asp:CheckBox ID="chkRetreatCompleted" runat="server" Text="Re-treatment completed" Checked="true" />
        </div>
        <div><span id="lblWa" runat="server">Work Area:</span> <span id="lblWaValue" runat="server"><%= hdnEventCode.Value %> <%= hdnWworkArea.Value %></span></div>
        <asp:HiddenField ID="hdnEventCode" runat="server" />
        <asp:HiddenField ID="hdnWworkArea" runat="server" />
    </form>
</body>
</html>
