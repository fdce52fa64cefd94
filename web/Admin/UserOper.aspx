<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UserOper" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户管理</title>
<script src="../js/list.js"></script>
</head>
<body>
<h3>用户管理</h3>
<div id="list"></div>
<p><button id="btnAdd" onclick="list.edit()">添加</button> <button id="btnDelete" onclick="list.remove()">删除所选</button></p>
<div id="form" style="display:none">
姓名 <input id="TeacherName" /> 用户名 <input id="UserName" />
密码 <input id="PassWord" type="password" placeholder="修改时不填则不变" /> 备注 <input id="Beizhu" />
<button onclick="list.save()">保存</button> <button onclick="show('form', false)">取消</button>
</div>
<div id="rights" style="display:none">
<p id="rightsOf"></p>
<div id="codes"></div>
<button onclick="saveRights()">保存权限</button> <button onclick="show('rights', false)">取消</button>
</div>
<script>
<%= pviewlist %>
// 权限编号 1-46 的名称，次序同 DataOper 的 UserPurview
var rightNames = ['查看用户', '添加用户', '删除用户', '修改用户', '设置用户权限',
    '查看学生', '添加学生', '修改学生', '删除学生', '查看评价', '添加评价', '修改评价', '删除评价',
    '查看在校信息', '添加在校信息', '修改在校信息', '删除在校信息', '查看违纪', '添加违纪', '修改违纪', '删除违纪',
    '查看优秀表现', '添加优秀表现', '修改优秀表现', '删除优秀表现', '查看成绩', '添加成绩', '修改成绩', '删除成绩',
    '禁止与允许登录', '查看班级', '添加班级', '修改班级', '删除班级', '查看评价标准', '添加评价标准', '修改评价标准', '删除评价标准',
    '查看评语', '添加评语', '删除评语', '修改评语', '设置定岗实习推荐标准', '录入系部', '修改系部', '删除系部'];
$('codes').innerHTML = rightNames.map(function (n, i) {
    return '<label><input type="checkbox" value="' + (i + 1) + '" />' + n + '</label>' + (i % 6 == 5 ? '<br />' : ' ');
}).join('');
var rightsId;

var list = new ListPage('UserOper.ashx', <%= PageCount %>, 'UserID', [['TeacherName', '姓名'], ['UserName', '用户名'], ['Beizhu', '备注'],
    ['Enter', '登录', function (row) {
        return (row.Enter ? '已禁止' : '允许') + (UserEnterSet ? ' <a href="javascript:;" onclick="setEnter(' + row.UserID + ',' + (row.Enter ? 0 : 1) + ')">' + (row.Enter ? '允许登录' : '禁止登录') + '</a>' : '');
    }],
    ['Purview', '权限', function (row) { return UserPurviewEdit ? '<a href="javascript:;" onclick="editRights(' + row.UserID + ',\'' + text(row.TeacherName).replace(/'/g, '') + '\')">设置权限</a>' : ''; }]],
    'list', 'form', UserEdit);
show('btnAdd', UserAdd);
show('btnDelete', UserDelete);
list.load(1);

function setEnter(id, enter) {
    call('UserOper.ashx', { action: 'enter', id: id, enter: enter }, function (r) { alert(r.message); list.load(list.page); });
}

function editRights(id, name) {
    call('UserOper.ashx', { action: 'rights', id: id }, function (r) {
        var codes = r.purview.split(',');
        rightsId = id;
        $('rightsOf').textContent = name + ' 的权限';
        $('codes').querySelectorAll('input').forEach(function (c) { c.checked = codes.indexOf(c.value) >= 0; });
        show('rights', true);
    });
}

function saveRights() {
    var codes = Array.prototype.map.call($('codes').querySelectorAll('input:checked'), function (c) { return c.value; });
    call('UserOper.ashx', { action: 'saverights', id: rightsId, purview: codes.join(',') }, function (r) { alert(r.message); show('rights', false); });
}
</script>
</body>
</html>
