using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MailClient.Import;
using MailClient.Storage.Application;

namespace MailClient.UI.Importers
{
    /// <summary>An import target that tells the user of items it could not take.</summary>
    public class DesktopUIImportTarget
    {
        private readonly ImportTargetFolder target;

        public DesktopUIImportTarget(ImportTargetFolder target)
        {
            this.target = target;
        }

        /// <summary>False when the items were refused (the user has been told why).</summary>
        public bool Import(IReadOnlyCollection<object> items, CancellationToken cancellationToken)
        {
            try
            {
                target.Add(items, cancellationToken);
                return true;
            }
            catch (OperationException e)
            {
                Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, () =>
                    Common.UI.MessageBox.Show(e.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                return false;
            }
        }
    }
}
