using System;

namespace MailClient.UI
{
    /// <summary>
    /// Marks a form type that can take the main role in MultipleFormsApplicationContext.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class AppContextFormAttribute : Attribute
    {
    }
}
