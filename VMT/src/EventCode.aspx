<%@ Page Title="EventCode" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="EventCode.aspx.cs" Inherits="VMT.EventCode" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Event Codes</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_keyid" runat="server" />
            <table>
                <tr><td colspan="2"><asp:Button ID="btn_create" runat="server" Text="Create New" OnClick="btn_create_Click" /></td></tr>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddl_BUnit" runat="server" /></td></tr>
                <tr><td>District</td><td><asp:DropDownList ID="ddl_District" runat="server" /></td></tr>
                <tr><td>Event Code</td><td><asp:TextBox ID="txt_EventCode" runat="server" MaxLength="50" /></td></tr>
                <tr><td>Project Trim Date</td><td><asp:TextBox ID="txt_ProjectTrimDate" runat="server" MaxLength="20" /> (mm/dd/yyyy)</td></tr>
                <tr>
                    <td colspan="2">
                        <asp:Button ID="btn_add" runat="server" Text="Add New" OnClick="btn_add_Click" />
                        <asp:Button ID="btn_delete" runat="server" Text="Delete" OnClick="btn_delete_Click" OnClientClick="return confirm('Delete this event code?');" />
                        <asp:Button ID="btn_reset" runat="server" Text="Reset" OnClick="btn_reset_Click" />
                    </td>
                </tr>
            </table>
            <asp:GridView ID="gdv_EventCode" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="gdv_EventCode_SelectedIndexChanging" OnRowCreated="gdv_EventCode_RowCreated">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" />
                    <asp:BoundField DataField="EVENT_CODE_ID" HeaderText="ID" />
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Event Code" />
                    <asp:BoundField DataField="BUSINESS_UNIT_NAME" HeaderText="Business Unit" />
                    <asp:BoundField DataField="DISTRICT_NAME" HeaderText="District" />
                    <asp:BoundField DataField="PROJ_TRIM_DATE" HeaderText="Project Trim Date" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
