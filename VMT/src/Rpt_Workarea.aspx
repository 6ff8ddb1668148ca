<%@ Page Title="Work Area Report" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Rpt_Workarea.aspx.cs" Inherits="VMT.Rpt_Workarea" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Work Area Report</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" /></td></tr>
                <tr><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" />
                    <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btn_go_Click" /></td></tr>
            </table>
            <asp:GridView ID="gdvRptWorkarea" runat="server" AutoGenerateColumns="true" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
