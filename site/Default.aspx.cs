/*
 * Handles the login form: the submit handler checks a one-time verification code against the
 * session, verifies credentials through DataOper.User.Login, rejects disabled accounts, then
 * issues user-ID and name cookies and redirects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class _Default : System.Web.UI.Page
{


    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void btn_sumbit_Click(object sender, EventArgs e)
    {
        string yzm = txtYZM.Text;
        object checkCode = Session["CheckCode"];

        // Clearing the session value makes each code good for one attempt only; the local copy is
        // still used for the comparison.
        Session["CheckCode"] = null;
        ViewState["CheckCode"] = checkCode;
        // A missing session code fails, and the comparison ignores case.
        if (checkCode == null || yzm.ToLower() != ViewState["CheckCode"].ToString().ToLower())
        {
            DataOper.Oper.MessagePop(this, "验证码输入不正确!");
            return;
        }


        //获取用户名密码
        string username = txtUsername.Text;
        string password = txtpassword.Text;
        if (username == "" || password == "")
        {
            // Empty fields return silently, with no message.
            return;
        }
        DataOper.User user = new DataOper.User();
        DataRow dr = user.Login(username, password);
        if (dr == null)
        {
            DataOper.Oper.Reload(this, "用户名或密码错误！");

            return;
        }
        // A true Enter column blocks the account.
        if (Convert.ToBoolean(dr["Enter"].ToString()))
        {
            DataOper.Oper.Reload(this, "该用户已禁止登录！");

            return;
        }

        HttpCookie cookie = new HttpCookie("@UserName");
        // The cookie stores the ID as returned by isLogin.protectUser, not the raw ID.
        cookie.Value = isLogin.protectUser(dr["UserID"].ToString());

        HttpCookie nameCookie = new HttpCookie("@Name");
        // URL-encoding keeps non-ASCII names valid in the cookie header.
        nameCookie.Value = HttpUtility.UrlEncode(dr["TeacherName"].ToString());

        Response.AppendCookie(cookie);
        Response.AppendCookie(nameCookie);
        Response.Redirect("DH/index.aspx",true);

    }
}
