namespace MailClient.UI {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up images.
    /// </summary>
    // Written in the style of the StronglyTypedResourceBuilder classes; the images are embedded
    // as files (UI/Images/, named MailClient.UI.Images.<name>.png).
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources_MultiResImages {
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_MultiResImages() {
        }
        
        internal static global::System.Drawing.Bitmap GetBitmap(string name) {
            // Copied, as a bitmap read from a stream needs that stream for as long as it lives.
            using (global::System.IO.Stream stream = typeof(Resources_MultiResImages).Assembly.GetManifestResourceStream("MailClient.UI.Images." + name + ".png"))
            using (global::System.Drawing.Image image = global::System.Drawing.Image.FromStream(stream)) {
                return new global::System.Drawing.Bitmap(image);
            }
        }
        
        internal static global::System.Drawing.Bitmap User_outline_32 {
            get {
                return GetBitmap("User_outline_32");
            }
        }
        
        internal static global::System.Drawing.Bitmap Note_32 {
            get {
                return GetBitmap("Note_32");
            }
        }
        
        internal static global::System.Drawing.Bitmap Attachment_32 {
            get {
                return GetBitmap("Attachment_32");
            }
        }
    }
}
