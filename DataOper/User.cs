/*
 * Reads and writes the J1_User table through SqlHelper: adding, editing, paging, deleting and
 * logging in users, plus their permission string and the Enter flag. Passwords are always trimmed,
 * lower-cased and MD5-hashed through Oper.MD5 before they are stored or compared, so Insert, both
 * Update overloads, UpdatePs and Login must keep that same rule. The row with UserID 1 is left out
 * of listing, counting, the edit lookup and deletion, while Login and the update methods can still
 * reach it. Comma-separated ID input for Delete and isTeacherClass is reduced by ToIdList to plain
 * integers before it is put into SQL.
 */
namespace DataOper
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    public class User
    {
        /// <summary>
        /// Inserts the user and reads the new identity in the same batch with SCOPE_IDENTITY(). SQL
        /// Server returns that value as a decimal, so callers must convert it. Returns null when no
        /// ID comes back.
        /// </summary>
        public object Insert(object TeacherName, object UserName, object PassWord, object Beizhu)
        {
            string sqlstr = " INSERT INTO [J1_User] ([TeacherName], [UserName], [PassWord], [Beizhu]) VALUES (@TeacherName, @UserName, @PassWord, @Beizhu) SELECT SCOPE_IDENTITY() as ID;";
            SqlParameter prmTeacherName = new SqlParameter("@TeacherName", SqlDbType.NVarChar) {
                Value = TeacherName
            };
            SqlParameter prmUserName = new SqlParameter("@UserName", SqlDbType.NVarChar) {
                Value = UserName
            };
            // Because the password is trimmed and lower-cased before hashing, "Abc " and "abc"
            // store the same hash. Login applies the same steps.
            SqlParameter prmPassWord = new SqlParameter("@PassWord", SqlDbType.NVarChar) {
                Value = Oper.MD5(PassWord.ToString().Trim().ToLower())
            };
            SqlParameter prmBeizhu = new SqlParameter("@Beizhu", SqlDbType.NVarChar) {
                Value = Beizhu
            };
            object ID = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmTeacherName, prmUserName, prmPassWord, prmBeizhu });
            if (!Convert.IsDBNull(ID) && (ID != null))
            {
                return ID;
            }
            return null;
        }

        /// <summary>
        /// Edits the name fields and remark but leaves PassWord unchanged. Returns false when no
        /// row has the given UserID.
        /// </summary>
        public bool Update(object TeacherName, object UserName, object Beizhu, object UserID)
        {
            string sqlstr = " UPDATE [J1_User] SET [TeacherName] = @TeacherName,[UserName]=@UserName, [Beizhu] = @Beizhu WHERE [UserID] = @UserID ";
            SqlParameter prmTeacherName = new SqlParameter("@TeacherName", SqlDbType.NVarChar) {
                Value = TeacherName
            };
            SqlParameter prmBeizhu = new SqlParameter("@Beizhu", SqlDbType.NVarChar) {
                Value = Beizhu
            };
            SqlParameter prmUserName = new SqlParameter("@UserName", SqlDbType.NVarChar) {
                Value = UserName
            };
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = UserID
            };
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmTeacherName, prmUserName, prmBeizhu, prmUserID });
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as the other Update overload, but also replaces the stored hash with one built from
        /// the new password, using the same normalization as Insert.
        /// </summary>
        public bool Update(object TeacherName, object UserName, object PassWord, object Beizhu, object UserID)
        {
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = UserID
            };
            SqlParameter prmTeacherName = new SqlParameter("@TeacherName", SqlDbType.NVarChar) {
                Value = TeacherName
            };
            SqlParameter prmBeizhu = new SqlParameter("@Beizhu", SqlDbType.NVarChar) {
                Value = Beizhu
            };
            SqlParameter prmUserName = new SqlParameter("@UserName", SqlDbType.NVarChar) {
                Value = UserName
            };
            SqlParameter prmPassWord = new SqlParameter("@PassWord", SqlDbType.NVarChar) {
                Value = Oper.MD5(PassWord.ToString().Trim().ToLower())
            };
            string sqlstr = " UPDATE [J1_User] SET [TeacherName] = @TeacherName,[UserName]=@UserName,[PassWord] = @PassWord, [Beizhu] = @Beizhu WHERE [UserID] = @UserID ";
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmTeacherName, prmUserName, prmPassWord, prmBeizhu, prmUserID });
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads one user for editing; UserID 1 is never returned, giving null as for a missing ID.
        /// </summary>
        public DataRow SelectUpdate(object id)
        {
            string sqlstr = "SELECT [TeacherName], [UserName], [PassWord], [Beizhu] FROM [J1_User] where [UserID]=@ID AND UserID<>1";
            SqlParameter prmID = new SqlParameter("@ID", SqlDbType.Int) {
                Value = id
            };
            DataTable table = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmID });
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// pageindex counts from 1. The inner query takes the first pageSize*pageindex users by
        /// ascending UserID, and the outer one keeps the last PageSize of those. A pageindex of 0
        /// gives an empty result.
        /// </summary>
        public DataTable SelectAll(int pageSize, int pageindex)
        {
            int count = this.SelectCount();
            int PageSize = pageSize;
            int PageIndex = pageSize * pageindex;
            // Example: 23 users, pageSize 10, pageindex 3 gives PageIndex 30, so PageSize shrinks
            // to 3 and rows 21 to 23 are returned. With pageindex 4, PageSize becomes -7 and an
            // empty table is returned without a query.
            if (count < PageIndex)
            {
                PageSize -= PageIndex - count;
            }
            if (PageSize > 0)
            {
                string sqlstr = "Select * From (select Top " + PageSize + " * From (Select Top " + (pageSize * pageindex) + "  [UserID], [TeacherName], [UserName],  [Beizhu],[Purview],[Enter] From  [J1_User] Where UserID<>1 order by UserID) AS T order by UserID desc) as A";
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr);
            }
            return new DataTable();
        }

        /// <summary>
        /// Accepts one ID or a comma list, such as a result from Oper.AllSelectItem. An input with
        /// no valid integers returns false without touching the database.
        /// </summary>
        public bool Delete(object UserID)
        {
            string ids = ToIdList(UserID);
            if (ids == "")
            {
                return false;
            }
            // UserID 1 is never deleted, even when it is listed. The result is true if at least
            // one row was removed.
            string sqlstr = " DELETE FROM [J1_User] WHERE [UserID] In(" + ids + ") AND UserID<>1";
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr);
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether a user name is taken, after trimming the input.
        /// </summary>
        public bool isExist(string Username)
        {
            string sqlstr = "Select Count(*) From [J1_User] where [UserName] = @Username";
            SqlParameter prmUsername = new SqlParameter("@Username", SqlDbType.NVarChar) {
                Value = Username.Trim()
            };
            int result = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmUsername }));
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used when editing: the user whose ID is key is left out, so keeping one's own name does
        /// not count as a duplicate. The key string is sent as an Int parameter and must be
        /// numeric.
        /// </summary>
        public bool isExist(string Username, string key)
        {
            string sqlstr = "Select Count(*) From [J1_User] where [UserName] = @Username And UserID<>@UserID";
            SqlParameter prmUsername = new SqlParameter("@Username", SqlDbType.NVarChar) {
                Value = Username.Trim()
            };
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = key
            };
            int result = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmUsername, prmUserID }));
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up users where the named column equals value, compared as NVarChar. The column
        /// name goes into the SQL text itself, and an empty column returns null instead of a table.
        /// </summary>
        public DataTable Select(string column, string value)
        {
            string sqlstr = "Select [UserID], [TeacherName], [UserName], [PassWord], [Beizhu] From [J1_User] where {0} =@Value";
            if (column != "")
            {
                SqlParameter prmValue = new SqlParameter("@Value", SqlDbType.NVarChar) {
                    Value = value
                };
                sqlstr = string.Format(sqlstr, column);
                return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmValue });
            }
            return null;
        }

        /// <summary>
        /// Stores the permission string p as given; the result is true only if the user row exists.
        /// </summary>
        public bool UserPurview(string p, object userid)
        {
            string sqlstr = "Update J1_User set Purview =@Purview Where UserID=@UserID";
            SqlParameter prmPurview = new SqlParameter("@Purview", SqlDbType.NVarChar) {
                Value = p
            };
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = userid
            };
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmPurview, prmUserID });
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns "" when the user is missing or Purview is NULL, since Convert.ToString maps both
        /// null and DBNull to "".
        /// </summary>
        public string getUserPurview(object userid)
        {
            string sqlstr = "Select Purview From J1_User where UserID =@UserID";
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = userid
            };
            return Convert.ToString(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmUserID }));
        }

        /// <summary>
        /// Matches the user name exactly and the password by its normalized hash, then returns the
        /// first row with TeacherName, UserID and Enter, or null when nothing matches.
        /// </summary>
        public DataRow Login(string username, string password)
        {
            string sqlstr = "SELECT TeacherName,UserID,[Enter] FROM [J1_User] where [UserName]=@username And Password =@Password  ";
            SqlParameter prmusername = new SqlParameter("@username", SqlDbType.NVarChar) {
                Value = username
            };
            SqlParameter prmPassword = new SqlParameter("@Password", SqlDbType.NVarChar) {
                Value = Oper.MD5(password.Trim().ToLower())
            };
            DataTable table = SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmusername, prmPassword });
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Counts users other than UserID 1; SelectAll uses this count to size its last page.
        /// </summary>
        public int SelectCount()
        {
            string sqlstr = "SELECT COUNT(*) FROM [J1_User] Where UserID<>1 ";
            return Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));
        }

        /// <summary>
        /// Numbers rows from 1 by ascending UserID within the filtered set, then keeps rownum from
        /// startIndex+1 to startIndex+pageSize. orderByColumn and searchExpression go into the SQL
        /// text as written, each after its own keyword.
        /// </summary>
        public DataTable GetData(int pageSize, int startIndex, string orderByColumn, string searchExpression)
        {
            // Placeholder {0} appears twice so the same WHERE filters both the outer rows and the
            // subquery that counts lower IDs, which keeps rownum gap-free. Example: startIndex 20,
            // pageSize 10 keeps rownum 21 to 30.
            string sql = "Select * From (Select (Select Count(*)+1 From (Select [UserID] From J1_User {0}) as U2 where  U1.UserID>U2.UserID ) as rownum, [UserID], [TeacherName], [UserName], [PassWord], [Beizhu],[Purview] FROM [J1_User] as U1 {0}) as A   WHERE A.rownum BETWEEN {2} AND {3} {1} ";
            string orderBy = string.IsNullOrEmpty(orderByColumn) ? string.Empty : ("ORDER BY " + orderByColumn);
            string Whereadd = string.IsNullOrEmpty(searchExpression) ? string.Empty : ("WHERE " + searchExpression);
            sql = string.Format(sql, Whereadd, orderBy, startIndex + 1, startIndex + pageSize);
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sql);
        }

        /// <summary>
        /// Returns ID and name pairs in that column order, the layout Oper.FillDwList expects for
        /// value and text.
        /// </summary>
        public DataTable Fill()
        {
            string sqlstr = "Select [UserID], [TeacherName] From [J1_User] where UserID<>1 ";
            return SqlHelper.DataTable(SqlHelper.conn, CommandType.Text, sqlstr);
        }

        public bool setEnter(object id, object enter)
        {
            string sqlstr = "Update  [J1_User] set Enter=@Enter where UserID=@UserID";
            // The flag is true only when enter's text is exactly "1"; "true", "0" or anything else
            // stores false.
            SqlParameter prmEnter = new SqlParameter("@Enter", SqlDbType.Bit) {
                Value = enter.ToString() == "1"
            };
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = id
            };
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmEnter, prmUserID });
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any J1_Class row names one of the given user IDs as ClassTeacher. Input with
        /// no valid IDs returns false without querying.
        /// </summary>
        public bool isTeacherClass(object id)
        {
            string ids = ToIdList(id);
            if (ids == "")
            {
                return false;
            }
            string sqlstr = "Select Count(*) From [J1_Class] where ClassTeacher IN(" + ids + ")";
            int result = Convert.ToInt32(SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr));
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the teacher name as a string, or "" when the ID matches no row or the name is
        /// NULL. The classteacher text is sent as an Int parameter.
        /// </summary>
        public object getName(string classteacher)
        {
            string sqlstr = "Select TeacherName From J1_User where UserID=@UserID";
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = classteacher
            };
            object name = SqlHelper.ExecuteScalar(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmUserID });
            if (!Convert.IsDBNull(name) && (name != null))
            {
                return name.ToString();
            }
            return "";
        }

        /// <summary>
        /// Replaces only the password hash, applying the same trim, lower-case and MD5 steps that
        /// Login uses.
        /// </summary>
        public bool UpdatePs(object userid, object newPassword)
        {
            SqlParameter prmUserID = new SqlParameter("@UserID", SqlDbType.Int) {
                Value = userid
            };
            SqlParameter prmPassWord = new SqlParameter("@PassWord", SqlDbType.NVarChar) {
                Value = Oper.MD5(newPassword.ToString().Trim().ToLower())
            };
            string sqlstr = " UPDATE [J1_User] SET [PassWord] = @PassWord WHERE [UserID] = @UserID ";
            int result = SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sqlstr, new SqlParameter[] { prmPassWord, prmUserID });
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits on commas and keeps only parts that parse as int after trimming spaces and single
        /// quotes, so values from Oper.AllSelectItem with isChar set still work. Example: "3,
        /// '5',x" gives "3,5"; input with no valid parts gives "".
        /// </summary>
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
