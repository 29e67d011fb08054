/*
 * Keeps process-wide options as static members that every caller shares, so a value set anywhere
 * is seen by all later readers. Each property is a plain get/set pair over a private static field
 * with no checks, and each starts at its type default (false or null) until assigned.
 */
namespace ObsaVik
{
    public static class Settings
    {
        public static string ArrowRight = "[img]http://tracker.mediazona.ru/uploads/a4/bcafa114fc272306ebeeae9a476eed79.gif[/img]";

        public static int imagesErrors = 0;

        private static bool cutImages;
        public static bool CutImages
        {
            get { return cutImages; }
            set { cutImages = value; }
        }

        private static string tempFile;
        /// <summary>
        /// Path of the saved page that each tracker parser reads; it is null until set, so it must
        /// be assigned before any Parse or GetImages call.
        /// </summary>
        public static string TempFile
        {
            get { return tempFile; }
            set { tempFile = value; }
        }

        private static string savePath;
        public static string SavePath
        {
            get { return savePath; }
            set { savePath = value; }
        }

        private static bool upload;
        public static bool Upload
        {
            get { return upload; }
            set { upload = value; }
        }

        private static bool doNothing;
        public static bool DoNothing
        {
            get { return doNothing; }
            set { doNothing = value; }
        }
    }
}
