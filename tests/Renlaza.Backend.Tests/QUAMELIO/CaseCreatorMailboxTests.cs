/*
 * Exercises IMAP and POP3 reading of one Maildir account. Deliver writes a message with a unique
 * subject into the account's new folder. Each test finds that message by subject in the server's
 * list, checks its sender and unique id, deletes it, and then looks at the Maildir files on disk.
 * Ports, account and folder come from environment variables, with defaults.
 */
using System;
using System.IO;
using System.Linq;
using Rebex.Net;
using Renlaza.Common.Entities;
using Xunit;

namespace Renlaza.Backend.Tests.QUAMELIO
{
    /// <summary>
    /// The calls CaseCreatorModule makes to read a mailbox (IMAP and POP3, through the Rebex stand-in) against Dovecot on
    /// 127.0.0.1, started by tests/servers/mail.sh (same defaults: RENLAZA_MAIL_DIR, RENLAZA_IMAP_PORT, RENLAZA_POP3_PORT, RENLAZA_MAIL_USER, RENLAZA_MAIL_PASSWORD).
    /// </summary>
    public class CaseCreatorMailboxTests
    {
        /// <summary>
        /// Read once, when the class is first used.
        /// </summary>
        private static readonly string User = Setting("RENLAZA_MAIL_USER", "renlaza");
        private static readonly string Password = Setting("RENLAZA_MAIL_PASSWORD", "renlaza");

        [Fact]
        public void Imap_ListsReadsAndDeletesTheNewMessage()
        {
            var subject = Deliver();
            using (var imap = new Imap())
            {
                imap.Connect("127.0.0.1", int.Parse(Setting("RENLAZA_IMAP_PORT", "10143")), MailSecurity.None);
                imap.Login(User, Password);
                imap.SelectFolder("INBOX");
                // Every listed message is fetched to compare subjects, and Single needs exactly
                // one match, so the unique subject keeps messages from earlier runs from getting
                // in the way.
                var info = imap.GetMessageList(ImapListFields.All).Single(x => imap.GetMailMessage(x.SequenceNumber).Subject == subject);
                var message = imap.GetMailMessage(info.SequenceNumber);

                Assert.True(imap.CurrentFolder.TotalMessageCount > 0);
                // Trim removes the CRLF that ends the body Deliver writes.
                Assert.Equal(("ana@example.test", "No imprime."), (message.From[0].Address, message.BodyText.Trim()));
                // The server must report a unique id for the message.
                Assert.False(string.IsNullOrEmpty(info.UniqueId));
                imap.DeleteMessage(info.SequenceNumber);
                imap.Disconnect();
            }
            // IMAP only marks it (Maildir flag T); Purge would remove it
            Assert.EndsWith("T", Path.GetFileName(Files().Single(x => File.ReadAllText(x).Contains(subject))));
        }

        [Fact]
        public void Pop3_ListsReadsAndDeletesTheNewMessage()
        {
            var subject = Deliver();
            using (var pop3 = new Pop3())
            {
                pop3.Connect("127.0.0.1", int.Parse(Setting("RENLAZA_POP3_PORT", "10110")), MailSecurity.None);
                pop3.Login(User, Password);
                // IdAndUid asks for the sequence numbers and unique ids; the subject still comes
                // from fetching each message.
                var info = pop3.GetMessageList(Pop3ListFields.IdAndUid).Single(x => pop3.GetMailMessage(x.SequenceNumber).Subject == subject);

                Assert.True(pop3.GetMessageCount() > 0);
                Assert.Equal("ana@example.test", pop3.GetMailMessage(info.SequenceNumber).From[0].Address);
                Assert.False(string.IsNullOrEmpty(info.UniqueId));
                pop3.Delete(info.SequenceNumber);
                pop3.Disconnect(false);
            }
            // After disconnecting, the message file must be gone from both new and cur.
            Assert.DoesNotContain(Files(), x => File.ReadAllText(x).Contains(subject));
        }

        /// <summary>
        /// Gives the environment variable when it is set, otherwise the default.
        /// </summary>
        private static string Setting(string name, string value) => Environment.GetEnvironmentVariable(name) ?? value;

        /// <summary>
        /// The account's Maildir is mail/&lt;user&gt; under the mail folder.
        /// </summary>
        private static string Inbox => Path.Combine(Setting("RENLAZA_MAIL_DIR", "/tmp/renlaza-mail"), "mail", User);

        /// <summary>Delivers a new message into the account's Maildir, as a mail delivery agent does.</summary>
        private static string Deliver()
        {
            var subject = "Impresora " + Unique.Id();
            // Headers end in CRLF and a blank line separates them from the body. The Message-ID is
            // random, so each delivery is a distinct message.
            File.WriteAllText(Path.Combine(Inbox, "new", Guid.NewGuid().ToString("N") + ".eml"),
                "From: ana@example.test\r\nTo: " + User + "@example.test\r\nSubject: " + subject + "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@example.test>\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\n\r\nNo imprime.\r\n");
            return subject;
        }

        /// <summary>
        /// Looks in both new and cur, because Maildir servers move messages they have seen from new
        /// to cur.
        /// </summary>
        private static string[] Files() => Directory.GetFiles(Path.Combine(Inbox, "new")).Concat(Directory.GetFiles(Path.Combine(Inbox, "cur"))).ToArray();
    }
}
