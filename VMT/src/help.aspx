<%@ Page Language="C#" AutoEventWireup="true" Inherits="VMT.help" %>
<!DOCTYPE html>
<html>
<head><title>Help</title></head>
<body>
    <h2>Help</h2>
    <p>Vegetation Management: business units, companies and employees, trim and spray projects,
    work areas, rates, inspections and flights. Pick a page from the <a href="Default.aspx">home page</a>.</p>
    <p><%= DataAccess.DataAccessUtility.TechExpertContactStatement() %></p>
</body>
</html>
