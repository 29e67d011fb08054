/*
 * Extracts one post from the page saved at Settings.TempFile and returns it either as BBCode or as
 * a list of image addresses. Parse and GetImages both read the whole file and pass it to StripHtml
 * to cut it down. Parse then runs ConvertToBB's ordered replacements. Parse decodes the file as
 * windows-1251, GetImages as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers {
    static public class BigFanGroup {
        /// <summary>
        /// Returns the cut post converted to BBCode; any failure is shown to the user and yields an
        /// empty string.
        /// </summary>
        static public string Parse() {
            try {
                string text = "";
                using(StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("windows-1251"))) {
                    text = sr.ReadToEnd();
                }
                // If either marker is missing, IndexOf returns -1 and Remove throws
                // ArgumentOutOfRangeException, which the catch below reports.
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
        /// Each replacement works on the previous result, so order matters. Images become [img]
        /// before the blank-target anchor step, and that step then replaces the whole anchor,
        /// including any [img] already inside it, with [img] of the anchor's href.
        /// </summary>
        static private string ConvertToBB(string strTextToReplace) {
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<a class=\"index\".*?>(.*?)</a>", "[align=center][b][size=16]$1[/size][/b][/align]", RegexOptions.Singleline);
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<i\\>(.*?)</i>", "", RegexOptions.Singleline);
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<td width=\"\" class=\"heading\" valign=\"top\" align=\"right\">(.*?)</tr>", "", RegexOptions.Singleline);
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<strong\\>(.*?)</strong\\>", "[b]$1[/b]", RegexOptions.Singleline);
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<span style=\"color: (.*?);\">(.*?)</span>", "[color=$1]$2[/color]", RegexOptions.Singleline);
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<img.*?src=\"(.*?)\".*?/>", "[img]$1[/img]", RegexOptions.Singleline);
            // Without Singleline the dot stops at newlines, so only anchors that fit on one line
            // are converted.
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<a href=\"(.*?)\" target=\"_blank\"\\>.*?</a\\>", "[img]$1[/img]");
            strTextToReplace = Regex.Replace(strTextToReplace, "\\<div class=\"news-body\">(.*?)</div>", "[spoiler=\"Скриншоты\"]$1[/spoiler]", RegexOptions.Singleline);
            strTextToReplace = Regex.Replace(strTextToReplace, "<br />", "\n\r", RegexOptions.Singleline);

            return strTextToReplace;
        }
        /// <summary>
        /// Drops everything before the first index anchor, then everything from the first closing
        /// div/table sequence; the second search runs on the already shortened text.
        /// </summary>
        static private string StripHtml(string html) {
            // init cutting
            int index = html.IndexOf("<a class=\"index\"");
            // cut head
            html = html.Remove(0, index);
            // cut footer
            index = html.IndexOf("</div></td></tr></table>");
            html = html.Remove(index, html.Length - index);
            return html;
        }
        /// <summary>
        /// An exception here is not caught and reaches the caller. The img tags are rewritten to
        /// [IMG]src[/IMG] markers and then read back, in page order.
        /// </summary>
        static public List<string> GetImages() {
            string text = "";
            using(StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding("utf-8"))) {
                text = sr.ReadToEnd();
            }
            text = StripHtml(text);
            Regex reg = new Regex("\\<img.*?src=\"(.*?)\".*?/>", RegexOptions.Singleline);
            text = reg.Replace(text, "[IMG]$1[/IMG]");
            List<string> strImages = new List<string>();
            MatchCollection matches = Regex.Matches(text, "\\[IMG](.*?)\\[/IMG]");
            for(int i = 0; i <= matches.Count - 1; i++) {
                string s = matches[i].Value.Replace("[IMG]", "");
                s = s.Replace("[/IMG]", "");
                strImages.Add(s);
            }
            return strImages;
        }
    }
}
