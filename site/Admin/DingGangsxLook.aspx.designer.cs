// 与 Admin/DingGangsxLook.aspx 中的服务器控件对应
public partial class Admin_DingGangsxLook
{
    protected global::System.Web.UI.WebControls.TextBox txtDGXZTJ;
}
