/*
 * Feeds each tracker's saved sample page from stubs/www through FormMain.Parse, then checks the
 * BBCode and the list of found images. Grab is the shared path: the page argument tells Parse
 * which file to read through Settings.TempFile. The expected image list must match m_lstImages
 * exactly, order included. The last three tests call single parser methods directly: GetImages on
 * a page without that parser's markers, and ConvertToBB on short inputs that pin down entity
 * decoding and the font-size rule.
 */
using System;
using System.IO;
using Xunit;

namespace ObsaVik.Tests
{
    /// <summary>
    /// Each tracker's sample page, routed by its link's host through FormMain.Parse.
    /// </summary>
    public class TrackerTests
    {
        /// <summary>
        /// Parts are checked with Contains, so each one is a fragment that only has to appear
        /// somewhere. The image list is compared whole, so a missing, extra or reordered link
        /// fails. The result is returned for extra checks.
        /// </summary>
        private static string Grab(string url, string page, string[] images, params string[] parts)
        {
            using (var form = new FormMain())
            {
                string result = FormParts.Parse(form, url, page);
                foreach (string part in parts)
                {
                    Assert.Contains(part, result);
                }
                Assert.Equal(images, FormParts.Images(form));
                return result;
            }
        }

        [Fact]
        public void RustorkaPageGivesBBCodeAndRightAlignedImageFirst()
        {
            // The poster comes first in the list and in [IMG=right], while rustorka-shot2.png,
            // last in the list, sits inside the screenshot spoiler.
            Grab("http://rustorka.com/forum/viewtopic.php?t=101", "rustorka.com/forum/viewtopic.php",
                new[] { "http://rustorka.com/pic/rustorka-poster.png", "http://rustorka.com/pic/rustorka-shot.png", "http://rustorka.com/pic/rustorka-var1.png", "http://rustorka.com/pic/rustorka-var2.png", "http://rustorka.com/pic/rustorka-shot2.png" },
                "[b]Пример релиза (2010)[/b]", "[size=18]Обложка и описание[/size]", "[color=red]Жанр:[/color]",
                "[IMG=right]http://rustorka.com/pic/rustorka-poster.png[/IMG]",
                "[spoiler=\"Скриншоты\"][IMG]http://rustorka.com/pic/rustorka-shot2.png[/IMG][/spoiler]");
        }

        [Fact]
        public void RutrackerPageGivesBBCodeWithNoTagLeft()
        {
            string result = Grab("http://rutracker.org/forum/viewtopic.php?t=202", "rutracker.org/forum/viewtopic.php",
                new[] { "http://rutracker.org/pic/rutracker-poster.png", "http://rutracker.org/pic/rutracker-shot1.png", "http://rutracker.org/pic/rutracker-shot2.png" },
                "[size=20]Пример релиза (2011)[/size]", "[font=\"Arial\"]Шрифт[/font] [b]Жанр[/b]", "[url=http://example.org/about]подробнее[/url]", "Размер: 700 MB; формат: AVI",
                "[spoiler=\"Скриншоты\"][IMG]http://rutracker.org/pic/rutracker-shot1.png[/IMG]",
                "[IMG=right]http://rutracker.org/pic/rutracker-poster.png[/IMG]");
            // No '<' may be left, so every HTML tag on this page must become BBCode or be dropped.
            Assert.DoesNotContain("<", result);
        }

        [Fact]
        public void RutorPageGivesBBCode()
        {
            // The radikal link is listed still as its .html page; it becomes the image only when
            // images are saved or uploaded, as FormMainTests shows.
            Grab("http://rutor.org/torrent/303", "rutor.org/torrent/303",
                new[] { "http://rutor.org/pic/rutor-poster.png", "http://radikal.ru/F/i.radikal.ru/1012/ab/rutor-shot.png.html", "http://rutor.org/pic/rutor-empty.png" },
                "[size=4][b]Пример релиза (2012)[/b][/size]", "[color=green]комедия[/color]", "[u]проверки[/u]",
                "[IMG]http://rutor.org/pic/rutor-poster.png[/IMG]");
        }

        [Fact]
        public void BigFanGroupPageIsConvertedToBBCode()
        {
            // This tracker yields lowercase [img] tags. The text Раздающий from the page must not
            // reach the result.
            string result = Grab("http://bigfangroup.org/details.php?id=303", "bigfangroup.org/details.php",
                new[] { "http://bigfangroup.org/pic/bfg-poster.png", "http://bigfangroup.org/pic/bfg-shot1.png", "http://bigfangroup.org/pic/bfg-shot2.png" },
                "[align=center][b][size=16]Пример релиза (2013)[/size][/b][/align]", "[b]Жанр:[/b]",
                "[img]http://bigfangroup.org/pic/bfg-poster.png[/img]",
                "[spoiler=\"Скриншоты\"][img]http://bigfangroup.org/pic/bfg-shot1.png[/img]");
            Assert.DoesNotContain("<", result);
            Assert.DoesNotContain("Раздающий", result);
        }

        [Fact]
        public void MzTrackerLinkIsParsedByMzTracker()
        {
            // The list keeps the order the parser finds the images in, shot3 before shot2. A long
            // link gets a [br] break, and the text comes out with a plain & and quotes.
            Grab("http://mz-tracker.net/viewtopic.php?t=404", "mz-tracker.net/viewtopic.php",
                new[] { "http://mz-tracker.net/pic/mz-poster.png", "http://mz-tracker.net/pic/mz-shot1.png", "http://mz-tracker.net/pic/mz-shot3.png", "http://mz-tracker.net/pic/mz-shot2.png" },
                "[IMG]http://mz-tracker.net/pic/mz-shot1.png[/IMG]", "http://example.org/very/[br]long/link",
                "[url=http://example.org/mz]Подсказка[/url]", "[url=http://example.org/faq]FAQ[/url]",
                "Том & Джерри, \"пример\" (1)", "[IMG=right]http://mz-tracker.net/pic/mz-poster.png[/IMG]",
                "[spoiler=\"Скриншоты\"]");
        }

        [Fact]
        public void AnimereactorPageGivesBBCodeWithoutItsMarker()
        {
            string result = Grab("http://tb.animereactor.ru/details.php?id=505", "tb.animereactor.ru/details.php",
                new[] { "http://tb.animereactor.ru/pic/ar-poster.png", "http://tb.animereactor.ru/pic/ar-shot1.png", "http://tb.animereactor.ru/pic/ar-shot2.png" },
                "[b]Пример релиза (2015)[/b]", "[color=red]Жанр:[/color]", "[url=http://example.org/ar]Сайт[/url]",
                "[IMG]http://tb.animereactor.ru/pic/ar-shot1.png[/IMG]", "[IMG=right]http://tb.animereactor.ru/pic/ar-poster.png[/IMG]");
            // Описание must be gone, which the test name ties to this tracker's marker.
            Assert.DoesNotContain("Описание", result);
        }

        [Fact]
        public void TFilePageGivesBBCode()
        {
            // The genre line ends in \r\n, so line breaks come out as CRLF.
            Grab("http://tfile.ru/forum/viewtopic.php?t=606", "tfile.ru/forum/viewtopic.php",
                new[] { "http://tfile.ru/pic/tf-poster.png", "http://tfile.ru/pic/tf-shot1.png", "http://tfile.ru/pic/tf-shot2.png" },
                "[color=#336699]Example Release[/color]", "[b]Жанр:[/b] комедия\r\n", "Том & Джерри, \"пример\"",
                "[IMG=right]http://tfile.ru/pic/tf-poster.png[/IMG]",
                "[spoiler=\"Скриншоты\"][IMG]http://tfile.ru/pic/tf-shot2.png[/IMG][/spoiler]");
        }

        [Fact]
        public void NnmClubPageGivesBBCodeAndRightAlignedImageFirst()
        {
            // The title's closing size tag is followed directly by [br].
            Grab("http://nnm-club.ru/forum/viewtopic.php?t=707", "nnm-club.ru/forum/viewtopic.php",
                new[] { "http://nnm-club.ru/pic/nnm-poster.png", "http://nnm-club.ru/pic/nnm-shot1.png", "http://nnm-club.ru/pic/nnm-shot2.png" },
                "[size=20]Пример релиза (2017)[/size][br]", "[font=\"Georgia\"]Шрифт[/font] [b]Жанр:[/b]", "[i]проверки[/i]",
                "[IMG=right]http://nnm-club.ru/pic/nnm-poster.png[/IMG]",
                "[spoiler=\"Скриншоты\"][IMG]http://nnm-club.ru/pic/nnm-shot2.png[/IMG][/spoiler]");
        }

        [Fact]
        public void TorrentsNetUaPageGivesBBCode()
        {
            // Both screenshots sit in one spoiler, joined by a single space.
            Grab("http://torrents.net.ua/forum/viewtopic.php?t=909", "torrents.net.ua/forum/viewtopic.php",
                new[] { "http://torrents.net.ua/pic/ua-poster.png", "http://torrents.net.ua/pic/ua-shot1.png", "http://torrents.net.ua/pic/ua-shot2.png" },
                "[size=20]Пример релиза (2018)[/size]", "[font=\"Verdana\"]Шрифт[/font] [b]Жанр:[/b]", "[color=green]Описание:[/color]",
                "[spoiler=\"Скриншоты\"][IMG]http://torrents.net.ua/pic/ua-shot1.png[/IMG] [IMG]http://torrents.net.ua/pic/ua-shot2.png[/IMG][/spoiler]");
        }

        [Fact]
        public void PageWithoutTheParsersMarkersMakesGetImagesThrow()
        {
            // The rutor sample lacks the TorrentsRu markers, so GetImages, which reads TempFile,
            // throws rather than returning a list.
            Settings.TempFile = Path.Combine(Web.Www, "rutor.org/torrent/303");
            Assert.Throws<ArgumentOutOfRangeException>(() => Trackers.TorrentsRu.GetImages());
        }

        [Fact]
        public void BracketEntitiesAreDecodedBeforeAmpersandAndAmpersandOnlyOnce()
        {
            // &amp;#91; and &amp;#93; end as ( and ), while &amp;gt; ends as &gt; and is not
            // decoded a second time into >.
            Assert.Equal("(1) &gt;", Trackers.MzTracker.ConvertToBB("&amp;#91;1&amp;#93; &amp;gt;"));
        }

        [Fact]
        public void FontSizeRuleDropsAnyTwoLetterUnit()
        {
            // The 12pt size keeps only its number, and line-height in the same style is dropped.
            Assert.Equal("[size=12]x[/size]", Trackers.RustorkaCom.ConvertToBB("<span style=\"font-size: 12pt; line-height: normal;\">x</span>"));
        }
    }
}
