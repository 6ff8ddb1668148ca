<%@ Page Title="Home" Language="C#" MasterPageFile="~/Site1.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="cphPageTitleContentPlaceHolder" runat="server">Home</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="cphMainContentPlaceHolder" runat="server">
    <p>Pages open to the user whose groups have access to them; any other page leads back here.</p>
    <table>
        <tr>
            <td valign="top">
                <b>Reference data</b><br />
                <a href="Company.aspx">Companies</a><br />
                <a href="Emp_Company.aspx">Employee Company</a><br />
                <a href="Company_businessunit.aspx">Company Business Unit</a><br />
                <a href="Emp_businessunit.aspx">Employee Business Unit</a><br />
                <a href="EventCode.aspx">Event Codes</a><br />
                <a href="Work_status.aspx">Work Status</a><br />
                <a href="Flight_type.aspx">Flight Types</a><br />
                <a href="InspectionIsuueTypes.aspx">Inspection Issue Types</a><br />
                <a href="IssueSubtypes.aspx">Issue Sub-Type</a><br />
                <a href="Inspection_issues.aspx">Inspection Issue Status</a><br />
                <br /><b>Rates</b><br />
                <a href="WA_Rates_Company.aspx">Section/WA Rate Assignment</a><br />
                <a href="Spray_WA_Rates_Company.aspx">Spray WA Rate Assignment</a><br />
                <a href="DraviRiaCompanyHistory.aspx">Assignment History</a><br />
            </td>
            <td valign="top">
                <b>Trim</b><br />
                <a href="Project-Mapping.aspx">View Project Mapping</a><br />
                <a href="MoveCycle.aspx">Trim Cycle Management</a><br />
                <a href="CloseProject.aspx">Project/Event Invoice Status</a><br />
                <a href="Rpt_Workarea.aspx">Work Area Report</a><br />
                <a href="ProjectInspectors.aspx">Assign Inspector to Trim Project/Event</a><br />
                <a href="InspectionJobView.aspx">Inspection View</a><br />
                <a href="TrimIssuesView.aspx">Project Trim Issues</a><br />
                <a href="TreeRemovalView.aspx">Tree Removal</a><br />
                <a href="WorkComments.aspx">Work Notes</a><br />
                <br /><b>Flights</b><br />
                <a href="Flight_Record_Creation.aspx">Create Flight Record</a><br />
                <a href="Flight_Record_Status.aspx">Flight Inspection Close</a><br />
                <a href="FlightIssueHistory.aspx">Flight Status Summary</a><br />
                <a href="WebForm1.aspx">Flight Project Status</a><br />
            </td>
            <td valign="top">
                <b>Spray</b><br />
                <a href="SprayCycle.aspx">Spray Cycle Management</a><br />
                <a href="SPRAY_EC_WA.aspx">Spray Event Code Maintenance</a><br />
                <a href="SprayOpenForContractor1.aspx">Open Work for Spray Contractor</a><br />
                <a href="SprayOpenCloseforInspection.aspx">Spray Project/Event Inspection</a><br />
                <a href="SprayClose.aspx">Close Spray Project/Event</a><br />
                <a href="Retreatment.aspx">Open for Re-treatment</a><br />
                <a href="SprOpenforContRetreat.aspx">Spray Retreatment Contractor Open</a><br />
                <a href="SprayRetreatment.aspx">Spray Re-treatment Inspection</a><br />
                <a href="SprayWorkAreaView.aspx">Project/Event Spray Status</a><br />
                <a href="Spray_CloseBid.aspx">Bid Maintenance</a><br />
                <br /><b>Maps</b><br />
                <a href="MapPrinting.aspx">Map Printing</a><br />
                <a href="MapView_PS.aspx">Project Map</a><br />
                <br /><b>Other</b><br />
                <a href="History.aspx">History</a><br />
                <a href="Administration.aspx">Administration</a><br />
                <a href="Analysis.aspx">Analysis</a><br />
                <a href="help.aspx">Help</a><br />
            </td>
        </tr>
    </table>
</asp:Content>
