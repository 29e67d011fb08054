<html><head><meta http-equiv="Content-Type" content="text/html; charset=windows-1251"><title>Пример релиза :: torrents.net.ua</title></head><body>
<table class="topic"><tr><td class="message">
<div class="post_body" id="p-909"><span style="font-size: 20px; line-height: normal;">Пример релиза (2018)</span><br /><br />
<img src="http://torrents.net.ua/pic/ua-poster.png" alt="pic" /><br />
<span style="font-family: Verdana;">Шрифт</span> <span style="font-weight: bold;">Жанр:</span> комедия<br />
<span style="color: green;">Описание:</span> небольшая страница для проверки.<br />
<div class="sp-wrap"><div class="spoiler-head folded clickable">Скриншоты</div><div class="spoiler-body"><img src="http://torrents.net.ua/pic/ua-shot1.png" alt="pic" /> <img src="http://torrents.net.ua/pic/ua-shot2.png" alt="pic" /></div></div>
</div><!--/post_body-->
</td></tr></table></body></html>
