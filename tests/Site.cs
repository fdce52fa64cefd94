using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Configuration;
using System.Web.Script.Serialization;
using DataOper;
using Xunit;

// Reaches the site that ./run test serves, as a browser would.
static class Site
{
    public const string Root = "http://127.0.0.1:8080/";

    /// <summary>Read from App.config before System.Web (JavaScriptSerializer, HttpContext) takes over the configuration:
    /// the connection string, and the site's machineKey, which System.Web takes only from a hosted site's Web.config,
    /// so that a test seals the sign-in cookie as the site does. True once done; Site's first use does it.</summary>
    public static readonly bool Configured;

    static Site()
    {
        Assert.NotNull(SqlHelper.conn);
        var keys = (MachineKeySection)ConfigurationManager.GetSection("system.web/machineKey");
        var used = (MachineKeySection)WebConfigurationManager.GetWebApplicationSection("system.web/machineKey");
        used.ValidationKey = keys.ValidationKey;
        used.DecryptionKey = keys.DecryptionKey;
        used.Validation = keys.Validation;
        used.Decryption = keys.Decryption;
        Configured = true;
    }

    /// <summary>A browser; signed in as the user when one is given (the cookies Default.aspx sets).</summary>
    public static HttpClient Browser(object userId = null)
    {
        var cookies = new CookieContainer();
        if (userId != null)
        {
            cookies.Add(new Uri(Root), new Cookie("@UserName", isLogin.protectUser(userId.ToString())));
            cookies.Add(new Uri(Root), new Cookie("@Name", Uri.EscapeDataString("测试老师")));
        }
        return new HttpClient(new HttpClientHandler { CookieContainer = cookies, AllowAutoRedirect = false }) { BaseAddress = new Uri(Root) };
    }

    public static string Get(this HttpClient b, string url) => b.GetStringAsync(url).Result;

    /// <summary>Posts a page's form back with its hidden fields, the given fields (a byte[] is a file) and the clicked button.</summary>
    public static HttpResponseMessage Post(this HttpClient b, string url, string button, params object[] fields) => b.Post(b, url, button, fields);

    /// <summary>Posts the form back with the hidden fields of the page as another browser got it.</summary>
    public static HttpResponseMessage Post(this HttpClient b, HttpClient page, string url, string button, params object[] fields)
    {
        var form = new MultipartFormDataContent();
        foreach (Match m in Regex.Matches(page.Get(url), "type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            form.Add(new StringContent(WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
        for (int i = 0; i < fields.Length; i += 2)
        {
            if (fields[i + 1] is byte[] file) form.Add(new ByteArrayContent(file), (string)fields[i], "upload.BAK");
            else form.Add(new StringContent((string)fields[i + 1]), (string)fields[i]);
        }
        form.Add(new StringContent("x"), button);
        return b.PostAsync(url, form).Result;
    }

    public static string Submit(this HttpClient b, string url, string button, params object[] fields) =>
        b.Post(url, button, fields).Content.ReadAsStringAsync().Result;

    /// <summary>Sends an action to a list page's handler; gives its JSON answer.</summary>
    public static Dictionary<string, object> Call(this HttpClient b, string handler, params string[] fields)
    {
        var form = new Dictionary<string, string>();
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        string json = b.PostAsync(handler, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
    }

    /// <summary>Asserts that the handler did the action (its answer is a message, not an error).</summary>
    public static void Ok(Dictionary<string, object> answer) =>
        Assert.True(answer.ContainsKey("message"), answer.ContainsKey("error") ? (string)answer["error"] : "no message");

    /// <summary>The row of the handler's last page (where new rows land) whose column holds the value.</summary>
    public static Dictionary<string, object> Last(this HttpClient b, string handler, string column, string value, params string[] filter)
    {
        int pages = ((int)b.Call(handler, new[] { "action", "list" }.Concat(filter).ToArray())["count"] + 9) / 10;
        return Rows(b.Call(handler, new[] { "action", "list", "page", pages.ToString() }.Concat(filter).ToArray())).FirstOrDefault(r => Equals(r[column], value));
    }

    /// <summary>The rows of a handler's answer.</summary>
    public static Dictionary<string, object>[] Rows(Dictionary<string, object> answer, string key = "rows") => ((object[])answer[key]).Cast<Dictionary<string, object>>().ToArray();

    /// <summary>A new user holding the given rights; gives the user's id.</summary>
    public static int NewUser(string purview, string password = "pw")
    {
        string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        var u = new User();
        object id = u.Insert("老师" + name, name, password, "");
        u.UserPurview(purview, id);
        return Convert.ToInt32(id);
    }

    public static string All = string.Join(",", Enumerable.Range(1, 46));
}
