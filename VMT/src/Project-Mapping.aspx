<%@ Page Title="View Project Mapping" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Project-Mapping.aspx.cs" Inherits="VMT.Project_Mapping" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">View Project Mapping</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <table>
                <tr><td>Business Unit</td><td><asp:DropDownList ID="ddlBUnit" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBUnit_SelectedIndexChanged" OnDataBound="ddlBUnit_DataBound" /></td></tr>
                <tr><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" OnDataBound="ddlYear_DataBound" /></td></tr>
                <tr><td>Project Code</td><td><asp:DropDownList ID="ddlProjectCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dddlProjectCode_SelectedIndexChanged" OnDataBound="ddlProjectCode_DataBound" /></td></tr>
                <tr><td>Event Code</td><td><asp:TextBox ID="txtEventCode" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Event Description</td><td><asp:TextBox ID="txtEventDescription" runat="server" ReadOnly="true" Width="300" /></td></tr>
                <tr><td>Event Code ID</td><td><asp:TextBox ID="txtEventId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Section Code</td><td><asp:DropDownList ID="ddlSectionCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSectionCode_SelectedIndexChanged" OnDataBound="ddlSectionCode_DataBound" /></td></tr>
                <tr><td>Work Area ID</td><td><asp:TextBox ID="txtWorkArea" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Work Area</td><td><asp:TextBox ID="txtWorkAreaDesc" runat="server" ReadOnly="true" Width="300" /></td></tr>
            </table>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
