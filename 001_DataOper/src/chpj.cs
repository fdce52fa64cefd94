using System.Data;
using System.Data.SqlClient;
namespace DataOper
{
    /// <summary>
    /// J1_CHPJ 学生每学期对照各项评价标准的评价
    /// </summary>
    public class chpj
    {
        /// <summary>
        /// 学生某学期的评价
        /// </summary>
        public DataTable SelectTerm(object studentid, object term)
        {
            string sqlstr = "SELECT [CID],[Criterion],[Pingjia] FROM [J1_CHPJ] Where [StudentID]=@StudentID And [Term]=@Term";
            SqlParameter prmStudentID = new SqlParameter("@StudentID", SqlDbType.Int);
            prmStudentID.Value = studentid;
            SqlParameter prmTerm = new SqlParameter("@Term", SqlDbType.NVarChar);
            prmTerm.Value = term;
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, prmStudentID, prmTerm);
        }
    }
}
