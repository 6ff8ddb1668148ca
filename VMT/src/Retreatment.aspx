<%@ Page Title="Open for Re-treatment" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Retreatment.aspx.cs" Inherits="VMT.Retreatment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Open for Re-treatment</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_role" runat="server" />
            <table>
                <tr>
                    <td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" /></td>
                    <td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td>
                    <td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td>
                </tr>
            </table>
            <asp:GridView ID="gdvOpenRetreatment" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvOpenRetreatment_Sorting">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="cbSelectAll" runat="server" Text="Open" AutoPostBack="true" OnCheckedChanged="cbSelectAll_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate>
                            <asp:CheckBox ID="cbSelect" runat="server" Checked='<%# Convert.ToInt32(Eval("IS_SELECTED")) == 1 %>' />
                            <asp:Label ID="lbl_EVENT_CODE_ID" runat="server" Text='<%# Eval("EVENT_CODE_ID") %>' Visible="false" />
                            <asp:Label ID="lbl_COMPANY_ID" runat="server" Text='<%# Eval("COMPANY_ID") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Event Code" SortExpression="EVENT_CODE" />
                    <asp:BoundField DataField="EVENT_CODE_DESCRIPTION" HeaderText="Description" SortExpression="EVENT_CODE_DESCRIPTION" />
                    <asp:BoundField DataField="WORK_AREAS" HeaderText="Work Areas" SortExpression="WORK_AREAS" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Contractor" SortExpression="COMPANY_NAME" />
                    <asp:BoundField DataField="WORK_STATUS_DESCRIPTION" HeaderText="Status" SortExpression="WORK_STATUS_DESCRIPTION" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSave" runat="server" Text="Save" Visible="false" OnClick="btnSave_Click" />
            <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
