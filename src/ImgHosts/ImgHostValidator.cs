/*
 * Links containing radikal and ending in .html go to Radikal.GetFullImage; others are returned
 * unchanged.
 */
namespace ObsaVik.ImgHosts {
    public static class ImgHostValidator {
        
        public static string RecognizeHost(string url) {
            if (url.Contains("radikal") && url.EndsWith(".html")) {
                return Radikal.GetFullImage(url);
            }
            return url;
        }
    }
}
