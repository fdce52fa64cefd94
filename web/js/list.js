// 列表页共用的脚本：向本页的处理程序 (.ashx) 发请求，每页 10 条分页，画出带勾选框的表格，
// 打开添加、修改用的表单并保存。处理程序回答 JSON：{count, rows}、{row}、{message} 或 {error}。
function $(id) {
    return document.getElementById(id);
}

function show(id, visible) {
    $(id).style.display = visible ? '' : 'none';
}

function text(v) {
    return String(v == null ? '' : v).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/"/g, '&quot;');
}

// 发请求；回答 error 时提示，否则交给 done
function call(url, data, done) {
    var xhr = new XMLHttpRequest(), body = [];
    for (var k in data) body.push(encodeURIComponent(k) + '=' + encodeURIComponent(data[k] == null ? '' : data[k]));
    xhr.open('POST', url);
    xhr.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    xhr.onload = function () {
        var r;
        try { r = JSON.parse(xhr.responseText); } catch (e) { alert('请求失败：' + xhr.status); return; }
        if (r.error) alert(r.error);
        else if (done) done(r);
    };
    xhr.send(body.join('&'));
}

// 表单中有 id 的输入框、下拉框、文本框
function fields(form) {
    return Array.prototype.filter.call($(form).querySelectorAll('input,select,textarea'), function (i) { return i.id; });
}

// 把记录填入表单并显示，没有的字段留空（下拉框选"选择"）
function fill(form, row) {
    fields(form).forEach(function (i) { i.value = row[i.id] == null ? (i.tagName == 'SELECT' ? '0' : '') : row[i.id]; });
    show(form, true);
}

// 表单的值，以输入框的 id 为名
function values(form) {
    var data = {};
    fields(form).forEach(function (i) { data[i.id] = i.value; });
    return data;
}

// handler 处理程序；count 总条数 (PageCount)；key 编号列；columns [[列名, 标题, 可选 function (row) 给出 HTML]]；
// box 放表格的元素；form 表单元素，其中输入框的 id 就是字段名；canEdit 给不给修改链接
function ListPage(handler, count, key, columns, box, form, canEdit) {
    this.handler = handler;
    this.count = count;
    this.key = key;
    this.columns = columns;
    this.box = $(box);
    this.form = form;
    this.canEdit = canEdit;
    this.page = 1;
    this.filter = {};
}

ListPage.prototype.pages = function () {
    return Math.max(1, Math.ceil(this.count / 10));
};

ListPage.prototype.load = function (page) {
    var self = this, data = { action: 'list', page: Math.min(Math.max(page, 1), this.pages()) };
    for (var k in this.filter) data[k] = this.filter[k];
    call(this.handler, data, function (r) {
        self.count = r.count;
        self.page = data.page;
        if (r.rows.length == 0 && self.page > 1) self.load(self.page - 1);
        else self.draw(r.rows);
    });
};

ListPage.prototype.draw = function (rows) {
    this.rows = rows;
    var self = this, html = '<table border="1" cellspacing="0" cellpadding="4"><tr><th><input type="checkbox" class="all" /></th>';
    this.columns.forEach(function (c) { html += '<th>' + c[1] + '</th>'; });
    html += (this.canEdit ? '<th>修改</th>' : '') + '</tr>';
    rows.forEach(function (row) {
        html += '<tr><td><input type="checkbox" value="' + text(row[self.key]) + '" /></td>';
        self.columns.forEach(function (c) { html += '<td>' + (c[2] ? c[2](row) : text(row[c[0]])) + '</td>'; });
        html += (self.canEdit ? '<td><a href="javascript:;" data-id="' + text(row[self.key]) + '">修改</a></td>' : '') + '</tr>';
    });
    html += '</table><p>共 ' + this.count + ' 条，第 ' + this.page + '/' + this.pages() + ' 页 ';
    [['首页', 1], ['上一页', this.page - 1], ['下一页', this.page + 1], ['末页', this.pages()]].forEach(function (p) {
        html += '<a href="javascript:;" data-page="' + p[1] + '">' + p[0] + '</a> ';
    });
    this.box.innerHTML = html + '</p>';
    this.box.querySelectorAll('[data-page]').forEach(function (a) { a.onclick = function () { self.load(+a.getAttribute('data-page')); }; });
    this.box.querySelectorAll('[data-id]').forEach(function (a) { a.onclick = function () { self.edit(a.getAttribute('data-id')); }; });
    this.box.querySelector('.all').onclick = function () {
        var all = this.checked;
        self.box.querySelectorAll('td input[type=checkbox]').forEach(function (c) { c.checked = all; });
    };
};

// 勾选的编号，逗号分隔
ListPage.prototype.checked = function () {
    return Array.prototype.map.call(this.box.querySelectorAll('td input:checked'), function (c) { return c.value; }).join(',');
};

ListPage.prototype.remove = function () {
    var self = this, ids = this.checked();
    if (!ids) { alert('请先勾选要删除的记录！'); return; }
    if (!confirm('确定删除所选的记录吗？')) return;
    call(this.handler, { action: 'delete', ids: ids }, function (r) { alert(r.message); self.load(self.page); });
};

// 打开表单：没有 id 是添加，有 id 先取出这条记录填入
ListPage.prototype.edit = function (id) {
    var self = this;
    this.id = id || '';
    if (!id) return fill(this.form, {});
    call(this.handler, { action: 'get', id: id }, function (r) { fill(self.form, r.row); });
};

ListPage.prototype.save = function () {
    var self = this, data = values(this.form);
    data.action = this.id ? 'edit' : 'add';
    data.id = this.id;
    call(this.handler, data, function (r) { alert(r.message); show(self.form, false); self.load(self.page); });
};
