/*
 * Reads and writes rows of the J1_Pinyu table, where each row holds one text for one student in
 * one term and is keyed by its CID. Every method builds a parameterised SQL string and runs it
 * through SqlHelper on the shared SqlHelper.conn connection. Rows can be found by CID, by the
 * student and term pair, or by student alone. SelectTerm or SelectAll supply the CID that Update
 * and SelectUpdate take, while Delete and isExistTerm work on the student and term pair instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
namespace DataOper
{
    public class Pinyu
    {

        public object Insert(object StudentID, object Term, object Pinyu)
        {
            // The batch runs the insert and then reads SCOPE_IDENTITY in the same call, so the
            // scalar is the CID of the row just added, not one from a trigger or another session.
            string SqlString = " INSERT INTO [J1_Pinyu] ([StudentID], [Term], [Pinyu]) VALUES (@StudentID, @Term, @Pinyu)  SELECT SCOPE_IDENTITY() as ID;";
            SqlParameter StudentID_para = new SqlParameter("@StudentID", SqlDbType.Int);
            StudentID_para.Value = StudentID;

            SqlParameter Term_para = new SqlParameter("@Term", SqlDbType.NVarChar);
            Term_para.Value = Term;

            SqlParameter Pinyu_para = new SqlParameter("@Pinyu", SqlDbType.NVarChar);
            Pinyu_para.Value = Pinyu;

            object i= SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString, StudentID_para, Term_para, Pinyu_para);
            // The result is either the new CID as an object or the boolean false, so callers must
            // check its type before treating it as an id.
            if (!Convert.IsDBNull(i)){ return i;}else { return false; }


        }
        public bool Update(object Pinyu, object CID)
        {
            string SqlString = " UPDATE [J1_Pinyu] SET " +
          " [Pinyu] = @Pinyu" +
           " WHERE [CID] = @CID";

 
            SqlParameter Pinyu_para = new SqlParameter("@Pinyu", SqlDbType.NVarChar);
            Pinyu_para.Value = Pinyu;
            SqlParameter CID_para = new SqlParameter("@CID", SqlDbType.Int);
            CID_para.Value = CID;

            // Returns true only when a row with that CID existed and was changed; an unknown CID
            // affects zero rows and gives false.
            int i=SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, SqlString, Pinyu_para, CID_para);
            if (i > 0) { return true; }
            else { return false; }

        }
        public DataRow SelectUpdate(object id)
        {
            string SqlString = "SELECT [StudentID], [Term], [Pinyu] FROM [J1_Pinyu] where [CID]=@ID";

            SqlParameter ID_para = new SqlParameter("@ID", SqlDbType.Int);
            ID_para.Value = id;

            // Only the first matching row is returned and it carries no CID column, so the caller
            // must keep the id it passed in; null means no row has that CID.
            DataTable dt= SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, SqlString, ID_para);
            if(dt.Rows.Count>0)
            {
               return dt.Rows[0] ;
            }
            else
                return null;
        }
        public DataTable SelectShort(object studentid)
        {
            // The inner DISTINCT returns each term of the student once, and the outer select
            // repeats that column twice, so the table has two columns with the same values.
            string SqlString = "Select [Term],[Term] From (SELECT Distinct [Term] FROM [J1_Pinyu] where [StudentID]=@ID) as A";
            SqlParameter ID_para = new SqlParameter("@ID", SqlDbType.Int);
            ID_para.Value = studentid;

            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, SqlString, ID_para);
        }
        public DataTable SelectAll()
        {
            string SqlString =" SELECT [CID], [StudentID], [Term], [Pinyu] FROM [J1_Pinyu]";
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, SqlString);
        }

        public int SelectCount()
        {
            string SqlString = "Select Count(*) From J1_Pinyu";
            // Counts every row in the table, across all students and terms.
            return  System.Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString));   
              
        }
        public bool Delete(object Term, object StudentID)
        {
            // Removes every row for the student and term pair, so duplicates of the pair are all
            // deleted together; true means at least one row was removed.
            string SqlString = " DELETE FROM [J1_Pinyu] WHERE [Term] = @Term And [StudentID] = @StudentID";
            SqlParameter Term_para = new SqlParameter("@Term", SqlDbType.NVarChar);
            Term_para.Value = Term;
            SqlParameter StudentID_para = new SqlParameter("@StudentID", SqlDbType.Int);
            StudentID_para.Value = StudentID;

          int i=  SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, SqlString, Term_para, StudentID_para);
          if (i > 0) { return true; }
          else return false;

        }
        public bool isExistTerm(object term,object studentID)
        {
            string SqlString = "Select Count(*) From [J1_Pinyu] WHERE Term=@Term And StudentID=@StudentID";
            SqlParameter Term_para = new SqlParameter("@Term", SqlDbType.NVarChar);
            Term_para.Value = term;
            SqlParameter StudentID_para = new SqlParameter("@StudentID", SqlDbType.Int);
            StudentID_para.Value = studentID;

            // Any count above zero gives true, so one row or several duplicates for the pair give
            // the same answer.
            int i= Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString, Term_para, StudentID_para));
            if (i > 0) { return true; } 
            else return false;
        }
        public DataRow SelectTerm(object studentid,object term)
        {
            string SqlString = "Select CID, Pinyu From [J1_Pinyu] where StudentID=@StudentID And Term =@Term";
            SqlParameter term_para = new SqlParameter("@Term", SqlDbType.NVarChar);
            term_para.Value = term;
            SqlParameter studentid_para = new SqlParameter("@StudentID", SqlDbType.Int);
            studentid_para.Value = studentid;

            // If the pair has several rows, only the first one returned is used; null means the
            // student has no text for that term.
            DataTable dt = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, SqlString, term_para, studentid_para);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            else
                return null;
        }
    }
}
