/*
 * Checks sign-in from both sides. Over HTTP it covers the form, the check-code image and the pages
 * that need a cookie. In-process, SignIn runs Default's click handler with a session holding a
 * known code, and the cookies that run sets are then sent from a plain HttpClient to see which
 * pages open.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using DataOper;
using Xunit;

public class SignInTests
{
    [Fact]
    public void SignInFormDrawsCheckCodeAndRefusesAWrongOne()
    {
        HttpClient b = Site.Browser();
        string page = b.Get("Default.aspx");
        foreach (string part in new[] { "txtUsername", "txtpassword", "txtYZM", "btn_sumbit", "src=\"CheckCode.aspx\"" })
            Assert.Contains(part, page);
        HttpResponseMessage image = b.GetAsync("CheckCode.aspx").Result;
        Assert.Equal("image/png", image.Content.Headers.ContentType.MediaType);
        using (var bmp = new Bitmap(new MemoryStream(image.Content.ReadAsByteArrayAsync().Result)))
            Assert.True(bmp.Width > 40);
        // The code 0000 can never be drawn, because CheckCode leaves 0 out of its characters, so
        // this answer is always wrong.
        string answer = b.Submit("Default.aspx", "btn_sumbit", "txtUsername", "admin", "txtpassword", "admin", "txtYZM", "0000");
        Assert.Contains("验证码输入不正确", answer);
    }

    /// <summary>Runs Default's own click handler in-process, the check code placed in its session.</summary>
    internal static HttpContext SignIn(string user, string password, string code = "AB12")
    {
        Assert.True(Site.Configured);  // App.config read before System.Web takes over the configuration
        var page = new _Default();
        var output = new StringWriter();
        // The request and response are built by hand, and the response writes into output, which
        // is read back after the handler has run.
        var context = new HttpContext(new HttpRequest("Default.aspx", Site.Root + "Default.aspx", ""), new HttpResponse(output));
        var session = new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        SessionStateUtility.AddHttpSessionStateToContext(context, session);
        // The session holds ab12 while the default typed code is AB12; the passing sign-in test
        // relies on the two matching regardless of case.
        context.Session["CheckCode"] = "ab12";
        // the page's own context, HttpContext.Current left unset: outside a hosted site, config reads then fall back to App.config
        foreach (var (field, value) in new (string, object)[] { ("_context", context), ("_request", context.Request), ("_response", context.Response) })
            typeof(System.Web.UI.Page).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, value);
        // Each text box is a new TextBox set into the page's private field, since no markup is
        // parsed to create the controls.
        foreach (var (name, text) in new[] { ("txtUsername", user), ("txtpassword", password), ("txtYZM", code) })
            typeof(_Default).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, new TextBox { Text = text });
        try
        {
            // The handler is private, so it is found by name and invoked; reflection wraps
            // anything it throws in TargetInvocationException.
            typeof(_Default).GetMethod("btn_sumbit_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { page, EventArgs.Empty });
        }
        catch (TargetInvocationException e) when (e.InnerException is System.Threading.ThreadAbortException)
        {
            // Redirect or End aborts the thread, and ResetAbort cancels the abort so the test can
            // go on to read the context.
            System.Threading.Thread.ResetAbort();
        }
        // The written text is kept in Items so tests can search it for messages.
        context.Items["output"] = output.ToString();
        return context;
    }

    /// <summary>A browser whose "@UserName" cookie holds the given value.</summary>
    static HttpClient Sending(string cookie)
    {
        var b = new HttpClient { BaseAddress = new Uri(Site.Root) };
        // A raw Cookie header sends the value without any sign-in, so a test can try any chosen
        // value.
        b.DefaultRequestHeaders.Add("Cookie", "@UserName=" + cookie);
        return b;
    }

    [Fact]
    public void RightCodeAndPasswordSetCookiesAndOpenMainScreen()
    {
        HttpContext c = SignIn("admin", "admin");
        // The cookie doesn't hold the bare user id 1, and sending the same value back opens the
        // frameset.
        Assert.NotEqual("1", c.Response.Cookies["@UserName"].Value);
        Assert.Contains("<frameset", Sending(c.Response.Cookies["@UserName"].Value).Get("DH/index.aspx"));
        Assert.EndsWith("DH/index.aspx", c.Response.RedirectLocation);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        HttpContext c = SignIn("admin", "nope");
        Assert.Contains("用户名或密码错误", (string)c.Items["output"]);
        Assert.DoesNotContain("@UserName", c.Response.Cookies.AllKeys);
    }

    [Fact]
    public void MenuHoldsOnlyTheUsersRights()
    {
        // A user with rights 31 and 43 sees the class and internship-standard pages and none of
        // the four others.
        string menu = Site.Browser(Site.NewUser("31,43")).Get("DH/leftframe.aspx");
        Assert.Contains("'../Admin/Class.aspx'", menu);
        Assert.Contains("'../Admin/DingGangsxLook.aspx'", menu);
        Assert.Contains("'../Admin/DingGangsxSet.aspx'", menu);
        foreach (string page in new[] { "UserOper", "AppCriterion", "StudentList", "Department" })
            Assert.DoesNotContain(page + ".aspx", menu);
        string none = Site.Browser(Site.NewUser("")).Get("DH/leftframe.aspx");
        Assert.Contains("var outlookbar=new outlook();", none);
        // With no rights the menu object is still made, but no title is added.
        Assert.DoesNotContain("addtitle", none);
    }

    [Fact]
    public void StrangersAreSentBackAndExitSignsOut()
    {
        string index = Site.Browser().Get("DH/index.aspx");
        Assert.Contains("/Default.aspx'", index);
        Assert.DoesNotContain("<frameset", index);
        Assert.Contains("<frameset", Site.Browser(1).Get("DH/index.aspx"));
        // A cookie holding just "1" doesn't open the main screen.
        Assert.DoesNotContain("<frameset", Sending("1").Get("DH/index.aspx"));
        HttpResponseMessage exit = Site.Browser(1).GetAsync("Exit.aspx").Result;
        Assert.Contains("location.href='Default.aspx'", exit.Content.ReadAsStringAsync().Result);
        // Exit answers with a Set-Cookie that empties @UserName and sets an expiry.
        Assert.Contains(exit.Headers.GetValues("Set-Cookie"), c => c.StartsWith("@UserName=;") && c.Contains("expires="));
    }
}
