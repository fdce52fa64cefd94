// 与 Admin/DingGangsxSet.aspx 中的服务器控件对应
public partial class Admin_DingGangsxSet
{
    protected global::System.Web.UI.WebControls.TextBox txtDGXZTJ;
}
