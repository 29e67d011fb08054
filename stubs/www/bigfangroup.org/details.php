<html><head><meta http-equiv="Content-Type" content="text/html; charset=windows-1251"><title>Пример релиза :: bigfangroup.org</title></head><body>
<table class="main"><tr><td class="heading" valign="top" align="right">Описание</td><td><div id="descr">
<a class="index" href="details.php?id=303">Пример релиза (2013)</a><br />
<img border="0" src="http://bigfangroup.org/pic/bfg-poster.png" /><br />
<strong>Жанр:</strong> <span style="color: green;">комедия</span><br />
<strong>Описание:</strong> небольшая страница для проверки.<i>Раздающий: тест</i><br />
<div class="news-body"><img src="http://bigfangroup.org/pic/bfg-shot1.png" /> <img src="http://bigfangroup.org/pic/bfg-shot2.png" /></div></div></td></tr></table>
</body></html>
