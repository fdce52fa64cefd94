/*
 * Read-only view: on the first load it fills the text box with the text returned by DGXX.Select.
 * The only check is that the user is logged in.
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

public partial class Admin_DingGangsxLook : System.Web.UI.Page
{
 
    protected void Page_Load(object sender, EventArgs e)
      {
        if (!isLogin.isLoginSystem())
        {
            isLogin.back(Page);
        }
        if (!IsPostBack)
        {
           txtDGXZTJ.Text = new DGXX().Select();
        }
    }
}
