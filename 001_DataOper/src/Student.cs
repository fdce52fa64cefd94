using System;
using System.Data;
using System.Data.SqlClient;
namespace DataOper
{
    /// <summary>
    /// J1_StudentInfo 学生信息
    /// </summary>
    public class Student
    {
        ///取得记录数
        public int SelectCount()
        {
            string sqlstr = "Select Count(*) From J1_StudentInfo";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));
        }
        /// <summary>
        /// 学生某学期的违纪与优秀表现记录，Type 说明是哪一种
        /// </summary>
        public DataTable StudentCZInfo(object id, object term)
        {
            string sqlstr = "SELECT N'违纪' as Type,[Title],[Result],[Details],CONVERT(varchar(20),[IDate], 23) as IDate,[UserName] FROM [J1_Weiji] where [StudentID]=@StudentID And [Term]=@Term" +
                " UNION ALL SELECT N'优秀表现' as Type,[Title],[Result],[Details],CONVERT(varchar(20),[IDate], 23) as IDate,[UserName] FROM [J1_YouxBx] where [StudentID]=@StudentID And [Term]=@Term";
            SqlParameter prmStudentID = new SqlParameter("@StudentID", SqlDbType.Int);
            prmStudentID.Value = id;
            SqlParameter prmTerm = new SqlParameter("@Term", SqlDbType.NVarChar);
            prmTerm.Value = term;
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, prmStudentID, prmTerm);
        }
    }
}
