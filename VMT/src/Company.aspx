<%@ Page Title="Companies" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Company.aspx.cs" Inherits="VMT.Company" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Companies</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_keyid" runat="server" />
            <asp:HiddenField ID="HiddenField1" runat="server" />
            <table>
                <tr><td colspan="2"><asp:Button ID="btn_create" runat="server" Text="Create New" OnClick="btn_create_Click" /></td></tr>
                <tr><td>Company Name</td><td><asp:TextBox ID="txt_CompanyName" runat="server" MaxLength="100" Width="300" /></td></tr>
                <tr><td>Address</td><td><asp:TextBox ID="txt_CompanyAddr" runat="server" MaxLength="200" Width="300" /></td></tr>
                <tr><td>E-mail</td><td><asp:TextBox ID="txt_CompanyEmail" runat="server" MaxLength="100" Width="300" AutoPostBack="true" OnTextChanged="txt_CompanyEmail_TextChanged" /></td></tr>
                <tr><td>Phone</td><td><asp:TextBox ID="txt_CompanyPhone" runat="server" MaxLength="30" /></td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btn_add" runat="server" Text="Add New" OnClick="btn_add_Click" />
                        <asp:Button ID="btn_delete" runat="server" Text="Delete" OnClick="btn_delete_Click" OnClientClick="return confirm('Delete this company?');" />
                        <asp:Button ID="btn_reset" runat="server" Text="Reset" OnClick="btn_reset_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdv_Company" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="gdv_Company_SelectedIndexChanging" OnRowCreated="gdv_Company_RowCreated">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="ID" HeaderText="ID" />
                    <asp:BoundField DataField="NAME" HeaderText="Company Name" />
                    <asp:BoundField DataField="COMPANY_ADDRESS" HeaderText="Address" />
                    <asp:BoundField DataField="COMPANY_EMAIL" HeaderText="E-mail" />
                    <asp:BoundField DataField="COMPANY_PHONE" HeaderText="Phone" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
