<%@ Page Title="Flight Inspection Close" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Flight_Record_Status.aspx.cs" Inherits="VMT.Flight_Record_Status" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Flight Inspection Close</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr>
                    <td>Flight Year</td>
                    <td><asp:DropDownList ID="ddlFlightYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFlightYear_SelectedIndexChanged" /></td>
                    <td>Flight Type</td>
                    <td><asp:DropDownList ID="ddlFlightType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFlightType_SelectedIndexChanged" /></td>
                </tr>
            </table>
            <asp:GridView ID="gdvFlightRecord" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:TemplateField HeaderText="Close and Approve">
                        <HeaderTemplate><asp:CheckBox ID="cbSelectAll" runat="server" Text="Close and Approve" AutoPostBack="true" OnCheckedChanged="cbSelectAll_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="cbSelect" runat="server" Checked='<%# Convert.ToInt32(Eval("FLIGHT_STATUS_ID")) == 8 %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="ID">
                        <ItemTemplate><asp:Label ID="lbl_FLIGHT_RCD_ID" runat="server" Text='<%# Eval("FLIGHT_RECORD_ID") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="FLIGHT_RECORD_NAME" HeaderText="Flight Record" />
                    <asp:BoundField DataField="INSPECTOR_NAME" HeaderText="Inspector" />
                    <asp:BoundField DataField="FLIGHT_STATUS" HeaderText="Status" />
                    <asp:BoundField DataField="LAST_UPDATED_USER_ID" HeaderText="Updated By" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
