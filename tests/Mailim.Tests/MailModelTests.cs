/*
 * Tests the mail model end to end: parsing raw messages into envelopes, views and attachments;
 * composing and re-parsing forwarded mail; mailto links, reply and forward subject prefixes and
 * link warnings; PDF conversion of a saved message; S/MIME signature checks; image rewriting in
 * HTML; List-Unsubscribe headers; and safe file names. Most tests start from the shared Eml text
 * or from MailParser over a stream. The PDF test uses the static Marshalling.InvokeForm, and it
 * and the file tests write into fresh GUID-named folders under TestFolders.Root so repeated runs
 * do not collide.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MailClient.Common.UI;
using MailClient.HtmlOperations;
using MailClient.Mail;
using MailClient.Settings;
using MailClient.Utils;
using MimeKit;
using MimeKit.Cryptography;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace MailClient.Tests
{
    public class MailModelTests
    {
        /// <summary>
        /// Multipart/mixed holding a multipart/related part (HTML that points at cid:logo plus the
        /// inline image with that Content-ID) and a text attachment. The Subject is a UTF-8
        /// encoded-word, the message has two References and no Reply-To or Sender header, and lines
        /// end in CRLF as MIME requires.
        /// </summary>
        private const string Eml = "From: Ann <ann@example.com>\r\nTo: Bob <bob@example.com>, carl@example.com\r\nCc: me@example.com\r\n" +
            "Subject: =?UTF-8?B?R3LDvMOfZQ==?=\r\nMessage-ID: <m2@example.com>\r\nReferences: <m0@example.com> <m1@example.com>\r\n" +
            "Date: Mon, 14 Dec 2026 08:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=b\r\n\r\n" +
            "--b\r\nContent-Type: multipart/related; boundary=c\r\n\r\n--c\r\nContent-Type: text/html; charset=utf-8\r\n\r\n<p>Hello <img src=\"cid:logo\"></p>\r\n" +
            "--c\r\nContent-Type: image/png\r\nContent-ID: <logo>\r\nContent-Transfer-Encoding: base64\r\n\r\niVBORw0KGgo=\r\n--c--\r\n" +
            "--b\r\nContent-Type: text/plain; name=notes.txt\r\nContent-Disposition: attachment; filename=notes.txt\r\n\r\nthe notes\r\n--b--\r\n";

        /// <summary>
        /// Encodes the text as UTF-8 into a fresh MemoryStream, so each call gives MailParser its
        /// own stream positioned at the start.
        /// </summary>
        private static MailParser Parse(string text) => new MailParser(new MemoryStream(Encoding.UTF8.GetBytes(text)));

        [Fact]
        public void ParsedMailGivesEnvelopeBodyAttachmentsAndImages()
        {
            var mail = Parse(Eml);
            Assert.Equal("Grüße", mail.Envelope.Subject);
            Assert.Equal("ann@example.com", mail.Envelope.From.Address);
            // Without Reply-To and Sender fields a reply goes to the From address.
            Assert.Equal("ann@example.com", mail.Envelope.ReplyTo.Address);
            Assert.Equal("ann@example.com", mail.Envelope.Sender.Address);
            // Both forms of address in To, with and without a display name, come back as bare
            // addresses in header order.
            Assert.Equal(new[] { "bob@example.com", "carl@example.com" }, mail.Envelope.To.Select(a => a.Address));
            Assert.Equal(new[] { "m0@example.com", "m1@example.com" }, mail.Envelope.References.Select(id => id.Id));
            var view = new MailView(mail);
            Assert.Equal("notes.txt", view.Attachments.Single().FileName);
            Assert.Equal("logo", view.LinkedResources.Single().ContentId);
            // With true, the HTML part of the related body is chosen over anything else.
            IDisplayInformation body = view.GetBestDisplayInformation(true);
            Assert.StartsWith("text/html", body.ContentType);
            // The cid reference is inlined as a data URI carrying the image part's base64 payload
            // unchanged, so the body renders without the separate resource.
            Assert.Contains("src=\"data:image/png;base64,iVBORw0KGgo=\"", new StreamReader(body.ContentStream).ReadToEnd());
        }

        [Fact]
        public void ForwardAsAttachmentCarriesTheWholeMessage()
        {
            var mail = Parse(Eml);
            // Wraps the whole parsed message as one message/rfc822 attachment, named from the
            // decoded subject plus ".eml".
            Attachment attachment = Attachment.Create(mail);
            Assert.Equal("message/rfc822", attachment.ContentType);
            Assert.Equal("Grüße.eml", attachment.FileName);
            var composer = new MailComposer(new MailEnvelope(DateTime.Now, "Fwd", MailAddress.Create("me@example.com"), MailAddress.Create("me@example.com"), MailAddress.Create("me@example.com"),
                new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), new MessageId()),
                ((MimePartAttachment)attachment).MimePart);
            using var stream = new MemoryStream();
            composer.WriteTo(stream);
            stream.Position = 0;
            // Round trip: parse the composed outer mail, take its single attachment's stream and
            // parse that again, proving the inner message survived intact.
            var inner = new MailParser(new MailView(new MailParser(stream)).Attachments.Single().ContentStream);
            Assert.Equal("Grüße", inner.Envelope.Subject);
        }

        [Fact]
        public void MailtoLinksAreReadAndMalformedOnesRefused()
        {
            var parser = new MailtoUriParser("mailto:ann@example.com?subject=Hi%20there&cc=bob@example.com&body=line");
            Assert.Equal(new[] { "ann@example.com" }, parser.To);
            Assert.Equal("Hi there", parser.Subject);
            Assert.Equal(new[] { "bob@example.com" }, parser.CC);
            Assert.Equal("ann@example.com", parser.GetValidToAddresses().Single().Address);
            // Text without the mailto scheme gives no valid recipients rather than an exception.
            Assert.Empty(new MailtoUriParser("not-an-address").GetValidToAddresses());
            // A percent escape with non-hex digits is refused at construction.
            Assert.Throws<UriFormatException>(() => new MailtoUriParser("mailto:ann@example.com?subject=%zz"));
            // So is a query field with no '=' and value.
            Assert.Throws<UriFormatException>(() => new MailtoUriParser("mailto:ann@example.com?subject"));
        }

        [Fact]
        public void ReplyAndForwardSubjectsFollowTheSettingWithoutDoubling()
        {
            Assert.Equal("Re: Hello", BaseTextHelpers.GenerateReplySubject("Hello", SubjectRepliesStyleOptions.Re));
            Assert.Equal("RE: Hello", BaseTextHelpers.GenerateReplySubject("Hello", SubjectRepliesStyleOptions.RE));
            // An existing prefix is recognised case-insensitively and kept as written, so the
            // subject is not doubled to "Re: re: Hello".
            Assert.Equal("re: Hello", BaseTextHelpers.GenerateReplySubject("re: Hello", SubjectRepliesStyleOptions.Re));
            Assert.Equal("FW: Hello", BaseTextHelpers.GenerateForwardSubject("Hello", SubjectForwardsStyleOptions.FW));
            // "Fwd:" counts as a forward prefix even when the chosen style is FW.
            Assert.Equal("Fwd: Hello", BaseTextHelpers.GenerateForwardSubject("Fwd: Hello", SubjectForwardsStyleOptions.FW));
        }

        [Fact]
        public void FileLinksAskFirstWebLinksDoNot()
        {
            string url = null;
            // The second argument is not examined here; only the link's scheme changes the
            // outcome.
            Assert.False(BaseTextHelpers.ShouldShowAntiphishingLinkWarning("https://example.com/", "m1", ref url));
            Assert.True(BaseTextHelpers.ShouldShowAntiphishingLinkWarning("file:///etc/passwd", "m1", ref url));
            // When a warning is due, the ref argument receives the link that triggered it.
            Assert.Equal("file:///etc/passwd", url);
        }

        [Fact]
        public void SavedPreviewOfAnEmlBecomesAPdf()
        {
            string folder = Path.Combine(TestFolders.Root, "pdf-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string eml = Path.Combine(folder, "message.eml");
            File.WriteAllText(eml, Eml);
            string result = null;
            Exception error = null;
            bool done = false;
            UiThread.Run(() =>
            {
                // The invoke form is static and shared, so it is created only on first use.
                if (Marshalling.InvokeForm == null)
                    Marshalling.CreateInvokeForm();
                using var form = new Form();
                form.Show();
                MailClient.UI.Mail.CommonOperations.PreviewWrapper.ConvertToPdfIfNecessary(eml, (path, e) => { result = path; error = e; done = true; });
                var watch = Stopwatch.StartNew();
                // Pumps window messages until the callback sets done or 30 seconds pass; on
                // timeout result stays null and the asserts below fail.
                while (!done && watch.Elapsed < TimeSpan.FromSeconds(30))
                    Application.DoEvents();
            });
            Assert.Null(error);
            Assert.Equal(eml + ".pdf", result);
            // The conversion replaces the source file, writing "<name>.pdf" beside it and removing
            // the .eml.
            Assert.False(File.Exists(eml));
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(result).Take(4).ToArray()));
        }

        [Fact]
        public void SMimeSignedMailIsCheckedAndUnwrapped()
        {
            var keys = new RsaKeyPairGenerator();
            // A throwaway RSA pair used only to sign this one message.
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            var pair = keys.GenerateKeyPair();
            var generator = new X509V3CertificateGenerator();
            // Issuer and subject share this name, making the certificate self-signed.
            var name = new X509Name("CN=Ann, E=ann@example.com");
            generator.SetSerialNumber(BigInteger.One);
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            // Validity runs one day either side of now, so the check passes whenever the test
            // runs.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddDays(1));
            generator.SetPublicKey(pair.Public);
            X509Certificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private));

            var message = new MimeMessage();
            message.From.Add(new MailboxAddress("Ann", "ann@example.com"));
            message.Subject = "Signed";
            // The temporary context lives only for signing; the result is a multipart/signed body.
            using (var context = new TemporarySecureMimeContext())
                message.Body = MultipartSigned.Create(context, new CmsSigner(new[] { certificate }, pair.Private), new TextPart("plain") { Text = "signed text" });

            var mail = new MailParser(message);
            // A multipart/signed body needs a decoder; the plain Eml at the end of this test does
            // not.
            Assert.True(DecoderFactory.IsDecoderNeeded(mail));
            // The signer's certificate is trusted once the user keeps it.
            Assert.False(new SMimeDecoder(mail, null).Info.Signature.IsValid);
            // A fresh folder per run keeps certificates stored here from carrying into later runs.
            var store = new MailClient.Security.SecurityManager(Path.Combine(TestFolders.Root, "smime-" + Guid.NewGuid()), null);
            store.AddCertificate(MailClient.Security.Certificate.FromX509(new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate.GetEncoded())));
            var decoded = new SMimeDecoder(mail, store);
            Assert.True(decoded.Info.Signature.IsValid);
            // The message is only signed, so no encryption information exists.
            Assert.Null(decoded.Info.Encryption);
            // The decoder strips the signature wrapper, leaving the signed text part as the body.
            Assert.Equal("signed text", ((TextPart)decoded.MimeMessage.Body).Text.Trim());
            Assert.Same(mail, decoded.OriginalMail);
            Assert.False(DecoderFactory.IsDecoderNeeded(Parse(Eml)));
        }

        [Fact]
        public void ScheduleDescriptionsKeepOrDropTheMailsImages()
        {
            var resources = new MailView(Parse(Eml)).LinkedResources;
            var keep = new HtmlRewriter("<p>a<img src=\"cid:logo\"></p>");
            // ConvertToBase64 swaps each cid image for a data URI built from the matching linked
            // resource.
            keep.Rewrite(new HtmlScheduleRewriteHandler(resources, HtmlScheduleRewriteHandler.HtmlScheduleRewriteHandlerMode.ConvertToBase64));
            Assert.Equal("<p>a<img src=\"data:image/png;base64,iVBORw0KGgo=\"></p>", keep.GetRewrittenHtml());
            var drop = new HtmlRewriter("<p>a<img src=\"cid:logo\"><img src=\"http://example.com/x.png\"></p>");
            // Discard drops only images that point at the mail's own resources; the external http
            // image is left in place.
            drop.Rewrite(new HtmlScheduleRewriteHandler(resources, HtmlScheduleRewriteHandler.HtmlScheduleRewriteHandlerMode.Discard));
            Assert.Equal("<p>a<img src=\"http://example.com/x.png\"></p>", drop.GetRewrittenHtml());
        }

        [Fact]
        public void ListUnsubscribeTakesTheFirstUsableAddress()
        {
            // The first entry uses a scheme this helper passes over, so the mailto entry, listed
            // before the https one, must be picked.
            var mail = Parse("From: list@example.com\r\nList-Unsubscribe: <ftp://x>, <mailto:leave@example.com>, <https://example.com/u>\r\nList-Id: Friends <friends.googlegroups.com>\r\n\r\nx");
            Assert.True(ListUnsubscribeHelper.TryGetListUnsubscribeUri(mail.Headers, out Uri uri, out bool leave));
            Assert.Equal("mailto:leave@example.com", uri.ToString());
            // The out flag is true for this mailto choice.
            Assert.True(leave);
            Assert.True(ListUnsubscribeHelper.TryGetListId(mail.Headers, out ListId id));
            // The short form keeps only the phrase before the angle-bracketed identifier.
            Assert.Equal("Friends", id.ToShortString());
            // A message without a List-Unsubscribe header yields false.
            Assert.False(ListUnsubscribeHelper.TryGetListUnsubscribeUri(Parse("From: a@b.c\r\n\r\nx").Headers, out _, out _));
        }

        [Fact]
        public void SavingBesideAFileOfTheSameNameTakesAFreeName()
        {
            string folder = Path.Combine(TestFolders.Root, "names-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // Path separators and colons become underscores, giving a name that can live in one
            // folder.
            string path = Path.Combine(folder, PathUtils.CreateValidFilename("a/b:c.txt"));
            Assert.Equal(Path.Combine(folder, "a_b_c.txt"), path);
            // When nothing exists at the path, it is returned unchanged.
            Assert.Equal(path, PathUtils.GetSubstituteFileNameIfExists(path));
            File.WriteAllText(path, "x");
            // Once the name is taken, " (1)" is inserted before the extension.
            Assert.Equal(Path.Combine(folder, "a_b_c (1).txt"), PathUtils.GetSubstituteFileNameIfExists(path));
        }
    }
}
