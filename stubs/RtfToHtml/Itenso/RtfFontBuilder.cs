// Stands in for the Itenso RTF interpreter's RtfFontBuilder, which the RTF converter library
// builds on: only the default font name the program sets.
namespace Itenso.Rtf.Interpreter
{
    /// <summary>The font a document's text is given where the document names none.</summary>
    public static class RtfFontBuilder
    {
        public static string DefaultFontName { get; set; } = "Arial";
    }
}
