/*
 * Reads and writes rows of the J1_Criterion table through SqlHelper on the shared SqlHelper.conn
 * connection, keyed by the integer CID. Single-row writes and lookups bind their values as
 * SqlParameters. Paging and multi-row delete build their SQL text from integers only. SelectAll
 * first calls SelectCount to size the last page. Delete first passes its input through ToIdList,
 * so only parsed integers reach the IN list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace DataOper
{
	public class Criterion
	{
		#region		
		/// <summary>
		/// 插入Criterion
		/// </summary>
		public object  Insert( object Criterion)
		{
			// The batch inserts and then selects SCOPE_IDENTITY(), so the new CID comes back from
			// the same ExecuteScalar call; SQL Server returns it as a numeric value, which arrives
			// as a decimal rather than an int.
			string sqlstr = " INSERT INTO [J1_Criterion] ([Criterion]) VALUES (@Criterion) SELECT SCOPE_IDENTITY() as ID;";
			SqlParameter prmCriterion=new SqlParameter("@Criterion",SqlDbType.NVarChar);
			prmCriterion.Value=Criterion;
			object ID=SqlHelper.ExecuteScalar(SqlHelper.conn,CommandType.Text ,sqlstr, prmCriterion);
			// Both DBNull and null map to null, so callers test a single case.
			if((Convert.IsDBNull(ID)) || (ID == null))
				return null;
			else
				return ID;
		}
        //更新Criterion
		public bool Update(  object Criterion,object CID)
		{
			string sqlstr = " UPDATE [J1_Criterion] SET [Criterion] = @Criterion WHERE [CID] = @CID";
			SqlParameter prmCriterion=new SqlParameter("@Criterion",SqlDbType.NVarChar);
			prmCriterion.Value=Criterion;
            SqlParameter prmCID = new SqlParameter("@CID", SqlDbType.Int);
            prmCID.Value = CID;
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, prmCriterion,prmCID);
			// True only when at least one row matched CID; an unknown CID gives false rather than
			// an error.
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
		public DataRow SelectUpdate(object id)
		{
			string sqlstr = "SELECT [Criterion] FROM [J1_Criterion] where [CID]=@ID";
			SqlParameter prmid=new SqlParameter("@ID",SqlDbType.Int);
			prmid.Value=id;
			DataTable dt=SqlHelper.DataTable(SqlHelper.conn,CommandType.Text ,sqlstr,prmid);
			// Returns the first matching row, or null when no row has that CID; the row holds only
			// the Criterion column.
			if (dt.Rows.Count>0)
			{
				return dt.Rows[0];
			}
			else
				return null;
		}
        //选择全部记录
		public DataTable SelectList()
		{
		   
			string sqlstr = "Select  [Criterion]  From  [J1_Criterion] ";
			return SqlHelper.DataTable(SqlHelper.conn,CommandType.Text,sqlstr );
		}
        /// <summary>
        /// 选择分页记录
        /// </summary>
        /// <param name="pageSize">每页数据条数</param>
        /// <param name="pageindex">指定页码</param>
        /// <returns>结果记录集</returns>
        public DataTable SelectAll(int pageSize, int pageindex)
        {

            // Pages count from 1: the inner query takes the first pageSize*pageindex rows by
            // ascending CID, and the outer Top PageSize by descending CID keeps the tail of them.
            // If the table ends inside the page, PageSize shrinks by the overshoot. For example,
            // 23 rows with pageSize 10 and pageindex 3 gives 30, so PageSize is 10-7=3 and rows 21
            // to 23 come back; pageindex 4 gives -7 and an empty table.
            int count = this.SelectCount();
            int PageSize = pageSize;
            int PageIndex = pageSize * pageindex;

            if (count < PageIndex)
            {
                PageSize = PageSize - (PageIndex - count);
            }
            if (PageSize > 0)
            {
                string sqlstr = "Select * From (Select Top " + PageSize + " * From (Select Top " + pageSize * pageindex + " [CID], [Criterion]  From  [J1_Criterion]  order by CID) AS T order by CID desc) as A";
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr);
            }
            else
                return new DataTable();
        }
        ///取得记录数
        public int SelectCount()
        {
            string sqlstr = "Select Count(*) From J1_Criterion";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));
        }
        //删除多条记录
        public bool Delete(object CID)
        {
            // Id text that fails to parse makes Delete return false without touching the database.
            string idList = ToIdList(CID);
            if (idList == null)
            {
                return false;
            }
            string sqlstr = " DELETE FROM [J1_Criterion] WHERE [CID] in(" + idList + ")";
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr);
            if (result > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //将逗号分隔的编号转换为整数列表，含非法编号时返回null
        private static string ToIdList(object ids)
        {
            List<string> items = new List<string>();
            // Each comma-separated piece is trimmed and must parse as an int, and the re-formatted
            // values are joined, so " 1, 007,-3" becomes "1,7,-3". An empty or null input, an
            // empty piece as in "1,,2", a non-number, or a value beyond int range returns null.
            foreach (string part in Convert.ToString(ids).Split(','))
            {
                int value;
                if (!int.TryParse(part.Trim(), out value))
                {
                    return null;
                }
                items.Add(value.ToString());
            }
            return string.Join(",", items.ToArray());
        }
		#endregion
	}

}
