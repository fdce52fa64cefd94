/*
 * Reads and writes course score rows in the J1_CourseScore table, where each row holds a student,
 * a term, a course and a score and is keyed by CID. The single-row methods build typed parameters
 * and pass one SQL statement to SqlHelper along with the connection string SqlHelper.conn. They
 * report success as at least one affected row. The two XmlDocument overloads work differently:
 * each opens its own connection and transaction, runs one statement per child of the root element,
 * and commits only if every statement affects a row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
namespace DataOper
{
    public class CourseScore
    {
        /// <summary>
        /// 添加数据
        /// </summary>
        public bool Insert(object StudentID, object Term, object course, object score)
        {
            //set the parameters
            string strSql = " INSERT INTO [J1_CourseScore] ([StudentID], [Term], [course], [score]) VALUES (@StudentID, @Term, @course, @score)";
            // The parameter types are fixed here, but the object arguments are assigned
            // unconverted, so a StudentID or score that cannot become an int fails when the
            // command runs, not at this point.
            SqlParameter prams0 = new SqlParameter("@StudentID", SqlDbType.Int);
            prams0.Value = StudentID;
            SqlParameter prams1 = new SqlParameter("@Term", SqlDbType.NVarChar);
            prams1.Value = Term;
            SqlParameter prams2 = new SqlParameter("@course", SqlDbType.NVarChar);
            prams2.Value = course;
            SqlParameter prams3 = new SqlParameter("@score", SqlDbType.Int);
            prams3.Value = score;
            int iReturn = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, strSql, new SqlParameter[] { prams0, prams1, prams2, prams3 });
            // The affected-row count is the only success signal, and any count above zero returns
            // true.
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
        public bool Update(object StudentID, object Term, object course, object score, object CID)
        {
            //set the parameters
            string strSql = " UPDATE [J1_CourseScore] SET [StudentID] = @StudentID, [Term] = @Term, [course] = @course, [score] = @score WHERE [CID] = @CID";
            // All four columns are overwritten, so callers must pass every current value, not only
            // the changed ones.
            SqlParameter prams0 = new SqlParameter("@StudentID", SqlDbType.Int);
            prams0.Value = StudentID;
            SqlParameter prams1 = new SqlParameter("@Term", SqlDbType.NVarChar);
            prams1.Value = Term;
            SqlParameter prams2 = new SqlParameter("@course", SqlDbType.NVarChar);
            prams2.Value = course;
            SqlParameter prams3 = new SqlParameter("@score", SqlDbType.Int);
            prams3.Value = score;
            SqlParameter prams4 = new SqlParameter("@CID", SqlDbType.Int);
            prams4.Value = CID;
            int iReturn = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, strSql, new SqlParameter[] { prams0, prams1, prams2, prams3, prams4 });
            // A CID that matches no row affects zero rows, so the method returns false rather than
            // throwing.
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
            // The selected columns omit CID itself, so the caller must keep the id it passed in to
            // later call Update or Delete.
            string strSql = "SELECT [StudentID], [Term], [course], [score] FROM [J1_CourseScore] where [CID]=@ID";
            SqlParameter pram1 = new SqlParameter("@ID", SqlDbType.Int);
            pram1.Value = id;
            System.Data.DataTable dt = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, strSql, pram1);
            // Returns the first matching row, or null when the CID matches nothing.
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// 获得整个表的数据
        /// </summary>
        public DataTable Select()
        {
            // Returns every row, unfiltered and unordered, with CID included so that a row can be
            // passed back to Update or Delete.
            string strSql = "SELECT [CID], [StudentID], [Term], [course], [score] FROM [J1_CourseScore]";
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, strSql);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        public DataTable SelectTerm(object studentid, object term)
        {
            SqlParameter pram1 = new SqlParameter("@StudentID", SqlDbType.Int);
            pram1.Value = studentid;
            SqlParameter pram2 = new SqlParameter("@Term", SqlDbType.NVarChar);
            pram2.Value = term;
            // Both StudentID and Term must match exactly, and the CID returned with each course
            // lets that line be rewritten later by the XmlDocument overload of Update.
            string strSql = "SELECT [CID], [course], [score] FROM [J1_CourseScore] Where [StudentID]=@StudentID And [Term]=@Term ";
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, strSql, pram1, pram2);
        }
        /// <summary>
        /// 求列总数
        /// </summary>
        public int SelectCount()
        {
            // Counts every row in the table, whatever its student or term, and Convert.ToInt32
            // turns the scalar object into an int.
            string strSql = "Select Count(*) From J1_CourseScore";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, strSql));
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        public bool Delete(object CID)
        {
            //set the parameters
            string strSql = " DELETE FROM [J1_CourseScore] WHERE [CID] = @CID";
            SqlParameter prams0 = new SqlParameter("@CID", SqlDbType.Int);
            prams0.Value = CID;
            int iReturn = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, strSql, new SqlParameter[] { prams0 });
            // False means no row had this CID, for example because it was already deleted.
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
        /// 循环插入数据
        /// </summary>
        public bool Insert(XmlDocument doc, object studentid, object appterm)
        {
            SqlConnection conn = null;
            SqlTransaction trans = null;
            try
            {
                // SqlHelper.conn is used as a connection string here, so this method opens its own
                // connection, which the transaction needs in order to span every insert, and
                // closes it in finally.
                conn = new SqlConnection(SqlHelper.conn);
                conn.Open();
                trans = conn.BeginTransaction();
                string sql = " INSERT INTO [J1_CourseScore] ([StudentID], [Term], [course], [score]) VALUES (@StudentID, @Term, @course, @score)";
                // The four parameters are created once, and their values are reset on each pass of
                // the loop.
                SqlParameter prams0 = new SqlParameter("@StudentID", SqlDbType.Int);
                SqlParameter prams1 = new SqlParameter("@course", SqlDbType.NVarChar);
                SqlParameter prams2 = new SqlParameter("@score", SqlDbType.Int);
                SqlParameter prams3 = new SqlParameter("@Term", SqlDbType.NVarChar);
                XmlNode xndoc = doc.DocumentElement;
                // Each child element of the root is one course. A child whose text is Math and
                // whose single attribute is 85 inserts course Math with score 85, taking the
                // student and term from the arguments. An empty root inserts nothing, yet it still
                // commits and returns true.
                foreach (XmlNode xn1 in xndoc.ChildNodes)
                {
                    prams0.Value = studentid;
                    prams1.Value = xn1.InnerText;
                    // Only the first attribute is read, whatever its name; a child without
                    // attributes throws, and the catch turns that into a rollback and false.
                    prams2.Value = xn1.Attributes[0].InnerText;
                    prams3.Value = appterm;
                    if (SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, new SqlParameter[] { prams0, prams1, prams2,prams3 }) == 0)
                    {
                        // A zero count stops the loop and undoes every insert already made in this
                        // call.
                        trans.Rollback();
                        return false;
                    }
                }
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                // trans is still null when opening the connection or beginning the transaction
                // failed, so there is nothing to roll back.
                if (trans != null)
                {
                    trans.Rollback();
                }
                return false;
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// 检索数据
        /// </summary>
        public DataTable SelectShort(object studentid)
        {
            // Lists each distinct term the student has scores for once, placing the term value in
            // two columns.
            string strSql = "Select [Term],[Term] From (SELECT Distinct [Term] FROM [J1_CourseScore] where [StudentID]=@ID) as A";
            SqlParameter ppm = new SqlParameter("@ID", SqlDbType.Int);
            ppm.Value = studentid;
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, strSql, ppm);
        }
        /// <summary>
        /// 更新数据成绩
        /// </summary>
        public bool Update(XmlDocument doc)
        {
            SqlConnection conn = null;
            SqlTransaction trans = null;
            try
            {
                conn = new SqlConnection(SqlHelper.conn);
                conn.Open();
                trans = conn.BeginTransaction();
                string sql = " UPDATE [J1_CourseScore] SET [course]=@course,[score] = @Score WHERE [CID] = @CID";
                SqlParameter prams0 = new SqlParameter("@Score",SqlDbType.Int);
                SqlParameter prams1 = new SqlParameter("@course",SqlDbType.NVarChar);
                SqlParameter prams2 = new SqlParameter("@CID", SqlDbType.Int);
                XmlNode xndoc = doc.DocumentElement;
                foreach (XmlNode xn1 in xndoc.ChildNodes)
                {
                    // Each child carries the score in attribute S, the course in attribute C and
                    // the CID as its text. A child with S 90, C Math and text 12 sets row 12 to
                    // course Math and score 90. A missing S or C attribute throws, which leads to
                    // a rollback and false.
                    prams0.Value = xn1.Attributes["S"].InnerText;
                    prams1.Value = xn1.Attributes["C"].InnerText;
                    prams2.Value = xn1.InnerText;
                    // A CID that matches no row rolls back all earlier updates in the batch, so
                    // the batch applies fully or not at all.
                    if (SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, new SqlParameter[] { prams0, prams1, prams2 }) == 0)
                    {
                        trans.Rollback();
                        return false;
                    }
                }
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                if (trans != null)
                {
                    trans.Rollback();
                }
                return false;
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
