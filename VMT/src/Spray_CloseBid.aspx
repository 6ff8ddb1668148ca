<%@ Page Title="Bid Maintenance" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Spray_CloseBid.aspx.cs" Inherits="VMT.Spray_CloseBid" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Bid Maintenance</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
            <table>
                <tr>
                    <td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td>
                    <td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td>
                    <td>Bid Status</td><td><asp:DropDownList ID="ddlBidStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBidStatus_SelectedIndexChanged" OnDataBound="ddlBidStatus_DataBound" /></td>
                    <td>Bid Description</td><td><asp:DropDownList ID="ddlBidDesc" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBidDesc_SelectedIndexChanged" OnDataBound="ddlBidDesc_DataBound" /></td>
                </tr>
            </table>
            <asp:GridView ID="gdvBidClose" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvBidClose_Sorting" OnRowDataBound="gdvBidClose_RowDataBound" OnRowDeleting="gdvBidClose_RowDeleting">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="cbSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkboxSelectAll_CheckedChanged" /></HeaderTemplate>
                        <ItemTemplate>
                            <asp:CheckBox ID="cbSelect" runat="server" />
                            <asp:HiddenField ID="hdn_BidID" runat="server" Value='<%# Eval("BID_ID") %>' />
                            <asp:HiddenField ID="hdn_EVENT_CODE_ID" runat="server" Value='<%# Eval("EVENT_CODE_ID") %>' />
                            <asp:HiddenField ID="hdn_WkStsID" runat="server" Value='<%# Eval("WORK_STATUS_ID") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate><asp:LinkButton ID="lkBtnDelete" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete this bid line?');" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EVENT_CODE" HeaderText="Event Code" SortExpression="EVENT_CODE" />
                    <asp:BoundField DataField="EVENT_CODE_DESCRIPTION" HeaderText="Description" SortExpression="EVENT_CODE_DESCRIPTION" />
                    <asp:BoundField DataField="WORK_AREAS" HeaderText="Work Areas" SortExpression="WORK_AREAS" />
                    <asp:BoundField DataField="COMPANY_NAME" HeaderText="Company" SortExpression="COMPANY_NAME" />
                    <asp:BoundField DataField="BID_AMOUNT" HeaderText="Bid Amount" SortExpression="BID_AMOUNT" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="WORK_STATUS_DESCRIPTION" HeaderText="Status" SortExpression="WORK_STATUS_DESCRIPTION" />
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnCloseBid" runat="server" Text="Close Bid" Visible="false" OnClick="btnCloseBid_Click" />
            <asp:Button ID="btnDeleteBid" runat="server" Text="Delete Bid" Visible="false" OnClick="btnDeleteBid_Click" OnClientClick="return confirm('Delete this bid and all its lines?');" />
            <asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
