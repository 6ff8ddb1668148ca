<%@ Page Title="Project/Event Spray Status" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SprayWorkAreaView.aspx.cs" Inherits="VMT.SprayWorkAreaView" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Project/Event Spray Status</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
            <table>
                <tr>
                    <td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" /></td>
                    <td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td>
                    <td>Status</td><td><asp:DropDownList ID="ddlBidStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBidStatus_SelectedIndexChanged" OnDataBound="ddlBidStatus_DataBound" /></td>
                    <td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td>
                </tr>
            </table>
            <div id="griddiv" runat="server">
                <asp:GridView ID="gdvWorkArea" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvWorkArea_Sorting">
                    <Columns>
                        <asp:BoundField DataField="EVENT_CODE" HeaderText="Event Code" SortExpression="EVENT_CODE" />
                        <asp:BoundField DataField="EVENT_CODE_DESCRIPTION" HeaderText="Description" SortExpression="EVENT_CODE_DESCRIPTION" />
                        <asp:BoundField DataField="WORK_AREA_DESC" HeaderText="Work Area" SortExpression="WORK_AREA_DESC" />
                        <asp:BoundField DataField="SECTION_CODE" HeaderText="Section" SortExpression="SECTION_CODE" />
                        <asp:BoundField DataField="COMPANY_NAME" HeaderText="Contractor" SortExpression="COMPANY_NAME" />
                        <asp:BoundField DataField="WORK_STATUS_DESCRIPTION" HeaderText="Status" SortExpression="WORK_STATUS_DESCRIPTION" />
                        <asp:BoundField DataField="WORK_YEAR" HeaderText="Year" SortExpression="WORK_YEAR" />
                        <asp:BoundField DataField="MILES" HeaderText="Miles" SortExpression="MILES" />
                        <asp:BoundField DataField="INSPECTION_DUE_DATE" HeaderText="Inspection Due" SortExpression="INSPECTION_DUE_DATE" DataFormatString="{0:MM/dd/yyyy}" />
                    </Columns>
                </asp:GridView>
            </div>
            <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
