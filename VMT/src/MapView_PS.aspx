<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MapView_PS.aspx.cs" Inherits="VMT.MapView_PS" %>
<!DOCTYPE html>
<html>
<head><title>Project Map</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div>
            <asp:CheckBox ID="chkbmt" runat="server" Checked="true" /> Event Code
            <asp:DropDownList ID="ddl_EventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_EventCode_SelectedIndexChanged" OnDataBound="ddl_EventCode_DataBound" />
            <asp:CheckBox ID="chkbmtt" runat="server" Checked="true" /> Work Area
            <asp:DropDownList ID="ddl_WorkArea" runat="server" />
        </div>
        <div id="mapCentre">Map centre: <%= zlat %>, <%= zlong %></div>
        <asp:HiddenField ID="hdnEventCode" runat="server" />
        <asp:HiddenField ID="hdnWworkArea" runat="server" />
    </form>
</body>
</html>
