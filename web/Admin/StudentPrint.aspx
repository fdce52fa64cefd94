<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_StudentPrint" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学生成长记录</title></head>
<body>
<% System.Data.DataRow s = new DataOper.Student().SelectItem(StudentID); %>
<% if (s == null) { %>
<p>没有找到这个学生。</p>
<% } else { %>
<h2>学生成长记录</h2>
<table border="1" cellspacing="0" cellpadding="4">
<tr><td>学号</td><td><%: s["S_Number"] %></td><td>姓名</td><td><%: s["S_Name"] %></td></tr>
<tr><td>班级</td><td><%: s["ClassName"] %></td><td>系部</td><td><%: s["DepartmentName"] %></td></tr>
</table>
<h3>各学期的成长记录</h3>
<ul>
<% foreach (System.Data.DataRow t in new DataOper.Student().Terms(StudentID).Rows) { %>
<li><a href="../StudentTermInfoPrint.aspx?id=<%= StudentID %>&amp;term=<%: Server.UrlEncode(t["Term"].ToString()) %>" target="_blank"><%: t["Term"] %></a></li>
<% } %>
</ul>
<% } %>
</body>
</html>
