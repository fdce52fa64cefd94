<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_StudentList" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学生管理</title>
<script src="../js/list.js"></script>
</head>
<body>
<h3>学生管理</h3>
<p>班级 <select id="fClass"><%= sb %></select> 系部 <select id="fDepartment"><%= departmentList %></select>
<button onclick="filter()">查询</button></p>
<div id="list"></div>
<p><button id="btnAdd" onclick="list.edit()">添加</button> <button id="btnDelete" onclick="list.remove()">删除所选</button></p>
<div id="form" style="display:none">
学号 <input id="S_Number" /> 姓名 <input id="S_Name" /> 班级 <select id="S_Class"><%= sb %></select>
<button onclick="list.save()">保存</button> <button onclick="show('form', false)">取消</button>
</div>

<div id="records" style="display:none">
<h3 id="who"></h3>
<p>学期 <input id="term" list="terms" /><datalist id="terms"></datalist> <button onclick="loadTerm()">打开</button>
<a id="print" target="_blank">打印</a></p>
<div id="chpjBox"><h4>评价</h4><table id="chpjTable"></table>
<button id="chpjSave" onclick="saveChpj()">保存评价</button></div>
<div id="weijiBox"><h4>违纪</h4><ul id="weijiList"></ul>
<button id="weijiNew" onclick="editConduct('weiji')">添加违纪</button></div>
<div id="yxbxBox"><h4>优秀表现</h4><ul id="yxbxList"></ul>
<button id="yxbxNew" onclick="editConduct('yxbx')">添加优秀表现</button></div>
<div id="conductForm" style="display:none">
标题 <input id="Title" /> 处理结果 <input id="Result" /> 日期 <input id="IDate" type="date" /> 学期 <input id="Term" /><br />
详情 <textarea id="Details" rows="3" cols="60"></textarea>
<button onclick="saveConduct()">保存</button> <button onclick="show('conductForm', false)">取消</button>
</div>
<div id="scoreBox"><h4>课程成绩</h4><table id="scoreTable"></table>
<button id="scoreSave" onclick="saveScores()">保存修改</button><br />
<textarea id="newScores" rows="3" cols="30" placeholder="每行一门：课程 分数"></textarea>
<button id="scoreAdd" onclick="addScores()">添加成绩</button></div>
<div id="pinyuBox"><h4>评语</h4><textarea id="Pinyu" rows="4" cols="60"></textarea><br />
<button id="pinyuSave" onclick="savePinyu()">保存评语</button> <button id="pinyuDelete" onclick="deletePinyu()">删除本学期评语</button></div>
</div>
<script>
<%= pmtlist %>
var H = 'StudentList.ashx', student, term = '', conductKind, conductCid, pinyuCid;
var list = new ListPage(H, <%= count %>, 'StudentID', [['S_Number', '学号'], ['S_Name', '姓名'], ['ClassName', '班级'], ['DepartmentName', '系部'],
    ['StudentID', '成长记录', function (row) { return '<a href="javascript:;" onclick="openRecords(' + row.StudentID + ')">打开</a>'; }]],
    'list', 'form', StudentEdit);
show('btnAdd', StudentInsert);
show('btnDelete', StudentDelete);
[['chpjBox', chpjLook], ['chpjSave', chpjInsert || chpjEdit], ['weijiBox', weijiLook], ['weijiNew', weijiInsert], ['yxbxBox', yxbxLook],
    ['yxbxNew', yxbxInsert], ['scoreBox', StudentScoreLook], ['scoreSave', StudentScoreEdit], ['scoreAdd', StudentScoreInsert],
    ['pinyuBox', PinyuLook], ['pinyuSave', PinyuAdd || PinyuEdit], ['pinyuDelete', PinyuDelete]].forEach(function (s) { show(s[0], s[1]); });
list.load(1);

function filter() {
    list.filter = { Class: $('fClass').value, Department: $('fDepartment').value };
    list.load(1);
}

function link(text, call) {
    return ' <a href="javascript:;" onclick="' + call + '">' + text + '</a>';
}

function openRecords(id) {
    student = list.rows.filter(function (r) { return r.StudentID == id; })[0];
    $('who').textContent = student.S_Name + ' 的成长记录';
    $('print').href = 'StudentPrint.aspx?id=' + id;
    call(H, { action: 'terms', id: id }, function (r) {
        $('terms').innerHTML = r.rows.map(function (t) { return '<option value="' + text(t.Term) + '">'; }).join('');
    });
    ['chpjTable', 'scoreTable', 'weijiList', 'yxbxList'].forEach(function (e) { $(e).innerHTML = ''; });
    $('Pinyu').value = '';
    show('records', true);
    loadConduct('weiji');
    loadConduct('yxbx');
}

// 评价、成绩、评语按学期
function loadTerm() {
    term = $('term').value;
    if (!term) return alert('请填写学期！');
    if (chpjLook) loadChpj();
    if (StudentScoreLook) loadScores();
    if (PinyuLook) loadPinyu();
}

function loadChpj() {
    call(H, { action: 'chpj', id: student.StudentID, term: term }, function (r) {
        $('chpjTable').innerHTML = '<tr><th>评价标准</th><th>评价</th><th></th></tr>' + r.criteria.map(function (c) {
            var row = r.rows.filter(function (x) { return x.Criterion == c.Criterion; })[0] || {};
            return '<tr><td>' + text(c.Criterion) + '</td><td><input size="40" data-c="' + text(c.Criterion) + '" data-cid="' + (row.CID || '') +
                '" value="' + text(row.Pingjia) + '" /></td><td>' + (row.CID && chpjDelete ? link('删除', 'removeChpj(' + row.CID + ')') : '') + '</td></tr>';
        }).join('');
    });
}

function saveChpj() {
    var left = 0;
    $('chpjTable').querySelectorAll('input').forEach(function (i) {
        var cid = i.getAttribute('data-cid');
        if (cid ? !chpjEdit : !chpjInsert || !i.value) return;
        left++;
        call(H, cid ? { action: 'chpjedit', cid: cid, Pingjia: i.value } : { action: 'chpjadd', id: student.StudentID, term: term, Criterion: i.getAttribute('data-c'), Pingjia: i.value },
            function () { if (--left == 0) { alert('已保存评价！'); loadChpj(); } });
    });
}

function removeChpj(cid) {
    if (confirm('确定删除这项评价吗？')) call(H, { action: 'chpjdelete', cid: cid }, function (r) { alert(r.message); loadChpj(); });
}

// 违纪 (weiji) 与优秀表现 (yxbx)
function loadConduct(kind) {
    if (!window[kind + 'Look']) return;
    call(H, { action: kind + 'list', id: student.StudentID }, function (r) {
        $(kind + 'List').innerHTML = r.rows.map(function (x) {
            return '<li>' + text(x.Title) + link('查看', "editConduct('" + kind + "'," + x.CID + ')') +
                (window[kind + 'Delete'] ? link('删除', "removeConduct('" + kind + "'," + x.CID + ')') : '') + '</li>';
        }).join('');
    });
}

function editConduct(kind, cid) {
    conductKind = kind;
    conductCid = cid || '';
    if (!cid) return fill('conductForm', { Term: $('term').value });
    call(H, { action: kind + 'get', cid: cid }, function (r) { fill('conductForm', r.row); });
}

function saveConduct() {
    var data = values('conductForm');
    data.action = conductKind + (conductCid ? 'edit' : 'add');
    data.cid = conductCid;
    data.id = student.StudentID;
    data.UserName = username;
    call(H, data, function (r) { alert(r.message); show('conductForm', false); loadConduct(conductKind); });
}

function removeConduct(kind, cid) {
    if (confirm('确定删除这条记录吗？')) call(H, { action: kind + 'delete', cid: cid }, function (r) { alert(r.message); loadConduct(kind); });
}

// 成绩：修改以 <c S="分数" C="课程">编号</c>，添加以 <c s="分数">课程</c> 成批送出
function loadScores() {
    call(H, { action: 'scores', id: student.StudentID, term: term }, function (r) {
        $('scoreTable').innerHTML = '<tr><th>课程</th><th>成绩</th><th></th></tr>' + r.rows.map(function (x) {
            return '<tr data-cid="' + x.CID + '"><td><input class="c" value="' + text(x.course) + '" /></td><td><input class="s" size="4" value="' + x.score + '" /></td><td>' +
                (StudentScoreDelete ? link('删除', 'removeScore(' + x.CID + ')') : '') + '</td></tr>';
        }).join('');
    });
}

function saveScores() {
    var xml = '';
    $('scoreTable').querySelectorAll('tr[data-cid]').forEach(function (tr) {
        xml += '<c S="' + text(tr.querySelector('.s').value) + '" C="' + text(tr.querySelector('.c').value) + '">' + tr.getAttribute('data-cid') + '</c>';
    });
    call(H, { action: 'scoreedit', xml: '<r>' + xml + '</r>' }, function (r) { alert(r.message); loadScores(); });
}

function addScores() {
    var xml = '';
    $('newScores').value.split('\n').forEach(function (line) {
        var m = line.trim().match(/^(.+?)\s+(\S+)$/);
        if (m) xml += '<c s="' + text(m[2]) + '">' + text(m[1]) + '</c>';
    });
    if (!xml) return alert('请按"课程 分数"每行填写一门！');
    call(H, { action: 'scoreadd', id: student.StudentID, term: term, xml: '<r>' + xml + '</r>' }, function (r) {
        alert(r.message);
        $('newScores').value = '';
        loadScores();
    });
}

function removeScore(cid) {
    if (confirm('确定删除这门成绩吗？')) call(H, { action: 'scoredelete', cid: cid }, function (r) { alert(r.message); loadScores(); });
}

// 评语：每个学期一条
function loadPinyu() {
    call(H, { action: 'pinyu', id: student.StudentID, term: term }, function (r) {
        pinyuCid = r.row ? r.row.CID : '';
        $('Pinyu').value = r.row ? r.row.Pinyu : '';
    });
}

function savePinyu() {
    call(H, pinyuCid ? { action: 'pinyuedit', cid: pinyuCid, Pinyu: $('Pinyu').value } : { action: 'pinyuadd', id: student.StudentID, term: term, Pinyu: $('Pinyu').value },
        function (r) { alert(r.message); loadPinyu(); });
}

function deletePinyu() {
    if (confirm('确定删除该学期的评语吗？')) call(H, { action: 'pinyudelete', id: student.StudentID, term: term }, function (r) { alert(r.message); loadPinyu(); });
}
</script>
</body>
</html>
