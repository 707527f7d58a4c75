using System;
using System.Configuration;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using MimeKit;
using Renlaza.Backend.Tests.Common;
using Renlaza.QUAMELIO.Data.Context;
using Renlaza.QUAMELIO.Entities;
using Renlaza.TaskService;
using Xunit;

namespace Renlaza.Backend.Tests.TaskService
{
    public class ProgramTests
    {
        [Fact]
        public void Once_RunsEachScheduledModuleOnce_WhichDoesItsWorkOnTheDatabase_AndFailsIfARunFails()
        {
            const int metricSchedule = 3; // the MetricsModule's schedule id in App.config
            using (var db = new QUAMELIOContext())
            {
                db.Metrics.RemoveRange(db.Metrics.Where(x => x.ScheduleId == metricSchedule));
                db.Metrics.Add(new MetricInfo { Name = "Disponibilidad", ScheduleId = metricSchedule });
                db.SaveChanges();
            }
            // Under Mono, a test before this one may have used System.Web (the rules' HttpUtility), which puts its web
            // configuration in the place of the program's: in this test host it finds no settings for Program.Main
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            int exit;
            try
            {
                exit = Program.Main(new[] { "--once" });
            }
            finally
            {
                Console.SetOut(console);
                System.Threading.Thread.CurrentPrincipal = null;
            }

            Assert.Equal(1, exit);
            Assert.Contains("WebService takes mutex", output.ToString());
            Assert.Matches(@"Renlaza\.CMDB\.Modules\.WebServiceModule run 1: \w+", output.ToString());
            Assert.Matches(@"Renlaza\.Missing\.Module run 1: error: ", output.ToString());
            Assert.Matches(@"Renlaza\.QUAMELIO\.Modules\.MetricsModule run 1: ok", output.ToString());
            using (var db = new QUAMELIOContext())
            {
                Assert.NotNull(db.Metrics.Single(x => x.ScheduleId == metricSchedule).LastDate);
            }
        }

        /// <summary>
        /// The start as README shows it, on a database of schema.sql and example.sql. Needs the servers of tests/servers/ on
        /// the example's addresses (SMTP 2525 with its maildir under RENLAZA_SMTP_DIR, IMAP 10143 with the account renlaza and
        /// its Maildir under RENLAZA_MAIL_DIR, web services 10080).
        /// </summary>
        [Fact]
        public void Once_OnTheExampleDatabase_FiresARuleOfEachAction_AndTheModulesDoTheirWork()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory, database = Path.Combine(folder, "renlaza.db");
            File.Delete(database);
            using (var connection = new SQLiteConnection("Data Source=" + database))
            {
                connection.Open();
                new SQLiteCommand(File.ReadAllText(Path.Combine(folder, "schema.sql")) + File.ReadAllText(Path.Combine(folder, "example.sql")), connection).ExecuteNonQuery();
            }
            string messageId = Unique.Id() + "@example.test";
            Suite.Deliver("renlaza", "No imprime", messageId);
            var before = Directory.GetFiles(Suite.Sent);
            string items = Path.Combine(Environment.GetEnvironmentVariable("RENLAZA_WS_DIR") ?? "/tmp/renlaza-ws", "ItemService");
            var calls = Directory.GetFiles(Directory.CreateDirectory(items).FullName);

            var info = new ProcessStartInfo("mono", "Renlaza.TaskService.exe --once") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables.Remove("MONO_EVENTLOG_TYPE"); // as README runs it (EventsTests sets a local event log store)
            var start = Process.Start(info);
            string output = start.StandardOutput.ReadToEnd();
            start.WaitForExit();

            Assert.True(start.ExitCode == 0, output);
            using (var connection = new SQLiteConnection("Data Source=" + database))
            {
                connection.Open();
                string Read(string sql) => Convert.ToString(new SQLiteCommand(sql, connection).ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture);
                Assert.Equal(new[]
                {
                    "Revisado: Sin red|3", "Revisar Sin red", "50", "Caso 1", "1", "Solución del caso 1", "7", "1", "10",
                    "1", "0", "1", "1", "2"
                }, new[]
                {
                    Read("SELECT SUBJECT || '|' || STATE_ID FROM QUAMELIO_ITEM WHERE ID = 1"), // ItemAction, then CompiledAction
                    Read("SELECT SUBJECT FROM QUAMELIO_ITEM WHERE ID = (SELECT MIN(ID) FROM QUAMELIO_ITEM WHERE TYPE_ID = 6)"), // TaskAction
                    Read("SELECT COST_SURCHARGE FROM QUAMELIO_ITEM_ACCOUNTING WHERE ITEM_ID = 1"), // AccountingAction
                    Read("SELECT ALER_TITLE FROM AFW_ALERTS WHERE ALER_ITEM_ID = 1"), // AlarmAction
                    Read("SELECT COUNT(*) FROM QUAMELIO_EVENT WHERE IDENTIFIER = 'caso-1'"), // EventAction
                    Read("SELECT DESCRIPTION FROM ASS_ARTICLE WHERE TITLE = 'Sin red'"), // ArticleAction
                    Read("SELECT STATE_ID FROM CMDB_CI WHERE ID = 1"), // CIAction
                    Read("SELECT COUNT(*) FROM ASMS_HISTORY WHERE ITEM_ID = 1 AND DESCRIPTION = 'Al pasar a mantenimiento'"), // BaseLineAction
                    Read("SELECT STATE_ID FROM QUAMELIO_SERVICE WHERE ID = 1"), // ServiceAction, through MetricsModule
                    Read("SELECT COUNT(*) FROM QUAMELIO_MAIL_LOG WHERE PLAP_MSG_ID = '" + messageId + "'"), // CaseCreatorModule
                    Read("SELECT COUNT(*) FROM ASMS_WEBSERVICES"), // the parts' WebServiceModules send every queued call
                    Read("SELECT RESPONSIBLE_ID FROM QUAMELIO_ITEM WHERE SUBJECT = 'Impresora'"), // RoutingModule
                    Read("SELECT STATE_ID FROM QUAMELIO_SERVICE_BAG WHERE SERVICE_ID = 1"), // ServiceAcccountingModule
                    Read("SELECT RECURRENCE FROM QUAMELIO_EVENT WHERE ID = 1") // EventModule
                });
            }
            // WebServiceAction: its call with case 1 (of project 1, unlike the queued call 1) reaches the ItemService
            Assert.Contains(Directory.GetFiles(items).Except(calls).Select(x => { using (var stream = File.OpenRead(x)) return (ItemInfo)new DataContractSerializer(typeof(ItemInfo)).ReadObject(stream); }),
                x => x.Subject == "Sin red" && x.ProjectId == 1);
            // MailAction, the three MailModules, SlaModule, AuditModule and both SurveyModules
            var sent = Directory.GetFiles(Suite.Sent).Except(before).Select(x => MimeMessage.Load(x).Subject).ToList();
            Assert.Empty(new[]
            {
                "Caso 1: Sin red", "Acuerdo Oro", "Contrato Soporte", "Auditoría Inventario", "Vence el acuerdo Oro", "Aviso de auditoría: Inventario",
                "Encuesta de clima para Ana", "Encuesta sobre la solicitud 1: Cuenta de correo"
            }.Except(sent));
        }
    }
}
