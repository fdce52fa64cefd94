/*
 * Stores and reads J1_Weiji records, each tied to a student by StudentID and keyed by integer CID,
 * through SqlHelper on SqlHelper.conn, with every value bound as a SqlParameter. Insert returns
 * the new CID, while Update and Delete report whether a row was affected. The readers return one
 * record (SelectItem), a student's CID and Title list (SelectShort), every record (SelectAll) or
 * the row count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DataOper
{
	/// <summary>
	/// Weiji 的摘要说明。
	/// </summary>
	public class Weiji
	{
		#region 基本方法
		/// _____________________________________________________________________
		/// 插入Weiji
		public object Insert(object StudentID,object Title,object Result,object Details,object IDate,object Term,object UserName)
		{
			// IDate and Term are sent as NVarChar, so any conversion of the IDate text to the
			// column's type happens in SQL Server; the trailing SELECT SCOPE_IDENTITY() returns
			// the new CID from this same call.
			string sqlstr = " INSERT INTO [J1_Weiji] ([StudentID], [Title], [Result], [Details],[IDate],[Term], [UserName]) VALUES (@StudentID, @Title, @Result, @Details,@IDate,@Term, @UserName)   SELECT SCOPE_IDENTITY() as ID;";
			SqlParameter prmStudentID=new SqlParameter("@StudentID",SqlDbType.Int);
			prmStudentID.Value=StudentID;
			SqlParameter prmTitle=new SqlParameter("@Title",SqlDbType.NVarChar);
			prmTitle.Value=Title;
			SqlParameter prmResult=new SqlParameter("@Result",SqlDbType.NVarChar);
			prmResult.Value=Result;
			SqlParameter prmDetails=new SqlParameter("@Details",SqlDbType.NVarChar);
			prmDetails.Value=Details;
			SqlParameter prmIDate=new SqlParameter("@IDate",SqlDbType.NVarChar);
			prmIDate.Value=IDate;
			SqlParameter prmTerm=new SqlParameter("@Term",SqlDbType.NVarChar);
			prmTerm.Value=Term;
			SqlParameter prmUserName=new SqlParameter("@UserName",SqlDbType.NVarChar);
			prmUserName.Value=UserName;
			object ID=SqlHelper.ExecuteScalar(SqlHelper.conn,CommandType.Text ,sqlstr, prmStudentID,prmTitle,prmResult,prmDetails,prmIDate,prmTerm,prmUserName);
			// DBNull and null both become null.
			if((Convert.IsDBNull(ID)) || (ID == null))
				return null;
			else
				return ID;
		}
        //更新Weiji
		public bool Update(object Title,object Result,object Details,object IDate,object Term,object CID)
		{
			// Only the five listed columns change; StudentID and UserName keep the values set at
			// insert time.
			string sqlstr = "UPDATE [J1_Weiji] SET [Title] = @Title, [Result] = @Result, [Details] = @Details,[IDate]=@IDate,[Term]=@Term WHERE [CID] = @CID";
			SqlParameter prmTitle=new SqlParameter("@Title",SqlDbType.NVarChar);
			prmTitle.Value=Title;
			SqlParameter prmResult=new SqlParameter("@Result",SqlDbType.NVarChar);
			prmResult.Value=Result;
			SqlParameter prmDetails=new SqlParameter("@Details",SqlDbType.NVarChar);
			prmDetails.Value=Details;
			SqlParameter prmIDate=new SqlParameter("@IDate",SqlDbType.NVarChar);
			prmIDate.Value=IDate;
			SqlParameter prmTerm=new SqlParameter("@Term",SqlDbType.NVarChar);
			prmTerm.Value=Term;
			SqlParameter prmCID=new SqlParameter("@CID",SqlDbType.Int);
			prmCID.Value=CID;
			int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr,prmTitle,prmResult,prmDetails,prmIDate,prmTerm,prmCID);
			// True only when a row with that CID exists.
			if (result>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
        //选择CID记录
		public DataRow SelectItem(object id)
		{
			// Style 23 formats IDate as yyyy-mm-dd text, so the row holds a string rather than a
			// date value.
			string sqlstr = "SELECT [Title], [Result], [Details],CONVERT(varchar(20),[IDate], 23) as IDate,Term FROM [J1_Weiji] where [CID]=@ID";
			SqlParameter prmid=new SqlParameter("@ID",SqlDbType.Int);
			prmid.Value=id;
			DataTable dt=SqlHelper.DataTable(SqlHelper.conn,CommandType.Text ,sqlstr,prmid);
			if (dt.Rows.Count>0)
			{
				return dt.Rows[0];
			}
			else
				return null;
		}
        //选择该学生的记录
		public DataTable SelectShort(object studentid)
		{
			// Returns every record for the student, possibly none, with no ordering clause.
			string sqlstr =" SELECT [CID],[Title] FROM [J1_Weiji] Where [StudentID]=@ID";
			SqlParameter prmID=new SqlParameter("@ID",SqlDbType.Int);
			prmID.Value=studentid;
			return SqlHelper.DataTable(SqlHelper.conn,CommandType.Text ,sqlstr,prmID);
		}
        //选择全部记录
		public DataTable SelectAll()
		{
			// Not paged, and the rows omit IDate and Term.
			string sqlstr = " SELECT [CID], [StudentID], [Title], [Result], [Details], [UserName] FROM [J1_Weiji]";
			return SqlHelper.DataTable(SqlHelper.conn,CommandType.Text ,sqlstr);
		}
        ///取得记录数
        public int SelectCount()
        {
            string sqlstr = "Select Count(*) From J1_Weiji";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));
        }
        //删除记录
        public bool Delete(object CID)
        {
            // Deletes a single CID, unlike the comma-list Delete in Criterion and Department;
            // returns false when nothing matched.
            string sqlstr = " DELETE FROM [J1_Weiji] WHERE [CID] = @CID";
            SqlParameter prmCID=new SqlParameter("@CID",SqlDbType.Int);
            prmCID.Value=CID;
			int result=SqlHelper.ExecuteNonQuery(SqlHelper.conn,CommandType.Text,sqlstr,prmCID);
			if(result>0)
			{
				return true;
			}
			else
			{
				return false;
			}
        }
		#endregion 
	}
}
