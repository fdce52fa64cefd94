/*
 * Provides static helpers for Web Forms pages: browser alerts and redirects, list and grid
 * helpers, SQL WHERE building, generated IDs, MD5 hashing, Excel export and file upload.
 * Page-bound helpers either register a startup script on the Page, which runs after the page
 * renders, or write a script straight into the response and end it. Helpers that end the response
 * stop the request, so nothing after them in the caller runs. ExportDsToXls builds its output with
 * ExportTable, and MessageSet and MessageDelete pick which text to pass to MessagePop.
 */
namespace DataOper
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class Oper
    {
        /// <summary>
        /// Registers under the fixed key "a" with addTags true, so the script tags are added here.
        /// ClientScriptManager keeps only the first script for a given type and key, so a second
        /// MessagePop on the same page in one request shows nothing.
        /// </summary>
        public static void MessagePop(Page page, string message)
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), "a", "alert('" + message.ToString() + "');", true);
        }

        /// <summary>
        /// Writes the back-navigation script and ends the response, so the rest of the page never
        /// renders.
        /// </summary>
        public static void BackPage(Page page)
        {
            page.Response.Write("<script>history.back();</script>");
            page.Response.End();
        }

        /// <summary>
        /// Sends the browser back to the current URL with extra query parts appended, after an
        /// optional alert; an empty or null message skips the alert. Each item in param should
        /// already be a "name=value" pair.
        /// </summary>
        public static void Reload(Page page, string message, params string[] param)
        {
            string format = "<script>alert(\"{0}\");window.location.href='{1}';</script>";
            string locationFormat = "<script>window.location.href=\"{0}\";</script>";
            string url = page.Request.Url.OriginalString;
            if ((param != null) && (param.Length > 0))
            {
                // Example: for "/a.aspx?x=1" with params "p=2","q=3" the URL becomes
                // "/a.aspx?x=1&p=2&q=3"; for "/a.aspx" it becomes "/a.aspx?p=2&q=3".
                if (page.Request.Url.OriginalString.IndexOf("?") != -1)
                {
                    for (int i = 0; i < param.Length; i++)
                    {
                        url = url + "&" + param[i];
                    }
                }
                else
                {
                    for (int i = 0; i < param.Length; i++)
                    {
                        if (i == 0)
                        {
                            url = url + "?" + param[i];
                        }
                        else
                        {
                            url = url + "&" + param[i];
                        }
                    }
                }
            }
            // The URL is JavaScript-string encoded, so quotes or backslashes in it cannot end the
            // script string literal early.
            url = HttpUtility.JavaScriptStringEncode(url);
            string script = string.IsNullOrEmpty(message) ? string.Format(locationFormat, url) : string.Format(format, message, url);
            page.Response.Write(script);
            // Ending the response makes the written script the last output the browser receives.
            page.Response.End();
        }

        /// <summary>
        /// Unlike Reload, the first param is always joined with "?", so the given url must not
        /// already hold a query string. It then ends the response the same way.
        /// </summary>
        public static void Location(Page page, string url, string message, params string[] param)
        {
            string format = "<script>alert(\"{0}\");window.location.href='{1}';</script>";
            string locationFormat = "<script>window.location.href=\"{0}\";</script>";
            if ((param != null) && (param.Length > 0))
            {
                for (int i = 0; i < param.Length; i++)
                {
                    if (i == 0)
                    {
                        url = url + "?" + param[i];
                    }
                    else
                    {
                        url = url + "&" + param[i];
                    }
                }
            }
            string script = string.IsNullOrEmpty(message) ? string.Format(locationFormat, url) : string.Format(format, message, url);
            page.Response.Write(script);
            page.Response.End();
        }

        /// <summary>
        /// Binds a list control to a table by position: column 0 supplies item values and column 1
        /// the display text, read through Caption, which defaults to the column name. The table
        /// needs at least two columns.
        /// </summary>
        public static void FillDwList(DataTable data, ListControl ddlist, bool isInsertSelect)
        {
            DataView defaultView = data.DefaultView;
            ddlist.DataValueField = defaultView.Table.Columns[0].Caption;
            ddlist.DataTextField = defaultView.Table.Columns[1].Caption;
            ddlist.DataSource = defaultView;
            ddlist.DataBind();
            if (isInsertSelect)
            {
                // The placeholder is appended after the bound items, not inserted first, and
                // setting Text to "0" selects it by value.
                ddlist.Items.Add(new ListItem("选择", "0"));
                ddlist.Text = "0";
            }
        }

        public static void MessageSet(Page page, bool isok, string okMsg, string notMsg)
        {
            if (isok)
            {
                MessagePop(page, okMsg);
            }
            else
            {
                MessagePop(page, notMsg);
            }
        }

        /// <summary>
        /// Shows one of two fixed messages for the outcome of a delete, through MessagePop and
        /// under its single script key.
        /// </summary>
        public static void MessageDelete(Page page, bool isok)
        {
            if (isok)
            {
                MessagePop(page, "已完成删除操作！");
            }
            else
            {
                MessagePop(page, "错误 删除操作失败！");
            }
        }

        /// <summary>
        /// Passes no addTags argument, so the script tags are written here, with a trailing
        /// semicolon. Its key differs from MessagePop's, so both can appear on the same page.
        /// </summary>
        public static void ExeScript(Page page, string script)
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), "消息", " <script>" + script + ";</script>");
        }

        public static void ResponseMessagePop(string message)
        {
            HttpContext.Current.Response.Write("<script>alert('" + message + "');</script>");
        }

        /// <summary>
        /// Sets the parent window's location, then removes the element with id 'dialogCase' from
        /// the parent document.
        /// </summary>
        public static void dialogclose(Page page, string url)
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), "conn", "<script>window.parent.location.href='" + url + "';window.parent.document.body.removeChild(window.parent.document.getElementById('dialogCase'));</script>");
        }

        /// <summary>
        /// Joins conditions with " AND " after a leading " Where "; an empty list gives "".
        /// Example: ["a=1","b=2"] gives " Where a=1 AND b=2".
        /// </summary>
        public static string concatWhere(List<string> list)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i == 0)
                {
                    builder.Append(" Where ");
                }
                builder.Append(list[i]);
                if (i != (list.Count - 1))
                {
                    builder.Append(" AND ");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// The milliseconds are appended without padding, so they add one to three digits and the
        /// length of the result varies.
        /// </summary>
        public static string DateTimeID()
        {
            return (DateTime.Now.ToString("yyyyMMddHHmm") + DateTime.Now.Millisecond.ToString());
        }

        /// <summary>
        /// Appends an eight-digit timestamp (12-hour clock) to the id's digits, parses the result
        /// as Int64 and returns it in hexadecimal. An int has at most ten digits, so the joined
        /// string fits in an Int64.
        /// </summary>
        public static string CodeID(int id)
        {
            return Convert.ToString(Convert.ToInt64(id.ToString() + DateTime.Now.ToString("yyMMddhh")), 16);
        }

        /// <summary>
        /// Collects DataKeys[key] for every row whose checkbox named chekName is checked, as a
        /// comma list, with each key wrapped in single quotes when isChar is true. Example: checked
        /// keys 3 and 8 give "3,8" or "'3','8'". Each row must contain a CheckBox with that ID,
        /// since the cast assumes it.
        /// </summary>
        public static string AllSelectItem(GridView Gridview, string chekName, string key, bool isChar)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < Gridview.Rows.Count; i++)
            {
                if (((CheckBox) Gridview.Rows[i].FindControl(chekName)).Checked)
                {
                    if (isChar)
                    {
                        builder.Append("'");
                        builder.Append(Gridview.DataKeys[i][key].ToString());
                        builder.Append("'");
                    }
                    else
                    {
                        builder.Append(Gridview.DataKeys[i][key].ToString());
                    }
                    builder.Append(',');
                }
            }
            string keys = builder.ToString();
            // Every key is followed by a comma, so the last character is dropped; when nothing is
            // checked the empty string is returned as is.
            return ((keys == "") ? keys : keys.Substring(0, keys.Length - 1));
        }

        /// <summary>
        /// Delegates to FormsAuthentication, which returns the hash as upper-case hexadecimal text.
        /// </summary>
        public static string MD5(string Password)
        {
            return FormsAuthentication.HashPasswordForStoringInConfigFile(Password, "MD5");
        }

        /// <summary>
        /// Renders every table in the DataSet as its own HTML table: a bold header row of column
        /// names, then one row per data row. Cell values are written as their ToString text.
        /// </summary>
        public static string ExportTable(DataSet ds)
        {
            StringBuilder builder = new StringBuilder();
            foreach (DataTable table in ds.Tables)
            {
                builder.Append("<table cellspacing=\"0\" cellpadding=\"5\" rules=\"all\" border=\"1\" style=\"vnd.ms-excel.numberformat:@\">");
                builder.Append("<tr style=\"font-weight: bold; white-space: nowrap;\">");
                foreach (DataColumn column in table.Columns)
                {
                    builder.Append("<td>" + column.ColumnName + "</td>");
                }
                builder.Append("</tr>");
                foreach (DataRow row in table.Rows)
                {
                    builder.Append("<tr>");
                    foreach (DataColumn column in table.Columns)
                    {
                        // Cells in these two named columns get the Excel text number format, so
                        // long digit strings keep leading zeros and are not shown in scientific
                        // notation.
                        if (column.ColumnName.Equals("证件编号") || column.ColumnName.Equals("报名编号"))
                        {
                            builder.Append("<td style=\"vnd.ms-excel.numberformat:@\">" + row[column].ToString() + "</td>");
                        }
                        else
                        {
                            builder.Append("<td>" + row[column].ToString() + "</td>");
                        }
                    }
                    builder.Append("</tr>");
                }
                builder.Append("</table>");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Replaces the page output with the HTML tables from ExportTable, sent as an .xls
        /// attachment. Clearing the response and setting the headers must happen before the write,
        /// and Response.End stops the page from appending its own markup.
        /// </summary>
        public static void ExportDsToXls(Page page, string fileName, DataSet ds)
        {
            page.Response.Clear();
            page.Response.Buffer = true;
            page.Response.Charset = "UTF-8";
            // The file name gets a "_yyMMdd_hhmm" suffix and the .xls extension.
            page.Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpContext.Current.Server.UrlPathEncode(fileName) + DateTime.Now.ToString("_yyMMdd_hhmm") + ".xls");
            page.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            page.Response.ContentType = "application/ms-excel";
            page.EnableViewState = false;
            page.Response.Write(ExportTable(ds));
            page.Response.End();
        }

        /// <summary>
        /// Saves one posted file after checking its size and extension. Every failure is reported
        /// by throwing an Exception whose message is meant for the user: no file, too large, wrong
        /// type or a failed save.
        /// </summary>
        public static void Upload(FileUpload myFileUpload, string[] allowExtensions, int maxLength, string savePath, string saveName)
        {
            bool allowed = false;
            if (myFileUpload.HasFile)
            {
                // Integer division rounds down to whole megabytes. Example with maxLength 2:
                // 2,097,151 bytes counts as 1 and passes, while 2,097,152 counts as 2 and is
                // rejected.
                if ((myFileUpload.PostedFile.ContentLength / 1024) / 1024 >= maxLength)
                {
                    throw new Exception("只能上传小于" + maxLength + "M的文件！");
                }
                string extension = System.IO.Path.GetExtension(myFileUpload.FileName);
                extension = extension.ToLower();
                string extensions = "";
                for (int i = 0; i < allowExtensions.Length; i++)
                {
                    extensions = extensions + ((i == (allowExtensions.Length - 1)) ? allowExtensions[i] : (allowExtensions[i] + ","));
                    // The extension is lower-cased and includes its dot (".jpg"), so allowed
                    // entries must be written the same way to match. The loop also builds the
                    // comma list used in the rejection message.
                    if (extension == allowExtensions[i])
                    {
                        allowed = true;
                    }
                }
                if (allowed)
                {
                    try
                    {
                        // savePath is joined directly to the name, so it must end with a path
                        // separator. An empty saveName keeps the client's file name.
                        string filename = savePath + ((saveName == "") ? myFileUpload.FileName : saveName);
                        myFileUpload.SaveAs(filename);
                    }
                    catch (Exception exception)
                    {
                        throw new Exception(exception.Message);
                    }
                }
                else
                {
                    throw new Exception("文件格式不符，可以上传的文件格式为：" + extensions);
                }
            }
            else
            {
                throw new Exception("请选择要上传的文件！");
            }
        }
    }
}
