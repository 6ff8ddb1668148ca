<%@ Page Title="Create Flight Record" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Flight_Record_Creation.aspx.cs" Inherits="VMT.Flight_Record_Creation" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Create Flight Record</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr>
                    <td>Flight Year</td>
                    <td><asp:DropDownList ID="ddlFlightYear0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFlightYear0_SelectedIndexChanged" /></td>
                    <td>Flight Type</td>
                    <td><asp:DropDownList ID="ddlFlightType0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFlightType0_SelectedIndexChanged" OnDataBound="ddlFlightType0_DataBound" /></td>
                    <td>Inspector</td>
                    <td><asp:DropDownList ID="ddlFlightInspector" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFlightInspector_SelectedIndexChanged" /></td>
                    <td><asp:Button ID="btnAddnew" runat="server" Text="Add New" OnClick="btnAddnew_Click" /></td>
                </tr>
            </table>
            <asp:GridView ID="gdv_list" runat="server" AutoGenerateColumns="false" DataKeyNames="flight_record_id"
                OnRowCreated="gdv_list_RowCreated" OnRowDataBound="gdv_list_RowDataBound" OnRowEditing="gdv_list_RowEditing"
                OnRowUpdating="gdv_list_RowUpdating" OnRowCancelingEdit="gdv_list_RowCancelingEdit" OnRowDeleting="gdv_list_RowDeleting">
                <Columns>
                    <asp:CommandField ShowEditButton="true" />
                    <asp:TemplateField HeaderText="Flight Record">
                        <ItemTemplate><%# Eval("FLIGHT_RECORD_NAME") %></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="txtRecordName" runat="server" MaxLength="100" Text='<%# Eval("FLIGHT_RECORD_NAME") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="FLIGHT_TYPE_DESC" HeaderText="Flight Type" ReadOnly="true" />
                    <asp:BoundField DataField="FLIGHT_YEAR_ID" HeaderText="Year" ReadOnly="true" />
                    <asp:TemplateField HeaderText="Inspector">
                        <ItemTemplate><%# Eval("INSPECTOR_NAME") %></ItemTemplate>
                        <EditItemTemplate><asp:DropDownList ID="ddlInspector" runat="server" /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="FLIGHT_STATUS" HeaderText="Status" ReadOnly="true" />
                    <asp:CommandField ShowDeleteButton="true" />
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
