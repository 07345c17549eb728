namespace MailClient.Resources.UI {
    
    
    internal partial class Forms {
        
        internal static string CustomizeToolbar {
            get {
                return ResourceManager.GetString("CustomizeToolbar", resourceCulture);
            }
        }
        
        internal static string SelectFolder {
            get {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }
    }
}
