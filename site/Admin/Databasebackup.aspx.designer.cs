// 与 Admin/Databasebackup.aspx 中的服务器控件对应
public partial class Admin_Databasebackup
{
    protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
}
