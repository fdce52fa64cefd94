/*
 * Serves the first load of the criteria admin page. It stops with a message when the user lacks
 * the view permission. Otherwise it writes the four App* permissions as JavaScript variable lines
 * into pviewlist for the page markup, and stores the total criteria count in PageCount.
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

public partial class Admin_AppCriterion : System.Web.UI.Page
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
            // The permission checks and the count run only on the first GET and not on postbacks,
            // so pviewlist and PageCount stay empty after a postback.
            Purview p = new Purview(new User().getUserPurview(isLogin.getUser()));
            if (!p.AppLook())
            {
                Context.Response.Write("你没有查看权限！");
                Context.Response.End();
            }
            // bool.ToString() gives "True" or "False", and lowercasing turns it into a valid
            // JavaScript literal such as "var AppLook = true;".
            pviewlist.AppendLine("var AppLook = " + p.AppLook().ToString().ToLower() + ";");
            pviewlist.AppendLine("var AppAdd = " + p.AppAdd().ToString().ToLower() + ";");
            pviewlist.AppendLine("var AppEdit = " + p.AppEdit().ToString().ToLower() + ";");
            pviewlist.AppendLine("var AppDelete = " + p.AppDelete().ToString().ToLower() + ";");

            Criterion C = new Criterion();
            PageCount = C.SelectCount();
        }
  }
  public StringBuilder sb = new StringBuilder();
  public StringBuilder pviewlist = new System.Text.StringBuilder();
}
