/*
 * Tests how Dictionary reads a gzip-compressed EUC-JP word list into entry and definition pairs,
 * how it treats a missing file, and that the shipped sample loads.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace SnappyFiltering.Tests
{
    public class DictionaryTests
    {
        public DictionaryTests()
        {
            // EUC-JP is not built into .NET Core, so the code-page provider must be registered
            // before GetEncoding("euc-jp") is called; this runs before each test.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        [Fact]
        public void LoadsEntriesFromGzippedEucJpSkippingTheHeader()
        {
            string filename = Path.GetTempFileName();

            try
            {
                // Disposing the writer, gzip stream and file stream at the end of this block
                // flushes the compressed data, so the file is complete before Dictionary reads it.
                using (var fs = new FileStream(filename, FileMode.Create))
                using (var gs = new GZipStream(fs, CompressionMode.Compress))
                using (var writer = new StreamWriter(gs, Encoding.GetEncoding("euc-jp")))
                {
                    writer.WriteLine("header /not an entry/");
                    writer.WriteLine("猫 [ねこ] /(n) cat/");
                    writer.WriteLine("no delimiter here");
                    writer.WriteLine("犬 [いぬ] /(n) dog/");
                }

                var entries = new Dictionary("Test", filename).Entries.ToList();

                // The first line is skipped even though it contains a slash, and the line with no
                // slash yields no entry. Each kept line splits at its first '/': the entry keeps
                // its trailing space and the definition keeps its final slash.
                Assert.Equal(new[] { "猫 [ねこ] ", "犬 [いぬ] " }, entries.Select(e => e.Entry));
                Assert.Equal(new[] { "(n) cat/", "(n) dog/" }, entries.Select(e => e.Definition));
            }
            finally
            {
                // Removes the temporary file even when an assertion fails.
                File.Delete(filename);
            }
        }

        [Fact]
        public void MissingFileHasNoEntries()
        {
            var dictionary = new Dictionary("Missing", Path.Combine(Path.GetTempPath(), "no-such-edict.gz"));

            Assert.False(dictionary.Exists);
            Assert.Empty(dictionary.Entries);
        }

        [Fact]
        public void LoadsTheShippedSample()
        {
            // The relative name only resolves if edict_sub.gz is present in the test run's working
            // directory.
            var dictionary = new Dictionary("Japanese (Edict subset)", "edict_sub.gz");

            Assert.True(dictionary.Exists);
            Assert.Contains(dictionary.Entries, e => e.Entry == "日本 [にほん] " && e.Definition == "(n) Japan/");
        }
    }
}
