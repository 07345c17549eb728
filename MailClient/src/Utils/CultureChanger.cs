using System;
using System.Globalization;
using System.Threading;

namespace MailClient.Utils
{
    /// <summary>
    /// The program's UI culture, which picks the language of its texts. It starts as the UI
    /// culture of the thread that first uses it.
    /// </summary>
    public class CultureChanger
    {
        public static CultureChanger Instance { get; } = new CultureChanger();

        private CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;

        /// <summary>Raised after CurrentCulture has changed.</summary>
        public event EventHandler CultureChanged;

        private CultureChanger()
        {
        }

        /// <summary>
        /// Setting it makes the culture the UI culture of the calling thread and of threads started
        /// later, so resources are read in its language.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return currentCulture; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                if (!value.Equals(currentCulture))
                {
                    currentCulture = value;
                    CultureChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
