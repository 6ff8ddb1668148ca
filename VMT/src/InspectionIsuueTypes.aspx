<%@ Page Title="Inspection Issue Types" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="InspectionIsuueTypes.aspx.cs" Inherits="VMT.InspectionIsuueTypes" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Inspection Issue Types</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_keyid" runat="server" />
            <table>
                <tr><td colspan="2"><asp:Button ID="btn_create" runat="server" Text="Create New" OnClick="btn_create_Click" /></td></tr>
                <tr><td>Issue Type</td><td><asp:TextBox ID="txtIssueType" runat="server" MaxLength="100" Width="300" /></td></tr>
                <tr><td>Issue Group</td><td><asp:DropDownList ID="ddlIssueGroup" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlIssueGroup_SelectedIndexChanged" OnDataBound="ddlIssueGroup_DataBound" /></td></tr>
                <tr><td>Issue Subgroup</td><td><asp:DropDownList ID="ddlIssueSubGroup" runat="server" /></td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btn_add" runat="server" Text="Add New" OnClick="btn_add_Click" />
                        <asp:Button ID="btn_delete" runat="server" Text="Delete" OnClick="btn_delete_Click" OnClientClick="return confirm('Delete this issue type?');" />
                        <asp:Button ID="btn_reset" runat="server" Text="Reset" OnClick="btn_reset_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdv_list" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="gdv_list_SelectedIndexChanging" OnRowCreated="gdv_list_RowCreated">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="ISSUE_ID" HeaderText="ID" />
                    <asp:BoundField DataField="ISSUE_TYPE" HeaderText="Issue Type" />
                    <asp:BoundField DataField="ISSUE_GROUP_NAME" HeaderText="Issue Group" />
                    <asp:BoundField DataField="ISSUE_SUBGROUP_NAME" HeaderText="Issue Subgroup" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
