/*
 * Builds a printable term report for one student, taken from the term and id request values. It
 * binds conduct records, chpj entries and course scores for that term to their controls. It then
 * reads the term's Pinyu remark and appends every JZFK row to jzfklist, one per line. Nothing is
 * bound or read when either request value is missing.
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

public partial class StudentTermInfoPrint : System.Web.UI.Page
{
    public string Term = "";
    public int id = -1;
    public string pingyu = "";
    public StringBuilder jzfklist = new StringBuilder(); 
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!isLogin.isLoginSystem())
        {
            isLogin.back(Page);
        }
        if (!IsPostBack)
        {
          if (Request["term"] != null && Request["id"] != null)
          {
              Term = Request["term"].ToString();
              try
              {
                  // A non-numeric id is ignored, so id stays -1 and every query below still runs
                  // with -1.
                  id = Convert.ToInt32(Request["id"].ToString());
              }
              catch (Exception ex)
              {
              }

              rptweijiyxbx.DataSource=new Student().StudentCZInfo(id,Term);
              rptweijiyxbx.DataBind();
              rptCHPJ.DataSource=new chpj().SelectTerm(id, Term);
              rptCHPJ.DataBind();
              CourseScoreDataList.DataSource=new CourseScore().SelectTerm(id, Term);
              CourseScoreDataList.DataBind();
             // A null row leaves pingyu as the empty string.
             DataRow drPinyu=new Pinyu().SelectTerm(id, Term);
              if(drPinyu!=null)
              {
              
              pingyu=drPinyu["Pinyu"].ToString();
              }

            DataTable dt=  new JZFK().SelectTerm(id,Term);
              foreach (DataRow dr in dt.Rows)
              {
                 jzfklist.AppendLine(dr["JZFK"].ToString());               
              }

          }
        }
    }
}
