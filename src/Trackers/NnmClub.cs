/*
 * Cuts the post markup out of the saved page in Settings.TempFile, rewrites the forum's HTML
 * classes and inline styles into BB code, and separately collects the post's image addresses.
 * Parse reads the file as windows-1251, trims it with StripHtml, converts it with ConvertToBB and
 * turns each tab into a space; any exception is shown through Program.ShowError and yields an
 * empty string. GetImages repeats the read and trim without a handler. ConvertToBB is a fixed
 * sequence of lazy regex replacements, so its order decides which opening and closing tags pair
 * up.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers
{
    public static class NnmClub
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
            // Spoiler headings become their title text in literal angle brackets, so <h3
            // class="sp-title">Info</h3> gives "<Info>".
            str = Regex.Replace(str, "<h3 class=\"sp-title\">(.*?)</h3>",
                                    "<$1>", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<div class=\"c-head\">(.*?)</div>",
                                    "$1", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<div class=\"c-body\">(.*?)</div>",
                                    "[code]$1[/code]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<div class=\"sp-body\" title=\"(.*?)\">(.*?)</div>",
                                    "[spoiler=\"$1\"]$2[/spoiler]", RegexOptions.Singleline);
            // Running the titled spoiler pattern twice handles one level of nesting: for <div
            // class="sp-body" title="A">x<div class="sp-body" title="B">y</div>z</div> the first
            // pass pairs the outer tag with the inner </div>, the second converts the inner tag
            // left behind, giving [spoiler="A"]x[spoiler="B"]y[/spoiler]z[/spoiler].
            str = Regex.Replace(str, "\\<div class=\"sp-body\" title=\"(.*?)\">(.*?)</div>",
                                    "[spoiler=\"$1\"]$2[/spoiler]", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<div class=\"sp-body\">(.*?)</div>",
                                    "[spoiler]$1[/spoiler]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<div class=\"q\" head=\"(.*?)\">(.*?)</div>",
                                    "[quote=\"$1\"]$2[/quote]", RegexOptions.Singleline);

            // Right-aligned images keep only the title attribute as the address; the rest of the
            // class ($1) and the tag's contents ($3) are dropped.
            str = Regex.Replace(str, "\\<var class=\"postImg postImgAligned img-right(.*?)\" title=\"(.*?)\">(.*?)</var>",
                                    "[IMG=right]$2[/IMG]", RegexOptions.Singleline);

            // Plain images match only when the class is exactly postImg and the contents are the
            // &#10; entity; other postImg variants wait for the catch-all pattern near the end.
            str = Regex.Replace(str, "\\<var class=\"postImg\" title=\"(.*?)\">&#10;</var>",
                                    "[IMG]$1[/IMG]", RegexOptions.Singleline);

            // Any link with a space and further attributes after href, ending in a quote before >,
            // becomes [url=address]text[/url].
            str = Regex.Replace(str, "\\<a href=\"(.*?)\" .*?\">(.*?)</a>",
                                    "[url=$1]$2[/url]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<a href=\"(.*?)\" class=\"postLink\">(.*?)</a>",
                                    "[url]$2[/url]", RegexOptions.Singleline);

            // A post-br span and whatever it holds are replaced by a newline and carriage return
            // pair.
            str = Regex.Replace(str, "\\<span class=\"post-br\">(.*?)</span>",
                                    "\n\r", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<span style=\"font-family: (.*?);\">(.*?)</span>",
                                    "[font=\"$1\"]$2[/font]", RegexOptions.Singleline);
            // Only this exact style string is recognized; the pixel number is copied as the size,
            // so font-size: 24px gives [size=24].
            str = Regex.Replace(str, "\\<span style=\"font-size: (.*?)px; line-height: normal\">(.*?)</span>",
                                    "[size=$1]$2[/size]", RegexOptions.Singleline);

            // Each span pattern stops at the first </span>, so nested spans pair correctly only
            // when the inner span's pattern runs earlier: bold inside color works because bold is
            // converted first, leaving the color span's own closing tag as the next one.
            str = Regex.Replace(str, "\\<span style=\"font-weight: bold\">(.*?)</span>",
                                    "[b]$1[/b]", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<span class=\"post-i\">(.*?)</span>",
                                    "[i]$1[/i]", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<span class=\"post-u\">(.*?)</span>",
                                    "[u]$1[/u]", RegexOptions.Singleline);

            str = Regex.Replace(str, "\\<span style=\"font-style: italic;\">(.*?)</span>",
                                    "[i]$1[/i]", RegexOptions.Singleline);
            str = Regex.Replace(str, "\\<span style=\"color: (.*?)\">(.*?)</span>",
                                    "[color=$1]$2[/color]", RegexOptions.Singleline);

            // The alignment keyword is copied as written, so text-align: center gives
            // [align=center].
            str = Regex.Replace(str, "\\<span class=\"post-align\" style=\"text-align: (.*?);\">(.*?)</span>",
                                    "[align=$1]$2[/align]", RegexOptions.Singleline);
            
            str = Regex.Replace(str, "\\<hr />", "[hr]", RegexOptions.Singleline);
                                   
            // Wrappers are unwrapped only after the heading, spoiler and quote divs inside them
            // are converted, so the lazy </div> match reaches the wrapper's own closing tag.
            str = Regex.Replace(str, "\\<div class=\"sp-wrap\">(.*?)</div>",
                                    "$1", RegexOptions.Singleline);
            
            str = Regex.Replace(str, "<br />", "[br]", RegexOptions.Singleline);
            str = Regex.Replace(str, "<br /><br />", "[br]", RegexOptions.Singleline);

            // Catch-all for the remaining postImg variants, whatever follows postImg in the class,
            // taking the title as the address.
            str = Regex.Replace(str, "\\<var class=\"postImg.*? title=\"(.*?)\">&#10;</var>",
                                    "[IMG]$1[/IMG]", RegexOptions.Singleline);
                                   
            return str;
        }

        private static string StripHtml(string html)
        {
            //Разбираем на составляющие
            int startPos = html.IndexOf("<span class=\"postbody\">");
            // Keeps the text from the first postbody span up to where two closing spans are
            // followed by another postbody span; the end is searched in the trimmed text. If
            // either marker is missing IndexOf gives -1 and Remove throws, which Parse reports and
            // GetImages passes on.
            html = html.Remove(0, startPos);

            int endPos = html.IndexOf("</span></span><span class=\"postbody\">");
            html = html.Remove(endPos, html.Length - endPos);
            return html;
        }

        public static List<string> GetImages()
        {
            List<string> strList = new List<string>();
            string src_html = "";

            using (StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
            {
                src_html = sr.ReadToEnd();
            }
            src_html = StripHtml(src_html);

            //replace right align img
            Regex rgx = new Regex("\\<var class=\"postImg postImgAligned img-right(.*?)\" title=\"(.*?)\">(.*?)</var>", RegexOptions.Singleline);
            src_html = rgx.Replace(src_html, "[IMG=right]$2[/IMG]");

            src_html = Regex.Replace(src_html, "\\<var class=\"postImg\" title=\"(.*?)\">&#10;</var>",
                                    "[IMG]$1[/IMG]", RegexOptions.Singleline);

            //convert to bb
            rgx = new Regex("\\<var class=\"postImg\" title=\"(.*?)\">&#10;</var>", RegexOptions.Singleline);
            src_html = rgx.Replace(src_html, "[IMG]$1[/IMG]");

            // These searches run without Singleline, so an address that spans a line break is not
            // listed; right-aligned addresses come first, then plain ones, each in page order.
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
