<%@ Page Title="Spray Re-treatment Inspection" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="SprayRetreatment.aspx.cs" Inherits="VMT.SprayRetreatment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Spray Re-treatment Inspection</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hdn_role" runat="server" />
            <asp:RadioButton ID="rbt_open" runat="server" GroupName="Inspection" Text="Open for Inspection" Checked="true" AutoPostBack="true" OnCheckedChanged="rbt_open_CheckedChanged" />
            <asp:RadioButton ID="rbt_close" runat="server" GroupName="Inspection" Text="Close Inspection" AutoPostBack="true" OnCheckedChanged="rbt_close_CheckedChanged" />
            <table>
                <tr>
                    <td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td>
                    <td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td>
                    <td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td>
                </tr>
            </table>
            <asp:GridView ID="gdvOpenContractor" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:TemplateField HeaderText="Event Code">
                        <ItemTemplate>
                            <asp:Label ID="lbl_EVENT_CODE" runat="server" Text='<%# Eval("EVENT_CODE") %>' />
                            <asp:Label ID="lbl_EVENT_CODE_ID" runat="server" Text='<%# Eval("EVENT_CODE_ID") %>' Visible="false" />
                            <asp:Label ID="lbl_COMPANY_ID" runat="server" Text='<%# Eval("COMPANY_ID") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EVENT_CODE_DESCRIPTION" HeaderText="Description" />
                    <asp:TemplateField>
                        <HeaderTemplate>
                            <asp:CheckBox ID="cbSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="cbSelectAll_CheckedChanged" />
                            <asp:Label ID="lblStatusHeader" runat="server" />
                        </HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" Checked='<%# Convert.ToInt32(Eval("IS_SELECTED")) == 1 %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Contractor" />
                    <asp:BoundField DataField="WORK_AREAS" HeaderText="Work Areas" />
                    <asp:BoundField DataField="INSPECTION_DUE_DATE" HeaderText="Inspection Due" DataFormatString="{0:MM/dd/yyyy}" />
                    <asp:BoundField DataField="WORK_STATUS_DESCRIPTION" HeaderText="Status" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSave" runat="server" Text="Save" Visible="false" OnClick="btnSave_Click" />
            <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
