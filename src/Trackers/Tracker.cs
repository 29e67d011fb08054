/*
 * Base for tracker parsers whose page limits come from two settable marker strings rather than
 * fixed text. Parse reads Settings.TempFile in the encoding named by its argument, keeps the slice
 * between the markers via SplitHTML, then decodes entities in ConvertToBB; any exception,
 * including an unknown encoding name or an unset marker, is shown through Program.ShowError and
 * gives an empty string. The three steps and both properties are virtual, so a derived class can
 * replace any of them.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ObsaVik.Trackers
{
    public abstract class Tracker
    {
        private string upperBoundary;
        private string lowerBoundary;

        public virtual string UpperBoundary
        {
            get { return upperBoundary; }
            set { upperBoundary = value; }
        }

        public virtual string LowerBoundary
        {
            get { return lowerBoundary; }
            set { lowerBoundary = value; }
        }


        public virtual string Parse(string encoding)
        {
            try
            {
                string srcHtml = "";

                using (StreamReader sr = new StreamReader(Settings.TempFile, Encoding.GetEncoding(encoding)))
                {
                    srcHtml = sr.ReadToEnd();
                }

                srcHtml = SplitHTML(srcHtml);
                srcHtml = ConvertToBB(srcHtml);

                return srcHtml;
            }
            catch (Exception e)
            {
                Program.ShowError(e.Message);
                return "";
            }
        }

        public virtual string ConvertToBB(string strToReplace)
        {
            // Order matters: the doubly escaped "&amp;#41;" forms must be turned back before
            // "&amp;" itself is decoded, or they would become plain "&#41;" and never turn into
            // brackets.
            strToReplace = Regex.Replace(strToReplace, "&#10;", "", RegexOptions.Singleline);
            strToReplace = Regex.Replace(strToReplace, "&amp;#41;", ")", RegexOptions.Singleline);
            strToReplace = Regex.Replace(strToReplace, "&amp;#91;", "[", RegexOptions.Singleline);
            strToReplace = Regex.Replace(strToReplace, "&amp;#93;", "]", RegexOptions.Singleline);
            strToReplace = Regex.Replace(strToReplace, "&gt;", ">", RegexOptions.Singleline);
            strToReplace = Regex.Replace(strToReplace, "&lt;", "<", RegexOptions.Singleline);
            strToReplace = Regex.Replace(strToReplace, "&amp;", "&", RegexOptions.Singleline);
            strToReplace = Regex.Replace(strToReplace, "&quot;", "\"", RegexOptions.Singleline);
            // "&#10;" was already removed at the top, so this pass finds nothing.
            strToReplace = Regex.Replace(strToReplace, "&#10;", "•", RegexOptions.Singleline);
            // Non-breaking space entities become ordinary spaces with a plain, case-sensitive
            // string replace after the regex passes.
            strToReplace = strToReplace.Replace("&nbsp;", " ");
            return strToReplace;
        }

        public virtual string SplitHTML(string html)
        {
            // SplitHTML reads the private fields, not the properties, so an overridden property
            // getter does not change the slice. The kept text starts at the upper marker and ends
            // just before the first lower marker after it; a null marker throws, and a missing one
            // gives -1, which makes Remove throw.
            int startPos = html.IndexOf(upperBoundary);
            html = html.Remove(0, startPos);

            int endPos = html.IndexOf(lowerBoundary);
            html = html.Remove(endPos, html.Length - endPos);
            return html;
        }

        private string RemoveHTMLTags(string html)
        {
            // The lazy <.*?> removes each tag from < to the nearest >; without Singleline a tag
            // that spans lines stays in place.
            return Regex.Replace(html, "<.*?>", string.Empty);
        }
    }
}
