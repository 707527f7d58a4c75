using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Renlaza.Common.Entities;
using Renlaza.Common.Infraestructure;

namespace Renlaza.TaskService
{
    /// <summary>
    /// Programacion de un modulo, de la seccion "schedules" del archivo de configuracion:
    /// &lt;schedule id="1" module="Renlaza.ASMS.Modules.TimeModule" seconds="60"&gt;&lt;parameter name=".." value=".." /&gt;&lt;/schedule&gt;.
    /// </summary>
    public class Schedule
    {
        /// <summary>
        /// Modulo, creado en la primera ejecucion.
        /// </summary>
        private TaskContext module;

        /// <summary>
        /// Ejecuciones hechas.
        /// </summary>
        private int runs;

        /// <summary>
        /// Temporizador de la programacion.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Identificador de la programacion (parametro <see cref="ScheduleInfo.PARAMETER_SCHEDULE_ID"/> del modulo).
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Nombre completo de la clase del modulo (una <see cref="TaskContext"/>).
        /// </summary>
        public string Module { get; set; }

        /// <summary>
        /// Segundos entre el fin de una ejecucion y el inicio de la siguiente.
        /// </summary>
        public int Seconds { get; set; }

        /// <summary>
        /// Parametros del modulo.
        /// </summary>
        public Dictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// Lee las programaciones del archivo de configuracion del programa.
        /// </summary>
        /// <returns>Programaciones</returns>
        public static List<Schedule> Load()
        {
            var section = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Root.Element("schedules");
            return section.Elements("schedule").Select(x => new Schedule
            {
                Id = (int)x.Attribute("id"),
                Module = (string)x.Attribute("module"),
                Seconds = (int)x.Attribute("seconds"),
                Parameters = x.Elements("parameter").ToDictionary(p => (string)p.Attribute("name"), p => (string)p.Attribute("value"))
            }).ToList();
        }

        /// <summary>
        /// Ejecuta el modulo una vez y traza lo que hizo: falla si la ejecucion lanza una excepcion
        /// o si traza errores (los modulos entregan sus excepciones al ExceptionHandler, que las traza).
        /// </summary>
        /// <returns>Indica si la ejecucion termino bien</returns>
        public bool Run()
        {
            int run = Interlocked.Increment(ref this.runs);
            var parameters = new Dictionary<string, string>(this.Parameters) { [ScheduleInfo.PARAMETER_SCHEDULE_ID] = this.Id.ToString() };
            int errors = RunTraceListener.Errors;
            var watch = Stopwatch.StartNew();
            string result;
            try
            {
                this.module = this.module ?? (TaskContext)Activator.CreateInstance(typeof(TaskContext).Assembly.GetType(this.Module, true));
                this.module.Run(parameters);
                result = RunTraceListener.Errors == errors ? "ok" : "error (traced above)";
            }
            catch (Exception ex)
            {
                while ((ex is TargetInvocationException || ex is TypeInitializationException) && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                result = "error: " + ex.Message.Split('\n')[0].Trim();
            }
            Trace.WriteLine(string.Format("{0:s} {1} run {2}: {3} in {4} ms", DateTime.Now, this.Module, run, result, watch.ElapsedMilliseconds));
            return result == "ok";
        }

        /// <summary>
        /// Ejecuta el modulo ahora y luego cada <see cref="Seconds"/> segundos tras el fin de cada ejecucion.
        /// </summary>
        public void Start()
        {
            var principal = Thread.CurrentPrincipal;
            this.timer = new Timer(x =>
            {
                Thread.CurrentPrincipal = principal;
                this.Run();
                this.timer.Change(this.Seconds * 1000, Timeout.Infinite);
            });
            this.timer.Change(0, Timeout.Infinite);
        }
    }
}
