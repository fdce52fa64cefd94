/*
 * Stores one JZFK text value per student and term in the J1_JZFK table, where each row is keyed by
 * CID. Each method builds typed parameters and runs one statement through SqlHelper with the
 * connection string SqlHelper.conn. The write methods report success as one or more affected rows,
 * and the read methods return a DataRow or a DataTable.
 */
using System.Data;
using System.Data.SqlClient;

namespace DataOper
{
    public class JZFK
    {
        /// <summary>
        /// 添加数据
        /// </summary>
        public bool Insert(object Term, object StudentID, object JZFK)
        {
            //set the parameters
            string strSql = " INSERT INTO [J1_JZFK] ([Term], [StudentID], [JZFK]) VALUES ( @Term, @StudentID, @JZFK)";
            // The values are assigned unconverted, so a StudentID that is not an integer fails
            // only when the command runs.
            SqlParameter prams0 = new SqlParameter("@Term", SqlDbType.NVarChar);
            prams0.Value = Term;
            SqlParameter prams1 = new SqlParameter("@StudentID", SqlDbType.Int);
            prams1.Value = StudentID;
            SqlParameter prams2 = new SqlParameter("@JZFK", SqlDbType.NVarChar);
            prams2.Value = JZFK;
            int iReturn = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, strSql, new SqlParameter[] { prams0, prams1, prams2 });
            // Any affected-row count above zero is treated as success.
            if (iReturn > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public bool Update(object Term, object StudentID, object JZFK, object CID)
        {
            //set the parameters
            string strSql = " UPDATE [J1_JZFK] SET [Term] = @Term, [StudentID] = @StudentID, [JZFK] = @JZFK WHERE [CID] = @CID";
            // Every column is overwritten, so callers must pass all three current values.
            SqlParameter prams0 = new SqlParameter("@Term", SqlDbType.NVarChar);
            prams0.Value = Term;
            SqlParameter prams1 = new SqlParameter("@StudentID", SqlDbType.Int);
            prams1.Value = StudentID;
            SqlParameter prams2 = new SqlParameter("@JZFK", SqlDbType.NVarChar);
            prams2.Value = JZFK;
            SqlParameter prams3 = new SqlParameter("@CID", SqlDbType.Int);
            prams3.Value = CID;
            int iReturn = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, strSql, new SqlParameter[] { prams0, prams1, prams2, prams3 });
            // A CID with no matching row gives zero affected rows, so the method returns false.
            if (iReturn > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public DataRow SelectUpdate(object id)
        {
            string strSql = "SELECT [Term], [StudentID], [JZFK] FROM [J1_JZFK] where [CID]=@ID";
            SqlParameter pram1 = new SqlParameter("@ID", SqlDbType.Int);
            pram1.Value = id;
            System.Data.DataTable dt = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, strSql, pram1);
            // Returns the first row for this CID, or null if none exists; CID is not among the
            // returned columns.
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        public bool Delete(object CID)
        {
            //set the parameters
            string strSql = " DELETE FROM [J1_JZFK] WHERE [CID] = @CID";
            SqlParameter prams0 = new SqlParameter("@CID", SqlDbType.Int);
            prams0.Value = CID;
            int iReturn = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, strSql, new SqlParameter[] { prams0 });
            // False means no row had this CID.
            if (iReturn > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Unlike the other methods, this one takes typed arguments and returns only the JZFK
        /// column for the student and term, giving an empty table when none is stored. Insert does
        /// not check for an existing row with the same student and term, so several rows can come
        /// back unless the database prevents it.
        /// </summary>
        public DataTable SelectTerm(int id, string Term)
        {
            string strSql = "SELECT [JZFK] FROM [J1_JZFK] where StudentID=@StudentID AND Term=@Term";
            SqlParameter pram1 = new SqlParameter("@StudentID", SqlDbType.Int);
            pram1.Value = id;
            SqlParameter pram2 = new SqlParameter("@Term", SqlDbType.NVarChar);
            pram2.Value = Term;
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, strSql, pram1, pram2);
        }
    }
}
