<%@ Page Title="Section/WA Rate Assignment" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="WA_Rates_Company.aspx.cs" Inherits="VMT.WA_Rates_Company" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Section/WA Rate Assignment</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel2"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
            <asp:HiddenField ID="hdn_role" runat="server" />
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddl_Bunit" runat="server" AutoPostBack="true" OnDataBound="ddl_Bunit_DataBound" OnSelectedIndexChanged="ddl_Bunit_SelectedIndexChanged" /></td></tr>
                <tr><td>Year</td><td><asp:DropDownList ID="ddl_Year" runat="server" AutoPostBack="true" OnDataBound="ddl_Year_DataBound" OnSelectedIndexChanged="ddl_Year_SelectedIndexChanged" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddl_EventCode" runat="server" AutoPostBack="true" OnDataBound="ddl_EventCode_DataBound" OnSelectedIndexChanged="ddl_EventCode_SelectedIndexChanged" /></td></tr>
                <tr><td>Company</td><td><asp:DropDownList ID="ddl_Company" runat="server" AutoPostBack="true" OnDataBound="ddl_Company_DataBound" OnSelectedIndexChanged="ddl_Company_SelectedIndexChanged" /></td></tr>
                <tr><td>Work Area</td><td><asp:DropDownList ID="ddl_WorkArea" runat="server" AutoPostBack="true" OnDataBound="ddl_WorkArea_DataBound" OnSelectedIndexChanged="ddl_WorkArea_SelectedIndexChanged" /></td></tr>
                <tr>
                    <td id="rowAdd" runat="server" colspan="2">
                        <asp:ImageButton ID="btnshowhide" runat="server" ImageUrl="resource_gallery/graphics/plus.png" AlternateText="Show or hide adding rates" OnClick="btnshowhide_Click" />
                        <asp:Panel ID="CreateNew" runat="server">
                            <table>
                                <tr><td>Work Area</td><td><asp:DropDownList ID="ddl_gridWorkArea" runat="server" AutoPostBack="true" OnDataBound="ddl_gridWorkArea_DataBound" OnSelectedIndexChanged="ddl_gridWorkArea_SelectedIndexChanged" /></td></tr>
                                <tr><td>Rate Type</td><td><asp:DropDownList ID="ddl_RateTypes" runat="server" AutoPostBack="true" OnDataBound="ddl_RateTypes_DataBound" OnSelectedIndexChanged="ddl_RateTypes_SelectedIndexChanged" /> <asp:Label ID="lbl_UOM" runat="server" /></td></tr>
                                <tr><td>Rate Amount</td><td><asp:TextBox ID="txt_Rateamount" runat="server" MaxLength="12" /></td></tr>
                            </table>
                        </asp:Panel>
                    </td>
                </tr>
                <tr><td id="rowAddBtn" runat="server" colspan="2"><asp:Button ID="btn_addRates" runat="server" ClientIDMode="Static" Text="Add Rate" OnClick="btn_addRates_Click" /></td></tr>
            </table>
            <asp:GridView ID="gdv_Rate_Company" runat="server" AutoGenerateColumns="false" OnRowCreated="gdv_Rate_Company_RowCreated" OnRowDataBound="gdv_Rate_Company_RowDataBound" OnRowDeleting="gdv_Rate_Company_RowDeleting">
                <Columns>
                    <asp:BoundField DataField="WORK_AREA_DESC" HeaderText="Work Area" />
                    <asp:BoundField DataField="RATE_TYPE_NAME" HeaderText="Rate Type" />
                    <asp:BoundField DataField="UOM" HeaderText="Unit of Measure" />
                    <asp:BoundField DataField="RATE_TYPE_AMOUNT" HeaderText="Amount" DataFormatString="{0:N2}" />
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" Text="Delete" OnClientClick="return confirm('Delete this rate?');" />
                            <asp:Label ID="lbl_WS_ID" runat="server" Visible="false" Text='<%# Eval("WORK_STATUS_ID") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_RATE_YEAR_ID" runat="server" Text='<%# Eval("RATE_YEAR_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_RATE_TYPE_ID" runat="server" Text='<%# Eval("RATE_TYPE_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_COMPANY_ID" runat="server" Text='<%# Eval("COMPANY_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_EVENT_CODE_ID" runat="server" Text='<%# Eval("EVENT_CODE_ID") %>' /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_WORK_AREA_ID" runat="server" Text='<%# Eval("WORK_AREA_ID") %>' /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
