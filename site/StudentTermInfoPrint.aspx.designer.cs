// 与 StudentTermInfoPrint.aspx 中的服务器控件对应
public partial class StudentTermInfoPrint
{
    protected global::System.Web.UI.WebControls.Repeater rptweijiyxbx;
    protected global::System.Web.UI.WebControls.Repeater rptCHPJ;
    protected global::System.Web.UI.WebControls.DataList CourseScoreDataList;
}
