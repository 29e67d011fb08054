/*
 * Extracts the post body from the saved page in Settings.TempFile, converts its HTML into BB code,
 * and separately gathers its image addresses. Parse reads windows-1251 text, trims it with
 * StripHtml between the post_body div and its closing comment, runs ConvertToBB and replaces each
 * tab with a space; exceptions go to Program.ShowError and an empty string is returned. GetImages
 * reads and trims the file again without a handler and returns right-aligned addresses first. The
 * conversion is an ordered chain of lazy regex replacements whose order decides which opening and
 * closing tags pair up.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers
{
    public static class TorrentsNetUA
    {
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

                return srcHtml.Replace('\t', ' ');
            }
            catch (Exception e)
            {
                Program.ShowError(e.Message);
                return "";
            }
        }

        private static string ConvertToBB(string str)
        {
            str = Regex.Replace(str, "<h3 class=\"sp-title\">(.*?)</h3>",
                                    "<$1>", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<div class=\"c-head\">(.*?)</div>",
                                    "$1", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<div class=\"c-body\">(.*?)</div>",
                                    "[code]$1[/code]", RegexOptions.Singleline);

            // Empty divs become line breaks before any other div pattern runs; left in place,
            // their </div> would be the first one a lazy spoiler-body or quote match reaches and
            // would cut that block short.
            str = Regex.Replace(str, "<div></div>",
                                    "\r\n", RegexOptions.Singleline);

            // Spoiler head and body are separate divs: the head yields the opening tag with its
            // title and the body appends the closing tag, so <div class="spoiler-head folded
            // clickable">T</div><div class="spoiler-body">B</div> becomes
            // [spoiler="T"]B[/spoiler].
            str = Regex.Replace(str, "\\<div class=\"spoiler-head folded clickable\">(.*?)</div>",
                                    "[spoiler=\"$1\"]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<div class=\"spoiler-body\">(.*?)</div>",
                                    "$1[/spoiler]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<div class=\"q\" head=\"(.*?)\">(.*?)</div>",
                                    "[quote=\"$1\"]$2[/quote]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<var class=\"postImg postImgAligned img-right(.*?)\" title=\"(.*?)\">(.*?)</var>",
                                    "[IMG=right]$2[/IMG]", RegexOptions.Singleline);

            // Image tags need a space after the src value and must end in " />"; the attributes
            // between are dropped.
            str = Regex.Replace(str, "\\<img src=\"(.*?)\" (.*?) />",
                                    "[IMG]$1[/IMG]", RegexOptions.Singleline);

            // Any link with a space and further attributes after href, ending in a quote before >,
            // becomes [url=address]text[/url].
            str = Regex.Replace(str, "\\<a href=\"(.*?)\" .*?\">(.*?)</a>",
                                    "[url=$1]$2[/url]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<a href=\"(.*?)\" class=\"postLink\">(.*?)</a>",
                                    "[url]$2[/url]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<span class=\"post-br\">(.*?)</span>",
                                    "\n\r", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<span style=\"font-family: (.*?);\">(.*?)</span>",
                                    "[font=\"$1\"]$2[/font]", RegexOptions.Singleline);
            // [p-x] is a character range from p to x, so both "px" and "pt" fit; for font-size:
            // 24px; line-height: normal, $1 is 24, $2 the rest of the style and $3 the contents,
            // giving [size=24]...[/size].
            str = Regex.Replace(str, "\\<span style=\"font-size: (.*?)[p-x][p-x](.*?)\">(.*?)</span>",
                                    "[size=$1]$3[/size]", RegexOptions.Singleline);

            // Bold and color spans here need a semicolon right after the value, or they are left
            // as HTML.
            str = Regex.Replace(str, "\\<span style=\"font-weight: bold;\">(.*?)</span>",
                                    "[b]$1[/b]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<span style=\"font-style: italic;\">(.*?)</span>",
                                    "[i]$1[/i]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<span class=\"post-u\">(.*?)</span>",
                                    "[u]$1[/u]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<span style=\"font-style: italic;\">(.*?)</span>",
                                    "[i]$1[/i]", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<span style=\"color: (.*?);\">(.*?)</span>",
                                    "[color=$1]$2[/color]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<span class=\"post-align\" style=\"text-align: (.*?);\">(.*?)</span>",
                                    "[align=$1]$2[/align]", RegexOptions.Singleline);
            
            // A horizontal rule span must start with a dash; the dash is dropped and any text
            // after it follows [hr], so <span class="post-hr">-</span> gives just [hr].
            str = Regex.Replace(str, "\\<span class=\"post-hr\">-(.*?)</span>",
                                    "[hr]$1", RegexOptions.Singleline);
                                   
            // Wrappers are unwrapped after the spoiler and quote divs inside them are converted,
            // so the lazy </div> match reaches the wrapper's own closing tag.
            str = Regex.Replace(str, "\\<div class=\"sp-wrap\">(.*?)</div>",
                                    "$1", RegexOptions.Singleline);

            // Catch-all for the remaining postImg variants, taking the title as the address;
            // right-aligned ones were already converted above.
            str = Regex.Replace(str, "\\<var class=\"postImg.*? title=\"(.*?)\">&#10;</var>",
                                    "[IMG]$1[/IMG]", RegexOptions.Singleline);

            // Double breaks are handled before single ones; in the reverse order each would
            // already be [br] and the double pattern would never match. Two breaks become two
            // CRLFs, a lone one a [br] marker.
            str = Regex.Replace(str, "<br /><br />", "\r\n\r\n", RegexOptions.Singleline);
            str = Regex.Replace(str, "<br />", "[br]", RegexOptions.Singleline);

            return str;
        }

        private static string StripHtml(string html)
        {
            //Разбираем на составляющие
            int startPos = html.IndexOf("<div class=\"post_body\"");
            // The start marker has no closing >, so the div may carry further attributes; the kept
            // text runs to just before the closing comment, searched in the trimmed text. A
            // missing marker makes Remove throw on -1.
            html = html.Remove(0, startPos);

            int endPos = html.IndexOf("<!--/post_body-->");
            html = html.Remove(endPos, html.Length - endPos);
            return html;
        }

        public static List<string> GetImages()
        {
            List<string> strList = new List<string>();
            string src_html = "";

            //0. Open temp file and read all html data from it.
            //Also we need to calculate spare positions and split html data
            using (StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
            {
                src_html = sr.ReadToEnd();
            }
            src_html = StripHtml(src_html);

            // Same three image patterns in the same order as ConvertToBB, so right-aligned var
            // tags are taken before the catch-all postImg pattern could list them as plain.
            src_html = Regex.Replace(src_html, "\\<var class=\"postImg postImgAligned img-right(.*?)\" title=\"(.*?)\">(.*?)</var>",
                                    "[IMG=right]$2[/IMG]", RegexOptions.Singleline);

            Regex rgx = new Regex("\\<img src=\"(.*?)\" (.*?) />", RegexOptions.Singleline);
            src_html = rgx.Replace(src_html, "[IMG]$1[/IMG]");

            src_html = Regex.Replace(src_html, "\\<var class=\"postImg.*? title=\"(.*?)\">&#10;</var>",
                                    "[IMG]$1[/IMG]", RegexOptions.Singleline);

            // Searches run without Singleline, so an address spanning a line break is not listed;
            // right-aligned addresses come first, then plain ones, each in page order.
            MatchCollection collection = Regex.Matches(src_html, "\\[IMG=right](.*?)\\[/IMG]");

            for (int i = 0; i <= collection.Count - 1; i++)
            {
                string img_url = collection[i].Value.Replace("[IMG=right]", "");
                img_url = img_url.Replace("[/IMG]", "");
                strList.Add(img_url);
            }

            collection = Regex.Matches(src_html, "\\[IMG](.*?)\\[/IMG]");

            for (int i = 0; i <= collection.Count - 1; i++)
            {
                string img_url = collection[i].Value.Replace("[IMG]", "");
                img_url = img_url.Replace("[/IMG]", "");
                strList.Add(img_url);
            }

            return strList;
        }
    }
}
