/*
 * Builds the user page on its first load. It sends strangers back, ends the response for users
 * without the look right, and writes each user right as a JavaScript boolean into pviewlist for
 * the page's script.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DataOper;

public partial class Admin_UserOper : System.Web.UI.Page
{
  public int PageCount;
  protected void Page_Load(object sender, EventArgs e)
  {
     if (!isLogin.isLoginSystem())
     {
        isLogin.back(Page);
     }
     if (!IsPostBack)
     {
        // Rights are read once for the signed-in user, and every check below uses this Purview.
        Purview p = new Purview(new User().getUserPurview(isLogin.getUser()));
        if(!p.UserLook())
        {
          Context.Response.Write("你没有查看权限！");
          Context.Response.End();
        }
        // bool.ToString gives True or False, which is lowered here to the JavaScript literals true
        // and false.
        pviewlist.AppendLine("var UserAdd = " + p.UserAdd().ToString().ToLower() + ";");
        pviewlist.AppendLine("var UserDelete = " + p.UserDelete().ToString().ToLower() + ";");
        pviewlist.AppendLine("var UserEdit = " + p.UserEdit().ToString().ToLower() + ";");
        pviewlist.AppendLine("var UserPurviewEdit = " + p.UserPurviewEdit().ToString().ToLower() + ";");
        pviewlist.AppendLine("var UserEnterSet = " + p.UserEnterSet().ToString().ToLower() + ";");   
        
        User u = new User();
        // PageCount holds the total user count from SelectCount and is set only on the first load.
        PageCount = u.SelectCount();
      }
  }
  public StringBuilder sb = new StringBuilder();
  public StringBuilder pviewlist = new System.Text.StringBuilder();


}
