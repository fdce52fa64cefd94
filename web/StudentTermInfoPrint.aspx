<%@ Page Language="C#" AutoEventWireup="true" Inherits="StudentTermInfoPrint" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学期成长记录</title></head>
<body>
<% System.Data.DataRow s = new DataOper.Student().SelectItem(id); %>
<h2><%: s == null ? "" : s["S_Name"] + "（" + s["S_Number"] + "，" + s["ClassName"] + "）" %> <%: Term %> 成长记录</h2>
<p><button onclick="window.print()">打印</button></p>
<h3>违纪与优秀表现</h3>
<table border="1" cellspacing="0" cellpadding="4">
<tr><th>类别</th><th>标题</th><th>处理结果</th><th>详情</th><th>日期</th><th>记录人</th></tr>
<asp:Repeater ID="rptweijiyxbx" runat="server"><ItemTemplate>
<tr><td><%# HttpUtility.HtmlEncode(Eval("Type")) %></td><td><%# HttpUtility.HtmlEncode(Eval("Title")) %></td><td><%# HttpUtility.HtmlEncode(Eval("Result")) %></td><td><%# HttpUtility.HtmlEncode(Eval("Details")) %></td><td><%# HttpUtility.HtmlEncode(Eval("IDate")) %></td><td><%# HttpUtility.HtmlEncode(Eval("UserName")) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<h3>评价</h3>
<table border="1" cellspacing="0" cellpadding="4">
<tr><th>评价标准</th><th>评价</th></tr>
<asp:Repeater ID="rptCHPJ" runat="server"><ItemTemplate>
<tr><td><%# HttpUtility.HtmlEncode(Eval("Criterion")) %></td><td><%# HttpUtility.HtmlEncode(Eval("Pingjia")) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<h3>课程成绩</h3>
<asp:DataList ID="CourseScoreDataList" runat="server" RepeatColumns="4" RepeatDirection="Horizontal" CellPadding="4"><ItemTemplate>
<%# HttpUtility.HtmlEncode(Eval("course")) %>：<%# HttpUtility.HtmlEncode(Eval("score")) %>
</ItemTemplate></asp:DataList>
<h3>评语</h3>
<p><%: pingyu %></p>
<h3>家长反馈</h3>
<p><%= Server.HtmlEncode(jzfklist.ToString()).Replace("\n", "<br />") %></p>
</body>
</html>
