/*
 * Checks two behaviours of services resolved from a child of the ASMS container. A history note's
 * date is turned from UTC into local time, and a failing data update both throws and is written to
 * Trace by the exception handling.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.IO;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.ASMS
{
    public class ASMSFactoryTests
    {
        [Fact]
        public void BusinessRule_GetsUtcDateArgumentsAsLocalTime()
        {
            var history = AsmsContainer.Create().CreateChildContainer().Resolve<IHistory>();
            var note = new HistoryInfo { ItemType = RenlazaType.Contract, ItemId = Unique.Id(), Type = NoteType.Modified, Description = "nota" };
            var utc = DateTime.UtcNow;

            history.AddNote(note, utc);

            // AddNote is expected to set the note's Date itself; the two checks together require
            // the same instant in local kind.
            Assert.Equal(DateTimeKind.Local, note.Date.Value.Kind);
            Assert.Equal(utc.ToLocalTime(), note.Date.Value);
        }

        [Fact]
        public void DAOException_ReachesExceptionHandlerWithTheMembersPolicy()
        {
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            // Trace output is captured so the handler's log line can be checked; removing the
            // listener in finally keeps later tests from writing into this writer.
            Trace.Listeners.Add(listener);
            try
            {
                var tasks = AsmsContainer.Create().CreateChildContainer().Resolve<ITask>();
                // A fresh unique id names no stored task, so the update affects no row, which EF
                // reports as a concurrency exception.
                Assert.Throws<DbUpdateConcurrencyException>(() => tasks.Update(new TaskInfo { Id = Unique.Id(), Name = "falta" }));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            Assert.Contains("[DataInformation] System.Data.Entity.Infrastructure.DbUpdateConcurrencyException", trace.ToString());
        }
    }
}
