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
        if (!IsPostBack)
        {

            string qqs = Guid.NewGuid().ToString();
        }
    }
    protected void btn_sumbit_Click(object sender, EventArgs e)
    {
        string yzm = txtYZM.Text;
        object re = Session["CheckCode"];

        Session["CheckCode"] = null;
        ViewState["CheckCode"] = re;
        if (re == null || yzm.ToLower() != ViewState["CheckCode"].ToString().ToLower())
        {
            DataOper.Oper.MessagePop(this, "验证码输入不正确!");
            return;
        }


        //获取用户名密码
        string us = txtUsername.Text;
        string ps = txtpassword.Text;
        if (us == "" || ps == "")
        {
            return;
        }
        DataOper.User user = new DataOper.User();
        DataRow dr = user.Login(us, ps);
        if (dr == null)
        {
            DataOper.Oper.Reload(this, "用户名或密码错误！", new string[0]);

            return;
        }
        if (Convert.ToBoolean(dr["Enter"].ToString()))
        {
            DataOper.Oper.Reload(this, "该用户已禁止登录！", new string[0]);

            return;
        }

        HttpCookie cookie = new HttpCookie("@UserName");
        cookie.Value = isLogin.protectUser(dr["UserID"].ToString());

        HttpCookie cookie2 = new HttpCookie("@Name");
        cookie2.Value = HttpUtility.UrlEncode(dr["TeacherName"].ToString());

        Response.AppendCookie(cookie);
        Response.AppendCookie(cookie2);
        Response.Redirect("DH/index.aspx",true);

    }
}
