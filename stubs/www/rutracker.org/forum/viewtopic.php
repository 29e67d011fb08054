<html><head><meta charset="windows-1251"><title>Пример релиза :: rutracker.org</title></head><body>
<table class="topic"><tr><td class="message">
<div class="post_body" id="p-202"><span style="font-size: 20px; line-height: normal;">Пример релиза (2011)</span>
<span style="font-family: Arial;">Шрифт</span> <span class="post-b">Жанр</span>: комедия
<span style="color: blue;">Описание:</span> небольшая страница для проверки, <a href="http://example.org/about" class="postLink">подробнее</a>.
<script type="text/javascript">var begun_auto_pad = 1; var begun_block_id = 2;</script>
Размер: 700 MB; формат: AVI
<div class="sp-wrap"><div class="sp-body" title="Скриншоты"><h3 class="sp-title">Скриншоты</h3><var class="postImg" title="http://rutracker.org/pic/rutracker-shot1.png">&#10;</var> <var class="postImg" title="http://rutracker.org/pic/rutracker-shot2.png">&#10;</var></div></div>
<var class="postImg postImgAligned img-right" title="http://rutracker.org/pic/rutracker-poster.png">&#10;</var>
</div><!--/post_body-->
<div class="signature">подпись</div>
</td></tr></table></body></html>
