<%@ Page Title="Work Notes" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="WorkComments.aspx.cs" Inherits="VMT.WorkComments" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Work Notes</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td></tr>
                <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" OnDataBound="ddlEventCode_DataBound" /></td></tr>
                <tr><td>Work Area</td><td><asp:DropDownList ID="ddlWorkArea" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlWorkArea_SelectedIndexChanged" OnDataBound="ddlWorkArea_DataBound" /></td></tr>
                <tr><td colspan="2"><asp:Button ID="btnExportExcel" runat="server" Text="Export to Excel" Visible="false" OnClick="btnExportExcel_Click" /></td></tr>
            </table>
            <asp:GridView ID="gdvBidProcess" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnSorting="gdvBidProcess_Sorting"
                OnRowEditing="gdvBidProcess_RowEditing" OnRowCancelingEdit="gdvBidProcess_RowCancelingEdit" OnRowUpdating="gdvBidProcess_RowUpdating"
                OnRowDeleting="gdvBidProcess_RowDeleting" OnRowDataBound="gdvBidProcess_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="COMMENT_DATE" HeaderText="Date" SortExpression="COMMENT_DATE" DataFormatString="{0:MM/dd/yyyy}" ReadOnly="true" />
                    <asp:BoundField DataField="ENTERED_BY" HeaderText="Entered By" SortExpression="ENTERED_BY" ReadOnly="true" />
                    <asp:BoundField DataField="LAST_UPDATED_USER_ID" HeaderText="Last Updated By" SortExpression="LAST_UPDATED_USER_ID" ReadOnly="true" />
                    <asp:CommandField ButtonType="Image" ShowEditButton="true" ShowDeleteButton="true" EditText="Edit" DeleteText="Delete" UpdateText="Update" CancelText="Cancel"
                        EditImageUrl="data:image/svg+xml;base64,PHN2ZyB4bWxucz0iaHR0cDovL3d3dy53My5vcmcvMjAwMC9zdmciIHdpZHRoPSI0MCIgaGVpZ2h0PSIxOCI+PHJlY3QgeD0iLjUiIHk9Ii41IiB3aWR0aD0iMzkiIGhlaWdodD0iMTciIHJ4PSIzIiBmaWxsPSIjZWVlIiBzdHJva2U9IiM4ODgiLz48dGV4dCB4PSIyMCIgeT0iMTMiIGZvbnQtZmFtaWx5PSJBcmlhbCIgZm9udC1zaXplPSIxMSIgdGV4dC1hbmNob3I9Im1pZGRsZSI+RWRpdDwvdGV4dD48L3N2Zz4="
                        DeleteImageUrl="data:image/svg+xml;base64,PHN2ZyB4bWxucz0iaHR0cDovL3d3dy53My5vcmcvMjAwMC9zdmciIHdpZHRoPSI0OCIgaGVpZ2h0PSIxOCI+PHJlY3QgeD0iLjUiIHk9Ii41IiB3aWR0aD0iNDciIGhlaWdodD0iMTciIHJ4PSIzIiBmaWxsPSIjZWVlIiBzdHJva2U9IiM4ODgiLz48dGV4dCB4PSIyNCIgeT0iMTMiIGZvbnQtZmFtaWx5PSJBcmlhbCIgZm9udC1zaXplPSIxMSIgdGV4dC1hbmNob3I9Im1pZGRsZSI+RGVsZXRlPC90ZXh0Pjwvc3ZnPg=="
                        UpdateImageUrl="data:image/svg+xml;base64,PHN2ZyB4bWxucz0iaHR0cDovL3d3dy53My5vcmcvMjAwMC9zdmciIHdpZHRoPSI1MiIgaGVpZ2h0PSIxOCI+PHJlY3QgeD0iLjUiIHk9Ii41IiB3aWR0aD0iNTEiIGhlaWdodD0iMTciIHJ4PSIzIiBmaWxsPSIjZWVlIiBzdHJva2U9IiM4ODgiLz48dGV4dCB4PSIyNiIgeT0iMTMiIGZvbnQtZmFtaWx5PSJBcmlhbCIgZm9udC1zaXplPSIxMSIgdGV4dC1hbmNob3I9Im1pZGRsZSI+VXBkYXRlPC90ZXh0Pjwvc3ZnPg=="
                        CancelImageUrl="data:image/svg+xml;base64,PHN2ZyB4bWxucz0iaHR0cDovL3d3dy53My5vcmcvMjAwMC9zdmciIHdpZHRoPSI1MCIgaGVpZ2h0PSIxOCI+PHJlY3QgeD0iLjUiIHk9Ii41IiB3aWR0aD0iNDkiIGhlaWdodD0iMTciIHJ4PSIzIiBmaWxsPSIjZWVlIiBzdHJva2U9IiM4ODgiLz48dGV4dCB4PSIyNSIgeT0iMTMiIGZvbnQtZmFtaWx5PSJBcmlhbCIgZm9udC1zaXplPSIxMSIgdGV4dC1hbmNob3I9Im1pZGRsZSI+Q2FuY2VsPC90ZXh0Pjwvc3ZnPg==" />
                    <asp:TemplateField HeaderText="Note" SortExpression="COMMENT_TEXT">
                        <ItemTemplate>
                            <asp:Label ID="lbl_COMMENT_TEXT" runat="server" Text='<%# Eval("COMMENT_TEXT") %>' />
                            <asp:Label ID="lbl_WORKCOMMENT_ID" runat="server" Text='<%# Eval("WORKCOMMENT_ID") %>' Visible="false" />
                        </ItemTemplate>
                        <EditItemTemplate>
                            <asp:TextBox ID="txt_COMMENT_TEXT" runat="server" Text='<%# Eval("COMMENT_TEXT") %>' MaxLength="4000" Width="400" />
                            <asp:Label ID="lbl_WORKCOMMENT_ID" runat="server" Text='<%# Eval("WORKCOMMENT_ID") %>' Visible="false" />
                        </EditItemTemplate>
                    </asp:TemplateField>
                </Columns>
                <EmptyDataTemplate>No notes.</EmptyDataTemplate>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
