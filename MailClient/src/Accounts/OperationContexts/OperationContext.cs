using System;
using System.Threading;

namespace MailClient.Accounts.OperationContexts
{
    /// <summary>
    /// Something done for an account that is open on the current thread, and in the work it
    /// starts, from its making until it is disposed.
    /// </summary>
    public abstract class OperationContext : IDisposable
    {
        private static readonly AsyncLocal<OperationContext> current = new AsyncLocal<OperationContext>();
        private readonly OperationContext outer;

        protected OperationContext(IAccountConfiguration configuration)
        {
            Configuration = configuration;
            outer = current.Value;
            current.Value = this;
        }

        /// <summary>The innermost context open here; null when none.</summary>
        public static OperationContext Current => current.Value;

        public IAccountConfiguration Configuration { get; }

        public void Dispose()
        {
            if (current.Value == this)
                current.Value = outer;
        }
    }
}
