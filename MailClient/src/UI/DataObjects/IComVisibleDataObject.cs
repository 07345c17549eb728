using System;
using System.Runtime.InteropServices;

namespace MailClient.UI.DataObjects
{
    /// <summary>
    /// The members of a Windows Forms data object, visible to COM so that other programs' code can
    /// hold the program's data objects.
    /// </summary>
    [ComVisible(true)]
    public interface IComVisibleDataObject
    {
        object GetData(string format, bool autoConvert);
        object GetData(string format);
        object GetData(Type format);
        bool GetDataPresent(string format, bool autoConvert);
        bool GetDataPresent(string format);
        bool GetDataPresent(Type format);
        string[] GetFormats(bool autoConvert);
        string[] GetFormats();
        void SetData(string format, bool autoConvert, object data);
        void SetData(string format, object data);
        void SetData(Type format, object data);
        void SetData(object data);
    }
}
