/*
 * Backs up and restores the StudentGrowth database, and only the built-in user "1" may do either.
 * Backup runs BACKUP DATABASE to a .BAK file named from Oper.DateTimeID() under
 * ~/Admin/databasebackup/. TransportFile then streams that file to the browser as an attachment,
 * and the response is ended. Restore saves an uploaded file under ~/Admin/backUp/ with a fresh
 * timestamp name, switches to master and runs RESTORE DATABASE from that file. A SQL error during
 * restore is written into the response rather than thrown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DataOper;
using System.IO;

public partial class Admin_Databasebackup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!isLogin.isLoginSystem())
        {
            isLogin.back(Page);
        }
        //备份与还原整个数据库只由内置管理员（用户 1）进行
        if (isLogin.getUser() != "1")
        {
            Context.Response.Write("你没有备份和还原数据库的权限！");
            Context.Response.End();
        }
    }
    protected void BtnBackup_Click(object sender, EventArgs e)
    {
        // The path goes in as the @BackupPath parameter. BACKUP TO DISK is written by the SQL
        // Server process, so that process must be able to write to this path.
        string sql = "BACKUP   DATABASE  StudentGrowth   TO   DISK   =   @BackupPath ";
        string path =Server.MapPath("~/Admin/databasebackup/")+ 
            Oper.DateTimeID()+ ".BAK";
        SqlParameter para = new SqlParameter("@BackupPath", SqlDbType.NVarChar);
        para.Value = path;        
        SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, sql, para);
        TransportFile(path);
        // Ending the response keeps the page's normal HTML from being appended after the file
        // bytes.
        Response.End();
       
    }
    /// <summary>
    /// Streams the file in 10,000-byte chunks and flushes after each one, so a large backup is not
    /// held whole in the response buffer. If the client disconnects, dataToRead is set to -1 to
    /// leave the loop. Example: a 25,000-byte file goes out as 10,000, 10,000 and 5,000 bytes,
    /// leaving dataToRead at 0.
    /// </summary>
    public void TransportFile(string path)
    {

        Stream iStream = null;

        // Buffer to read 10K bytes in chunk:
        byte[] buffer = new Byte[10000];

        // Length of the file:
        int length;

        // Total bytes to read:
        long dataToRead;

        // Identify the file name.
        string filename = System.IO.Path.GetFileName(path);

        try
        {
            // Open the file.
                 iStream = new System.IO.FileStream(path, System.IO.FileMode.Open,
                            System.IO.FileAccess.Read, System.IO.FileShare.Read);


                        // Total bytes to read:
                        dataToRead = iStream.Length;

                     
                        Response.ContentType = "application/octet-stream";
                        // The attachment disposition makes the browser save the file under its
                        // timestamp name instead of displaying it.
                        Response.AddHeader("Content-Disposition", "attachment; filename=" + filename + "");

                        // Read the bytes.
                        while (dataToRead > 0)
                        {
                            // Verify that the client is connected.
                            if (Response.IsClientConnected)
                            {
                                // Read the data in buffer.
                                length = iStream.Read(buffer, 0, 10000);

                                // Write the data to the current output stream.
                                Response.OutputStream.Write(buffer, 0, length);

                                // Flush the data to the HTML output.
                                Response.Flush();

                                buffer = new Byte[10000];
                                dataToRead = dataToRead - length;
                            }
                            else
                            {
                                //prevent infinite loop if user disconnects
                                dataToRead = -1;
                            }
                        }
                    
                }      
            
        catch (Exception ex)
        {
            // Trap the error, if any.
           throw ex;
        }
        finally
        {
            // The stream is closed here whether the loop finished, stopped on a disconnect, or
            // threw.
            if (iStream != null)
            {
                //Close the file.
                iStream.Close();
            }
        }
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        // Nothing happens when no file was chosen.
        if (FileUpload1.HasFile)
        {
            string filename = Oper.DateTimeID() + ".BAK";
            string path = Server.MapPath("~/Admin/backUp/") + filename;
            SqlParameter para = new SqlParameter("@Path", SqlDbType.NVarChar);
            para.Value =path;
            FileUpload1.SaveAs(path);
            // use master comes first because a database cannot be restored while this connection
            // is using it.
            string Sql1 = "use master restore database StudentGrowth from disk=@Path";
            try
            {
                SqlHelper.ExecuteNonQuery(SqlHelper.conn, CommandType.Text, Sql1,para);
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
          
        }
    }
}
