/*
 * Keeps one text value in the J1_DGXX row whose CID is 1, overwriting it with Insert and reading
 * it back with Select.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DataOper
{
	public class DGXX
	{
		#region		
		/// <summary>
		/// 更新DGXX内容
		/// </summary>
		public bool Insert(string content)
		{
			// Only updates the existing row; if no row with CID 1 exists, nothing is added and
			// false is returned.
			string sqlstr = "Update J1_DGXX set  [Content]=@content where CID =1";
			SqlParameter prmContent=new SqlParameter("@content",SqlDbType.NVarChar);
			prmContent.Value=content;
			int result=SqlHelper.ExecuteNonQuery(SqlHelper.conn,CommandType.Text ,sqlstr, prmContent);
			if(result > 0)
				return true;
			else
				return false;
		}

		public string Select()
		{
			string sqlstr = "Select [Content] From J1_DGXX where CID =1";
			object Content = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr);
			// A missing row or a NULL Content both become an empty string.
			if (Convert.IsDBNull(Content) || Content == null)
				return "";
			else
				return Content.ToString();
		}
		#endregion
	}
}
