using System;
using MailClient.Mail;

namespace MailClient.UI.Controls.ControlMessageDetail;

/// <summary>An address of a mail's header was clicked.</summary>
public class ContactAddressClickedEventArgs : EventArgs
{
    public ContactAddressClickedEventArgs(MailAddress address)
    {
        Address = address;
    }

    public MailAddress Address { get; }
}
