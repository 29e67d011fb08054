using System.Text.RegularExpressions;

namespace ObsaVik.ImgHosts
{
    /// <summary>
    /// Turns a page link from this image host into a direct image link.
    /// </summary>
    public static class Radikal
    {
        public static string GetFullImage(string url)
        {
            return "http://" + Regex.Replace(url, "http://radikal.ru/F/(.*?).html", "$1", RegexOptions.Singleline);
        }
    }
}
