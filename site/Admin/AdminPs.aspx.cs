/*
 * Changes a signed-in user's password. The button handler first checks the entered username and
 * old password through User.Login. It then checks that the two new-password boxes match, and only
 * then calls UpdatePs with the UserID taken from the returned login row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DataOper;

public partial class Admin_AdminPs : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!isLogin.isLoginSystem())
        {
            isLogin.back(Page);
        }

    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string username = this.txtUsername.Text.Trim();
        string txtOldPs = this.txtPassword.Text.Trim();
        User u = new User();
       DataRow result = u.Login(username, txtOldPs); 
        // A null row is treated as a failed credential check, so the page reloads with an error
        // and nothing is updated.
        if(result==null)
        {
          Oper.Reload(this,"用户名或密码错误");
          return;        
        }
        
        string txtNewPs = this.txtNewPassword.Text.Trim();
        if (txtNewPs != this.txtNewPasswordTow.Text.Trim())
        {
            Oper.Reload(this, "两次密码输入不一致");
            return;          
        }
        
        bool isok = u.UpdatePs(result["UserID"],txtNewPs);
        if(isok)
        {
        Oper.MessagePop(this,"已修改口令");
        return;
        }
        Oper.MessagePop(this, "错误口令修改失败");
    }
}
