<%@ WebHandler Language="C#" Class="StudentListHandler" %>
