/*
 * Turns the block of the saved page in Settings.TempFile that starts at the title div into BB code
 * and lists its image addresses. Parse reads the file as windows-1251, trims it with StripHtml,
 * then runs ConvertToBB; failures are shown via Program.ShowError and give an empty string.
 * ConvertToBB first rewrites formatting tags, then drops header cells and download links, and
 * finally decodes HTML entities. GetImages reads and trims the file again, without an exception
 * handler, and returns right-aligned images before plain ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers
{
    public static class TFile
    {
        //Получаем данные с с HTML файла
        public static string Parse()
        {
            try
            {
                string srcHtml = "";

                using (StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
                {
                    srcHtml = sr.ReadToEnd();
                }

                srcHtml = StripHtml(srcHtml);
                srcHtml = ConvertToBB(srcHtml);

                return srcHtml;
            }
            catch (Exception e)
            {
                Program.ShowError(e.Message);
                return "";
            }
        }

        //---Конвертируем в бб код----------------
        private static string ConvertToBB(string strTextToReplace)
        {
            //replace title
            Regex rgx = new Regex("\\<div class=\"pT\">(.*?)</div>", RegexOptions.Singleline);
            // StripHtml leaves the title div at the very start, so unwrapping it here puts the
            // title text first.
            strTextToReplace = rgx.Replace(strTextToReplace, "$1");

            //replace colored names
            rgx = new Regex("\\<h2 style=\"color:(.*?);margin:0;font-weight:normal\">(.*?)</h2>", RegexOptions.Singleline);
            // Only headings whose style is exactly color, zero margin and normal weight in this
            // order match: <h2 style="color:#c00;margin:0;font-weight:normal">Name</h2> gives
            // [color=#c00]Name[/color].
            strTextToReplace = rgx.Replace(strTextToReplace, "[color=$1]$2[/color]");

            //replace bold text
            rgx = new Regex("\\<b class=\"field\">(.*?)</b>", RegexOptions.Singleline);
            // Only bold tags with the class field are converted; other <b> tags stay as HTML.
            strTextToReplace = rgx.Replace(strTextToReplace, "[b]$1[/b]");

            //соответствующий код для подчеркнутого текста
            rgx = new Regex("\\<u\\>(.*?)</u>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[u]$1[/u]");

            //соответствующий код для наклонного текста
            rgx = new Regex("\\<i\\>(.*?)</i>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[i]$1[/i]");

            //Заменим все переходы на строку
            rgx = new Regex("\\<br />", RegexOptions.Singleline);
            // Line breaks turn into CRLF before the span patterns run, so span contents may now
            // hold line breaks; Singleline lets (.*?) still cross them.
            strTextToReplace = rgx.Replace(strTextToReplace, "\r\n");

            //цветной текст
            rgx = new Regex("\\<span style=\"color: (.*?)\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[color=$1]$2[/color]");

            //размер текста
            rgx = new Regex("\\<span style=\"font-size: (.*?)px; line-height: normal\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[size=$1]$2[/size]");

            //спойлер
            rgx = new Regex("\\<div class=\"spoiler\"><.*?><b></b>(.*?)</a>(.*?)</div>", RegexOptions.Singleline);
            // A spoiler div must open with one tag followed by an empty <b></b>; the text up to
            // </a> becomes the title and everything up to the first </div> the body, so <div
            // class="spoiler"><a href="#"><b></b>Info</a>text</div> gives
            // [spoiler="Info"]text[/spoiler].
            strTextToReplace = rgx.Replace(strTextToReplace, "[spoiler=\"$1\"]$2[/spoiler]");

            //заменяем <img src="" class="postImgAligned"/> на [IMG=right][/IMG]
            rgx = new Regex("\\<img src=\"([^\"]*)\" class=\"postImgAligned\"/>", RegexOptions.Singleline);
            // Aligned images go first, and [^\"]* keeps the address inside one attribute value;
            // the next pattern, which needs "/>" right after the src value, then converts the
            // plain ones.
            strTextToReplace = rgx.Replace(strTextToReplace, "[IMG=right]$1[/IMG]");

            //заменяем <img src=""/> на [IMG][/IMG]
            rgx = new Regex("\\<img src=\"(.*?)\"/>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[IMG]$1[/IMG]");

            strTextToReplace = Regex.Replace(strTextToReplace, "\\<th width=\"200\">Торрент-файл</th>", "", RegexOptions.Singleline);
            // Every remaining header cell is deleted together with its text.
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<th\\>(.*?)</th>", "", RegexOptions.Singleline);
            // Download button links disappear entirely, link text included.
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<a href=\"(.*?)\" class=\"bDownload button\">(.*?)</a>", "", RegexOptions.Singleline);

            // Same decoding order as in Tracker, except that "&amp;#91;" and "&amp;#93;" become
            // round brackets here and "&lt;" is not decoded.
            rgx = new Regex("&#10;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "");

            rgx = new Regex("&amp;#41;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, ")");

            rgx = new Regex("&amp;#91;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "(");

            rgx = new Regex("&amp;#93;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, ")");

            rgx = new Regex("&gt;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, ">");

            rgx = new Regex("&amp;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "&");

            rgx = new Regex("&quot;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "\"");

            rgx = new Regex("&#10;", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "•");

            return strTextToReplace;
        }

        private static string StripHtml(string html)
        {
            //Разбираем на составляющие
            int startPos = html.IndexOf("<div class=\"pT\">");
            // Kept text starts at the title div and stops just before the torrent-file header
            // cell, found in the trimmed text; a missing marker makes IndexOf return -1 and Remove
            // throw.
            html = html.Remove(0, startPos);

            int endPos = html.IndexOf("<th width=\"200\">Торрент-файл</th>");
            html = html.Remove(endPos, html.Length - endPos);
            return html;
        }
        //---------------Получаем список картинок-----------
        public static List<string> GetImages()
        {
            string src_html = "";

            using (StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
            {
                src_html = sr.ReadToEnd();
            }
            src_html = StripHtml(src_html);

            //replace right align img
            Regex rgx = new Regex("\\<img src=\"([^\"]*)\" class=\"postImgAligned\"/>", RegexOptions.Singleline);
            // Same two image patterns in the same order as ConvertToBB, so the listed addresses
            // match the image tags that conversion produces.
            src_html = rgx.Replace(src_html, "[IMG=right]$1[/IMG]");

            //convert to bb
            rgx = new Regex("\\<img src=\"(.*?)\"/>", RegexOptions.Singleline);
            src_html = rgx.Replace(src_html, "[IMG]$1[/IMG]");

            // The right-aligned search also runs without Singleline, so only addresses on one line
            // are listed; right-aligned ones come first, then plain ones, each in page order.
            MatchCollection right_collection = Regex.Matches(src_html, "\\[IMG=right](.*?)\\[/IMG]");
            List<string> strList = new List<string>();

            for (int i = 0; i <= right_collection.Count - 1; i++)
            {
                string img_url = right_collection[i].Value.Replace("[IMG=right]", "");
                img_url = img_url.Replace("[/IMG]", "");
                strList.Add(img_url);
            }

            MatchCollection left_collection = Regex.Matches(src_html, "\\[IMG](.*?)\\[/IMG]");

            for (int i = 0; i <= left_collection.Count - 1; i++)
            {
                string img_url = left_collection[i].Value.Replace("[IMG]", "");
                img_url = img_url.Replace("[/IMG]", "");
                strList.Add(img_url);
            }

            return strList;
        }
    }
}
