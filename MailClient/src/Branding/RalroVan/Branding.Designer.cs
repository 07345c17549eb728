namespace MailClient.Branding.RalroVan {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up the brand's images.
    /// </summary>
    // Written in the style of the StronglyTypedResourceBuilder classes; the images are embedded
    // as files (Images/, named MailClient.Branding.RalroVan.<file>) rather than in a .resx, which
    // needs no binary resource serialization on net48.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Branding {
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Branding() {
        }
        
        private static global::System.IO.Stream GetStream(string fileName) {
            return typeof(Branding).Assembly.GetManifestResourceStream("MailClient.Branding.RalroVan." + fileName);
        }
        
        private static global::System.Drawing.Bitmap GetBitmap(string fileName) {
            // Copied, as a bitmap read from a stream needs that stream for as long as it lives.
            using (global::System.IO.Stream stream = GetStream(fileName))
            using (global::System.Drawing.Image image = global::System.Drawing.Image.FromStream(stream)) {
                return new global::System.Drawing.Bitmap(image);
            }
        }
        
        private static global::System.Drawing.Icon GetIcon(string fileName) {
            using (global::System.IO.Stream stream = GetStream(fileName)) {
                return new global::System.Drawing.Icon(stream);
            }
        }
        
        internal static global::System.Drawing.Bitmap about {
            get {
                return GetBitmap("about.png");
            }
        }
        
        internal static global::System.Drawing.Icon application {
            get {
                return GetIcon("application.ico");
            }
        }
        
        internal static global::System.Drawing.Icon application_titlebar {
            get {
                return GetIcon("application_titlebar.ico");
            }
        }
        
        internal static global::System.Drawing.Bitmap screen_light_mac {
            get {
                return GetBitmap("screen_light_mac.png");
            }
        }
        
        internal static global::System.Drawing.Bitmap screen_modern_mac {
            get {
                return GetBitmap("screen_modern_mac.png");
            }
        }
        
        internal static global::System.Drawing.Bitmap splashscreen {
            get {
                return GetBitmap("splashscreen.png");
            }
        }
        
        internal static global::System.Drawing.Bitmap splashscreen_dark {
            get {
                return GetBitmap("splashscreen_dark.png");
            }
        }
    }
}
