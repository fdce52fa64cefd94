/*
 * Runs the SQL Server reads and writes for the J1_Class table of classes through SqlHelper, with
 * one new connection per call. Inserts and updates bind every value as a typed parameter. Paged
 * listing first counts the rows, then uses a nested TOP query that joins each class to its
 * teacher's name and its department's name. Delete and the student check accept a comma-separated
 * list of IDs. ToIdList reduces that list to integers before it is placed into an IN (...) clause.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Data.OleDb;

namespace DataOper
{
    public class Class
    {
        /// <summary>
        /// 数据插入
        /// </summary>
        /// <returns></returns>
        public object Insert(object ClassName,
          object LearnLevel,
          object ClassTeacher,
        object Department,
          object beizhu)
        {

            // The batch inserts the row and then selects SCOPE_IDENTITY(), so the one
            // ExecuteScalar call returns the new ClassID from this same scope.
            string SqlString = " INSERT INTO [J1_Class] ([ClassName], [LearnLevel], [ClassTeacher],[Department], [beizhu]) VALUES (@ClassName, @LearnLevel, @ClassTeacher,@Department, @beizhu) SELECT SCOPE_IDENTITY() as ID;";
            SqlParameter ClassName_para = new SqlParameter("@ClassName", SqlDbType.NVarChar);
            ClassName_para.Value = ClassName;
            SqlParameter Department_para = new SqlParameter("@Department", SqlDbType.Int);
            Department_para.Value = Department;
            SqlParameter LearnLevel_para = new SqlParameter("@LearnLevel", SqlDbType.NVarChar);
            LearnLevel_para.Value = LearnLevel;
            SqlParameter ClassTeacher_para = new SqlParameter("@ClassTeacher", SqlDbType.Int);
            ClassTeacher_para.Value = ClassTeacher;
            SqlParameter beizhu_para = new SqlParameter("@beizhu", SqlDbType.NVarChar);
            beizhu_para.Value = beizhu;

            // The parameters are matched by name, so their order in this argument list does not
            // have to follow the column order in the SQL.
            object i = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString, ClassName_para, LearnLevel_para, ClassTeacher_para, Department_para, beizhu_para);

            // An empty identity comes back as DBNull, and here it becomes null; the handlers treat
            // any non-null return as a successful add.
            if (!(Convert.IsDBNull(i) || i == null))
            {
                return i;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 数据更新
        /// </summary>
        /// <returns></returns>
        public bool Update(object ClassName,
          object LearnLevel,
          object ClassTeacher,
          object beizhu,
          object Department,
          object ClassID)
        {
            // Unlike Insert, this signature takes beizhu before Department, so callers must pass
            // them in that order. The row is matched only by ClassID.
            string SqlString = " UPDATE [J1_Class] SET" +
          " [ClassName] = @ClassName," +
          " [LearnLevel] = @LearnLevel," +
          " [ClassTeacher] = @ClassTeacher," +
          "[Department]=@Department,"+
          " [beizhu] = @beizhu" +
           " WHERE [ClassID] = @ClassID";
            SqlParameter ClassName_para = new SqlParameter("@ClassName", SqlDbType.NVarChar);
            ClassName_para.Value = ClassName;
            SqlParameter Department_para = new SqlParameter("@Department", SqlDbType.Int);
            Department_para.Value = Department;
            SqlParameter LearnLevel_para = new SqlParameter("@LearnLevel", SqlDbType.NVarChar);
            LearnLevel_para.Value = LearnLevel;
            SqlParameter ClassTeacher_para = new SqlParameter("@ClassTeacher", SqlDbType.Int);
            ClassTeacher_para.Value = ClassTeacher;
            SqlParameter beizhu_para = new SqlParameter("@beizhu", SqlDbType.NVarChar);
            beizhu_para.Value = beizhu;
            SqlParameter ClassID_para = new SqlParameter("@ClassID", SqlDbType.Int);
            ClassID_para.Value = ClassID;

            int i = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, SqlString, ClassName_para, LearnLevel_para, ClassTeacher_para, beizhu_para, Department_para, ClassID_para);
            // The result is true only when at least one row changed; an unknown ClassID gives 0
            // rows and false.
            if (i > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public DataRow SelectItem(object id)
        {
            string SqlString = "SELECT [ClassID],[ClassName], [LearnLevel], [ClassTeacher],[Department], [beizhu] FROM [J1_Class] where [ClassID]=@ID";

            SqlParameter ID_para = new SqlParameter("@ID", SqlDbType.Int);
            ID_para.Value = id;

            // Returns the first matching row, or null when no class has that ID;
            // ListHandler.Record turns null into a "not found" error.
            DataTable dt = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, SqlString, ID_para);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            else
                return null;

        }
        /// <summary>
        /// 数据全部查询ok--2012.07.21
        /// </summary>
        /// <param name="pageSize">页总数据条数</param>
        /// <param name="pageindex">页码</param>
        /// <returns></returns>
        public DataTable SelectAll(int pageSize, int pageindex)
        {
            // The page is cut from the total row count. Example: with 23 classes, pageSize 10 and
            // pageindex 3, T_ROW is 30 and PSIZE becomes 10 - (30 - 23) = 3.
            int count = SelectCount();
            int PSIZE = pageSize;
            int T_ROW = pageSize * pageindex;
            if (count < T_ROW)
            {
                PSIZE = PSIZE - (T_ROW - count);
            }
            // Past the last page PSIZE drops to zero or below. For example, page 4 of 23 rows
            // gives 10 - 17 = -7, and an empty table is returned without querying.
            if (PSIZE > 0)
            {
                // The inner TOP takes the first pageSize*pageindex classes by ascending ClassID,
                // and the outer TOP PSIZE in descending order keeps the last PSIZE of them, which
                // are this page's rows. The teacher name replaces the ClassTeacher ID, and the
                // department name comes through a left join, so it may be null.
                string SqlString = @"Select * From (select Top " + PSIZE + " * From (Select Top " +
                                pageSize * pageindex + @"  [ClassID], [ClassName], [LearnLevel],J1_User.TeacherName as ClassTeacher, J1_Class.[beizhu],J1_Department.DepartmentName as department" +
                                "  From  ("+
                                "[J1_Class] inner join J1_User on J1_Class.ClassTeacher=J1_User.UserID) left join J1_Department "+
                                 "on J1_Department.CID = J1_Class.Department " + 
                                @" order by ClassID) AS T order by ClassID desc) as A";
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, SqlString);
            }
            else
            {
                return new DataTable();
            }
        }

        /// <summary>
        /// 数据记录总数
        /// </summary>
        /// <returns></returns>
        public int SelectCount()
        {
            string SqlString = "Select Count(*) From J1_Class";
            // The count includes every J1_Class row, with no joins, and SelectAll uses it to size
            // the last page.
            return System.Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString));

        }
        /// <summary>
        /// 数据删除ok--2012.07.21
        /// </summary>
        /// <returns></returns>
        public bool Delete(object ClassID)
        {
            // Only integers survive ToIdList, which is what allows the list to be put straight
            // into the IN clause. An empty list returns false without running any SQL.
            string ids = ToIdList(ClassID);
            if (ids == "")
            { return false; }
            string SqlString = " DELETE FROM [J1_Class] WHERE [ClassID] IN(" + ids + ")";

            int i = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, SqlString);
            if (i > 0)
            { return true; }
            else
            { return false; }

        }
        /// <summary>
        /// 将逗号分隔的编号整理为只含整数的列表
        /// </summary>
        private static string ToIdList(object ids)
        {
            // Splits on commas, trims each piece and keeps only pieces that parse as int, written
            // back in canonical form. Example: " 3, x,05" gives "3,5". Null or no valid pieces
            // gives an empty string.
            List<string> list = new List<string>();
            if (ids != null)
            {
                foreach (string s in ids.ToString().Split(','))
                {
                    int n;
                    if (int.TryParse(s.Trim(), out n)) { list.Add(n.ToString()); }
                }
            }
            return string.Join(",", list.ToArray());
        }
        #region 绑定GridView

        public int GetRowCount(string searchExpression)
        {
            string sql = "SELECT COUNT(*) FROM [J1_Class] {0}";
            string Whereadd = string.IsNullOrEmpty(searchExpression) ? string.Empty : " WHERE " + searchExpression;
            sql = string.Format(sql, Whereadd);
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sql));
        }

        public DataTable GetData(int pageSize, int startIndex, string orderByColumn, string searchExpression)
        {
            string sql = "Select * From (Select (Select Count(*)+1 From (Select C1.ClassID From [J1_Class] as C1 inner join J1_User as U1 on C1.ClassTeacher = U1.UserID {0}) as U2 where " +
                  " C1.ClassID>U2.ClassID ) as rownum, [ClassID], [ClassName], [LearnLevel], U1.TeacherName as ClassTeacher,C1.[beizhu] FROM [J1_Class] as C1 inner join J1_User as U1 on C1.ClassTeacher = U1.UserID {0} ) as A " +
                  "  WHERE A.rownum BETWEEN {2} AND {3} {1} ";

            string orderBy = string.IsNullOrEmpty(orderByColumn) ? string.Empty : "ORDER BY " + orderByColumn;
            string Whereadd = string.IsNullOrEmpty(searchExpression) ? string.Empty : "WHERE " + searchExpression;
            sql = string.Format(sql, Whereadd, orderBy, startIndex + 1, startIndex + pageSize);
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sql);
        }
        #endregion
        /// <summary>
        /// 班级查询，签正一用岤
        /// </summary>
        /// <returns></returns>
        public DataTable Fill()
        {
            // The second column has no alias and holds LearnLevel and ClassName joined by an
            // underscore. The list is sorted by LearnLevel, highest first.
            string SqlString = "Select [ClassID],[LearnLevel]+'_'+[ClassName]  From J1_Class  order by LearnLevel Desc";

            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, SqlString);
        }
        /// <summary>
        /// 班级查询，签正一用
        /// </summary>
        /// <returns></returns>
        public string ClassName(object classid)
        {
            string SqlString = "Select [LearnLevel]+'_'+[ClassName] From J1_Class WHERE [ClassID]=@ClassID";
            SqlParameter classid_para = new SqlParameter("@ClassID", SqlDbType.Int);
            classid_para.Value = classid;

            object o =  SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString,classid_para);
            // Returns null when no class has this ID, or when LearnLevel or ClassName is NULL,
            // since concatenating with NULL yields NULL in SQL Server.
            if (o == null || Convert.IsDBNull(o)) { return null; }
            else
            { return o.ToString() ; }
        }
        /// <summary>
        /// 查询年级是否存在学生
        /// </summary>
        /// <param name="id">年级ID</param>
        /// <returns></returns>
        public bool isExistStudent(object id)
        {
            // Uses the same ID list as Delete, so ClassHandler checks exactly the classes it is
            // about to delete. An empty list returns false.
            string ids = ToIdList(id);
            if (ids == "")
                return false;
            // Counts the students whose S_Class is one of the listed classes; a single student in
            // any of them makes the result true.
            string SqlString = "Select Count(*) From J1_Class inner join J1_StudentInfo on J1_Class.ClassID = J1_StudentInfo.S_Class where J1_Class.ClassID IN(" + ids + ")";
            int i = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString));
            if (i > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 存在相同班级
        /// </summary>
        /// <param name="LearnLevel">学制</param>
        /// <param name="classname">班级名称</param>
        /// <returns></returns>
        public bool isExistEquals( object LearnLevel, object classname)
        {
            // A duplicate means both LearnLevel and ClassName are equal. ClassHandler calls this
            // before Insert, but Update does not check it.
            string SqlString = "Select Count(*) From J1_Class where LearnLevel=@LearnLevel And ClassName=@ClassName";
            SqlParameter ClassName_para = new SqlParameter("@ClassName", SqlDbType.NVarChar);
            ClassName_para.Value = classname;
            SqlParameter LearnLevel_para = new SqlParameter("@LearnLevel", SqlDbType.NVarChar);
            LearnLevel_para.Value = LearnLevel;

            int i = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, SqlString, ClassName_para, LearnLevel_para));
            if (i > 0) { return true; }
            else return false;
        }
    }

}
