<%@ Page Title="Employee Company" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Emp_Company.aspx.cs" Inherits="VMT.Emp_Company" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Employee Company</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_keyid" runat="server" />
            <table>
                <tr><td colspan="2"><asp:Button ID="btn_create" runat="server" Text="Create New" OnClick="btn_create_Click" /></td></tr>
                <tr><td>Company</td><td><asp:DropDownList ID="ddl_c0mpany" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_c0mpany_SelectedIndexChanged" OnDataBound="ddl_c0mpany_DataBound" /></td></tr>
                <tr><td>Employee Name</td><td><asp:TextBox ID="txt_EmployeeName" runat="server" MaxLength="100" Width="300" /></td></tr>
                <tr><td>E-mail</td><td><asp:TextBox ID="txt_txtempemailid" runat="server" MaxLength="100" Width="300" AutoPostBack="true" OnTextChanged="txt_txtempemailid_TextChanged" /></td></tr>
                <tr><td>Network ID</td><td><asp:TextBox ID="txt_empNetworkID" runat="server" MaxLength="50" /></td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btn_add" runat="server" Text="Add New" OnClick="btn_add0_Click" />
                        <asp:Button ID="btn_delete" runat="server" Text="Delete" OnClick="btn_delete_Click" OnClientClick="return confirm('Delete this employee?');" />
                        <asp:Button ID="btn_reset" runat="server" Text="Reset" OnClick="btn_reset_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdv_Company" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="gdv_Company_SelectedIndexChanging" OnRowCreated="gdv_Company_RowCreated">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="ID" HeaderText="ID" />
                    <asp:BoundField DataField="EMPLOYEE_NAME" HeaderText="Employee Name" />
                    <asp:BoundField DataField="EMPLOYEE_EMAIL" HeaderText="E-mail" />
                    <asp:BoundField DataField="EMPLOYEE_NETWORK_ID" HeaderText="Network ID" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
