/*
 * Reads and writes J1_CHPJ rows, each holding one student's evaluation (Pingjia) against one
 * criterion in one term. Each method builds typed parameters and makes a single SqlHelper call.
 * Insert returns the new CID, and Update and Delete work on a single CID. SelectTerm lists a
 * student's evaluations for one term together with their CIDs, so a caller can edit or remove them
 * one at a time.
 */
using System;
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
        /// 插入一项评价，返回新编号
        /// </summary>
        public object Insert(object StudentID, object Term, object Criterion, object Pingjia)
        {
            // The INSERT and SCOPE_IDENTITY() run as one batch, so the returned ID is the row just
            // added; the method returns null when no identity comes back.
            string sqlstr = " INSERT INTO [J1_CHPJ] ([StudentID], [Term], [Criterion], [Pingjia]) VALUES (@StudentID, @Term, @Criterion, @Pingjia) SELECT SCOPE_IDENTITY() as ID;";
            SqlParameter prmStudentID = new SqlParameter("@StudentID", SqlDbType.Int);
            prmStudentID.Value = StudentID;
            SqlParameter prmTerm = new SqlParameter("@Term", SqlDbType.NVarChar);
            prmTerm.Value = Term;
            SqlParameter prmCriterion = new SqlParameter("@Criterion", SqlDbType.NVarChar);
            prmCriterion.Value = Criterion;
            SqlParameter prmPingjia = new SqlParameter("@Pingjia", SqlDbType.NVarChar);
            prmPingjia.Value = Pingjia;
            object ID = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, prmStudentID, prmTerm, prmCriterion, prmPingjia);
            if ((Convert.IsDBNull(ID)) || (ID == null))
                return null;
            else
                return ID;
        }
        //更新评价
        public bool Update(object Pingjia, object CID)
        {
            // Only the evaluation text can change; the student, term and criterion of a row stay
            // as they were inserted.
            string sqlstr = " UPDATE [J1_CHPJ] SET [Pingjia] = @Pingjia WHERE [CID] = @CID";
            SqlParameter prmPingjia = new SqlParameter("@Pingjia", SqlDbType.NVarChar);
            prmPingjia.Value = Pingjia;
            SqlParameter prmCID = new SqlParameter("@CID", SqlDbType.Int);
            prmCID.Value = CID;
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, prmPingjia, prmCID);
            if (result > 0)
                return true;
            else
                return false;
        }
        //删除一项评价
        public bool Delete(object CID)
        {
            // Removes one evaluation; the result is false when no row has this CID.
            string sqlstr = " DELETE FROM [J1_CHPJ] WHERE [CID] = @CID";
            SqlParameter prmCID = new SqlParameter("@CID", SqlDbType.Int);
            prmCID.Value = CID;
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, prmCID);
            if (result > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 学生某学期的评价
        /// </summary>
        public DataTable SelectTerm(object studentid, object term)
        {
            // Term is matched as exact text, so the caller must pass it in the same form it was
            // stored with.
            string sqlstr = "SELECT [CID],[Criterion],[Pingjia] FROM [J1_CHPJ] Where [StudentID]=@StudentID And [Term]=@Term";
            SqlParameter prmStudentID = new SqlParameter("@StudentID", SqlDbType.Int);
            prmStudentID.Value = studentid;
            SqlParameter prmTerm = new SqlParameter("@Term", SqlDbType.NVarChar);
            prmTerm.Value = term;
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, prmStudentID, prmTerm);
        }
    }
}
