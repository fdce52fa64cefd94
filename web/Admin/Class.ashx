<%@ WebHandler Language="C#" Class="ClassHandler" %>
