<%@ Page Title="Trim Cycle Management" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="MoveCycle.aspx.cs" Inherits="VMT.MoveCycle" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Trim Cycle Management</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <script type="text/javascript">
        // Tells btnUpdate_Click what to do: "CR" without a change reason, else the user's answer,
        // "Yes" or "No"; the question warns when the rate check found rates (hdnRetainWkID 1).
        function confirmMoveCycle() {
            var answer = document.getElementById('<%= hfConfirmMsg.ClientID %>');
            if (document.getElementById('<%= ddlChangeReson.ClientID %>').selectedIndex == 0) {
                alert("Select a change reason");
                answer.value = 'CR';
                return true;
            }
            var question = 'Move the cycle of the selected work area(s)?';
            if (document.getElementById('<%= hdnRetainWkID.ClientID %>').value == '1') {
                question = 'Rates are set for this work area. ' + question;
            }
            answer.value = confirm(question) ? 'Yes' : 'No';
            return true;
        }
    </script>
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hfConfirmMsg" runat="server" />
            <asp:HiddenField ID="hdnConfirmvalue" runat="server" />
            <asp:HiddenField ID="hdnRetainWkID" runat="server" />
            <asp:HiddenField ID="hdn_role" runat="server" />
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td></tr>
                <tr><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td></tr>
                <tr><td>Work Area</td><td><asp:DropDownList ID="ddlWorkArea" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlWorkArea_SelectedIndexChanged" OnDataBound="ddlWorkArea_DataBound" /></td></tr>
            </table>
            <table>
                <tr><th></th><th>Current</th><th>New</th><th>Spray</th></tr>
                <tr><td>Previous Trim Date</td><td><asp:Label ID="lblPrevTrimDt" runat="server" /></td><td></td><td><asp:Label ID="lblSprayPrevTrimDt" runat="server" /></td></tr>
                <tr><td>System Assigned Year</td><td><asp:Label ID="lblSysAssnYear" runat="server" /></td>
                    <td><asp:DropDownList ID="ddlSysAssnYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSysAssnYear_SelectedIndexChanged" /></td>
                    <td><asp:Label ID="lblSpraySysAssnYear" runat="server" /></td></tr>
                <tr><td>Cycle Year</td><td><asp:Label ID="lblCycleYear" runat="server" /></td>
                    <td><asp:DropDownList ID="ddlCycleYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCycleYear_SelectedIndexChanged" /></td>
                    <td><asp:Label ID="lblSprayCycleYear" runat="server" /></td></tr>
                <tr><td>Cycle</td><td><asp:Label ID="lblCycle" runat="server" /></td>
                    <td><asp:DropDownList ID="ddlCycle" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCycle_SelectedIndexChanged" /></td>
                    <td><asp:Label ID="lblSprayCycle" runat="server" /></td></tr>
                <tr><td>Change Reason</td><td><asp:Label ID="lblChangeReson" runat="server" /></td>
                    <td><asp:DropDownList ID="ddlChangeReson" runat="server" /></td>
                    <td><asp:Label ID="lblSprayChangeReson" runat="server" /></td></tr>
                <tr><td>Future Trim Year Target</td><td><asp:Label ID="lblFuTrimYrTarget" runat="server" /></td>
                    <td><asp:TextBox ID="txtFuTrimYrTarget" runat="server" Width="60" /></td>
                    <td><asp:Label ID="lblSprayFuTrimYrTarget" runat="server" /></td></tr>
                <tr><td>Following Trim Year Target</td><td><asp:Label ID="lblFuFuTrimYrTarget" runat="server" /></td>
                    <td><asp:TextBox ID="txtFuFuTrimYrTarget" runat="server" Width="60" ReadOnly="true" /></td>
                    <td><asp:Label ID="lblSprayFuFuTrimYrTarget" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClientClick="return confirmMoveCycle();" OnClick="btnUpdate_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
