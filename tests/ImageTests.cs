using System.IO;
using ObsaVik.ImgHosts;
using Xunit;

namespace ObsaVik.Tests
{
    public class ImageTests
    {
        public ImageTests()
        {
            Web.Start();
        }

        [Fact]
        public void UploadSendsTheFileAndReturnsTheValueOfTheReply()
        {
            byte[] image = File.ReadAllBytes(Path.Combine(Web.Www, "tfile.ru/pic/tf-shot1.png"));
            string reply = UploadImage.UploadFileEx(new MemoryStream(image), "shot.png", "image/png");

            Assert.Matches("^value=\"http://tracker.example/uploads/[0-9a-f]+\\.png\"$", reply);
            // Strips value=" (7 chars) and the closing quote: for a reply of length L, the link is
            // Substring(7, L - 8).
            Assert.Equal(image, Web.Get(reply.Substring(7, reply.Length - 8)));
        }

        [Fact]
        public void UploadOfAFileLeavesTheFileFree()
        {
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".png");
            File.Copy(Path.Combine(Web.Www, "tfile.ru/pic/tf-shot1.png"), file);

            Assert.StartsWith("value=\"http://tracker.example/uploads/", UploadImage.UploadFileEx(file, "image/png"));
            // Throws while the upload still holds the file open.
            new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }

        [Fact]
        public void UploadReplyWithoutAValueComesBackWhole()
        {
            string reply = UploadImage.UploadFileEx(new MemoryStream(), "empty.png", "image/png");

            Assert.StartsWith("<html>", reply);
            Assert.Contains("Ошибка", reply);
            Assert.EndsWith("</html>", reply);
        }

        [Fact]
        public void RadikalPageLinkBecomesItsImageAndOtherLinksStay()
        {
            // Only the radikal page link changes: the path after /F/ becomes the image link and
            // .html is dropped. A plain .html link on another host stays as it is.
            Assert.Equal("http://i.radikal.ru/1012/ab/a.png", ImgHostValidator.RecognizeHost("http://radikal.ru/F/i.radikal.ru/1012/ab/a.png.html"));
            Assert.Equal("http://rutor.org/pic/a.png", ImgHostValidator.RecognizeHost("http://rutor.org/pic/a.png"));
            Assert.Equal("http://rutor.org/a.html", ImgHostValidator.RecognizeHost("http://rutor.org/a.html"));
        }
    }
}
