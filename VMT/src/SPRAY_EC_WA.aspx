<%@ Page Title="Spray Event Code Maintenance" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SPRAY_EC_WA.aspx.cs" Inherits="VMT.Spray_EC_WA" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Spray Event Code Maintenance</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
                <ProgressTemplate>Please wait...</ProgressTemplate>
            </asp:UpdateProgress>
            <table>
                <tr>
                    <td>Business Unit</td>
                    <td><asp:DropDownList ID="ddlBunit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBunit_SelectedIndexChanged" OnDataBound="ddlBunit_DataBound" /></td>
                </tr>
                <tr>
                    <td>Project/Event Code</td>
                    <td>
                        <asp:RadioButtonList ID="rblEventCode" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblEventCode_SelectedIndexChanged">
                            <asp:ListItem Value="0" Text="New" Selected="True" />
                            <asp:ListItem Value="1" Text="Existing" />
                        </asp:RadioButtonList>
                        <asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" Enabled="false" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged1">
                            <asp:ListItem Value="-1" Text="-New-" />
                        </asp:DropDownList>
                    </td>
                </tr>
                <tr>
                    <td>Event Code</td>
                    <td><asp:TextBox ID="txtEventCode" runat="server" MaxLength="50" AutoPostBack="true" OnTextChanged="txtEventCode_TextChanged" /></td>
                </tr>
                <tr>
                    <td>Description</td>
                    <td><asp:TextBox ID="txtEventDescription" runat="server" MaxLength="200" Width="300" /></td>
                </tr>
                <tr>
                    <td>District</td>
                    <td><asp:DropDownList ID="ddlDistrict" runat="server" /></td>
                </tr>
                <tr>
                    <td>Spray Cycle</td>
                    <td><asp:DropDownList ID="ddlCycle" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCycle_SelectedIndexChanged" /></td>
                </tr>
                <tr>
                    <td>System Assigned Year</td>
                    <td><asp:DropDownList ID="ddlCycleYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCycleYear_SelectedIndexChanged1" /></td>
                </tr>
                <tr>
                    <td>Spray Year Target</td>
                    <td><asp:DropDownList ID="ddlSprayYear" runat="server" /></td>
                </tr>
                <tr>
                    <td>Future Spray Year Target</td>
                    <td><asp:TextBox ID="txtFSYT" runat="server" Width="60" /></td>
                </tr>
                <tr>
                    <td>Inspection Due Date</td>
                    <td><asp:TextBox ID="txtTrimDate" runat="server" ReadOnly="true" /></td>
                </tr>
                <tr>
                    <td>Comment</td>
                    <td><asp:TextBox ID="txtComment" runat="server" MaxLength="4000" Width="300" /></td>
                </tr>
                <tr>
                    <td colspan="2"><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click1" /></td>
                </tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
