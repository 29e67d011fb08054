using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ObsaVik.Tests
{
    public class FormMainTests
    {
        [Fact]
        public void CopyButtonFollowsResultTextAndClearEmptiesBothBoxes()
        {
            using (var form = new FormMain())
            {
                var result = FormParts.Get<TextBox>(form, "txtResult");
                var url = FormParts.Get<TextBox>(form, "txtUrl");
                var copy = FormParts.Get<Button>(form, "btnToClipboard");
                // A new form starts with the copy button disabled; once the result box gets text,
                // the button must be enabled.
                Assert.False(copy.Enabled);

                url.Text = "http://rutor.org/torrent/1";
                result.Text = "[b]x[/b]";
                Assert.True(copy.Enabled);

                // Called with a null sender and null event arguments. Clearing must also turn the
                // copy button off again.
                FormParts.Call(form, "btnClearAll_Click", null, null);
                Assert.Equal("", result.Text);
                Assert.Equal("", url.Text);
                Assert.False(copy.Enabled);
            }
        }

        /// <summary>
        /// Runs the worker's Operation for a link with the chosen answer; returns the result box.
        /// </summary>
        private static string Run(string url, bool upload, string folder)
        {
            Web.Start();
            using (var form = new FormMain())
            {
                FormParts.Get<TextBox>(form, "txtUrl").Text = url;
                // Settings are static and outlive each form, so every run sets all three instead
                // of keeping the last test's values.
                Settings.DoNothing = false;
                Settings.Upload = upload;
                Settings.SavePath = folder;
                // Operation takes the worker as its only argument. Called directly, it runs on the
                // test thread, so the result box is final when the call returns.
                FormParts.Call(form, "Operation", new BackgroundWorker());
                return FormParts.Get<TextBox>(form, "txtResult").Text;
            }
        }

        /// <summary>
        /// A new empty folder named by a GUID, so the file listing sees only what this run saved.
        /// </summary>
        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        }

        [Fact]
        public void NoSavesEachImageAndTheRadikalPageLinkAsItsImage()
        {
            string folder = NewFolder();
            string result = Run("http://rutor.org/torrent/303", false, folder);

            Assert.Contains("[IMG]http://rutor.org/pic/rutor-poster.png[/IMG]", result);
            // Sorted by name because Directory.GetFiles gives no fixed order. The empty image is
            // saved as well, which makes three files.
            Assert.Equal(new[] { "rutor-empty.png", "rutor-poster.png", "rutor-shot.png" },
                Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName).OrderBy(name => name));
            // The radikal page link is saved as the image it names, so the bytes match the
            // i.radikal.ru file and not an .html page.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Web.Www, "i.radikal.ru/1012/ab/rutor-shot.png")),
                File.ReadAllBytes(Path.Combine(folder, "rutor-shot.png")));
        }

        [Fact]
        public void YesUploadsEachImageAndRelinksIt()
        {
            // The matches keep their order in the result: poster, radikal shot, then the empty
            // image.
            string result = Run("http://rutor.org/torrent/303", true, NewFolder());

            var links = System.Text.RegularExpressions.Regex.Matches(result, @"\[IMG\](.*?)\[/IMG\]");
            Assert.Equal(3, links.Count);
            Assert.StartsWith("http://tracker.example/uploads/", links[0].Groups[1].Value);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Web.Www, "rutor.org/pic/rutor-poster.png")), Web.Get(links[0].Groups[1].Value));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Web.Www, "i.radikal.ru/1012/ab/rutor-shot.png")), Web.Get(links[1].Groups[1].Value));
            // The stand-in refuses the empty image each time, so its link stays.
            Assert.Equal("http://rutor.org/pic/rutor-empty.png", links[2].Groups[1].Value);
        }

        [Fact]
        public void ShiftPickedLocalFileIsParsedAndLeftAsItIs()
        {
            Web.Start();
            string page = Path.Combine(NewFolder(), "303.html");
            // The copy gets a changed title, so the result shows that the local file was parsed
            // and not the page the link points to.
            File.WriteAllText(page, File.ReadAllText(Path.Combine(Web.Www, "rutor.org/torrent/303")).Replace("Пример релиза", "Локальная копия"));
            byte[] before = File.ReadAllBytes(page);
            using (var form = new FormMain())
            {
                FormParts.Get<TextBox>(form, "txtUrl").Text = "http://rutor.org/torrent/303";
                Settings.TempFile = page;
                // With DoNothing set, Operation reads the page from TempFile, while the link in
                // the box still names the tracker.
                Settings.DoNothing = true;
                FormParts.Call(form, "Operation", new BackgroundWorker());
                Assert.Contains("[b]Локальная копия (2012)[/b]", FormParts.Get<TextBox>(form, "txtResult").Text);
            }
            // A byte-for-byte compare: parsing must leave the picked file unchanged.
            Assert.Equal(before, File.ReadAllBytes(page));
        }
    }
}
