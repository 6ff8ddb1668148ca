<%@ Page Title="Flight Status Summary " Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="FlightIssueHistory.aspx.cs" Inherits="VMT.FlightIssueHistory" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Flight Status Summary</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr>
                    <td>Flight Year</td>
                    <td><asp:DropDownList ID="ddlFlightYear" runat="server" /></td>
                    <td>Flight Type</td>
                    <td><asp:DropDownList ID="ddlFlightType" runat="server" /></td>
                    <td>Report</td>
                    <td>
                        <asp:DropDownList ID="ddlReportType" runat="server">
                            <asp:ListItem Value="1" Text="Summary by Inspector" />
                            <asp:ListItem Value="2" Text="Flight Records" />
                        </asp:DropDownList>
                    </td>
                    <td id="rowDueDate" runat="server"></td>
                    <td><asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" /></td>
                    <td><asp:Button ID="btnExportExcel0" runat="server" Text="Export to Excel" Visible="false" /></td>
                </tr>
            </table>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
                <ProgressTemplate>Loading...</ProgressTemplate>
            </asp:UpdateProgress>
            <asp:GridView ID="gdv_FlightReport" runat="server" AutoGenerateColumns="true" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
