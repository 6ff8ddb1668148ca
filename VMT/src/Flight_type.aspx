<%@ Page Title="Flight Types" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Flight_type.aspx.cs" Inherits="VMT.Flight_type" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Flight Types</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_role" runat="server" />
            <asp:HiddenField ID="hdn_keyid" runat="server" />
            <table>
                <tr><td colspan="2"><asp:Button ID="btn_create" runat="server" Text="Create New" OnClick="btn_create_Click" /></td></tr>
                <tr><td>Flight Type</td><td><asp:TextBox ID="txt_desc" runat="server" MaxLength="100" Width="300" /></td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btn_add" runat="server" Text="Add New" OnClick="btn_add_Click" />
                        <asp:Button ID="btn_delete" runat="server" Text="Delete" OnClick="btn_delete_Click" OnClientClick="return confirm('Delete this flight type?');" />
                        <asp:Button ID="btn_reset" runat="server" Text="Reset" OnClick="btn_reset_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdv_list" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="gdv_list_SelectedIndexChanging" OnRowCreated="gdv_list_RowCreated">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="FLIGHT_TYPE_ID" HeaderText="ID" />
                    <asp:BoundField DataField="FLIGHT_TYPE_DESC" HeaderText="Flight Type" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
