<%@ Page Title="Close Spray Project/Event" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SprayClose.aspx.cs" Inherits="VMT.SprayCloseProject" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Close Spray Project/Event</asp:Content>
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
                    <td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" /></td>
                    <td><asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" /></td>
                </tr>
            </table>
            <asp:GridView ID="gdvCloseProject" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvCloseProject_Sorting">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:CheckBox ID="cbSelectAll" runat="server" Text="Close" AutoPostBack="true" OnCheckedChanged="cbSelectAll_CheckedChanged" />
                        </HeaderTemplate>
                        <ItemTemplate>
                            <asp:CheckBox ID="cbSelect" runat="server" Enabled='<%# Convert.ToInt32(Eval("CAN_CLOSE")) == 1 %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Project/Event Code" SortExpression="EVENT_CODE">
                        <ItemTemplate>
                            <asp:Label ID="lbl_event_code" runat="server" Text='<%# Eval("EVENT_CODE") %>' />
                            <asp:Label ID="lbl_event_code_id" runat="server" Text='<%# Eval("EVENT_CODE_ID") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EVENT_CODE_DESCRIPTION" HeaderText="Description" SortExpression="EVENT_CODE_DESCRIPTION" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Contractor" SortExpression="COMPANY_NAME" />
                    <asp:BoundField DataField="WORK_AREAS" HeaderText="Work Areas" SortExpression="WORK_AREAS" />
                    <asp:BoundField DataField="WORK_STATUS" HeaderText="Status" SortExpression="WORK_STATUS" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSubmit" runat="server" Text="Submit" Visible="false" OnClick="btnSubmit_Click" />
            <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
