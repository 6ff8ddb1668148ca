<%@ Page Title="Assign Inspector to Trim Project/Event" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="ProjectInspectors.aspx.cs" Inherits="VMT.ProjectInspectors" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Assign Inspector to Trim Project/Event</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2">
        <ProgressTemplate>Loading...</ProgressTemplate>
    </asp:UpdateProgress>
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_role" runat="server" />
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddl_Bunit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_Bunit_SelectedIndexChanged" OnDataBound="ddl_Bunit_DataBound" /></td></tr>
                <tr><td>Project/Event</td><td><asp:DropDownList ID="ddl_eventcode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_eventcode_SelectedIndexChanged" OnDataBound="ddl_eventcode_DataBound" /></td></tr>
                <tr><td>Company</td><td><asp:DropDownList ID="ddl_Company" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_Company_SelectedIndexChanged" OnDataBound="ddl_Company_DataBound" /></td></tr>
                <tr><td>Employee</td><td><asp:DropDownList ID="ddl_Employee" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_Employee_SelectedIndexChanged" OnDataBound="ddl_Employee_DataBound" />
                    <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" /></td></tr>
            </table>
            <table>
                <tr><th>Projects/Events</th><th></th><th>Selected</th><th>Employees</th><th></th><th>Selected</th></tr>
                <tr>
                    <td><asp:ListBox ID="lst_WorkArea" runat="server" SelectionMode="Multiple" Rows="8" Width="160" /></td>
                    <td><asp:Button ID="btn_addWA" runat="server" Text="&gt;&gt;" OnClick="btn_addWA_Click" /><br /><asp:Button ID="btn_remWA" runat="server" Text="&lt;&lt;" OnClick="btn_remWA_Click" /></td>
                    <td><asp:ListBox ID="lst_selWorkArea" runat="server" SelectionMode="Multiple" Rows="8" Width="160" /></td>
                    <td><asp:ListBox ID="lst_Employee" runat="server" SelectionMode="Multiple" Rows="8" Width="160" /></td>
                    <td><asp:Button ID="btn_addEmp" runat="server" Text="&gt;&gt;" OnClick="btn_addEmp_Click" /><br /><asp:Button ID="btn_remEmp" runat="server" Text="&lt;&lt;" OnClick="btn_remEmp_Click" /></td>
                    <td><asp:ListBox ID="lst_selEmployee" runat="server" SelectionMode="Multiple" Rows="8" Width="160" /></td>
                </tr>
            </table>
            <asp:Button ID="btn_add1" runat="server" Text="Assign" OnClick="btn_add1_Click" />
            <asp:Button ID="btn_expExcel" runat="server" Text="Export to Excel" OnClick="btn_expExcel_Click" />
            <asp:GridView ID="gdv_EC_CompEmp" runat="server" AutoGenerateColumns="false" OnRowCreated="gdv_EC_CompEmp_RowCreated" OnRowDeleting="gdv_EC_CompEmp_RowDeleting">
                <Columns>
                    <asp:BoundField DataField="BUSINESS_UNIT_NAME" HeaderText="Business Unit" />
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Project/Event" />
                    <asp:BoundField DataField="EMPLOYEE_NAME" HeaderText="Employee" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Company" />
                    <asp:CommandField ShowDeleteButton="true" />
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_BUSINESS_UNIT_ID" runat="server" Text='<%# Eval("BUSINESS_UNIT_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_EVENT_CODE_ID" runat="server" Text='<%# Eval("EVENT_CODE_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_EMPLOYEE_ID" runat="server" Text='<%# Eval("EMPLOYEE_ID") %>' /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
