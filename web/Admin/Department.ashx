<%@ WebHandler Language="C#" Class="DepartmentHandler" %>
