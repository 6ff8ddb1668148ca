<%@ Page Title="Company Business Unit" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Company_businessunit.aspx.cs" Inherits="VMT.Company_businessunit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Company Business Unit</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddl_BUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_BUnit_SelectedIndexChanged" OnDataBound="ddl_BUnit_DataBound" /></td></tr>
                <tr>
                    <td>Company</td>
                    <td><asp:DropDownList ID="ddl_company" runat="server" /> <asp:Button ID="btn_add" runat="server" Text="Add" OnClick="btn_add_Click" /></td>
                </tr>
                <tr>
                    <td>Companies in the business unit</td>
                    <td><asp:ListBox ID="lst_BUnitCompany" runat="server" Rows="10" Width="300" /></td>
                </tr>
                <tr><td></td><td><asp:Button ID="btn_delete" runat="server" Text="Remove" OnClick="btn_delete_Click" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
