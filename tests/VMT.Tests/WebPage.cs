using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using OfficeOpenXml;
using Xunit;

namespace VMT.Tests
{
    /// <summary>
    /// A page as a browser holds it: its HTML and the form fields it would send back. Controls are
    /// named by their ids; Click and Event post the page back as a button or an AutoPostBack does.
    /// </summary>
    public sealed class WebPage
    {
        private readonly Site site;
        private readonly string user;
        private readonly string path;

        public HttpStatusCode Status;
        public string Location;
        public string Html = "";
        public string ContentType;
        public byte[] Body;
        public Dictionary<string, string> Form = new Dictionary<string, string>();

        private WebPage(Site site, string user, string path)
        {
            this.site = site;
            this.user = user;
            this.path = path;
        }

        public static WebPage Get(Site site, string user, string path)
        {
            return new WebPage(site, user, path).Send(null);
        }

        /// <summary>The texts of the alerts that the page's scripts raise.</summary>
        public List<string> Alerts
        {
            get { return Regex.Matches(Html, @"alert\('((?:[^'\\]|\\.)*)'\)").Cast<Match>().Select(m => m.Groups[1].Value).ToList(); }
        }

        /// <summary>The index of the grid's data row that shows the text (the grid has a header row).</summary>
        public int RowOf(string gridId, string text)
        {
            int start = Html.IndexOf("_" + gridId + "\"");
            int at = Html.IndexOf(text, start);
            return Regex.Matches(Html.Substring(start, at - start), "<tr").Count - 2;
        }

        /// <summary>The form name of a control in the grid row that shows the text (data rows are ctl02, ctl03, ...).</summary>
        public string InRow(string gridId, string text, string controlId)
        {
            return NameOf(gridId) + "$ctl" + (RowOf(gridId, text) + 2).ToString("00") + "$" + controlId;
        }

        /// <summary>The texts of the cells of the downloaded workbook's first sheet, row by row.</summary>
        public List<string> SheetTexts
        {
            get
            {
                Assert.Equal(HttpStatusCode.OK, Status);
                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ContentType);
                using (ExcelPackage package = new ExcelPackage(new MemoryStream(Body)))
                {
                    ExcelWorksheet sheet = package.Workbook.Worksheets[1];
                    return Enumerable.Range(1, sheet.Dimension.End.Row)
                        .SelectMany(r => Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[r, c].Text)).ToList();
                }
            }
        }

        public WebPage Set(string id, string value)
        {
            Form[NameOf(id)] = value;
            return this;
        }

        /// <summary>Selects the option of a dropdown whose text is the given one.</summary>
        public WebPage Choose(string id, string text)
        {
            string name = NameOf(id);
            Match select = Regex.Match(Html, "<select[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            Match option = Regex.Matches(select.Groups[1].Value, "<option[^>]*value=\"([^\"]*)\"[^>]*>(.*?)</option>", RegexOptions.Singleline)
                .Cast<Match>().First(m => WebUtility.HtmlDecode(m.Groups[2].Value).Trim() == text);
            return Set(id, WebUtility.HtmlDecode(option.Groups[1].Value));
        }

        public WebPage Click(string id)
        {
            Dictionary<string, string> form = new Dictionary<string, string>(Form);
            string name = NameOf(id);
            form[name] = WebUtility.HtmlDecode(Regex.Match(Html, "name=\"" + Regex.Escape(name) + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value);
            return new WebPage(site, user, path).Send(form);
        }

        /// <summary>A postback raised by a control's script, as __doPostBack(target, argument).</summary>
        public WebPage Event(string id, string argument = "")
        {
            Dictionary<string, string> form = new Dictionary<string, string>(Form);
            form["__EVENTTARGET"] = NameOf(id);
            form["__EVENTARGUMENT"] = argument;
            return new WebPage(site, user, path).Send(form);
        }

        /// <summary>The control's name in the form: its id, under the master page's prefix if it has one.</summary>
        public string NameOf(string id)
        {
            Match match = Regex.Match(Html, "(?:['\"]|&#39;)((?:\\w+\\$)*" + Regex.Escape(id) + ")(?:['\"]|&#39;)");
            return match.Success ? match.Groups[1].Value : id;
        }

        private WebPage Send(Dictionary<string, string> form)
        {
            using (HttpClientHandler handler = new HttpClientHandler { AllowAutoRedirect = false })
            using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromMinutes(3) })
            {
                if (user != null)
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":")));
                }
                HttpResponseMessage response = form == null
                    ? client.GetAsync(site.Url + path).Result
                    : client.PostAsync(site.Url + path, new FormUrlEncodedContent(form)).Result;
                Status = response.StatusCode;
                Location = response.Headers.Location == null ? null : response.Headers.Location.ToString();
                ContentType = response.Content.Headers.ContentType == null ? null : response.Content.Headers.ContentType.MediaType;
                Body = response.Content.ReadAsByteArrayAsync().Result;
                Html = Encoding.UTF8.GetString(Body);
            }
            ReadForm();
            return this;
        }

        // The fields that a browser sends: inputs but buttons, checked boxes only, the selected
        // (or first) option of a dropdown, and textareas.
        private void ReadForm()
        {
            foreach (Match input in Regex.Matches(Html, "<input\\b([^>]*)>"))
            {
                Dictionary<string, string> a = Attributes(input.Groups[1].Value);
                string type = a.ContainsKey("type") ? a["type"].ToLowerInvariant() : "text";
                if (!a.ContainsKey("name") || a.ContainsKey("disabled") || type == "submit" || type == "button" || type == "image" || ((type == "checkbox" || type == "radio") && !a.ContainsKey("checked")))
                {
                    continue;
                }
                Form[a["name"]] = a.ContainsKey("value") ? a["value"] : (type == "checkbox" || type == "radio" ? "on" : "");
            }
            foreach (Match select in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                Dictionary<string, string> a = Attributes(select.Groups[1].Value);
                List<Dictionary<string, string>> options = Regex.Matches(select.Groups[2].Value, "<option\\b([^>]*)>").Cast<Match>().Select(m => Attributes(m.Groups[1].Value)).ToList();
                Dictionary<string, string> chosen = options.FirstOrDefault(o => o.ContainsKey("selected")) ?? (a.ContainsKey("size") || a.ContainsKey("multiple") ? null : options.FirstOrDefault());
                if (a.ContainsKey("name") && chosen != null && !a.ContainsKey("disabled"))
                {
                    Form[a["name"]] = chosen["value"];
                }
            }
            foreach (Match area in Regex.Matches(Html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline))
            {
                Form[Attributes(area.Groups[1].Value)["name"]] = WebUtility.HtmlDecode(area.Groups[2].Value);
            }
        }

        private static Dictionary<string, string> Attributes(string text)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(text, "([\\w-]+)(?:=\"([^\"]*)\")?"))
            {
                attributes[m.Groups[1].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(m.Groups[2].Value);
            }
            return attributes;
        }
    }
}
