/*
 * Reads the student id from the request on the first load. StudentID stays -1 when id is missing
 * or not a number, because both the null and the conversion error are caught and ignored.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DataOper;

public partial class Admin_StudentPrint : System.Web.UI.Page
{
   public int StudentID=-1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!isLogin.isLoginSystem())
        {
            isLogin.back(Page);
        }
      if (!IsPostBack)
        {

            try
            {
                StudentID = Convert.ToInt32(Request["id"].ToString());
            }
            catch (Exception ex)
            {
            
            }
        }
    }
}
