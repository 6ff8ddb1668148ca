<%@ Page Title="Issue Sub-Type" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="IssueSubtypes.aspx.cs" Inherits="VMT.IssueSubtypes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Issue Sub-Types</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_keyid" runat="server" />
            <table>
                <tr><td colspan="2"><asp:Button ID="btn_create" runat="server" Text="Create New" OnClick="btn_create_Click" /></td></tr>
                <tr><td>Issue Type</td><td><asp:DropDownList ID="ddlIssueTypeId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlIssueTypeId_SelectedIndexChanged" /></td></tr>
                <tr><td>Issue Sub-Type</td><td><asp:TextBox ID="txtSubType" runat="server" MaxLength="100" Width="300" /></td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btn_add" runat="server" Text="Add New" OnClick="btn_add_Click" />
                        <asp:Button ID="btn_delete" runat="server" Text="Delete" OnClick="btn_delete_Click" OnClientClick="return confirm('Delete this sub-type?');" />
                        <asp:Button ID="btn_reset" runat="server" Text="Reset" OnClick="btn_reset_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdv_list" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="gdv_list_SelectedIndexChanging" OnRowCreated="gdv_list_RowCreated">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="ISSUE_ID" HeaderText="Type ID" />
                    <asp:BoundField DataField="ISSUE_TYPE" HeaderText="Issue Type" />
                    <asp:BoundField DataField="ISSUE_SUBTYPE" HeaderText="Issue Sub-Type" />
                    <asp:BoundField DataField="ISSUE_SUBTYPE_ID" HeaderText="ID" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
