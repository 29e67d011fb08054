/*
 * Turns a saved release page from one tracker into BBCode. Parse reads Settings.TempFile as
 * windows-1251, StripHtml cuts it down to the post body, and ConvertToBB rewrites the HTML through
 * an ordered series of regex replacements. GetImages rereads the same file, applies only the image
 * rules and returns the image addresses. The page must already be saved at Settings.TempFile
 * before either public reader is called. Parse reports any failure through Program.ShowError and
 * returns an empty string, while GetImages lets exceptions reach its caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers
{
    public static class MzTracker
    {
        public static string Parse()
        {
            try
            {
                string body = "";
                using (var sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
                {
                    body = sr.ReadToEnd();
                }
                // Cutting down to the post first keeps the conversion rules from matching other
                // parts of the page; if a marker is missing, StripHtml throws and the catch below
                // reports it.
                body = StripHtml(body);
                body = ConvertToBB(body);
                return body;
            }
            catch (Exception ex)
            {
                // Any failure, from an unreadable file to a missing marker, becomes an error box
                // and an empty result rather than an exception.
                Program.ShowError(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Each replacement runs on the output of the one before, so the order decides which
        /// pattern claims a tag first.
        /// </summary>
        public static string ConvertToBB(string strTextToReplace)
        {
            Regex r = new Regex(@"<div></div>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "\r\n");
            r = new Regex(@"<wbr>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[br]");
            // Links that carry a title attribute are handled before the general link rule, which
            // would otherwise take them and keep the inner text instead of the title; without
            // Singleline, neither link pattern crosses a line break.
            r = new Regex("\\<a href=\"(.*?)\" .*? title=\"(.*?)\">(.*?)</a>");
            strTextToReplace = r.Replace(strTextToReplace, "[url=$1]$2[/url]");
            r = new Regex("\\<a href=\"(.*?)\" .*?>(.*?)</a>");
            strTextToReplace = r.Replace(strTextToReplace, "[url=$1]$2[/url]");
            r = new Regex(@"\<var class=""postImg"" title=""(.*?)"">&#10;</var>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[IMG]$1[/IMG]");
            // Wrapped right-aligned images must be converted before the generic img rule below,
            // which would otherwise consume the inner img tag and leave this pattern nothing to
            // match.
            r = new Regex(@"\<div class=""postImg-wrap""(.*?);"">(.*?)<img src=""(.*?)""(.*?)/></div>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[IMG=right]$3[/IMG]");
            r = new Regex(@"\<img src=""(.*?)""(.*?)>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[IMG]$1[/IMG]");
            r = new Regex(@"\<span class=""post-br"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "\n\r");
            r = new Regex(@"\<span style=""font-family: (.*?)"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[font=\"$1\"]$2[/font]");
            // For <span style="font-size: 24px; line-height: normal;">Title</span>, the first
            // group stops at 24, px satisfies the two [p-x] classes, and the second group absorbs
            // the rest up to the closing quote, giving [size=24]Title[/size].
            r = new Regex(@"\<span style=""font-size: (.*?)[p-x][p-x](.*?)"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[size=$1]$3[/size]");
            r = new Regex(@"\<span style=""color: (.*?);"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[color=$1]$2[/color]");
            r = new Regex(@"\<span class=""post-align"" style=""text-align: (.*?);"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[align=$1]$2[/align]");
            r = new Regex(@"\<div style=""text-align: (.*?);"">(.*?)</div>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[align=$1]$2[/align]");
            // The leading dash of the span text is dropped, and anything after it is kept after
            // the [hr] tag.
            r = new Regex(@"\<span class=""post-hr"">-(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[hr]$1");
            // The sp-wrap element is replaced by its content up to the first closing div, because
            // the lazy group stops there.
            r = new Regex(@"\<div class=""sp-wrap"">(.*?)</div>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "$1");
            // The head text becomes the quoted spoiler title, and everything up to the
            // spoiler-body end comment becomes its body.
            r = new Regex(@"\<div class=""spoiler-head folded clickable"">(.*?)</div>(.*?)<!--/spoiler-body-->", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[spoiler=\"$1\"]$2[/spoiler]");
            r = new Regex(@"\<div class=""spoiler-wrap"">(.*?)</div>(.*?)</div><!--/spoiler-wrap-->", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "$1$2");
            r = new Regex(@"\<span style=""font-weight: bold;"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[b]$1[/b]");
            r = new Regex(@"\<span style=""font-style: italic;"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[i]$1[/i]");
            r = new Regex(@"\<span class=""post-u"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[u]$1[/u]");
            r = new Regex(@"\<br />", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[br]");
            // Encoded newline entities that remain after the image rules are removed.
            r = new Regex("&#10;", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "");
            r = new Regex("<hr />", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[hr]");
            // Entity decoding goes last so that decoded brackets are not mistaken for markup by
            // the earlier patterns; &amp; is decoded after the double-encoded forms so they are
            // matched first.
            r = new Regex("&amp;#41;", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, ")");
            r = new Regex("&amp;#91;", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "(");
            r = new Regex("&amp;#93;", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, ")");
            r = new Regex("&gt;", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, ">");
            r = new Regex("&amp;", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "&");
            r = new Regex(@"&quot;", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "\"");
            return strTextToReplace;
        }

        private static string StripHtml(string html)
        {
            // Keeps the text from the post_body div up to the attachment fieldset; when either
            // marker is absent, IndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
            var ind = html.IndexOf("<div class=\"post_body\"");
            html = html.Remove(0, ind);
            ind = html.IndexOf("<fieldset class=\"attach\">");
            html = html.Remove(ind, html.Length - ind);
            return html;
        }

        /// <summary>
        /// Rereads the saved page and applies only the three image rules from ConvertToBB; unlike
        /// Parse it does not catch, so read or marker errors reach the caller.
        /// </summary>
        public static List<string> GetImages()
        {
            string text = "";
            using (var sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
            {
                text = sr.ReadToEnd();
            }
            text = StripHtml(text);
            Regex r = new Regex(@"\<var class=""postImg"" title=""(.*?)"">&#10;</var>", RegexOptions.Singleline);
            text = r.Replace(text, "[IMG]$1[/IMG]");
            r = new Regex(@"\<div class=""postImg-wrap""(.*?);"">(.*?)<img src=""(.*?)""(.*?)/></div>", RegexOptions.Singleline);
            text = r.Replace(text, "[IMG=right]$3[/IMG]");
            r = new Regex(@"\<img src=""(.*?)""(.*?)>", RegexOptions.Singleline);
            text = r.Replace(text, "[IMG]$1[/IMG]\n");
            // Right-aligned addresses are listed first, then plain ones; the plain pattern needs ]
            // directly after IMG, so [IMG=right] tags are not counted twice.
            MatchCollection mc = Regex.Matches(text, @"\[IMG=right](.*?)\[/IMG]", RegexOptions.Singleline);
            var ret = new List<string>();
            for (int i = 0; i <= mc.Count - 1; i++)
            {
                string strToplace = mc[i].Value.Replace("[IMG=right]", "");
                strToplace = strToplace.Replace("[/IMG]", "");
                ret.Add(strToplace);
            }
            // Without Singleline, a plain tag whose address spans a line break is not collected.
            mc = Regex.Matches(text, @"\[IMG](.*?)\[/IMG]");
            for (int i = 0; i <= mc.Count - 1; i++)
            {
                string strToplace = mc[i].Value.Replace("[IMG]", "");
                strToplace = strToplace.Replace("[/IMG]", "");
                ret.Add(strToplace);
            }
            return ret;
        }
    }
}
