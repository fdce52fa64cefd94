/*
 * Prepares the student list page on the first load. It records the student count, builds the class
 * and department option lists, and reads every right from the user's purview into public bool
 * fields. It then writes those fields, plus the user's name, as JavaScript variable lines into
 * pmtlist. Rights come in look/insert/edit/delete groups for students, chpj, zxinfo, weiji, yxbx,
 * scores and Pinyu. UserPurview must run before the pmtlist lines, because the fields are all
 * false until it fills them.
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
using System.Text;

public partial class Admin_StudentList : System.Web.UI.Page
{
    /// <summary>
    /// Holds the class option list built by ClassOption.
    /// </summary>
    public StringBuilder sb = new StringBuilder();
    public string username = "";
  /// <summary>
  /// Total student count, set only on the first load.
  /// </summary>
  public int count;
   public StringBuilder pmtlist = new System.Text.StringBuilder();
   /// <summary>
   /// Every right flag defaults to false and stays false on postbacks, because UserPurview runs
   /// only inside the !IsPostBack branch.
   /// </summary>
   public  bool StudentLook;
   public   bool StudentInsert;
   public   bool StudentEdit;
  public   bool StudentDelete;

  public bool chpjLook;
  public bool chpjInsert;
  public  bool chpjEdit;
  public bool chpjDelete;

  public bool zxinfoLook;
  public  bool zxinfoInsert;
  public  bool zxinfoEdit;
  public bool zxinfoDelete;

 public  bool weijiLook;
 public bool weijiInsert;
 public bool weijiEdit;
  public bool weijiDelete;

 public bool yxbxLook;
 public bool yxbxInsert;
 public bool yxbxEdit;
 public bool yxbxDelete;

 public  bool StudentScoreLook;
 public  bool StudentScoreInsert;
 public  bool StudentScoreEdit;
 public  bool StudentScoreDelete;

 /// <summary>
 /// Pinyu rights use Add where the other groups use Insert, and the JavaScript variable names keep
 /// that spelling.
 /// </summary>
 public bool PinyuLook;
 public bool PinyuAdd;
 public bool PinyuDelete;
 public bool PinyuEdit;

 public StringBuilder departmentList = new StringBuilder();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!isLogin.isLoginSystem())
        {
            isLogin.back(Page);
        }
        
            if (!IsPostBack)
            {
                Student S = new Student();
               count = S.SelectCount();
                ClassOption();
                BuilderDepartment();
                UserPurview();

 // The user name is URL-decoded and placed inside single quotes as a JavaScript string literal.
 pmtlist.AppendLine("var  username= '" +  Server.UrlDecode(isLogin.getUserName()) + "';");
  // ToLower turns True/False into valid JavaScript literals, for example var StudentEdit = false;
  pmtlist.AppendLine("var StudentLook = " + StudentLook.ToString().ToLower() + ";"); 
  pmtlist.AppendLine("var StudentInsert = " + StudentInsert.ToString().ToLower() + ";");       
  pmtlist.AppendLine("var StudentEdit = " + StudentEdit.ToString().ToLower() + ";");
  pmtlist.AppendLine("var StudentDelete = " + StudentDelete.ToString().ToLower() + ";");

  pmtlist.AppendLine("var chpjLook = " + chpjLook.ToString().ToLower() + ";");
  pmtlist.AppendLine("var chpjInsert = " + chpjInsert.ToString().ToLower() + ";");
  pmtlist.AppendLine("var chpjEdit = " + chpjEdit.ToString().ToLower() + ";");
  pmtlist.AppendLine("var chpjDelete = " + chpjDelete.ToString().ToLower() + ";");

  pmtlist.AppendLine("var zxinfoLook = " + zxinfoLook.ToString().ToLower() + ";");
  pmtlist.AppendLine("var zxinfoInsert = " + zxinfoInsert.ToString().ToLower() + ";");
  pmtlist.AppendLine("var zxinfoEdit = " + zxinfoEdit.ToString().ToLower() + ";");
  pmtlist.AppendLine("var zxinfoDelete = " + zxinfoDelete.ToString().ToLower() + ";");

  pmtlist.AppendLine("var weijiLook = " + weijiLook.ToString().ToLower() + ";");
  pmtlist.AppendLine("var weijiInsert = " + weijiInsert.ToString().ToLower() + ";");
  pmtlist.AppendLine("var weijiEdit = " + weijiEdit.ToString().ToLower() + ";");
  pmtlist.AppendLine("var weijiDelete = " + weijiDelete.ToString().ToLower() + ";");

  pmtlist.AppendLine("var yxbxLook = " + yxbxLook.ToString().ToLower() + ";");
  pmtlist.AppendLine("var yxbxInsert = " + yxbxInsert.ToString().ToLower() + ";");
  pmtlist.AppendLine("var yxbxEdit = " + yxbxEdit.ToString().ToLower() + ";");
  pmtlist.AppendLine("var yxbxDelete = " + yxbxDelete.ToString().ToLower() + ";");
  
  pmtlist.AppendLine("var StudentScoreLook = " + StudentScoreLook.ToString().ToLower() + ";");
  pmtlist.AppendLine("var StudentScoreInsert = " + StudentScoreInsert.ToString().ToLower() + ";");
  pmtlist.AppendLine("var StudentScoreEdit = " + StudentScoreEdit.ToString().ToLower() + ";");
  pmtlist.AppendLine("var StudentScoreDelete = " + StudentScoreDelete.ToString().ToLower() + ";");


  pmtlist.AppendLine("var PinyuLook = " + PinyuLook.ToString().ToLower() + ";");
  pmtlist.AppendLine("var PinyuAdd = " + PinyuAdd.ToString().ToLower() + ";");
  pmtlist.AppendLine("var PinyuDelete = " + PinyuDelete.ToString().ToLower() + ";");
  pmtlist.AppendLine("var PinyuEdit = " + PinyuEdit.ToString().ToLower() + ";");

            }

    }
    /// <summary>
    /// Copies every right from one Purview object built from what getUserPurview returns for the
    /// current user. StudentLook is checked first, so a user without it is stopped before the other
    /// rights are read.
    /// </summary>
    public void UserPurview()
    {
        Purview p = new Purview(new User().getUserPurview(isLogin.getUser()));

        this.StudentLook = p.StudentLook();
        if (!StudentLook)
        {
           Response.Write("你没有权限查看学生信息！");
           // Response.End stops the request here, so the remaining fields and the pmtlist lines
           // are never filled for this user.
           Response.End();
        }
        this.StudentInsert = p.StudentInsert();
        this.StudentEdit = p.StudentEdit();
        this. StudentDelete = p.StudentDelete();

        this.chpjLook = p.chpjLook();
        this.chpjInsert = p.chpjInsert();
        this.chpjEdit = p.chpjEdit();
        this.chpjDelete = p.chpjDelete();
        this.zxinfoLook = p.zxinfoLook();
        this.zxinfoInsert = p.zxinfoInsert();
        this.zxinfoEdit = p.zxinfoEdit();
        this.zxinfoDelete = p.zxinfoDelete();
        this.weijiLook = p.weijiLook();
        this.weijiInsert = p.weijiInsert();
        this.weijiEdit = p.weijiEdit();
        this.weijiDelete = p.weijiDelete();
        this.yxbxLook = p.yxbxLook();
        this.yxbxInsert = p.yxbxInsert();
        this.yxbxEdit = p.yxbxEdit();
        this.yxbxDelete = p.yxbxDelete();

        this.StudentScoreLook = p.StudentScoreLook();
        this.StudentScoreInsert = p.StudentScoreInsert();
        this.StudentScoreEdit = p.StudentScoreEdit();
        this.StudentScoreDelete = p.StudentScoreDelete();

        this.PinyuLook = p.PinyuLook();
        this.PinyuAdd = p.PinyuAdd();
        this.PinyuDelete = p.PinyuDelete();
        this.PinyuEdit = p.PinyuEdit();
    }
    //取得班级列表
    public void ClassOption()
    {
        Class bll = new Class();
        DataTable dt = bll.Fill();
        foreach (DataRow dr in dt.Rows)
        {
            // Columns are read by position: column 0 becomes the option value and column 1 the
            // visible text, so the column order returned by Class.Fill matters.
            sb.AppendLine("<option value=" + dr[0] + ">" + dr[1] + "</option>");
        }
     // Added last but marked selected, so this value-0 placeholder shows by default.
     sb.AppendLine("<option value=\"0\" selected=\"selected\">选择</option>");
    }

    private void BuilderDepartment()
    {
        Department d = new Department();
        DataTable dt = d.Fill();
        foreach (DataRow dr in dt.Rows)
        {
            // Both the value and the text are the department name, so the chosen value is the name
            // itself rather than the CID.
            departmentList.Append("<option value=\"" + dr["DepartmentName"] + "\">" + 
                dr["DepartmentName"] + "</option>");
        }
        departmentList.Append(" <option   value='0'  selected=\"selected\">选择</option>");
    }
}
