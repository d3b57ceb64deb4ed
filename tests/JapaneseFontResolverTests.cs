/*
 * Tests JapaneseFontResolver through PDFsharp with xUnit. The static constructor routes every font
 * request in the test process through RecordingResolver, which passes each call to a
 * JapaneseFontResolver and notes the face names that PDFsharp loads. The first theory measures
 * text and checks which face was loaded, the second compares GetFont bytes with the assembly's
 * embedded resources, and the last renders Japanese text and looks for font markers in the saved
 * PDF.
 */
using CPdf;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using System.Collections.Generic;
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
            GlobalFontSettings.FontResolver = new RecordingResolver();
        }

        // Notes each face name PDFsharp asks for, as the four stand-in files are alike.
        private class RecordingResolver : IFontResolver
        {
            /// <summary>
            /// Static and never cleared, so it gathers names from every test in the process; tests
            /// can check only that a name is present, not that it is the only one.
            /// </summary>
            public static readonly HashSet<string> FaceNames = new HashSet<string>();
            private readonly JapaneseFontResolver resolver = new JapaneseFontResolver();

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return resolver.ResolveTypeface(familyName, isBold, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                FaceNames.Add(faceName);
                return resolver.GetFont(faceName);
            }
        }

        [Theory]
        [InlineData("Gen Shin Gothic#ExtraLight", "GenShinGothic#ExtraLight")]
        [InlineData("GEN SHIN GOTHIC#NORMAL", "GenShinGothic#Normal")]
        [InlineData("gen shin gothic#medium", "GenShinGothic#Medium")]
        [InlineData("Gen Shin Gothic#Heavy", "GenShinGothic#Heavy")]
        public void FamilyNamesInAnyCaseGiveTheirOwnFace(string familyName, string faceName)
        {
            // Width 36 comes from three glyphs at 12 points, each one em, so 3 × 12 = 36, compared
            // to 3 decimal places.
            XFont font = new XFont(familyName, 12);
            using (PdfDocument document = new PdfDocument())
            using (XGraphics gfx = XGraphics.FromPdfPage(document.AddPage()))
            {
                // Full-width glyphs of the monospace face are one em wide each.
                Assert.Equal(36, gfx.MeasureString("日本語", font).Width, 3);
                Assert.Contains(faceName, RecordingResolver.FaceNames);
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
            // A wrong resource name gives a null stream, so the test fails at CopyTo.
            using (Stream rs = typeof(JapaneseFontResolver).Assembly.GetManifestResourceStream(resourceName))
            using (MemoryStream expected = new MemoryStream())
            {
                rs.CopyTo(expected);
                // The "Unknown#Face" case expects the Normal file's bytes, so an unrecognised face
                // name falls back to that face.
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
                // Latin1 maps each byte to exactly one char, so the binary PDF can be searched as
                // text without decoding failures.
                string pdf = Encoding.Latin1.GetString(output.ToArray());
                Assert.StartsWith("%PDF-", pdf);
                // /FontFile2 appears when a TrueType font program is embedded, and /Type0 marks
                // the composite font used for Unicode text.
                Assert.Contains("/FontFile2", pdf);
                Assert.Contains("/Type0", pdf);
            }
        }
    }
}
