/*
 * Prepares the class-management page on the first request only. Users whose purview lacks
 * ClassLook get a plain message and the response ends. For everyone else it fills public builders
 * with JavaScript permission flags, a teacher option list and a department option list, and stores
 * the class count in PageCount. On postbacks none of this runs, so the builders stay empty and
 * PageCount stays 0.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DataOper;

public partial class Admin_Class : System.Web.UI.Page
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
             Purview p = new Purview(new User().getUserPurview(isLogin.getUser()));
        if(!p.ClassLook())
        {
          Context.Response.Write("你没有查看权限！");
          Context.Response.End();
        }
        // Each flag becomes a JavaScript line such as var ClassAdd = true; because ToLower turns
        // the .NET True/False into JS literals.
        pviewlist.AppendLine("var ClassLook = "+p.ClassLook().ToString().ToLower()+";");
        pviewlist.AppendLine("var ClassAdd = "+p.ClassAdd().ToString().ToLower()+";");
        pviewlist.AppendLine("var ClassEdit = " + p.ClassEdit().ToString().ToLower() + ";");
        pviewlist.AppendLine("var ClassDelete = " + p.ClassDelete().ToString().ToLower() + ";");
               

            Class c = new Class();
            PageCount = c.SelectCount();
            BuilderUserList();
            BuilderDepartment();
        }
    }
    private void BuilderUserList()
    {
        User u = new User();
        DataTable dt = u.Fill();
        foreach (DataRow dr in dt.Rows)
        {
            UserList.Append("<option value="+ dr["UserID"] +">" + 
                dr["TeacherName"] + "</option>");
        }
      // The placeholder option is appended after the real ones but marked selected, so it shows
      // first by default; its value is '0'.
      UserList.Append(" <option  value='0' selected=\"selected\">选择</option>");

    }
    private void BuilderDepartment()
    {
        Department d = new Department();
        DataTable dt = d.Fill();
        foreach (DataRow dr in dt.Rows)
        {
            // Option values here are the department CID. StudentList's department list uses the
            // name instead.
            departmentList.Append("<option value=" +dr["CID"] + ">" + 
                dr["DepartmentName"] + "</option>");
        }
        departmentList.Append(" <option   value='0'  selected=\"selected\">选择</option>");
    }
  public StringBuilder sb = new StringBuilder();
  public StringBuilder UserList = new StringBuilder();
  public StringBuilder pviewlist = new StringBuilder();
  public StringBuilder departmentList = new StringBuilder();
}
