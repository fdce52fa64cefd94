<%@ WebHandler Language="C#" Class="UserOperHandler" %>
