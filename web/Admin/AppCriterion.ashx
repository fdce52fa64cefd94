<%@ WebHandler Language="C#" Class="AppCriterionHandler" %>
