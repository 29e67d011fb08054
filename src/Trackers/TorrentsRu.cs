/*
 * Converts a saved release page from a third tracker into BBCode text and lists its images. Parse
 * reads Settings.TempFile as windows-1251, and StripHtml keeps the post between the post_body div
 * and its closing comment. ConvertToBB applies ordered regex rewrites and finally deletes all
 * remaining tags, so any markup that was not converted is dropped rather than left in the text.
 * Parse turns tabs into spaces and reports failures with Program.ShowError, returning an empty
 * string; GetImages lets exceptions reach its caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;


namespace ObsaVik.Trackers
{
    public static class TorrentsRu
    {
        public static string Parse()
        {
            try
            {
                string body = string.Empty;
                using (var sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
                {
                    body = sr.ReadToEnd();
                }
                body = StripHtml(body);
                body = ConvertToBB(body);
                // Each tab becomes one space, which leaves the text length unchanged.
                return body.Replace('\t', ' ');
            }
            catch (Exception ex)
            {
                Program.ShowError(ex.Message);
                return string.Empty;
            }
        }

        public static string ConvertToBB(string str)
        {
            // The spoiler heading text is wrapped in angle brackets, so the catch-all tag removal
            // at the end deletes it like any other tag.
            str = Regex.Replace(str, @"<h3 class=""sp-title"">(.*?)</h3>", @"<$1>", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<div class=""c-head"">(.*?)</div>", @"$1", RegexOptions.Singleline);
            // Code block bodies become [code] sections, while their head div is reduced to plain
            // text by the rule above.
            str = Regex.Replace(str, @"\<div class=""c-body"">(.*?)</div>", @"[code]$1[/code]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<div class=""sp-body"" title=""(.*?)"">(.*?)</div>", @"[spoiler=""$1""]$2[/spoiler]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<div class=""sp-body"" title=""(.*?)"">(.*?)</div>", @"[spoiler=""$1""]$2[/spoiler]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<div class=""sp-body"">(.*?)</div>", @"[spoiler]$1[/spoiler]", RegexOptions.Singleline);
            // The head attribute of a quote div becomes the quoted author of the [quote] tag.
            str = Regex.Replace(str, @"\<div class=""q"" head=""(.*?)"">(.*?)</div>", @"[quote=""$1""]$2[/quote]", RegexOptions.Singleline);
            // Right-aligned images are converted before the plain postImg rule and before the
            // broader postImg rule further down, which would also match them and lose the
            // alignment.
            str = Regex.Replace(str, @"\<var class=""postImg postImgAligned img-right(.*?)"" title=""(.*?)"">(.*?)</var>", @"[IMG=right]$2[/IMG]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<var class=""postImg"" title=""(.*?)"">&#10;</var>", @"[IMG]$1[/IMG]", RegexOptions.Singleline);
            // Turns an anchor into [url=address]text[/url], taking the address from href and the
            // label from the anchor text.
            str = Regex.Replace(str, @"\<a href=""(.*?)"" .*?"">(.*?)</a>", @"[url=$1]$2[/url]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<a href=""(.*?)"" class=""postLink"">(.*?)</a>", @"[url]$2[/url]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span class=""post-br"">(.*?)</span>", "\n\r", RegexOptions.Singleline);
            // The body ends at the first closing span, so a font span wraps only its own text.
            str = Regex.Replace(str, @"\<span style=""font-family: (.*?);"">(.*?)</span>", @"[font=""$1""]$2[/font]", RegexOptions.Singleline);
            // For font-size: 18px; the first group stops at 18 and px fills the two [p-x] classes,
            // giving [size=18].
            str = Regex.Replace(str, @"\<span style=""font-size: (.*?)[p-x][p-x](.*?)"">(.*?)</span>", @"[size=$1]$3[/size]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span class=""post-b"">(.*?)</span>", @"[b]$1[/b]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span class=""post-i"">(.*?)</span>", @"[i]$1[/i]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span class=""post-u"">(.*?)</span>", @"[u]$1[/u]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span style=""font-style: italic;"">(.*?)</span>", @"[i]$1[/i]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span style=""color: (.*?);"">(.*?)</span>", @"[color=$1]$2[/color]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span class=""post-align"" style=""text-align: (.*?);"">(.*?)</span>", @"[align=$1]$2[/align]", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<span class=""post-hr"">-(.*?)</span>", @"[hr]$1", RegexOptions.Singleline);
            str = Regex.Replace(str, @"\<div class=""sp-wrap"">(.*?)</div>", @"$1", RegexOptions.Singleline);
            // Catches postImg elements with extra classes that the two earlier image rules did not
            // match.
            str = Regex.Replace(str, @"\<var class=""postImg.*? title=""(.*?)"">&#10;</var>", @"[IMG]$1[/IMG]", RegexOptions.Singleline);
            // Removes each "var begun_" statement of the ad script up to its own semicolon.
            str = Regex.Replace(str, @"var begun_.*?;", string.Empty, RegexOptions.Singleline);
            // Attachment blocks are removed whole before the final pass, so their text does not
            // survive tag stripping.
            str = Regex.Replace(str, @"<fieldset class=""attach"">.*?</fieldset>", string.Empty, RegexOptions.Singleline);
            // Deletes every remaining tag, each match ending at the nearest >, so only text and
            // the BBCode built above remain.
            str = Regex.Replace(str, @"<.*?>", string.Empty, RegexOptions.Singleline);
            return str;
        }

        private static string StripHtml(string html)
        {
            // Throws ArgumentOutOfRangeException if either the post_body div or its closing
            // comment is missing, because IndexOf then returns -1.
            var ind = html.IndexOf("<div class=\"post_body\"");
            html = html.Remove(0, ind);
            ind = html.IndexOf("<!--/post_body-->");
            html = html.Remove(ind, html.Length - ind);
            return html;
        }

        /// <summary>
        /// Collects right-aligned image addresses first and then plain ones, using the same postImg
        /// rules as ConvertToBB.
        /// </summary>
        public static List<string> GetImages()
        {
            var list = new List<string>();
            string text = "";
            using (var sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251")))
            {
                text = sr.ReadToEnd();
            }
            text = StripHtml(text);
            Regex r = new Regex(@"\<var class=""postImg postImgAligned img-right(.*?)"" title=""(.*?)"">(.*?)</var>", RegexOptions.Singleline);
            text = r.Replace(text, "[IMG=right]$2[/IMG]");
            text = Regex.Replace(text, @"\<var class=""postImg"" title=""(.*?)"">&#10;</var>", @"[IMG]$1[/IMG]", RegexOptions.Singleline);
            r = new Regex(@"\<var class=""postImg"" title=""(.*?)"">&#10;</var>", RegexOptions.Singleline);
            text = r.Replace(text, "[IMG]$1[/IMG]");
            // Neither match pattern uses Singleline, so a tag split across lines is skipped.
            var mc = Regex.Matches(text, @"\[IMG=right](.*?)\[/IMG]");
            for (var i = 0; i <= mc.Count - 1; i++)
            {
                var s = mc[i].Value.Replace("[IMG=right]", "");
                s = s.Replace("[/IMG]", "");
                list.Add(s);
            }
            mc = Regex.Matches(text, @"\[IMG](.*?)\[/IMG]");
            for (var i = 0; i <= mc.Count - 1; i++)
            {
                var s = mc[i].Value.Replace("[IMG]", "");
                s = s.Replace("[/IMG]", "");
                list.Add(s);
            }
            return list;
        }
    }
}
