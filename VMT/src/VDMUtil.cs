using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using OfficeOpenXml;

namespace VMT
{
    /// <summary>
    /// Grid helpers shared by the pages: sorting the DataSet a page keeps in ViewState, and the
    /// Excel download of a grid.
    /// </summary>
    public static class VDMUtil
    {
        /// <summary>
        /// Re-binds the grid from the saved DataSet sorted on the clicked column; a second click on
        /// the same column sorts it the other way.
        /// </summary>
        public static void GridviewSorting(GridView grid, string sortExpression, DataSet ds)
        {
            string direction = (grid.Attributes["SortExpression"] == sortExpression && grid.Attributes["SortDirection"] == "ASC") ? "DESC" : "ASC";
            grid.Attributes["SortExpression"] = sortExpression;
            grid.Attributes["SortDirection"] = direction;
            DataView view = ds.Tables[0].DefaultView;
            view.Sort = sortExpression + " " + direction;
            grid.DataSource = view;
            grid.DataBind();
        }

        /// <summary>
        /// Sends the grid as an .xlsx download: the title, then one line for each of the page's
        /// selections, then the grid's header and rows without the columns listed in
        /// columnsToLeaveOut (null leaves none out) and those whose cells the page hides.
        /// </summary>
        public static void ExportGridToExcel(GridView grid, string title, string fileName, Dictionary<string, string> headerItems, List<int> columnsToLeaveOut)
        {
            using (ExcelPackage package = new ExcelPackage())
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add(title.Length > 31 ? title.Substring(0, 31) : title);
                int row = 1;
                sheet.Cells[row, 1].Value = title;
                sheet.Cells[row, 1].Style.Font.Bold = true;
                row++;
                if (headerItems != null)
                {
                    foreach (KeyValuePair<string, string> item in headerItems)
                    {
                        sheet.Cells[row, 1].Value = item.Key;
                        sheet.Cells[row, 2].Value = item.Value;
                        row++;
                    }
                }
                row++;

                List<int> columns = new List<int>();
                for (int i = 0; i < grid.Columns.Count || (grid.HeaderRow != null && i < grid.HeaderRow.Cells.Count); i++)
                {
                    bool visible = (i >= grid.Columns.Count || grid.Columns[i].Visible) && (grid.HeaderRow == null || i >= grid.HeaderRow.Cells.Count || grid.HeaderRow.Cells[i].Visible);
                    if (visible && (columnsToLeaveOut == null || !columnsToLeaveOut.Contains(i)))
                    {
                        columns.Add(i);
                    }
                }

                if (grid.HeaderRow != null)
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        sheet.Cells[row, c + 1].Value = CellText(grid.HeaderRow.Cells[columns[c]]);
                        sheet.Cells[row, c + 1].Style.Font.Bold = true;
                    }
                    row++;
                }
                foreach (GridViewRow gridRow in grid.Rows)
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        if (columns[c] < gridRow.Cells.Count)
                        {
                            sheet.Cells[row, c + 1].Value = CellText(gridRow.Cells[columns[c]]);
                        }
                    }
                    row++;
                }

                HttpResponse response = HttpContext.Current.Response;
                response.Clear();
                response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + ".xlsx\"");
                response.BinaryWrite(package.GetAsByteArray());
                response.End();
            }
        }

        /// <summary>
        /// The text a cell shows: its own text, or else the text of its visible controls (a label,
        /// a link, a checkbox's caption), without the markup.
        /// </summary>
        private static string CellText(TableCell cell)
        {
            string text = cell.Text;
            if (cell.Controls.Count > 0)
            {
                text = Regex.Replace(ControlText(cell), "<[^>]*>", " ");
            }
            return HttpUtility.HtmlDecode(Regex.Replace(text, "\\s+", " ")).Trim();
        }

        /// <summary>
        /// Read from the controls, not rendered: a postback control (a sort link, a LinkButton, an
        /// AutoPostBack checkbox) throws when it renders outside the page's Render.
        /// </summary>
        private static string ControlText(Control control)
        {
            if (!control.Visible || control is HiddenField)
            {
                return " ";
            }
            if (control is ITextControl)
            {
                return ((ITextControl)control).Text;
            }
            if (control is IButtonControl)
            {
                return ((IButtonControl)control).Text;
            }
            if (control is CheckBox)
            {
                return ((CheckBox)control).Text;
            }
            if (control is HyperLink)
            {
                return ((HyperLink)control).Text;
            }
            string text = " ";
            foreach (Control child in control.Controls)
            {
                text += ControlText(child) + " ";
            }
            return text;
        }
    }
}
