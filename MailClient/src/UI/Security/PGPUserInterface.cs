/*
 * Builds the stylesheet for PGP status blocks in a rendered message and turns clicks on "pgp"
 * addresses into signature or encryption dialogs. GetCSS reads an embedded stylesheet, appends
 * icon rules sized for the given control, and caches the result for that size. The address helpers
 * read fixed path segments: the first is the action, the second the message id and the third the
 * block id. HandleAction opens a modal dialog chosen by that action.
 */
using System;
using System.IO;
using System.Web;
using MailClient.Common.UI;
using MailClient.Resources;
using MailClient.Security;
using MailClient.UI.Controls;
using MailClient.UI.Forms;
using MailClient.Utils.Text;

namespace MailClient.UI.Security
{
	class PGPUserInterface
	{
		public static string PgpCssId => "pgp_css";

		/// <summary>
		/// Reused only while cachedCssSize equals the newly scaled icon size; a different size
		/// rebuilds the stylesheet and replaces both fields.
		/// </summary>
		static string cachedCss;
		static System.Drawing.Size cachedCssSize;

		public static string GetCSS(System.Windows.Forms.Control parentControl)
		{
			var size = ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16));

			if (!string.IsNullOrWhiteSpace(cachedCss) && cachedCssSize.Equals(size))
			{
				return cachedCss;
			}

			using (var cssReaderStream = typeof(WebBrowserJsUtils).Assembly.GetManifestResourceStream("MailClient.SharedCSS.PGPUserInterface.css"))
			{
				// A missing resource gives a null stream, so Stream.Null stands in and the result
				// holds only the generated icon rules.
				using (var reader = new StreamReader(cssReaderStream ?? Stream.Null))
				{
					var sb = StringBuilderCache.Acquire();

					sb.AppendReaderContent(reader);

					// Each icon gets a normal class and an "_inverted" class, the latter requested
					// by passing true to GetImageUrl.
					sb.Append($@"
				.image_sign {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("sign", size)}); }}
				.image_encrypt {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("encrypt", size)}); }}
				.image_warning {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("warning", size)}); }}
				.image_key {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("key", size)}); }}
				.image_sign_inverted {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("sign", size, true)}); }}
				.image_encrypt_inverted {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("encrypt", size, true)}); }}
				.image_warning_inverted {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("warning", size, true)}); }}
				.image_key_inverted {{ background-image: url({InternetProtocol.ImageProtocol.GetImageUrl("key", size, true)}); }}");

					cachedCssSize = size;
					return cachedCss = StringBuilderCache.GetStringAndRelease(sb);
				}
			}
		}

		public static string GetAddressPrefix()
		{
			return "pgp";
		}

		public static string GetBlockId(Uri address)
		{
			// Segments[2] keeps its trailing slash, so it is trimmed before unescaping; an address
			// with fewer than three segments throws IndexOutOfRangeException.
			return Uri.UnescapeDataString(address.Segments[2].AsSpan().TrimEnd('/').ToString());
		}

		public static string GetEmailMessageId(Uri address)
		{
			return Uri.UnescapeDataString(address.Segments[1].AsSpan().TrimEnd('/').ToString());
		}

		public static void HandleAction(System.Windows.Forms.IWin32Window owner, Uri address, PGPDecodedMessage message, Controls.ControlMessageDetail.MessageDisplayInfo displayInfo)
		{
			// An action that matches no case below does nothing.
			var action = address.Segments[0].TrimEnd('/');

			switch (action)
			{
				case "signed_by":
				case "signature_warning":
					// The dialog is shown modally over owner and disposed once it closes.
					using (var formSignature = new FormSignatureInfo(message, displayInfo.MailEnvelope.From.Address))
					{
						formSignature.ShowDialog(owner);
					}

					break;
				case "encrypted":
				case "encryption_warning":
					using (var formEncryption = new FormEncryptionInfo(message, displayInfo.MailEnvelope.From.Address))
					{
						formEncryption.ShowDialog(owner);
					}

					break;
			}
		}
	}
}
