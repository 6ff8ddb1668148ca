<%@ Page Title="Analysis" Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Analysis.aspx.cs" Inherits="VMT.Analysis" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Analysis</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
</asp:Content>
