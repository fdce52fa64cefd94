// 与 Admin/AdminPs.aspx 中的服务器控件对应
public partial class Admin_AdminPs
{
    protected global::System.Web.UI.WebControls.TextBox txtUsername;
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    protected global::System.Web.UI.WebControls.TextBox txtNewPassword;
    protected global::System.Web.UI.WebControls.TextBox txtNewPasswordTow;
}
