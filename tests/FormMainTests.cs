using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ObsaVik.Tests
{
    public class FormMainTests
    {
        private static T Field<T>(FormMain form, string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void CopyButtonFollowsResultTextAndClearEmptiesBothBoxes()
        {
            using (var form = new FormMain())
            {
                var result = Field<TextBox>(form, "txtResult");
                var url = Field<TextBox>(form, "txtUrl");
                var copy = Field<Button>(form, "btnToClipboard");
                Assert.False(copy.Enabled);

                url.Text = "http://rutor.org/torrent/1";
                result.Text = "[b]x[/b]";
                Assert.True(copy.Enabled);

                typeof(FormMain).GetMethod("btnClearAll_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, null });
                Assert.Equal("", result.Text);
                Assert.Equal("", url.Text);
                Assert.False(copy.Enabled);
            }
        }
    }
}
