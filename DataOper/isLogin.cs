/*
 * Checks and ends logins by reading request cookies and writing response cookies. The school side
 * uses "@S_UserName" together with "@Type", where "1" marks a student and "0" a parent. The
 * management side stores the user id in "@UserName", protected with MachineKey, and a login is
 * accepted only when getUser can unprotect it. back and UserExit write script that sends the top
 * window to Default.aspx and then end the response.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using DataOper;



public class isLogin
{
    //判断学生是否登录
    public static bool isStudentLoginSystem()
    {
        HttpCookie Objt_cook = HttpContext.Current.Request.Cookies["@S_UserName"];
        HttpCookie Objt_Type = HttpContext.Current.Request.Cookies["@Type"];
        if (Objt_cook != null && Objt_cook.Value != "" && Objt_Type != null && Objt_Type.Value != "" && Objt_Type.Value=="1")
        {
            return true;
        }
        else
            return false;

    }
    //判断是否登陆家长SCHOOL系统
    public static bool isParentLoginSystem()
    {
        HttpCookie Objt_cook = HttpContext.Current.Request.Cookies["@S_UserName"];
        HttpCookie Objt_Type = HttpContext.Current.Request.Cookies["@Type"];
        if (Objt_cook != null && Objt_cook.Value != "" && Objt_Type != null && Objt_Type.Value != "" && Objt_Type.Value == "0")
        {
            return true;
        }
        else
            return false;

    }
    //取出家长登陆账号
    public static string getClientUserName()
    {
        HttpCookie Objt_cook = HttpContext.Current.Request.Cookies["@S_UserName"];
         // No null check is made, so a missing "@S_UserName" cookie throws NullReferenceException;
         // call it only after one of the login checks has passed.
         return Objt_cook.Value;

    }
    //验证登陆MSChool-manage系统
    public static bool isLoginSystem()
    {
        HttpCookie Objt_cook = HttpContext.Current.Request.Cookies["@UserName"];
        // A non-empty cookie alone is not enough: getUser must also unprotect it, so an edited or
        // forged value fails here.
        if (Objt_cook != null && Objt_cook.Value !="" && getUser() != null)
            return true;
        else return false;
    }

    //客户端查询用户是否已经登陆
    public static bool isLoginSystem(bool notLoginBack, Page page)
    {
        bool _islogin = isLoginSystem();
        if (_islogin)
            return _islogin;
        // back ends the response, so when notLoginBack is true the page normally stops inside that
        // call instead of reaching the return.
        if (notLoginBack)
        {
            back(page);
            return _islogin;
        }
        return false;
    }
    
    /// <summary>
    /// MSChool-manage登陆名
    /// </summary>
    /// <returns></returns>
    public static string getClientUser()
    {
        HttpCookie toSchoolCook = HttpContext.Current.Request.Cookies["@S_UserName"];
        return toSchoolCook.Value;
    }
    //取出MSChool-manage系统用户名
    public static string getUserName()
    {
        HttpCookie Objt_cook = HttpContext.Current.Request.Cookies["@Name"];
        
        // The stored name is HTML-encoded, so a value such as "&amp;" comes back as "&"; a missing
        // cookie throws here as there is no null check.
        return System.Web.HttpUtility.HtmlDecode(Objt_cook.Value);
    }
    //取出MSChool-manage系统登陆名：Cookie 中以站点 machineKey 加密签名的用户编号，被改动或伪造时为 null
    public static string getUser()
    {
        HttpCookie Objt_cook = HttpContext.Current.Request.Cookies["@UserName"];
        try
        {
            // The purpose string "@UserName" must match the one in protectUser, or every existing
            // cookie fails to unprotect. A missing cookie, a bad token, or a failed check all land
            // in the catch below.
            return Encoding.UTF8.GetString(MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(Objt_cook.Value), "@UserName"));
        }
        catch (Exception)
        {
            return null;
        }
    }
    //登录时写入 Cookie "@UserName" 的值
    public static string protectUser(string userId)
    {
        // Produces the URL-token form that getUser decodes; both sides must keep the same purpose
        // string and the same machineKey.
        return HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Encoding.UTF8.GetBytes(userId), "@UserName"));
    }

    //弹出对话框并返回登陆页面

    public static void back(System.Web.UI.Page page)
    {
        page.Response.Write("<Script Language='JavaScript'>" +
                "if ( window.confirm('你还没有登录或登录超时！')) { top.location.href='"+ page.ResolveUrl("~/Default.aspx") + "' }" +
                "else{ top.location.href='"+page.ResolveUrl("~/Default.aspx") + "' } </script>");
        HttpContext.Current.Response.End();
        
    }
  
    /// <summary>
    ///用户退出登录
    /// </summary>
     public static void UserExit(Page page)
    {
        //清除Cookies
        HttpContext.Current.Response.Cookies["@UserName"].Value = "";
        // Setting the expiry in the past makes the browser drop the cookie, and the empty value
        // already fails isLoginSystem for this response.
        HttpContext.Current.Response.Cookies["@UserName"].Expires = DateTime.Now.AddDays(-1);
        HttpContext.Current.Response.Write("<script>window.top.location.href='Default.aspx';</script>");

        //清除缓存
        HttpContext.Current.Response.Buffer = true;
        // Together these lines mark the page as already expired and not cacheable, so the
        // browser's back button does not show a cached page after logout.
        HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddSeconds(-1);
        HttpContext.Current.Response.Expires = 0;
        HttpContext.Current.Response.CacheControl = "no-cache";
        HttpContext.Current.Response.End();
    }

     public static void ClientUserExit(Page page)
     {
         //清除Cookies
         HttpContext.Current.Response.Cookies["@S_UserName"].Value = "";
         // The response is not ended here, so the calling page goes on running; the blank
         // "@S_UserName" value alone makes both school-side login checks return false.
         HttpContext.Current.Response.Cookies["@S_Name"].Expires = DateTime.Now.AddDays(-1);
     }
     /// <summary>
     /// 用户退出登陆
     /// </summary>
     public static void UserExit()
     {
         // Passing null is allowed because UserExit(Page) never reads its page argument.
         UserExit(null);
     }
}
