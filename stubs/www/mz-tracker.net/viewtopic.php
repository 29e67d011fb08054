<html><head><meta http-equiv="Content-Type" content="text/html; charset=windows-1251"><title>Пример релиза :: mz-tracker.net</title></head><body>
<table class="topic"><tr><td class="message">
<div class="post_body" id="p-404"><span style="font-weight: bold;">Пример релиза (2014)</span><br />
<span style="color: green;">Описание:</span> Том &amp; Джерри, &quot;пример&quot; &amp;#91;1&amp;#93;<br />
Сайт: http://example.org/very/<wbr>long/link<br />
Ссылка: <a href="http://example.org/mz" class="postLink" title="Подсказка">Сайт релиза</a><br />
Справка: <a href="http://example.org/faq" class="postLink">FAQ</a><br />
<var class="postImg" title="http://mz-tracker.net/pic/mz-shot1.png">&#10;</var> <var class="postImg" title="http://mz-tracker.net/pic/mz-shot3.png">&#10;</var>
<div class="postImg-wrap" style="float: right;"><img src="http://mz-tracker.net/pic/mz-poster.png" alt="pic" /></div>
<div class="spoiler-wrap"><div class="spoiler-head folded clickable">Скриншоты</div><div class="spoiler-body"><var class="postImg" title="http://mz-tracker.net/pic/mz-shot2.png">&#10;</var></div><!--/spoiler-body--></div><!--/spoiler-wrap-->
</div>
<fieldset class="attach"><legend>Торрент</legend></fieldset>
</td></tr></table></body></html>
