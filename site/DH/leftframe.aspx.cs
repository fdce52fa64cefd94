/*
 * Builds the left-frame menu as JavaScript text. Page_Load loads the user's purview into pview,
 * then builderPurview reads pview and emits an addtitle/additem call for each granted section, so
 * pview must be set before builderPurview runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class DH_leftframe : System.Web.UI.Page
{
    /// <summary>
    /// Assigned only in Page_Load when the login check passes.
    /// </summary>
    private DataOper.Purview pview;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (isLogin.isLoginSystem())
        {
            pview = new DataOper.Purview(new DataOper.User().getUserPurview(isLogin.getUser()));
        }
        else
        {
            isLogin.back(this.Page);
        }
    }
    public string builderPurview()
    {
        System.Text.StringBuilder bui;
        // With no purview entries, only the empty outlook object is created, so no menu sections
        // appear.
        if (pview.PurviewCount() > 0)
        {
            bui = new System.Text.StringBuilder();
            bui.AppendLine("var outlookbar=new outlook();");
            if (pview.AppLook())
            {
                // Each addtitle result is stored in t, so the additem lines that follow attach to
                // the most recent title.
                bui.AppendLine("t=outlookbar.addtitle('基本设置','管理首页',1);");
                bui.AppendLine("outlookbar.additem('评价标准设置',t,'../Admin/AppCriterion.aspx');");
                bui.AppendLine("outlookbar.additem('登录密码修改',t,'../Admin/AdminPs.aspx');");
                // This item needs both AppLook and DepartmentInsert, because it sits inside the
                // AppLook branch.
                if (pview.DepartmentInsert())
                {
                    bui.AppendLine("outlookbar.additem('系部设置',t,'../Admin/Department.aspx');");
                }
            }
            if (pview.UserLook())
            {
                bui.AppendLine("t=outlookbar.addtitle('用户管理','管理首页',1);");
                bui.AppendLine("outlookbar.additem('用户管理',t,'../Admin/UserOper.aspx');");
            }
            if (pview.StudentLook())
            {
               bui.AppendLine("t=outlookbar.addtitle('学生管理','管理首页',1);");
                bui.AppendLine("outlookbar.additem('学生管理',t,'../Admin/StudentList.aspx');");
            }
            if (pview.ClassLook())
            {
                bui.AppendLine("t=outlookbar.addtitle('班级管理','管理首页',1);");
                bui.AppendLine("outlookbar.additem('班级管理',t,'../Admin/Class.aspx');");
            }
            // This section and its first item appear whenever the count is above zero; only the
            // setting item depends on DGXXEdit.
            bui.AppendLine("t=outlookbar.addtitle('定岗实习','管理首页',1);");
            bui.AppendLine("outlookbar.additem('定岗实习推荐标准',t,'../Admin/DingGangsxLook.aspx');");
            if (pview.DGXXEdit())
            {
                bui.AppendLine("outlookbar.additem('设置定岗实习推荐标准',t,'../Admin/DingGangsxSet.aspx');");
            }
            return bui.ToString();
        }
        else
        {
         return "var outlookbar=new outlook();\n";
        }
    }
        
}
