<%@ Page Title="Tree Removal" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="TreeRemovalView.aspx.cs" Inherits="VMT.TreeRemovalView" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Tree Removal</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
        <ProgressTemplate>Loading...</ProgressTemplate>
    </asp:UpdateProgress>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td></tr>
                <tr><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td></tr>
                <tr><td>Work Area</td><td><asp:DropDownList ID="ddlWorkArea" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlWorkArea_SelectedIndexChanged" OnDataBound="ddlWorkArea_DataBound" /></td></tr>
                <tr><td>Company</td><td><asp:DropDownList ID="ddlCompany" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCompany_SelectedIndexChanged" OnDataBound="ddlCompany_DataBound" /></td></tr>
                <tr><td colspan="2"><asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" /></td></tr>
            </table>
            <asp:GridView ID="gdvBidProcess" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvBidProcess_Sorting">
                <Columns>
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Event Code" SortExpression="EVENT_CODE" />
                    <asp:BoundField DataField="WORK_AREA_DESC" HeaderText="Work Area" SortExpression="WORK_AREA_DESC" />
                    <asp:BoundField DataField="LOCATION" HeaderText="Location" SortExpression="LOCATION" />
                    <asp:BoundField DataField="TREE_SPECIES" HeaderText="Species" SortExpression="TREE_SPECIES" />
                    <asp:TemplateField HeaderText="Map"><ItemTemplate><asp:HyperLink ID="lnkMap" runat="server" Text="Map" Target="_blank" NavigateUrl='<%# "LocateWA_Map.aspx?WORK_AREA_ID=" + Eval("WORK_AREA_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="TREE_COUNT" HeaderText="Trees" SortExpression="TREE_COUNT" />
                    <asp:BoundField DataField="REMOVAL_DATE" HeaderText="Removal Date" SortExpression="REMOVAL_DATE" DataFormatString="{0:MM/dd/yyyy}" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Company" SortExpression="COMPANY_NAME" />
                </Columns>
                <EmptyDataTemplate>No tree removals.</EmptyDataTemplate>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
