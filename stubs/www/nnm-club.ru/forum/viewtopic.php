<html><head><meta http-equiv="Content-Type" content="text/html; charset=windows-1251"><title>Пример релиза :: nnm-club.ru</title></head><body>
<table><tr><td><span class="gensmall"><span class="postbody"><span style="font-size: 20px; line-height: normal">Пример релиза (2017)</span><br />
<var class="postImg" title="http://nnm-club.ru/pic/nnm-shot1.png">&#10;</var><br />
<var class="postImg postImgAligned img-right" title="http://nnm-club.ru/pic/nnm-poster.png">&#10;</var>
<span style="font-family: Georgia;">Шрифт</span> <span style="font-weight: bold">Жанр:</span> комедия<br />
<span style="color: green">Описание:</span> небольшая страница для <span class="post-i">проверки</span>.<br />
<div class="sp-wrap"><div class="sp-body" title="Скриншоты"><var class="postImg" title="http://nnm-club.ru/pic/nnm-shot2.png">&#10;</var></div></div>
</span></span><span class="postbody">подпись</span></td></tr></table>
</body></html>
