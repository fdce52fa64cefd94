namespace DataOper
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    public class User
    {
        public object Insert(object TeacherName, object UserName, object PassWord, object Beizhu)
        {
            string str2 = " INSERT INTO [J1_User] ([TeacherName], [UserName], [PassWord], [Beizhu]) VALUES (@TeacherName, @UserName, @PassWord, @Beizhu) SELECT SCOPE_IDENTITY() as ID;";
            SqlParameter parameterValue = new SqlParameter("@TeacherName", SqlDbType.NVarChar) {
                Value = TeacherName
            };
            SqlParameter parameter2 = new SqlParameter("@UserName", SqlDbType.NVarChar) {
                Value = UserName
            };
            SqlParameter parameter3 = new SqlParameter("@PassWord", SqlDbType.NVarChar) {
                Value = Oper.MD5(PassWord.ToString().Trim().ToLower())
            };
            SqlParameter parameter4 = new SqlParameter("@Beizhu", SqlDbType.NVarChar) {
                Value = Beizhu
            };
            object obj2 = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, str2, new SqlParameter[] { parameterValue, parameter2, parameter3, parameter4 });
            if (!Convert.IsDBNull(obj2) && (obj2 != null))
            {
                return obj2;
            }
            return null;
        }

        public bool Update(object TeacherName, object UserName, object Beizhu, object UserID)
        {
            string str = " UPDATE [J1_User] SET [TeacherName] = @TeacherName,[UserName]=@UserName, [Beizhu] = @Beizhu WHERE [UserID] = @UserID ";
            SqlParameter parameterValue = new SqlParameter("@TeacherName", SqlDbType.NVarChar) {
                Value = TeacherName
            };
            SqlParameter parameter2 = new SqlParameter("@Beizhu", SqlDbType.NVarChar) {
                Value = Beizhu
            };
            SqlParameter parameter3 = new SqlParameter("@UserName", SqlDbType.NVarChar) {
                Value = UserName
            };
            SqlParameter parameter4 = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = UserID
            };
            int num = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue, parameter3, parameter2, parameter4 });
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public bool Update(object TeacherName, object UserName, object PassWord, object Beizhu, object UserID)
        {
            SqlParameter parameterValue = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = UserID
            };
            SqlParameter parameter2 = new SqlParameter("@TeacherName", SqlDbType.NVarChar) {
                Value = TeacherName
            };
            SqlParameter parameter3 = new SqlParameter("@Beizhu", SqlDbType.NVarChar) {
                Value = Beizhu
            };
            SqlParameter parameter4 = new SqlParameter("@UserName", SqlDbType.NVarChar) {
                Value = UserName
            };
            SqlParameter parameter5 = new SqlParameter("@PassWord", SqlDbType.NVarChar) {
                Value = Oper.MD5(PassWord.ToString().Trim().ToLower())
            };
            string str = " UPDATE [J1_User] SET [TeacherName] = @TeacherName,[UserName]=@UserName,[PassWord] = @PassWord, [Beizhu] = @Beizhu WHERE [UserID] = @UserID ";
            int num = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameter2, parameter4, parameter5, parameter3, parameterValue });
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public DataRow SelectUpdate(object id)
        {
            string str = "SELECT [TeacherName], [UserName], [PassWord], [Beizhu] FROM [J1_User] where [UserID]=@ID AND UserID<>1";
            SqlParameter parameterValue = new SqlParameter("@ID", SqlDbType.Int) {
                Value = id
            };
            DataTable table = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue });
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        public DataTable SelectAll(int pageSize, int pageindex)
        {
            int num = this.SelectCount();
            int num2 = pageSize;
            int num3 = pageSize * pageindex;
            if (num < num3)
            {
                num2 -= num3 - num;
            }
            if (num2 > 0)
            {
                string str = "Select * From (select Top " + num2 + " * From (Select Top " + (pageSize * pageindex) + "  [UserID], [TeacherName], [UserName],  [Beizhu],[Purview],[Enter] From  [J1_User] Where UserID<>1 order by UserID) AS T order by UserID desc) as A";
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, str, new SqlParameter[0]);
            }
            return new DataTable();
        }

        public bool Delete(object UserID)
        {
            string ids = ToIdList(UserID);
            if (ids == "")
            {
                return false;
            }
            string str = " DELETE FROM [J1_User] WHERE [UserID] In(" + ids + ") AND UserID<>1";
            int num = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, str, new SqlParameter[0]);
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public bool isExist(string Username)
        {
            string str = "Select Count(*) From [J1_User] where [UserName] = @Username";
            SqlParameter parameterValue = new SqlParameter("@Username", SqlDbType.NVarChar) {
                Value = Username.Trim()
            };
            int num = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue }));
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public bool isExist(string Username, string key)
        {
            string str = "Select Count(*) From [J1_User] where [UserName] = @Username And UserID<>@UserID";
            SqlParameter parameterValue = new SqlParameter("@Username", SqlDbType.NVarChar) {
                Value = Username.Trim()
            };
            SqlParameter parameter2 = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = key
            };
            int num = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue, parameter2 }));
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public DataTable Select(string column, string value)
        {
            string str = "Select [UserID], [TeacherName], [UserName], [PassWord], [Beizhu] From [J1_User] where {0} =@Value";
            if (column != "")
            {
                SqlParameter parameterValue = new SqlParameter("@Value", SqlDbType.NVarChar) {
                    Value = value
                };
                str = string.Format(str, column);
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue });
            }
            return null;
        }

        public bool UserPurview(string p, object userid)
        {
            string str = "Update J1_User set Purview =@Purview Where UserID=@UserID";
            SqlParameter parameterValue = new SqlParameter("@Purview", SqlDbType.NVarChar) {
                Value = p
            };
            SqlParameter parameter2 = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = userid
            };
            int num = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue, parameter2 });
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public string getUserPurview(object userid)
        {
            string str = "Select Purview From J1_User where UserID =@UserID";
            SqlParameter parameterValue = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = userid
            };
            return Convert.ToString(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue }));
        }

        public DataRow Login(string username, string password)
        {
            string str = "SELECT TeacherName,UserID,[Enter] FROM [J1_User] where [UserName]=@username And Password =@Password  ";
            SqlParameter parameterValue = new SqlParameter("@username", SqlDbType.NVarChar) {
                Value = username
            };
            SqlParameter parameter2 = new SqlParameter("@Password", SqlDbType.NVarChar) {
                Value = Oper.MD5(password.Trim().ToLower())
            };
            DataTable table = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue, parameter2 });
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        public int SelectCount()
        {
            string str = "SELECT COUNT(*) FROM [J1_User] Where UserID<>1 ";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, str));
        }

        public DataTable GetData(int pageSize, int startIndex, string orderByColumn, string searchExpression)
        {
            string sql = "Select * From (Select (Select Count(*)+1 From (Select [UserID] From J1_User {0}) as U2 where  U1.UserID>U2.UserID ) as rownum, [UserID], [TeacherName], [UserName], [PassWord], [Beizhu],[Purview] FROM [J1_User] as U1 {0}) as A   WHERE A.rownum BETWEEN {2} AND {3} {1} ";
            string str3 = string.IsNullOrEmpty(orderByColumn) ? string.Empty : ("ORDER BY " + orderByColumn);
            string str4 = string.IsNullOrEmpty(searchExpression) ? string.Empty : ("WHERE " + searchExpression);
            sql = string.Format(sql, str4, str3, startIndex + 1, startIndex + pageSize);
            DataTable table = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sql, new SqlParameter[0]);
            return table;
        }

        public DataTable Fill()
        {
            string str = "Select [UserID], [TeacherName] From [J1_User] where UserID<>1 ";
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, str, new SqlParameter[0]);
        }

        public bool setEnter(object id, object enter)
        {
            string str = "Update  [J1_User] set Enter=@Enter where UserID=@UserID";
            SqlParameter parameterValue = new SqlParameter("@Enter", SqlDbType.Bit) {
                Value = enter.ToString() == "1"
            };
            SqlParameter parameter2 = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = id
            };
            int num = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue, parameter2 });
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public bool isTeacherClass(object id)
        {
            string ids = ToIdList(id);
            if (ids == "")
            {
                return false;
            }
            string str = "Select Count(*) From [J1_Class] where ClassTeacher IN(" + ids + ")";
            int num = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, str));
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        public object getName(string classteacher)
        {
            string str = "Select TeacherName From J1_User where UserID=@UserID";
            SqlParameter parameterValue = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = classteacher
            };
            object obj2 = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameterValue });
            if (!Convert.IsDBNull(obj2) && (obj2 != null))
            {
                return obj2.ToString();
            }
            return "";
        }

        public bool UpdatePs(object userid, object newPassword)
        {
            SqlParameter parameterValue = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = userid
            };
            SqlParameter parameter2 = new SqlParameter("@PassWord", SqlDbType.NVarChar) {
                Value = Oper.MD5(newPassword.ToString().Trim().ToLower())
            };
            string str = " UPDATE [J1_User] SET [PassWord] = @PassWord WHERE [UserID] = @UserID ";
            int num = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, str, new SqlParameter[] { parameter2, parameterValue });
            if (num > 0)
            {
                return true;
            }
            return false;
        }

        private static string ToIdList(object ids)
        {
            List<string> list = new List<string>();
            foreach (string part in ids.ToString().Split(','))
            {
                int value;
                if (int.TryParse(part.Trim().Trim('\''), out value))
                {
                    list.Add(value.ToString());
                }
            }
            return string.Join(",", list);
        }
    }
}
