<%@ Page Title="Inspection View" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="InspectionJobView.aspx.cs" Inherits="VMT.InspectionJobView" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Inspection View</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
        <ProgressTemplate>Loading...</ProgressTemplate>
    </asp:UpdateProgress>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <Triggers>
            <asp:PostBackTrigger ControlID="btnExportExcel" />
        </Triggers>
        <ContentTemplate>
            <p>
                <asp:Button ID="Button1" runat="server" Text="Show Assigned Jobs" OnClick="Button1_Click" />
                <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
            </p>
            <asp:GridView ID="gdvBidProcess" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvBidProcess_Sorting">
                <Columns>
                    <asp:BoundField DataField="BUSINESS_UNIT_NAME" HeaderText="Business Unit" SortExpression="BUSINESS_UNIT_NAME" />
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Event Code" SortExpression="EVENT_CODE" />
                    <asp:BoundField DataField="WORK_AREA_DESC" HeaderText="Work Area" SortExpression="WORK_AREA_DESC" />
                    <asp:BoundField DataField="INSPECTOR" HeaderText="Inspector" SortExpression="INSPECTOR" />
                    <asp:TemplateField HeaderText="Map"><ItemTemplate><asp:HyperLink ID="lnkMap" runat="server" Text="Map" Target="_blank" NavigateUrl='<%# "LocateWA_Map.aspx?WORK_AREA_ID=" + Eval("WORK_AREA_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Contractor" SortExpression="COMPANY_NAME" />
                    <asp:BoundField DataField="WORK_STATUS_DESCRIPTION" HeaderText="Work Status" SortExpression="WORK_STATUS_DESCRIPTION" />
                    <asp:BoundField DataField="WORK_YEAR" HeaderText="Year" SortExpression="WORK_YEAR" />
                    <asp:BoundField DataField="INSPECTION_DUE_DATE" HeaderText="Inspection Due" SortExpression="INSPECTION_DUE_DATE" DataFormatString="{0:MM/dd/yyyy}" />
                </Columns>
                <EmptyDataTemplate>No work areas are assigned for inspection.</EmptyDataTemplate>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
