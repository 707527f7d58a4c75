/*
 * Serializes a list of appointments into one iCalendar (RFC 5545) text. ToString writes the
 * VCALENDAR header, calls CreateEvent once per appointment to append a VEVENT with a display
 * alarm, then closes the calendar. Free-text fields pass through EscapeText, and every timestamp
 * is converted to UTC before formatting.
 */
using Renlaza.ASMS.Entities;
using System;
using System.Collections.Generic;
using System.Text;

namespace Renlaza.ASMS.Business.Rules
{
    public static class Appointment
    {
        /// <summary>
        /// Extension on the list; an empty list still yields a valid calendar holding only the
        /// header lines and END:VCALENDAR.
        /// </summary>
        public static String ToString(this List<AppointmentInfo> appointment)
        {
            StringBuilder bodyCalendar = new StringBuilder();

            bodyCalendar.AppendLine("BEGIN:VCALENDAR");
            bodyCalendar.AppendLine("PRODID:-//Renlaza QUAMELIO");
            bodyCalendar.AppendLine("VERSION:2.0");
            bodyCalendar.AppendLine("METHOD:PUBLISH");

            // Events are appended in list order, each as a complete BEGIN:VEVENT to END:VEVENT
            // block.
            for(int i=0;i< appointment.Count;i++)
            {
                CreateEvent(appointment[i], bodyCalendar);
            }

            bodyCalendar.AppendLine("END:VCALENDAR");

            return bodyCalendar.ToString();
        }

        private static void CreateEvent(AppointmentInfo appointment, StringBuilder bodyCalendar)
        {
            //2017 09 26 T 11:20
            string fecha = "yyyyMMddTHHmmssZ";//año mes dia T hora minutos segundos Zulu

            bodyCalendar.AppendLine("BEGIN:VEVENT");

            bodyCalendar.AppendLine("CLASS:PUBLIC");
            // A fresh GUID on every call, so exporting the same appointment twice produces two
            // different UIDs.
            bodyCalendar.AppendLine(string.Format("UID:{0}", Guid.NewGuid().ToString()));
            // With the fecha pattern, a UTC time of 2017-09-26 14:05:30 becomes 20170926T140530Z;
            // the T and Z are copied literally, and the Z is only correct because each value is
            // converted to UTC first.
            bodyCalendar.AppendLine(string.Format("CREATED:{0}", DateTime.Now.ToUniversalTime().ToString(fecha)));
            bodyCalendar.AppendLine(string.Format("DESCRIPTION:{0}", EscapeText(appointment.Description)));
            bodyCalendar.AppendLine(string.Format("DTEND:{0}", appointment.End.ToUniversalTime().ToString(fecha)));
            bodyCalendar.AppendLine(string.Format("DTSTAMP:{0}", DateTime.Now.ToUniversalTime().ToString(fecha)));
            bodyCalendar.AppendLine(string.Format("DTSTART:{0}", appointment.Start.ToUniversalTime().ToUniversalTime().ToString(fecha)));

            bodyCalendar.AppendLine(string.Format("LAST-MODIFIED:{0}", DateTime.Now.ToUniversalTime().ToString(fecha)));
            bodyCalendar.AppendLine(string.Format("LOCATION:{0}", EscapeText(appointment.Location)));
            bodyCalendar.AppendLine("PRIORITY:5");
            bodyCalendar.AppendLine("SEQUENCE:0");
            bodyCalendar.AppendLine(string.Format("SUMMARY:{0}", EscapeText(appointment.Subject)));
            bodyCalendar.AppendLine("TRANSP:OPAQUE");
            bodyCalendar.AppendLine("X-MICROSOFT-CDO-BUSYSTATUS:BUSY");
            bodyCalendar.AppendLine("X-MICROSOFT-CDO-IMPORTANCE:1");
            bodyCalendar.AppendLine("X-MICROSOFT-DISALLOW-COUNTER:FALSE");
            bodyCalendar.AppendLine("X-MS-OLK-ALLOWEXTERNCHECK:TRUE");
            bodyCalendar.AppendLine("X-MS-OLK-CONFTYPE:0");
            bodyCalendar.AppendLine("BEGIN:VALARM");
            // Fires the display reminder 15 minutes before DTSTART.
            bodyCalendar.AppendLine("TRIGGER:-PT15M");
            bodyCalendar.AppendLine("ACTION:DISPLAY");
            bodyCalendar.AppendLine("DESCRIPTION:Reminder");
            bodyCalendar.AppendLine("END:VALARM");
            bodyCalendar.AppendLine("END:VEVENT");
        }

        private static string EscapeText(string value)
        {
            // A null field becomes an empty property value instead of throwing.
            if (value == null) return string.Empty;
            // Backslash is doubled first so the backslashes added for ; and , are not doubled
            // again, and CRLF is replaced before lone CR and LF so it becomes a single \n. For
            // example, a;b followed by CRLF and c gives a\;b\nc.
            return value.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
                .Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n");
        }
    }
}
