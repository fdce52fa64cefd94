/*
 * Reads and writes J1_Department rows keyed by integer CID through SqlHelper on SqlHelper.conn,
 * and checks whether any J1_Class rows reference given departments. Single-row operations bind
 * SqlParameters. SelectAll calls SelectCount first to size its last page. Delete and isExistClass
 * first turn their comma-separated id text into a validated integer list with ToIdList. The
 * readers differ in columns and scope: SelectUpdate omits CID, SelectItem includes it, Fill
 * returns only CID and name, and Select returns all three for every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace DataOper
{
	public class Department
	{
        #region 基本方法
		public object Insert(object DepartmentName,object Beizhu)
		{
			string sqlstr = " INSERT INTO [J1_Department] ([DepartmentName], [Beizhu]) VALUES (@DepartmentName, @Beizhu)  SELECT SCOPE_IDENTITY() as ID;";
			SqlParameter prmDepartmentName=new SqlParameter("@DepartmentName",SqlDbType.NVarChar);
			prmDepartmentName.Value=DepartmentName;
			SqlParameter prmBeizhu=new SqlParameter("@Beizhu",SqlDbType.NVarChar);
			prmBeizhu.Value=Beizhu;
			// The new CID comes from SCOPE_IDENTITY() in the same batch; a DBNull result becomes
			// null, and a null result also ends up returned as null.
			object ID=SqlHelper.ExecuteScalar(SqlHelper.conn,CommandType.Text ,sqlstr, prmDepartmentName,prmBeizhu);
			if(!(Convert.IsDBNull(ID)))
				return ID;
			else
				return null;
		}
        //更新Department
        public bool Update(object DepartmentName, object Beizhu, object CID)
        {
            string sqlstr = " UPDATE [J1_Department] SET [DepartmentName] = @DepartmentName, [Beizhu] = @Beizhu WHERE [CID] = @CID";
            SqlParameter prmDepartmentName = new SqlParameter("@DepartmentName", SqlDbType.NVarChar);
            prmDepartmentName.Value = DepartmentName;
            SqlParameter prmBeizhu = new SqlParameter("@Beizhu", SqlDbType.NVarChar);
            prmBeizhu.Value = Beizhu;
            SqlParameter prmCID = new SqlParameter("@CID", SqlDbType.Int);
            prmCID.Value = CID;
            // True when at least one row with that CID was updated.
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, prmDepartmentName, prmBeizhu, prmCID);
            if (result > 0)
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
            string sqlstr = "SELECT [DepartmentName], [Beizhu] FROM [J1_Department] where [CID]=@ID";
            SqlParameter prmid = new SqlParameter("@ID", SqlDbType.Int);
            prmid.Value = id;
            // Returns the first row, or null when the CID matches nothing.
            DataTable dt = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, prmid);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            else
                return null;
        }
        public DataTable Select()
        {
            string sqlstr = "SELECT [CID], [DepartmentName], [Beizhu] FROM [J1_Department]";
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr);
        }
        /// <summary>
        /// 选择分页记录
        /// </summary>
        /// <param name="pageSize">每页数据条数</param>
        /// <param name="pageindex">指定页码</param>
        /// <returns>结果记录集</returns>
        public DataTable SelectAll(int pageSize, int pageindex)
        {
            // Paging is 1-based and works as in Criterion.SelectAll. For example, 12 departments
            // with pageSize 5 and pageindex 3 gives 15, so PageSize is 5-3=2 and the descending
            // Top 2 keeps the last 2 of the ascending Top 15 set (all 12 rows). A page wholly past
            // the end gives PageSize 0 or less and an empty DataTable.
            int count = this.SelectCount();
            int PageSize = pageSize;
            int PageIndex = pageSize * pageindex;
            if (count < PageIndex)
            {
                PageSize = PageSize - (PageIndex - count);
            }
            if (PageSize > 0)
            {
                string sqlstr = "Select * From (select Top " + PageSize + " * From (Select Top " + pageSize * pageindex + " [CID],[DepartmentName], [Beizhu] From [J1_Department]   order by CID) AS T order by CID desc) as A";
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr);
            }
            else
                return new DataTable();
        }
        ///取得记录数
        public int SelectCount()
        {
            string sqlstr = "Select Count(*) From J1_Department";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));

        }
        //删除多个部门信息
        public bool Delete(string CID)
        {
            // Input like "3,5" is validated before it is placed in the IN list; any bad piece
            // returns false with no query.
            string idList = ToIdList(CID);
            if (idList == null)
            {
                return false;
            }
            string sqlstr = "DELETE FROM [J1_Department] WHERE [CID] in(" + idList + ")";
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
        #endregion
        #region 其他
        /// _____________________________________________________________________
        /// 判断
        /// 是否有班级属于该部门
        public bool isExistClass(object id)
        {
            // Id text that fails to parse returns false before any query runs.
            string idList = ToIdList(id);
            if (idList == null)
            {
                return false;
            }
            // Counts joined rows, so the count is the number of classes belonging to any of the
            // listed departments, and a single class is enough for true.
            string sqlstr = "Select Count(*) From J1_Department as Depart inner join J1_Class as Class on Depart.CID = Class.Department where Depart.CID In(" + idList + ")";
            int count = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));
            if (count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //_____________________________________________________________________
        /// 选择部门实例
        public DataRow SelectItem(object id)
        {
            // Unlike SelectUpdate, the returned row carries CID as well.
            string sqlstr = "Select CID ,DepartmentName,Beizhu From J1_Department where CID =@CID";
            SqlParameter prmid = new SqlParameter("@CID", SqlDbType.Int);
            prmid.Value = id;
            DataTable dt = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, prmid);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            else
            {
                return null;
            }
        }
        #endregion
        //_____________________________________________________________________
        /// 填充
        public DataTable Fill()
        {
            // Returns only the id and name columns, for every department.
            string sqlstr = "SELECT [CID], [DepartmentName] FROM [J1_Department] ";
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr);
        }
        //_____________________________________________________________________
        /// 选择部门名称
        public object getName(object Department)
        {
            string sqlstr = "Select [DepartmentName] From [J1_Department] where CID=@CID";
            SqlParameter prmDepartment = new SqlParameter("@CID", SqlDbType.Int);
            prmDepartment.Value = Department;
            // The raw scalar is returned unchanged, so callers may receive null or DBNull when the
            // CID is not found or the name is NULL.
            object name = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, prmDepartment);
            return name;
        }
        //将逗号分隔的编号转换为整数列表，含非法编号时返回null
        private static string ToIdList(object ids)
        {
            List<string> items = new List<string>();
            // Trims each comma-separated piece and keeps it only if it parses as an int, so "2, 4"
            // becomes "2,4". An empty or null input, an empty piece or a non-number makes the
            // whole result null.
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
	}
}
