/*
 * Edits the same text that DingGangsxLook shows. The DGXXEdit right is checked on every request,
 * postbacks included. The first load fills the box from DGXX.Select, and the button saves it
 * through DGXX.Insert and pops a success or failure message.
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

public partial class Admin_DingGangsxSet : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
      if (!isLogin.isLoginSystem())
      {
          isLogin.back(Page);
      }
        Purview p = new Purview(new User().getUserPurview(isLogin.getUser()));
        if(!p.DGXXEdit())
        {
          Context.Response.Write("你没有设置顶岗实习标准的权限！");
          Context.Response.End();
        }
      if (!IsPostBack)
      {
        txtDGXZTJ.Text = new DGXX().Select();
      }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
      // The text is saved untrimmed, unlike the values on the password page.
      string DGXZTJ = txtDGXZTJ.Text;
      bool isok=new DGXX().Insert(DGXZTJ);
      if(isok)
      {
      Oper.MessagePop(this, "已保存！");
    return;
      }

      Oper.MessagePop(this, "保存失败");
      
    }
}
