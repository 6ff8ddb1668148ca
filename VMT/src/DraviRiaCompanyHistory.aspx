<%@ Page Title="Assignment History" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="DraviRiaCompanyHistory.aspx.cs" Inherits="VMT.DraviRiaCompanyHistory" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Assignment History</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" /></td></tr>
                <tr><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnDataBound="ddlYear_DataBound" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnDataBound="ddlEventCode_DataBound" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" /></td></tr>
                <tr><td>Work Area</td><td><asp:DropDownList ID="ddlWorkArea" runat="server" AutoPostBack="true" OnDataBound="ddlWorkArea_DataBound" OnSelectedIndexChanged="ddlWorkArea_SelectedIndexChanged" /></td></tr>
            </table>
            <h4><asp:Label ID="lblHistory" runat="server" Text="Rate History" /></h4>
            <asp:GridView ID="gdvRateHistory" runat="server" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="rate_type_name" HeaderText="Rate Type" />
                    <asp:BoundField DataField="uom" HeaderText="Unit of Measure" />
                    <asp:BoundField DataField="rate_type_amount" HeaderText="Amount" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="ratio" HeaderText="Ratio (%)" />
                </Columns>
            </asp:GridView>
            <table id="tableHistory" runat="server" visible="false">
                <tr>
                    <td><asp:Label ID="lblBillText" runat="server" Text="Billable Miles" /></td><td><asp:Label ID="lblBillable" runat="server" /></td>
                    <td><asp:Label ID="lblNonBillText" runat="server" Text="Non-Billable Miles" /></td><td><asp:Label ID="lblNonBillable" runat="server" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblSkippedText" runat="server" Text="Skipped Miles" /></td><td><asp:Label ID="lblSkipped" runat="server" /></td>
                    <td><asp:Label ID="lblBillAmtText" runat="server" Text="Billable Amount" /></td><td><asp:Label ID="lblTotBillAmt" runat="server" /></td>
                </tr>
            </table>
            <h4><asp:Label ID="lblNew" runat="server" Text="New Rates" /></h4>
            <asp:Panel ID="Header" runat="server" Visible="false">
                <asp:ImageButton ID="btnshowhide" runat="server" ImageUrl="resource_gallery/graphics/plus.png" AlternateText="Show or hide adding rates" OnClick="btnshowhide_Click" />
                <asp:Panel ID="AddNew" runat="server" Visible="false">
                    <table>
                        <tr><td>Rate Type</td><td><asp:DropDownList ID="ddlRateTypes" runat="server" AutoPostBack="true" OnDataBound="ddlRateTypes_DataBound" OnSelectedIndexChanged="ddlRateTypes_SelectedIndexChanged" /> <asp:Label ID="lblUOM" runat="server" /></td></tr>
                        <tr><td>Rate Amount</td><td><asp:TextBox ID="txtRateamount" runat="server" MaxLength="12" /></td></tr>
                        <tr><td>Ratio (%)</td><td><asp:TextBox ID="txtRatio" runat="server" MaxLength="3" /></td></tr>
                        <tr><td colspan="2"><asp:Button ID="btnAddRates" runat="server" Text="Add Rate" OnClick="btnAddRates_Click" /></td></tr>
                    </table>
                </asp:Panel>
            </asp:Panel>
            <asp:GridView ID="gdvRateNew" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="gdvRateNew_RowDataBound" OnRowDeleting="gdvRateNew_RowDeleting">
                <Columns>
                    <asp:TemplateField HeaderText="Rate Type">
                        <ItemTemplate><asp:Label ID="lblRateTypeId" runat="server" Visible="false" Text='<%# Eval("rate_type_id") %>' /><asp:Label ID="lblRateTypeName" runat="server" Text='<%# Eval("rate_type_name") %>' /></ItemTemplate>
                        <FooterTemplate>Total</FooterTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Unit of Measure">
                        <ItemTemplate><asp:Label ID="lblUOM" runat="server" Text='<%# Eval("uom") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Amount">
                        <ItemTemplate><asp:TextBox ID="txtRateTypeAmount" runat="server" AutoPostBack="true" OnTextChanged="txtRateTypeAmount_TextChanged" Text='<%# Eval("rate_type_amount") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Ratio (%)">
                        <ItemTemplate><asp:TextBox ID="txtRateRatio" runat="server" AutoPostBack="true" OnTextChanged="txtRateRatio_TextChanged" Text='<%# Eval("ratio") %>' /></ItemTemplate>
                        <FooterTemplate><asp:Label ID="lblTotalRatio" runat="server" /></FooterTemplate>
                    </asp:TemplateField>
                    <asp:CommandField ShowDeleteButton="true" />
                </Columns>
            </asp:GridView>
            <table id="tableNew" runat="server" visible="false">
                <tr>
                    <td><asp:Label ID="lblBillableText" runat="server" Text="Billable Miles" /></td><td><asp:TextBox ID="txtBillable" runat="server" AutoPostBack="true" OnTextChanged="txtBillable_TextChanged" /></td>
                    <td><asp:Label ID="lblNonBillableText" runat="server" Text="Non-Billable Miles" /></td><td><asp:TextBox ID="txtNonBillable" runat="server" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblSkippedText1" runat="server" Text="Skipped Miles" /></td><td><asp:TextBox ID="txtSkipped" runat="server" /></td>
                    <td><asp:Label ID="lblTotAmtText" runat="server" Text="Total Billable Amount" /></td><td><asp:TextBox ID="txtTotBillAmt" runat="server" /></td>
                </tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
