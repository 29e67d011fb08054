<html><head><meta http-equiv="Content-Type" content="text/html; charset=windows-1251"><title>Пример релиза :: tfile.ru</title></head><body>
<div class="pT">Пример релиза (2016)</div>
<h2 style="color:#336699;margin:0;font-weight:normal">Example Release</h2>
<img src="http://tfile.ru/pic/tf-shot1.png"/>
<img src="http://tfile.ru/pic/tf-poster.png" class="postImgAligned"/>
<b class="field">Жанр:</b> комедия<br />
<span style="color: red">Описание:</span> Том &amp; Джерри, &quot;пример&quot;
<div class="spoiler"><a href="#"><b></b>Скриншоты</a><img src="http://tfile.ru/pic/tf-shot2.png"/></div>
<table><tr><th width="200">Торрент-файл</th><td>tf.torrent</td></tr></table>
</body></html>
