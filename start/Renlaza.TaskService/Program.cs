using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Renlaza.ASMS.Factories;
using Renlaza.ASS.Factories;
using Renlaza.CMDB.Factories;
using Renlaza.Common.Entities;
using Renlaza.Common.Infraestructure;
using Renlaza.Common.Security;
using Renlaza.OBVERO.Factories;
using Renlaza.QUAMELIO.Factories;
using Unity;

namespace Renlaza.TaskService
{
    /// <summary>
    /// Servicio de tareas de la suite: prepara la aplicacion (contenedor con las fabricas de los productos, tenant y
    /// codigo de aplicacion del archivo de configuracion) y ejecuta los modulos segun su programacion.
    /// Con "--once" ejecuta una vez cada modulo programado y termina (codigo de salida 1 si alguna ejecucion fallo).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Inicia el servicio.
        /// </summary>
        /// <param name="args">Argumentos ("--once")</param>
        /// <returns>Codigo de salida</returns>
        public static int Main(string[] args)
        {
            Trace.Listeners.Add(new RunTraceListener());
            Trace.AutoFlush = true;

            IUnityContainer container = new UnityContainer();
            container.AddExtension(new ASMSFactory());
            container.AddExtension(new OBVEROFactory());
            container.AddExtension(new ASSFactory());
            container.AddExtension(new CMDBFactory());
            // QUAMELIO al final: las clases del framework escriben con su contexto, en la transaccion de sus reglas (BaseFactory)
            container.AddExtension(new QUAMELIOFactory());
            ApplicationContext.Instance = new ApplicationInstance
            {
                ApplicationContainer = container,
                AppCode = (ApplicationCode)Enum.Parse(typeof(ApplicationCode), ConfigurationManager.AppSettings["AppCode"]),
                TenantId = ConfigurationManager.AppSettings["TenantId"],
                SessionTimeOut = int.Parse(ConfigurationManager.AppSettings["SessionTimeOut"])
            };

            // Usuario con que corren los modulos: autor y modificador de lo que escriben
            var user = new RenlazaMembershipProvider().GetUser(int.Parse(ConfigurationManager.AppSettings["UserId"]));
            Thread.CurrentPrincipal = new RenlazaPrincipal(user, new List<PermissionAppInfo>());

            var schedules = Schedule.Load();
            if (args.Contains("--once"))
            {
                int failed = schedules.Count(schedule => !schedule.Run());
                return failed == 0 ? 0 : 1;
            }
            foreach (var schedule in schedules)
            {
                schedule.Start();
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
