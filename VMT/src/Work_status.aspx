<%@ Page Title="Work Status" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Work_status.aspx.cs" Inherits="VMT.Work_status" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Work Status</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_keyid" runat="server" />
            <table>
                <tr><td colspan="2"><asp:Button ID="btn_create" runat="server" Text="Create New" OnClick="btn_create_Click" /></td></tr>
                <tr><td>Work Status</td><td><asp:TextBox ID="txt_desc" runat="server" MaxLength="100" Width="300" /></td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btn_add" runat="server" Text="Add New" OnClick="btn_add_Click" />
                        <asp:Button ID="btn_delete" runat="server" Text="Delete" OnClick="btn_delete_Click" OnClientClick="return confirm('Delete this work status?');" />
                        <asp:Button ID="btn_reset" runat="server" Text="Reset" OnClick="btn_reset_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdv_list" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="gdv_list_SelectedIndexChanging" OnRowCreated="gdv_list_RowCreated">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="WORK_STATUS_ID" HeaderText="ID" />
                    <asp:BoundField DataField="WORK_STATUS_DESCRIPTION" HeaderText="Work Status" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
