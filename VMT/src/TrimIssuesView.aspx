<%@ Page Title="Project Trim Issues" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="TrimIssuesView.aspx.cs" Inherits="VMT.TrimIssuesView" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Project Trim Issues</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
        <ProgressTemplate>Loading...</ProgressTemplate>
    </asp:UpdateProgress>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td></tr>
                <tr><td>Work Area</td><td><asp:DropDownList ID="ddlWorkArea" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlWorkArea_SelectedIndexChanged" OnDataBound="ddlWorkArea_DataBound" /></td></tr>
                <tr><td>Foreman</td><td><asp:DropDownList ID="ddlForeman" runat="server" /></td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
                        <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdvWorkArea" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvWorkArea_Sorting">
                <Columns>
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Event Code" SortExpression="EVENT_CODE" />
                    <asp:BoundField DataField="WORK_AREA_DESC" HeaderText="Work Area" SortExpression="WORK_AREA_DESC" />
                    <asp:BoundField DataField="LINE_ID" HeaderText="Line" SortExpression="LINE_ID" />
                    <asp:BoundField DataField="ISSUE_DATE" HeaderText="Issue Date" SortExpression="ISSUE_DATE" DataFormatString="{0:MM/dd/yyyy}" />
                    <asp:BoundField DataField="ISSUE_DESCRIPTION" HeaderText="Issue" SortExpression="ISSUE_DESCRIPTION" />
                    <asp:BoundField DataField="FOREMAN" HeaderText="Foreman" SortExpression="FOREMAN" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Company" SortExpression="COMPANY_NAME" />
                </Columns>
                <EmptyDataTemplate>No trim issues.</EmptyDataTemplate>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
