/*
 * Extracts the block that starts at the description heading from the saved page in
 * Settings.TempFile and turns it into BB code, and separately lists the image addresses in that
 * block. Parse and GetImages each read the file themselves as windows-1251 and cut it with
 * StripHtml, so both depend on TempFile being set and on the page containing the same markers.
 * Parse chains StripHtml then ConvertToBB and reports any exception through Program.ShowError,
 * returning an empty string; GetImages has no handler, so a missing file or marker throws to its
 * caller.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace ObsaVik.Trackers
{
    public static class Animereactor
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

                return srcHtml;
            }
            catch (Exception e)
            {
                Program.ShowError(e.Message);
                return "";
            }
        }

        public static string ConvertToBB(string strTextToReplace)
        {
            // A link carrying a title attribute becomes a url tag whose text is the title, and the
            // link's own text ($3) is dropped: <a href="x" class="c" title="T">go</a> gives
            // [url=x]T[/url].
            Regex rgx = new Regex("\\<a href=\"(.*?)\" .*? title=\"(.*?)\">(.*?)</a>");
            strTextToReplace = rgx.Replace(strTextToReplace, "[url=$1]$2[/url]");

            // Remaining links need at least one space-separated attribute after href; a bare <a
            // href="x">text</a> is left as HTML.
            rgx = new Regex("\\<a href=\"(.*?)\" .*?>(.*?)</a>");
            strTextToReplace = rgx.Replace(strTextToReplace, "[url=$1]$2[/url]");
            strTextToReplace.Replace("[url]", "");
            strTextToReplace.Replace("[/url]", "");

            // Tags whose first attribute is src become plain images; once converted they no longer
            // start with "<img", so the next pattern sees only tags with another attribute before
            // src and marks those right-aligned.
            rgx = new Regex("\\<img src=\"(.*?)\"(.*?)>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[IMG]$1[/IMG]");
            rgx = new Regex("<img .*? src=\"(.*?)\".*?>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[IMG=right]$1[/IMG]");

            // The color value is copied as written, so color="red" keeps its quotes inside the
            // tag: [color="red"].
            rgx = new Regex("\\<font color=(.*?)>(.*?)</font>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[color=$1]$2[/color]");

            rgx = new Regex("\\<b\\>(.*?)</b>", RegexOptions.Singleline);
            strTextToReplace = rgx.Replace(strTextToReplace, "[b]$1[/b]");

            // In Parse the text begins with "Описание" (eight characters) left by StripHtml, so
            // this drops that word and the one character after it; text shorter than nine
            // characters throws.
            strTextToReplace = strTextToReplace.Remove(0, 9);
            
            return strTextToReplace;
        }

        private static string StripHtml(string html)
        {
            // The block keeps the start marker and everything up to, but not including, the rating
            // anchor; the end search runs on the already trimmed text, so it finds the first
            // anchor after the marker. A missing marker gives -1 and Remove throws
            // ArgumentOutOfRangeException.
            int startPos = html.IndexOf("Описание");
            html = html.Remove(0, startPos);

            int endPos = html.IndexOf("<a name=\"rejting\">");
            html = html.Remove(endPos, html.Length - endPos);
            return html;
        }


        public static List<string> GetImages()
        {
            string src_html = "";

            using (StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
            {
                src_html = sr.ReadToEnd();
            }
            src_html = StripHtml(src_html);

            Regex rgx;

            //replace right align img
            rgx = new Regex("\\<img src=\"(.*?)\"(.*?)>", RegexOptions.Singleline);
            src_html = rgx.Replace(src_html, "[IMG]$1[/IMG]");

            rgx = new Regex("<img .*? src=\"(.*?)\".*?>", RegexOptions.Singleline);
            src_html = rgx.Replace(src_html, "[IMG=right]$1[/IMG]");

            //convert to bb
            rgx = new Regex("\\<img src=\"(.*?)\"(.*?)>", RegexOptions.Singleline);
            src_html = rgx.Replace(src_html, "[IMG]$1[/IMG]\n");

            // Right-aligned addresses are listed first and plain ones after, each group in page
            // order, so [IMG]a[/IMG] then [IMG=right]b[/IMG] yields b, a. "\\[IMG]" needs "]"
            // right after IMG, so the two searches never pick up the same tag.
            MatchCollection right_collection = Regex.Matches(src_html, "\\[IMG=right](.*?)\\[/IMG]", RegexOptions.Singleline);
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
