// 左侧菜单：addtitle(标题, 名称, 是否展开) 加一个标题并返回其序号，additem(文字, 标题序号, 地址) 在该标题下加链接，
// show(容器) 画出菜单，链接在 main 框架中打开。
function outlook() {
    this.titles = [];
}
outlook.prototype.addtitle = function (title, name, show) {
    this.titles.push({ title: title, name: name, show: show, items: [] });
    return this.titles.length - 1;
};
outlook.prototype.additem = function (text, index, url) {
    this.titles[index].items.push({ text: text, url: url });
};
outlook.prototype.show = function (box) {
    this.titles.forEach(function (t) {
        var h = document.createElement('h4'), ul = document.createElement('ul');
        h.textContent = t.title;
        h.title = t.name;
        h.style.cursor = 'pointer';
        h.onclick = function () { ul.style.display = ul.style.display == 'none' ? '' : 'none'; };
        ul.style.display = t.show ? '' : 'none';
        t.items.forEach(function (item) {
            var li = document.createElement('li'), a = document.createElement('a');
            a.href = item.url;
            a.target = 'main';
            a.textContent = item.text;
            li.appendChild(a);
            ul.appendChild(li);
        });
        box.appendChild(h);
        box.appendChild(ul);
    });
};
