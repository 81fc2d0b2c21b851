/*
 * Checks the two path helpers on fixed strings. name_extractor takes the last segment and drops
 * only a file's final extension; extName_extractor returns the last extension with its dot.
 */
using Xunit;

namespace CME_Part_5_Menu.Tests
{
    /// <summary>
    /// The rules both dialogs fill their Name field with.
    /// </summary>
    public class NamingTests
    {
        [Theory]
        [InlineData(@"C:\Data\Music", "folder", "Music")]
        [InlineData(@"D:\", "folder", "D")]
        [InlineData(@"C:\Docs\report.final.txt", "file", "report.final")]
        [InlineData(@"C:\Tools\Makefile", "file", "Makefile")]
        public void NameExtractor(string path, string type, string name)
        {
            Assert.Equal(name, helpermethods.name_extractor(path, type));
        }

        /// <summary>
        /// The dot in the folder name a.b is not taken as the extension.
        /// </summary>
        [Theory]
        [InlineData(@"C:\a\setup.exe", ".exe")]
        [InlineData(@"C:\a.b\archive.tar.gz", ".gz")]
        public void ExtNameExtractor(string path, string extension)
        {
            Assert.Equal(extension, helpermethods.extName_extractor(path));
        }
    }
}
