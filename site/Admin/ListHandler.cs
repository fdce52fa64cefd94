/*
 * Base class for the admin .ashx JSON endpoints. ProcessRequest checks the login, loads the user's
 * Purview into P, and passes the "action" value to the subclass's Do. It then serializes whatever
 * object comes back. The helpers build dictionaries that JavaScriptSerializer turns into the reply
 * shapes, and Row turns database nulls into JSON null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using DataOper;

/// <summary>
/// 列表页处理程序 (.ashx) 的基类：检查登录，读取用户权限，执行请求中的 action，以 JSON 回答。
/// 回答：列表 {count, rows}，一条 {row}，操作 {message}，拒绝或失败 {error}。
/// </summary>
public abstract class ListHandler : IHttpHandler
{
    protected HttpContext Context;
    /// <summary>
    /// Set anew in each request before Do runs; it stays null when the user is not logged in, so Do
    /// is never called in that case.
    /// </summary>
    protected Purview P;

    public bool IsReusable
    {
        // Context and P hold per-request state, so an instance must not serve two requests.
        get { return false; }
    }

    public void ProcessRequest(HttpContext context)
    {
        // Assigned first, because the indexer and PageIndex read Context.
        Context = context;
        object result;
        if (!isLogin.isLoginSystem())
        {
            result = Error("你还没有登录或登录超时！");
        }
        else
        {
            P = new Purview(new User().getUserPurview(isLogin.getUser()));
            // A null from Do means an action the subclass does not know, which becomes an error
            // reply rather than a JSON null.
            result = Do(this["action"]) ?? Error("未知的操作！");
        }
        context.Response.ContentType = "application/json";
        context.Response.Write(new JavaScriptSerializer().Serialize(result));
    }

    /// <summary>执行一个 action；不认识的 action 返回 null</summary>
    protected abstract object Do(string action);

    /// <summary>请求中的值，没有时为空字符串</summary>
    protected string this[string name]
    {
        // HttpRequest's indexer searches the query string, the form, cookies and server variables;
        // a missing name gives "" so that callers never receive null.
        get { return Context.Request[name] ?? ""; }
    }

    /// <summary>请求的页码，从 1 起</summary>
    protected int PageIndex
    {
        get
        {
            int page;
            // A missing, non-numeric, zero or negative page falls back to 1; for example,
            // "page=-2" gives 1.
            return int.TryParse(this["page"], out page) && page > 0 ? page : 1;
        }
    }

    /// <summary>有权限时执行，否则拒绝</summary>
    protected static object Allow(bool right, Func<object> action)
    {
        return right ? action() : Error("你没有此操作的权限！");
    }

    protected static object Error(string message)
    {
        return new Dictionary<string, object> { { "error", message } };
    }

    protected static object Result(bool isok, string okMsg, string notMsg)
    {
        return isok ? new Dictionary<string, object> { { "message", okMsg } } : Error(notMsg);
    }

    protected static object Deleted(bool isok)
    {
        return Result(isok, "已完成删除操作！", "错误 删除操作失败！");
    }

    protected static object List(int count, DataTable dt)
    {
        return new Dictionary<string, object> { { "count", count }, { "rows", Rows(dt) } };
    }

    protected static object Record(DataRow dr)
    {
        return dr == null ? Error("没有找到这条记录！") : new Dictionary<string, object> { { "row", Row(dr) } };
    }

    protected static List<Dictionary<string, object>> Rows(DataTable dt)
    {
        List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
        foreach (DataRow dr in dt.Rows)
        {
            rows.Add(Row(dr));
        }
        return rows;
    }

    protected static Dictionary<string, object> Row(DataRow dr)
    {
        Dictionary<string, object> row = new Dictionary<string, object>();
        foreach (DataColumn col in dr.Table.Columns)
        {
            // DBNull is not serialized as JSON null, so it is replaced by null here. Column names
            // become the JSON keys as they are.
            row[col.ColumnName] = Convert.IsDBNull(dr[col]) ? null : dr[col];
        }
        return row;
    }
}
