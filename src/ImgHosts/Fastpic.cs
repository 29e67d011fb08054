/*
 * Rewrites a page link into a direct image link.
 */
namespace ObsaVik.ImgHosts {
    
    using System.Text.RegularExpressions;
    
    public static class Fastpic {
        
        public static string GetFullImage(string url) {
            var fullImageUrl = Regex.Replace (url, @"http://radikal.ru/F/(.*?).html", "$1", RegexOptions.Singleline);
            return "http://" + fullImageUrl;
        }
    }
}
