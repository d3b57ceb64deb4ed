using CPdf;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using System.IO;
using System.Text;
using Xunit;

namespace CPdf.Tests
{
    public class JapaneseFontResolverTests
    {
        // PDFsharp takes one resolver per process, set before the first font is made.
        static JapaneseFontResolverTests()
        {
            GlobalFontSettings.FontResolver = new JapaneseFontResolver();
        }

        [Theory]
        [InlineData("Gen Shin Gothic#ExtraLight")]
        [InlineData("GEN SHIN GOTHIC#NORMAL")]
        [InlineData("gen shin gothic#medium")]
        [InlineData("Gen Shin Gothic#Heavy")]
        public void FamilyNamesInAnyCaseGiveTheEmbeddedFont(string familyName)
        {
            XFont font = new XFont(familyName, 12);
            using (PdfDocument document = new PdfDocument())
            using (XGraphics gfx = XGraphics.FromPdfPage(document.AddPage()))
            {
                // Full-width glyphs of the monospace face are one em wide each.
                Assert.Equal(36, gfx.MeasureString("日本語", font).Width, 3);
            }
        }

        [Theory]
        [InlineData("GenShinGothic#ExtraLight", "CPdf.Fonts.GenShinGothic-Monospace-ExtraLight.ttf")]
        [InlineData("GenShinGothic#Normal", "CPdf.Fonts.GenShinGothic-Monospace-Normal.ttf")]
        [InlineData("GenShinGothic#Medium", "CPdf.Fonts.GenShinGothic-Monospace-Medium.ttf")]
        [InlineData("GenShinGothic#Heavy", "CPdf.Fonts.GenShinGothic-Monospace-Heavy.ttf")]
        [InlineData("Unknown#Face", "CPdf.Fonts.GenShinGothic-Monospace-Normal.ttf")]
        public void GetFontReturnsTheEmbeddedBytes(string faceName, string resourceName)
        {
            using (Stream rs = typeof(JapaneseFontResolver).Assembly.GetManifestResourceStream(resourceName))
            using (MemoryStream expected = new MemoryStream())
            {
                rs.CopyTo(expected);
                Assert.Equal(expected.ToArray(), new JapaneseFontResolver().GetFont(faceName));
            }
        }

        [Fact]
        public void PdfWithJapaneseTextEmbedsTheFont()
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (PdfDocument document = new PdfDocument())
                {
                    PdfPage page = document.AddPage();
                    using (XGraphics gfx = XGraphics.FromPdfPage(page))
                    {
                        gfx.DrawString("こんにちは、世界", new XFont("Gen Shin Gothic#Medium", 20), XBrushes.Black, 40, 80);
                    }
                    document.Save(output);
                }
                string pdf = Encoding.Latin1.GetString(output.ToArray());
                Assert.StartsWith("%PDF-", pdf);
                Assert.Contains("/FontFile2", pdf);
                Assert.Contains("/Type0", pdf);
            }
        }
    }
}
