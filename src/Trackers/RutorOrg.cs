/*
 * Converts a saved release page from another tracker into BBCode and lists its images, following
 * the same read, cut and convert order as the other tracker parsers but reading Settings.TempFile
 * as UTF-8. StripHtml keeps the details table up to its first header cell, and ConvertToBB handles
 * a small set of plain tags. Parse shows failures through Program.ShowError and returns an empty
 * string; GetImages lets exceptions pass to its caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers
{

    public static class RutorOrg
    {
        public static string Parse()
        {
            try
            {
                string body = "";
                using (var sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("utf-8")))
                {
                    body = sr.ReadToEnd();
                }
                body = StripHtml(body);
                body = ConvertToBB(body);
                return body;
            }
            catch (Exception ex)
            {
                Program.ShowError(ex.Message);
                return "";
            }
        }

        private static string ConvertToBB(string strTextToReplace)
        {
            // The size attribute is copied unchanged, so <font size="4">Title</font> becomes
            // [size=4]Title[/size].
            Regex r = new Regex(@"\<font size=""(.*?)"">(.*?)</font>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[size=$1]$2[/size]");
            r = new Regex(@"\<span style=""color:(.*?);"">(.*?)</span>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[color=$1]$2[/color]");
            r = new Regex(@"\<img src=""(.*?)"" />", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[IMG]$1[/IMG]");
            r = new Regex(@"\<b\>(.*?)</b>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[b]$1[/b]");
            r = new Regex(@"\<i\>(.*?)</i>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[i]$1[/i]");
            r = new Regex(@"\<u\>(.*?)</u>", RegexOptions.Singleline);
            strTextToReplace = r.Replace(strTextToReplace, "[u]$1[/u]");
            r = new Regex(@"\<br />", RegexOptions.Singleline);
            // Line-break tags become newlines, and then every \n\r sequence is removed from the
            // result.
            strTextToReplace = r.Replace(strTextToReplace, "\n");
            strTextToReplace = strTextToReplace.Replace("\n\r", "");
            return strTextToReplace;
        }

        private static string StripHtml(string html)
        {
            // Throws ArgumentOutOfRangeException when either marker is missing, because IndexOf
            // then returns -1.
            var ind = html.IndexOf("<table id=\"details\">");
            html = html.Remove(0, ind);
            ind = html.IndexOf("<td class=\"header\">");
            html = html.Remove(ind, html.Length - ind);
            return html;
        }

        public static List<string> GetImages()
        {
            string text = "";
            using (var sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("utf-8")))
            {
                text = sr.ReadToEnd();
            }
            text = StripHtml(text);
            // Only img tags closed exactly with a space and /> are recognised, and other forms are
            // not collected; without Singleline, the match below skips a tag split across lines.
            Regex r = new Regex("\\<img src=\"(.*?)\" />", RegexOptions.Singleline);
            text = r.Replace(text, "[IMG]$1[/IMG]");
            var ret = new List<string>();
            MatchCollection mc = Regex.Matches(text, @"\[IMG](.*?)\[/IMG]");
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
