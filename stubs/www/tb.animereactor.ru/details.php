<html><head><meta http-equiv="Content-Type" content="text/html; charset=windows-1251"><title>Пример релиза :: tb.animereactor.ru</title></head><body>
<table class="details"><tr><td class="heading">Описание:
<img src="http://tb.animereactor.ru/pic/ar-shot1.png">
<b>Пример релиза (2015)</b>
<img class="poster" align="right" src="http://tb.animereactor.ru/pic/ar-poster.png">
<font color=red>Жанр:</font> комедия
<a href="http://example.org/ar" target="_blank">Сайт</a>
<img src="http://tb.animereactor.ru/pic/ar-shot2.png">
</td></tr></table>
<a name="rejting"></a>Рейтинг
</body></html>
