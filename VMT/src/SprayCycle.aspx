<%@ Page Title="Spray Cycle Management" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SprayCycle.aspx.cs" Inherits="VMT.SprayCycleManagement" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Spray Cycle Management</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <script type="text/javascript">
        // Tells the server whether to move the cycle: CR (no change reason chosen), Yes or No.
        function confirmMoveCycle() {
            var answer = document.getElementById('<%= hfConfirmMsg.ClientID %>');
            if (document.getElementById('<%= ddlChangeReson.ClientID %>').selectedIndex == 0) {
                alert('Select a change reason');
                answer.value = 'CR';
            } else {
                answer.value = confirm('Move the work areas of this event code to the new cycle?') ? 'Yes' : 'No';
            }
            return true;
        }
    </script>
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hfConfirmMsg" runat="server" />
            <asp:HiddenField ID="hdnConfirmvalue" runat="server" />
            <asp:HiddenField ID="hdn_role" runat="server" />
            <asp:HiddenField ID="hdnRetainWkID" runat="server" />
            <asp:HiddenField ID="hfWorkStatusId" runat="server" />
            <table>
                <tr>
                    <td>Business Unit</td>
                    <td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td>
                    <td>Year</td>
                    <td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td>
                    <td>Project/Event Code</td>
                    <td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" /></td>
                </tr>
            </table>
            <table border="1" style="border-collapse: collapse">
                <tr><th></th><th>New</th><th>Current</th><th>Before the last move</th></tr>
                <tr>
                    <td>Previous Spray Date</td>
                    <td></td>
                    <td><asp:Label ID="lblPrevTrimDt" runat="server" /></td>
                    <td><asp:Label ID="lblSprayPrevTrimDt" runat="server" /></td>
                </tr>
                <tr>
                    <td>System Assigned Year</td>
                    <td><asp:DropDownList ID="ddlSysAssnYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSysAssnYear_SelectedIndexChanged" /></td>
                    <td><asp:Label ID="lblSysAssnYear" runat="server" /></td>
                    <td><asp:Label ID="lblSpraySysAssnYear" runat="server" /></td>
                </tr>
                <tr>
                    <td>Cycle Year</td>
                    <td><asp:DropDownList ID="ddlCycleYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCycleYear_SelectedIndexChanged" /></td>
                    <td><asp:Label ID="lblCycleYear" runat="server" /></td>
                    <td><asp:Label ID="lblSprayCycleYear" runat="server" /></td>
                </tr>
                <tr>
                    <td>Cycle</td>
                    <td><asp:DropDownList ID="ddlCycle" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCycle_SelectedIndexChanged" /></td>
                    <td><asp:Label ID="lblCycle" runat="server" /></td>
                    <td><asp:Label ID="lblSprayCycle" runat="server" /></td>
                </tr>
                <tr>
                    <td>Change Reason</td>
                    <td><asp:DropDownList ID="ddlChangeReson" runat="server" /></td>
                    <td><asp:Label ID="lblChangeReson" runat="server" /></td>
                    <td><asp:Label ID="lblSprayChangeReson" runat="server" /></td>
                </tr>
                <tr>
                    <td>Future Spray Year Target</td>
                    <td><asp:TextBox ID="txtFuTrimYrTarget" runat="server" Width="60" /></td>
                    <td><asp:Label ID="lblFuTrimYrTarget" runat="server" /></td>
                    <td><asp:Label ID="lblSprayFuTrimYrTarget" runat="server" /></td>
                </tr>
                <tr>
                    <td>Next Future Spray Year Target</td>
                    <td><asp:TextBox ID="txtFuFuTrimYrTarget" runat="server" Width="60" /></td>
                    <td><asp:Label ID="lblFuFuTrimYrTarget" runat="server" /></td>
                    <td><asp:Label ID="lblSprayFuFuTrimYrTarget" runat="server" /></td>
                </tr>
            </table>
            <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" OnClientClick="return confirmMoveCycle();" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
