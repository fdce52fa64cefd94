/*
 * Loads the department page on the first request. It stores the department count in PageCount and
 * turns away users without DepartmentInsert purview. It then writes the insert, edit and delete
 * rights as JavaScript variable lines into pmtlist.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using DataOper;

public partial class Admin_Department : System.Web.UI.Page
{
  public int PageCount;
   public StringBuilder pmtlist = new System.Text.StringBuilder();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!isLogin.isLoginSystem())
        {
            isLogin.back(Page);
        }
      if (!IsPostBack)
        {
            Department d = new Department();
            PageCount = d.SelectCount();
            Purview p=new Purview(new User().getUserPurview(isLogin.getUser()));
            // Entry depends on the insert right, not on a view right, so a user who can only edit
            // or delete is still turned away.
            if(!p.DepartmentInsert())
            {
                Context.Response.Write("你没有录入系部的权限！");
                Context.Response.End();
            }
            
        pmtlist.AppendLine("var DepartInsert = "+p.DepartmentInsert().ToString().ToLower()+";");
        pmtlist.AppendLine("var DepartEdit = "+p.DepartmentEdit().ToString().ToLower()+";");
        pmtlist.AppendLine("var DepartDelete = "+p.DepartmentDelete().ToString().ToLower()+";");
        }
    }
}
