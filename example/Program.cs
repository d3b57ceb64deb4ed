// Writes one line of Japanese text to the PDF named by the first argument (default japanese.pdf).
using CPdf;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

GlobalFontSettings.FontResolver = new JapaneseFontResolver();
string path = args.Length > 0 ? args[0] : "japanese.pdf";
PdfDocument document = new PdfDocument();
using (XGraphics gfx = XGraphics.FromPdfPage(document.AddPage()))
{
    gfx.DrawString("こんにちは、世界", new XFont("Gen Shin Gothic#Medium", 20), XBrushes.Black, 40, 80);
}
document.Save(path);
System.Console.WriteLine("Wrote " + path);
