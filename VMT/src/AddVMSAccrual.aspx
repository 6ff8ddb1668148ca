<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddVMSAccrual.aspx.cs" Inherits="VMT.AddVMSAccrual" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Year-End Accrual</title>
    <style>
        body { font-family: Arial, sans-serif; font-size: 13px; margin: 12px; }
        td { padding: 3px 6px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Year-End Accrual</h3>
        <table>
            <tr><td>Event Code</td><td><asp:DropDownList ID="ddlEventCode" runat="server" AutoPostBack="true" OnDataBound="ddlEventCode_DataBound" OnSelectedIndexChanged="ddlEventCode_SelectedIndexChanged" /></td></tr>
            <tr><td>Work Area</td><td><asp:DropDownList ID="ddlWorkArea" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlWorkArea_SelectedIndexChanged" /></td></tr>
            <tr><td>Company</td><td><asp:DropDownList ID="ddlCompany" runat="server" /></td></tr>
            <tr><td>Year</td><td><asp:DropDownList ID="ddlYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlYear_SelectedIndexChanged" /></td></tr>
            <tr id="rowAmount" runat="server"><td>Accrued Amount</td><td><asp:TextBox ID="txtAmount" runat="server" MaxLength="12" /></td></tr>
        </table>
        <div id="divhide" runat="server">
            <table>
                <tr><td>Mileage</td><td><asp:TextBox ID="txtMileage" runat="server" MaxLength="12" /></td><td>Flat Amount</td><td><asp:TextBox ID="txtFlatAmount" runat="server" MaxLength="12" /></td></tr>
                <tr><td>Billable Miles</td><td><asp:TextBox ID="txtBillable" runat="server" MaxLength="12" /></td><td>Non-Billable Miles</td><td><asp:TextBox ID="txtNonBillable" runat="server" MaxLength="12" /></td></tr>
                <tr><td>Urban Miles</td><td><asp:TextBox ID="txtUrbanMiles" runat="server" MaxLength="12" /></td><td>Urban Amount</td><td><asp:TextBox ID="txtUrbanAmount" runat="server" MaxLength="12" /></td></tr>
                <tr><td>Rural Miles</td><td><asp:TextBox ID="txtRuralMiles" runat="server" MaxLength="12" /></td><td>Rural Amount</td><td><asp:TextBox ID="txtRuralAmount" runat="server" MaxLength="12" /></td></tr>
                <tr><td>Climbing Miles</td><td><asp:TextBox ID="txtClimbingMiles" runat="server" MaxLength="12" /></td><td>Climbing Amount</td><td><asp:TextBox ID="txtClimbingAmount" runat="server" MaxLength="12" /></td></tr>
                <tr><td>Helicopter Miles</td><td><asp:TextBox ID="txtHelicopterMiles" runat="server" MaxLength="12" /></td><td>Helicopter Amount</td><td><asp:TextBox ID="txtHelicopterAmount" runat="server" MaxLength="12" /></td></tr>
            </table>
        </div>
        <asp:Button ID="btn_addRates" runat="server" Text="Save" OnClick="btn_addRates_Click" />
    </form>
</body>
</html>
