<%@ Page Language="C#" AutoEventWireup="true" Inherits="DH_index" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学生成长记录</title></head>
<frameset cols="200,*">
    <frame src="leftframe.aspx" name="left" />
    <frame src="about:blank" name="main" />
</frameset>
</html>
