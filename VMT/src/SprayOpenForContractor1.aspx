<%@ Page Title="Open Work for Spray Contractor" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SprayOpenForContractor1.aspx.cs" Inherits="VMT.SprayOpenForContractor1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Open Work for Spray Contractor</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_role" runat="server" />
            <table>
                <tr>
                    <td>Business Unit</td>
                    <td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" /></td>
                    <td>Year</td>
                    <td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td>
                    <td>Project/Event Code</td>
                    <td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td>
                </tr>
            </table>
            <asp:GridView ID="gdvOpenContractor" runat="server" AutoGenerateColumns="false" AllowSorting="true"
                OnSorting="gdvOpenContractor_Sorting" OnRowDataBound="gdvOpenContractor_RowDataBound" EmptyDataText="No work to open for a contractor.">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:CheckBox ID="cbSelectAll" runat="server" Text="Open" AutoPostBack="true" OnCheckedChanged="cbSelectAll_CheckedChanged" />
                        </HeaderTemplate>
                        <ItemTemplate>
                            <asp:CheckBox ID="cbSelect" runat="server" Checked='<%# Convert.ToInt32(Eval("IS_OPEN")) == 1 %>' />
                            <asp:Label ID="lbl_EVENT_CODE_ID" runat="server" Text='<%# Eval("EVENT_CODE_ID") %>' Visible="false" />
                            <asp:Label ID="lbl_COMPANY_ID" runat="server" Text='<%# Eval("COMPANY_ID") %>' Visible="false" />
                            <asp:Label ID="lbl_LINE_EXISTS" runat="server" Text='<%# Eval("LINE_EXISTS") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Project/Event Code" SortExpression="EVENT_CODE" />
                    <asp:BoundField DataField="EVENT_CODE_DESCRIPTION" HeaderText="Description" SortExpression="EVENT_CODE_DESCRIPTION" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Contractor" SortExpression="COMPANY_NAME" />
                    <asp:BoundField DataField="WORK_AREAS" HeaderText="Work Areas" SortExpression="WORK_AREAS" />
                    <asp:BoundField DataField="MILES" HeaderText="Miles" SortExpression="MILES" />
                    <asp:BoundField DataField="WORK_STATUS" HeaderText="Status" SortExpression="WORK_STATUS" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSave" runat="server" Text="Save" Visible="false" OnClick="btnSave_Click" />
            <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
