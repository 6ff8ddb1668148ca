<%@ Page Title="Map Viewer" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Mapviewer.aspx.cs" Inherits="VMT.MapViewer" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Map Viewer</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
</asp:Content>
