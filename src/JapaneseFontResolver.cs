/*
 * Maps PDFsharp font requests to TrueType files embedded as manifest resources in the assembly.
 * PDFsharp calls ResolveTypeface to turn a family name into a face name, then passes that face
 * name to GetFont, which picks a resource name and has LoadFontData read its bytes. Family names
 * matching one of four gen shin gothic entries resolve to that weight's face. Any other family name
 * keeps the platform resolver's Arial result for the requested bold and italic flags.
 */
using PdfSharp.Fonts;
using System;
using System.IO;
using System.Reflection;

namespace CPdf
{
    public class JapaneseFontResolver : IFontResolver
    {
        /// <summary>
        /// Must match the manifest resource name exactly, or LoadFontData throws ArgumentException.
        /// </summary>
        private static readonly string GEN_SHIN_GOTHIC_EXTRALIGHT_TTF = "CPdf.Fonts.GenShinGothic-Monospace-ExtraLight.ttf";

        /// <summary>
        /// Reads a whole embedded resource into a new array sized from the stream's length, and
        /// disposes the stream on both return and throw.
        /// </summary>
        private byte[] LoadFontData(string resourceName)
        {
            // Get a reference to the current assembly
            Assembly thisAssem = Assembly.GetExecutingAssembly();

            // Retrieve a handle to the Stream obj for our embedded font resource
            using (Stream rs = thisAssem.GetManifestResourceStream(resourceName))
            {
                // GetManifestResourceStream returns null for an unknown name, so a misnamed or
                // missing font surfaces here as an exception.
                if (rs == null)
                {
                    throw new ArgumentException("No resource with name " + resourceName);
                }

                // Length is a long, and the cast fits only resources under 2 GB.
                int count = (int)rs.Length;
                byte[] data = new byte[count];
                rs.Read(data, 0, count);
                return data;
            }
        }

        private static readonly string GEN_SHIN_GOTHIC_NORMAL_TTF = "CPdf.Fonts.GenShinGothic-Monospace-Normal.ttf";
        private static readonly string GEN_SHIN_GOTHIC_MEDIUM_TTF = "CPdf.Fonts.GenShinGothic-Monospace-Medium.ttf";
        private static readonly string GEN_SHIN_GOTHIC_HEAVY_TTF = "CPdf.Fonts.GenShinGothic-Monospace-Heavy.ttf";

        /// <summary>
        /// Über diese Methode wird das Resource-Byte-Arrays des gewünschten Fonts zurückgegeben.
        /// </summary>
        /// <param name="faceName">
        /// Der Name der Schriftdatei, die verwendet werden soll.<br />
        /// Dieser Name setzt sich aus dem Namen der Schriftart und dem Stil der Schriftart zusammen.
        /// </param>
        /// <returns>This method returns the requested font from the embedded resources.</returns>
        /// <exception cref="ArgumentException"/>
        public byte[] GetFont(string faceName)
        {
            byte[] data = null;
            // Face names here must equal the ones ResolveTypeface creates, and the comparison is
            // case-sensitive.
            switch (faceName)
            {
                case "GenShinGothic#ExtraLight":
                    data = LoadFontData(GEN_SHIN_GOTHIC_EXTRALIGHT_TTF);
                    break;

                case "GenShinGothic#Normal":
                    data = LoadFontData(GEN_SHIN_GOTHIC_NORMAL_TTF);
                    break;

                case "GenShinGothic#Medium":
                    data = LoadFontData(GEN_SHIN_GOTHIC_MEDIUM_TTF);
                    break;

                case "GenShinGothic#Heavy":
                    data = LoadFontData(GEN_SHIN_GOTHIC_HEAVY_TTF);
                    break;

                // Any other face name, including null, loads the Normal file instead of failing
                // the lookup.
                default:
                    data = LoadFontData(GEN_SHIN_GOTHIC_NORMAL_TTF);
                    break;
            }
            return data;
        }

        /// <summary>
        /// Bestimmt welche Schriftdatei für die gewünschte Schriftart verwendet wird.
        /// </summary>
        /// <param name="familyName">Schriftart / font family name.</param>
        /// <param name="isBold">Schriftstil "kräftig gedruckt" oder "fett gedruckt" / font style bold.</param>
        /// <param name="isItalic">Schriftstil "kursiv" / font style italic.</param>
        /// <returns>The internal name of the font.</returns>
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            // This result stays in place for every family name the cases below do not match.
            FontResolverInfo result = PlatformFontResolver.ResolveTypeface("Arial", isBold, isItalic);
            // Lowercasing makes the match case-insensitive, so "Gen Shin Gothic#Heavy" hits the
            // heavy case, and a null family name throws here. Each case yields the face of its own
            // weight and ignores isBold and isItalic.
            switch (familyName.ToLower())
            {
                case "gen shin gothic#extralight":
                    result = new FontResolverInfo("GenShinGothic#ExtraLight");
                    break;

                case "gen shin gothic#normal":
                    result = new FontResolverInfo("GenShinGothic#Normal");
                    break;

                case "gen shin gothic#medium":
                    result = new FontResolverInfo("GenShinGothic#Medium");
                    break;

                case "gen shin gothic#heavy":
                    result = new FontResolverInfo("GenShinGothic#Heavy");
                    break;

            }
            return result;
        }
    }
}
