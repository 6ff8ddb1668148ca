<%@ Page Title="Map Printing" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="MapPrinting.aspx.cs" Inherits="VMT.MapPrinting" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Map Printing</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBunit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBunit_SelectedIndexChanged" OnDataBound="ddlBunit_DataBound" /></td></tr>
                <tr><td>Cycle Year</td><td><asp:DropDownList ID="ddlCycleYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCycleYear_SelectedIndexChanged" OnDataBound="ddlCycleYear_DataBound" /></td></tr>
                <tr>
                    <td>Group By</td>
                    <td>
                        <asp:DropDownList ID="ddlOption" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlOption_SelectedIndexChanged" OnDataBound="ddlOption_DataBound">
                            <asp:ListItem Value="0">-- Select --</asp:ListItem>
                            <asp:ListItem Value="EVENT_CODE">Event Code</asp:ListItem>
                            <asp:ListItem Value="CONTRACTOR">Contractor</asp:ListItem>
                            <asp:ListItem Value="WORK_AREA">Work Area</asp:ListItem>
                        </asp:DropDownList>
                    </td>
                </tr>
                <tr><td colspan="2"><asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" /></td></tr>
            </table>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
            <asp:GridView ID="gdvMapPrinting" runat="server" AutoGenerateColumns="true" AllowSorting="true" OnSorting="gdvMapPrinting_Sorting" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
