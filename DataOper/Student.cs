/*
 * Reads and writes the J1_StudentInfo records of students through SqlHelper. Single rows and paged
 * lists share one column list and a left-joined FROM clause that adds the class name
 * ("LearnLevel_ClassName") and department name. The optional class and department filters are
 * built by Where. Where fills a parameter list that the count query and the page query each build
 * again for themselves. The class also gathers, from several record tables, the terms a student
 * has data in, and the disciplinary and merit records for one term.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace DataOper
{
    /// <summary>
    /// J1_StudentInfo 学生信息
    /// </summary>
    public class Student
    {
        /// <summary>
        /// 插入学生，返回新编号
        /// </summary>
        public object Insert(object S_Number, object S_Name, object S_Class)
        {
            // SCOPE_IDENTITY() in the same batch returns the new StudentID; DBNull or null becomes
            // null for the caller.
            string sqlstr = " INSERT INTO [J1_StudentInfo] ([S_Number], [S_Name], [S_Class]) VALUES (@S_Number, @S_Name, @S_Class) SELECT SCOPE_IDENTITY() as ID;";
            SqlParameter prmS_Number = new SqlParameter("@S_Number", SqlDbType.NVarChar);
            prmS_Number.Value = S_Number;
            SqlParameter prmS_Name = new SqlParameter("@S_Name", SqlDbType.NVarChar);
            prmS_Name.Value = S_Name;
            SqlParameter prmS_Class = new SqlParameter("@S_Class", SqlDbType.Int);
            prmS_Class.Value = S_Class;
            object ID = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, prmS_Number, prmS_Name, prmS_Class);
            if ((Convert.IsDBNull(ID)) || (ID == null))
                return null;
            else
                return ID;
        }
        //更新学生
        public bool Update(object S_Number, object S_Name, object S_Class, object StudentID)
        {
            string sqlstr = " UPDATE [J1_StudentInfo] SET [S_Number] = @S_Number, [S_Name] = @S_Name, [S_Class] = @S_Class WHERE [StudentID] = @StudentID";
            SqlParameter prmS_Number = new SqlParameter("@S_Number", SqlDbType.NVarChar);
            prmS_Number.Value = S_Number;
            SqlParameter prmS_Name = new SqlParameter("@S_Name", SqlDbType.NVarChar);
            prmS_Name.Value = S_Name;
            SqlParameter prmS_Class = new SqlParameter("@S_Class", SqlDbType.Int);
            prmS_Class.Value = S_Class;
            SqlParameter prmStudentID = new SqlParameter("@StudentID", SqlDbType.Int);
            prmStudentID.Value = StudentID;
            // The result is true only when a row with this StudentID was updated.
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, prmS_Number, prmS_Name, prmS_Class, prmStudentID);
            if (result > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 一个学生，带班级与系部名称
        /// </summary>
        public DataRow SelectItem(object id)
        {
            // The alias S is defined in the From constant, which is why the filter must say
            // S.[StudentID].
            string sqlstr = "SELECT " + Columns + " FROM " + From + " where S.[StudentID]=@ID";
            SqlParameter prmid = new SqlParameter("@ID", SqlDbType.Int);
            prmid.Value = id;
            DataTable dt = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, prmid);
            if (dt.Rows.Count > 0)
                return dt.Rows[0];
            else
                return null;
        }
        /// <summary>
        /// 选择分页记录，可按班级编号与系部名称筛选（"0" 或空为不筛选）
        /// </summary>
        public DataTable SelectAll(int pageSize, int pageindex, object classid, object department)
        {
            // Paging works as in Class.SelectAll. Example: with 15 matching students, pageSize 10
            // and page 2, PageIndex is 20 and PageSize becomes 10 - 5 = 5; page 3 gives -5, which
            // returns an empty table.
            int count = this.SelectCount(classid, department);
            int PageSize = pageSize;
            int PageIndex = pageSize * pageindex;
            if (count < PageIndex)
            {
                PageSize = PageSize - (PageIndex - count);
            }
            if (PageSize > 0)
            {
                List<SqlParameter> paras = new List<SqlParameter>();
                // The nested TOP queries select the last PageSize rows of the first
                // pageSize*pageindex by StudentID. The filter here must match the one used for the
                // count, or the page size is computed from the wrong total.
                string sqlstr = "Select * From (Select Top " + PageSize + " * From (Select Top " + pageSize * pageindex + " " + Columns + " From " + From +
                    Where(classid, department, paras) + " order by S.StudentID) AS T order by StudentID desc) as A";
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, paras.ToArray());
            }
            else
                return new DataTable();
        }
        ///取得记录数
        public int SelectCount()
        {
            string sqlstr = "Select Count(*) From J1_StudentInfo";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));
        }
        ///取得筛选后的记录数
        public int SelectCount(object classid, object department)
        {
            List<SqlParameter> paras = new List<SqlParameter>();
            // Gets its own parameter list, because Where creates new SqlParameter objects each
            // time it is called.
            string sqlstr = "Select Count(*) From " + From + Where(classid, department, paras);
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, paras.ToArray()));
        }
        //学生带班级名称（学制_班级）与系部名称
        private const string Columns = "S.[StudentID], S.[S_Number], S.[S_Name], S.[S_Class], C.[LearnLevel]+'_'+C.[ClassName] as ClassName, D.[DepartmentName]";
        /// <summary>
        /// Left joins keep students whose class or department is missing; their ClassName and
        /// DepartmentName come back as NULL.
        /// </summary>
        private const string From = "([J1_StudentInfo] as S left join [J1_Class] as C on S.S_Class = C.ClassID) left join [J1_Department] as D on C.Department = D.CID";
        //按班级、系部筛选的条件
        private static string Where(object classid, object department, List<SqlParameter> paras)
        {
            List<string> list = new List<string>();
            // Convert.ToString(null) is "", so a null, empty or "0" value applies no class filter.
            if (Convert.ToString(classid) != "" && Convert.ToString(classid) != "0")
            {
                list.Add("S.[S_Class]=@Class");
                SqlParameter prmClass = new SqlParameter("@Class", SqlDbType.Int);
                prmClass.Value = classid;
                paras.Add(prmClass);
            }
            if (Convert.ToString(department) != "" && Convert.ToString(department) != "0")
            {
                // The department filter compares the department's name, not its ID, so the caller
                // must pass the DepartmentName text.
                list.Add("D.[DepartmentName]=@Department");
                SqlParameter prmDepartment = new SqlParameter("@Department", SqlDbType.NVarChar);
                prmDepartment.Value = department;
                paras.Add(prmDepartment);
            }
            // The conditions and the parameters are added in pairs, so the list passed in always
            // holds exactly the parameters the returned text uses.
            return Oper.concatWhere(list);
        }
        //删除多个学生，编号逗号分隔
        public bool Delete(object StudentID)
        {
            List<string> items = new List<string>();
            // Every comma-separated piece must be an integer, or nothing is deleted and false is
            // returned. Example: "4, 7" gives IN(4,7), while "4,,7" or a null ID gives false.
            foreach (string part in Convert.ToString(StudentID).Split(','))
            {
                int value;
                if (!int.TryParse(part.Trim(), out value))
                {
                    return false;
                }
                items.Add(value.ToString());
            }
            string sqlstr = "DELETE FROM [J1_StudentInfo] WHERE [StudentID] in(" + string.Join(",", items.ToArray()) + ")";
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr);
            if (result > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 学生有记录的各学期
        /// </summary>
        public DataTable Terms(object id)
        {
            // UNION removes duplicates, so each term appears once even when several of the six
            // tables have records for it.
            string sqlstr = "Select [Term] From [J1_CHPJ] where [StudentID]=@StudentID Union Select [Term] From [J1_Weiji] where [StudentID]=@StudentID" +
                " Union Select [Term] From [J1_YouxBx] where [StudentID]=@StudentID Union Select [Term] From [J1_CourseScore] where [StudentID]=@StudentID" +
                " Union Select [Term] From [J1_Pinyu] where [StudentID]=@StudentID Union Select [Term] From [J1_JZFK] where [StudentID]=@StudentID";
            SqlParameter prmStudentID = new SqlParameter("@StudentID", SqlDbType.Int);
            prmStudentID.Value = id;
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, prmStudentID);
        }
        /// <summary>
        /// 学生某学期的违纪与优秀表现记录，Type 说明是哪一种
        /// </summary>
        public DataTable StudentCZInfo(object id, object term)
        {
            // UNION ALL keeps every record. Style 23 turns IDate into yyyy-mm-dd text, and the
            // Type column labels each row as a disciplinary or a merit record.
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
