using MailClient.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;

namespace MailClient.Tests
{
    /// <summary>What a page sends when it calls a function the program gave it: the name, then the values as the page has them.</summary>
    public static class PageCall
    {
        /// <summary>Sends, from the frame's page, the call of the function with the values (its element's properties, then its arguments).</summary>
        public static void Send(CefFrame frame, string function, params object[] values)
        {
            var message = CefProcessMessage.Create(CefWebBrowserEx.FunctionCallbackMessage);
            var arguments = message.Arguments;
            arguments.SetString(0, function);
            for (int i = 0; i < values.Length; i++)
            {
                switch (values[i])
                {
                    case bool flag: arguments.SetBool(i + 1, flag); break;
                    case double number: arguments.SetDouble(i + 1, number); break;
                    case CefDictionaryValue dictionary: arguments.SetDictionary(i + 1, dictionary); break;
                    default: arguments.SetString(i + 1, (string)values[i]); break;
                }
            }
            frame.SendProcessMessage(CefProcessId.Browser, message);
        }

        /// <summary>A rectangle as the page sends it.</summary>
        public static CefDictionaryValue Rect(double left, double top, double width, double height)
        {
            var rect = CefDictionaryValue.Create();
            rect.SetDouble("left", left);
            rect.SetDouble("top", top);
            rect.SetDouble("width", width);
            rect.SetDouble("height", height);
            return rect;
        }
    }
}
