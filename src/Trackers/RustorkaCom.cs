/*
 * Turns the post body of the page saved at Settings.TempFile into BBCode and lists the images it
 * contains. Both public methods read the file as windows-1251 and call StripHtml, which keeps the
 * text from the first post_body div up to the first attach fieldset. ConvertToBB applies a fixed
 * series of regex replacements, each working on the previous result. GetImages rewrites image
 * markup into [IMG] markers and collects their addresses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers {
    static public class RustorkaCom {
        static public string Parse() {
            try {
                string text = "";
                using(StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251"))) {
                    text = sr.ReadToEnd();
                }
                text = StripHtml(text);
                text = ConvertToBB(text);
                return text;
            }
            catch(Exception ex) {
                Program.ShowError(ex.Message);
                return "";
            }
        }
        /// <summary>
        /// Each lazy pattern ends its match at the nearest closing tag, so for nested spans the
        /// match stops at the inner span's end.
        /// </summary>
        public static string ConvertToBB(string strTextToReplace) {
            Regex reg;

            reg = new Regex("<div></div>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "\r\n");

            reg = new Regex("<br /><br />", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "\r\n");

            // The titled form runs first, so links with a title keep the title as their text. The
            // next pattern converts the remaining anchors using their inner text. Neither pattern
            // uses Singleline, so an anchor must fit on one line.
            reg = new Regex("\\<a href=\"(.*?)\" .*? title=\"(.*?)\">(.*?)</a>");
            strTextToReplace = reg.Replace(strTextToReplace, "[url=$1]$2[/url]");

            reg = new Regex("\\<a href=\"(.*?)\" .*?>(.*?)</a>");
            strTextToReplace = reg.Replace(strTextToReplace, "[url=$1]$2[/url]");

            reg = new Regex("\\<div class=\"spoiler-head folded clickable\">(.*?)</div>(.*?)<!--/spoiler-body-->", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[spoiler=\"$1\"]$2[/spoiler]");

            // всякие ссылки на файлы (от имеджбакса, аттачи)
            reg = new Regex("\\<div class=\"postImg-wrap\"(.*?);\">(.*?)<img src=\"(.*?)\"(.*?)/></div>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[IMG=right]$3[/IMG]");

            // превьюшки для картинок
            reg = new Regex("\\<img src=\"(.*?)\"(.*?)>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[IMG]$1[/IMG]");

            reg = new Regex("\\<span class=\"post-br\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "\n\r");

            reg = new Regex("\\<span style=\"font-family: (.*?)\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[font=\"$1\"]$2[/font]");

            // [p-x] matches one letter from p to x, so two of them cover units such as px or pt.
            // For "font-size: 14px;", group 1 is "14" and the output is [size=14]...[/size].
            reg = new Regex("\\<span style=\"font-size: (.*?)[p-x][p-x](.*?)\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[size=$1]$3[/size]");

            reg = new Regex("\\<span style=\"font-weight: bold;\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[b]$1[/b]");

            reg = new Regex("\\<span style=\"color: (.*?);\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[color=$1]$2[/color]");

            reg = new Regex("\\<span class=\"post-align\" style=\"text-align: (.*?);\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[align=$1]$2[/align]");

            reg = new Regex("\\<div style=\"text-align: (.*?);\">(.*?)</div>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[align=$1]$2[/align]");

            reg = new Regex("\\<span style=\"font-size: (.*?)[p-x][p-x] line-height: normal;\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[size=$1]$2[/size]");

            // The leading dash is dropped; the rest of the span's text follows [hr].
            reg = new Regex("\\<span class=\"post-hr\">-(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[hr]$1");

            // спойлвер
            reg = new Regex("\\<div class=\"sp-wrap\">(.*?)</div>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "$1");

            reg = new Regex("\\<span style=\"font-style: italic;\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[i]$1[/i]");

            reg = new Regex("\\<span style=\"text-decoration: underline;\">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[u]$1[/u]");

            // Because class comes before src, the generic img pattern above skips this tag, so it
            // is still present here to be replaced.
            reg = new Regex("<img class=\"smile\" src=\"images/smiles/icon_arrow.gif\".*?>", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, Settings.ArrowRight);

            reg = new Regex("<hr />", RegexOptions.Singleline);
            strTextToReplace = reg.Replace(strTextToReplace, "[hr]");

            return strTextToReplace;
        }
        /// <summary>
        /// IndexOf returns -1 when a marker is missing, and Remove then throws
        /// ArgumentOutOfRangeException. Parse catches it; GetImages lets it propagate.
        /// </summary>
        static private string StripHtml(string html) {
            // init cutting
            int index = html.IndexOf("<div class=\"post_body\"");
            // cut head
            html = html.Remove(0, index);
            // cut footer
            index = html.IndexOf("<fieldset class=\"attach\">");
            html = html.Remove(index, html.Length - index);
            return html;
        }
        static public List<string> GetImages() {
            string text = "";
            using(StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251"))) {
                text = sr.ReadToEnd();
            }
            text = StripHtml(text);
            // > линки на внешние картинки
            Regex reg = new Regex("\\<var class=\"postImg\" title=\"(.*?)\">&#10;</var>", RegexOptions.Singleline);
            text = reg.Replace(text, "[IMG]$1[/IMG]");

            // всякие ссылки на файлы (от имеджбакса, аттачи)
            reg = new Regex("\\<div class=\\\"postImg-wrap\"(.*?);\">(.*?)<img src=\"(.*?)\"(.*?)/></div>", RegexOptions.Singleline);
            text = reg.Replace(text, "[IMG=right]$3[/IMG]");

            // превьюшки для картинок
            reg = new Regex("\\<img src=\"(.*?)\"(.*?)>", RegexOptions.Singleline);
            // A newline follows each tag; the plain-IMG match below ends at the first [/IMG], so
            // tags on one line still come back apart.
            text = reg.Replace(text, "[IMG]$1[/IMG]\n");

            // сначала вытаскиваем картинки с выравниванием
            List<string> strImages = new List<string>();
            // Aligned images are collected first, so the list holds every [IMG=right] address
            // before the plain ones instead of in page order.
            MatchCollection matches = Regex.Matches(text, "\\[IMG=right](.*?)\\[/IMG]", RegexOptions.Singleline);
            for(int i = 0; i <= matches.Count - 1; i++) {
                string s = matches[i].Value.Replace("[IMG=right]", "");
                s = s.Replace("[/IMG]", "");
                strImages.Add(s);
            }
            // [IMG=right] markers are not matched here, because "]" must come directly after IMG.
            matches = Regex.Matches(text, "\\[IMG](.*?)\\[/IMG]");
            for(int i = 0; i <= matches.Count - 1; i++) {
                string s = matches[i].Value.Replace("[IMG]", "");
                s = s.Replace("[/IMG]", "");
                strImages.Add(s);
            }
            return strImages;
        }
    }
}
