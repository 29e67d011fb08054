<html><head><meta http-equiv="Content-Type" content="text/html; charset=windows-1251"><title>Пример релиза :: rustorka.com</title></head><body>
<table class="topic"><tr><td class="message">
<div class="post_body" id="p-101"><span style="font-weight: bold;">Пример релиза (2010)</span>
<span style="font-size: 18px; line-height: normal;">Обложка и описание</span>
<img src="http://rustorka.com/pic/rustorka-shot.png" alt="pic" />
<div class="postImg-wrap" style="float: right;"><img src="http://rustorka.com/pic/rustorka-poster.png" alt="pic" /></div>
<span style="color: red;">Жанр:</span> комедия
<span style="font-style: italic;">Описание:</span> небольшая страница для проверки.
<var class="postImg" title="http://rustorka.com/pic/rustorka-var1.png">&#10;</var> <var class="postImg" title="http://rustorka.com/pic/rustorka-var2.png">&#10;</var>
<hr />
<div class="spoiler-head folded clickable">Скриншоты</div><img src="http://rustorka.com/pic/rustorka-shot2.png" alt="pic" /><!--/spoiler-body-->
</div>
<fieldset class="attach"><legend>Торрент</legend><a href="/dl.php?t=101">Скачать</a></fieldset>
</td></tr></table></body></html>
