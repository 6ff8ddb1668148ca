<%@ Page Title="Project/Event Invoice Status" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="CloseProject.aspx.cs" Inherits="VMT.CloseProject" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Project/Event Invoice Status</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_role" runat="server" />
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" /></td></tr>
                <tr><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" />
                    <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" /></td></tr>
            </table>
            <asp:GridView ID="gdvCloseProject" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvCloseProject_Sorting">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="cbSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="cbSelectAll_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" Enabled='<%# Convert.ToInt32(Eval("WORK_STATUS_ID")) != 7 %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Work Area ID" SortExpression="WORK_AREA_ID">
                        <ItemTemplate><asp:Label ID="lbl_WORK_AREA_ID" runat="server" Text='<%# Eval("WORK_AREA_ID") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Event Code" SortExpression="EVENT_CODE">
                        <ItemTemplate><asp:Label ID="lbl_event_code_id" runat="server" Text='<%# Eval("EVENT_CODE_ID") %>' Visible="false" /><%# Eval("EVENT_CODE") %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="WORK_AREA_DESC" HeaderText="Work Area" SortExpression="WORK_AREA_DESC" />
                    <asp:BoundField DataField="SECTION_CODE" HeaderText="Section" SortExpression="SECTION_CODE" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Contractor" SortExpression="COMPANY_NAME" />
                    <asp:BoundField DataField="WORK_STATUS_DESCRIPTION" HeaderText="Status" SortExpression="WORK_STATUS_DESCRIPTION" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" OnClientClick="return confirm('Close the selected work areas?');" />
            <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" OnClick="btnExportExcel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
