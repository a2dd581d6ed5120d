/*
 * Checks the string, parsing and path extension helpers, the size limits of
 * HtmlDownloadService.Read, and the DownloadProgress fraction.
 */
using System;
using System.IO;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Http;
using Xunit;

namespace BrabeZa.Utils.Tests
{
    public class StringAndPathTests
    {
        [Fact]
        public void StringHelpers_TolerateNullAndEmpty()
        {
            Assert.Equal("x", ((string)null).IfNullOrEmpty("x"));
            Assert.Equal("a", "a".IfNullOrEmpty("x"));
            Assert.Null(((string)null).LowerFirstLetter());
            Assert.Equal("helloWorld", "HelloWorld".LowerFirstLetter());
            Assert.Equal("Hello", "hello".UpperFirstLetter());
            Assert.Equal("'a', 'b'", new[] { "a", "b" }.JoinStringsWithSingleQuotes(", "));
            Assert.True("Hello World".ContainsIgnoreCase("WORLD"));
        }

        [Fact]
        public void ParseHelpers_GiveNullForNullOrInvalidInput()
        {
            Assert.Equal(42, "42".ParseInt32());
            Assert.Null("4x".ParseInt32());
            Assert.Null(((string)null).ParseInt64());
            Assert.Equal(9000000000L, "9000000000".ParseInt64());
            // The value is too large for Int32, so the 32-bit parse gives null while the 64-bit
            // parse succeeds.
            Assert.Null("9000000000".ParseInt32());
        }

        [Fact]
        public void System32Alias_RewritesOnlyPathsInsideSystem32()
        {
            var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            // The same file name sits under system32 and under a folder whose name only starts
            // with system32.
            var inside = Path.Combine(windows, "system32") + "\\cmd.exe";
            var lookalike = Path.Combine(windows, "system32x") + "\\cmd.exe";

            // Only a 32-bit process on 64-bit Windows gets system32 rewritten to sysnative.
            // Anywhere else the path comes back unchanged.
            var expected = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess ? Path.Combine(windows, "sysnative", "cmd.exe") : inside;
            Assert.Equal(expected, inside.GetSystem32FolderAlias());
            // system32x is a different folder, so the match is on the whole folder name.
            Assert.Equal(lookalike, lookalike.GetSystem32FolderAlias());
        }

        [Fact]
        public void HtmlRead_StopsAfterTheHeadBlockWithinTheSizeLimit()
        {
            var head = "<html><head><title>t</title></head>";
            var body = "<body>" + new string('x', 5000) + "</body></html>";

            // The asserted lengths fit reads in 1024-character blocks. With true, reading stops
            // after the block holding </head>: 1024 here, though 4 blocks were allowed. With false
            // and 2 it stops at 2 × 1024 = 2048, and 0 reads the whole text.
            var onlyHead = new HtmlDownloadService().Read(Reader(head + body), 4, true);
            var limited = new HtmlDownloadService().Read(Reader(head + body), 2, false);
            var whole = new HtmlDownloadService().Read(Reader(head + body), 0, true);

            Assert.StartsWith(head, onlyHead);
            Assert.Equal(1024, onlyHead.Length);
            Assert.Equal(2048, limited.Length);
            Assert.Equal(head + body, whole);
        }

        private static StreamReader Reader(string text)
        {
            return new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)));
        }

        [Fact]
        public void DownloadProgress_IsAFractionAndZeroWhenTheTotalIsUnknown()
        {
            // The arguments are total then received, so 512 of 2048 is 0.25, a fraction rather
            // than a percent. An unknown total of -1 gives 0.
            Assert.Equal(0.25, new DownloadProgress(2048, 512).Percentage);
            Assert.Equal(0, new DownloadProgress(-1, 512).Percentage);
        }
    }
}
