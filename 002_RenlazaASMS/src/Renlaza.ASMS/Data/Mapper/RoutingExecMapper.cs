/*
 * Maps routing execution records to ASMS_ROUTING_EXEC in the given schema. Each row ties a case,
 * given by its id and type, to a routing, the inactive user, the replacing user and a date. The
 * user name properties are kept out of the model.
 */
using Renlaza.ASMS.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Renlaza.ASMS.Data.Mapper
{
    /// <summary>
    /// Clase asms_routing_exec_mapper
    /// </summary>
    internal class RoutingExecMapper : EntityTypeConfiguration<RoutingExecInfo>
    {
        /// <summary>
        /// Constructor RoutingExecMapper
        /// </summary>
        /// <param name="schema">
        /// Esquema de base de datos a usar.
        /// </param>
        public RoutingExecMapper(string schema)
        {
            ToTable("ASMS_ROUTING_EXEC", schema);
            HasKey(routingExec => routingExec.Id);
            Property(routingExec => routingExec.Id)
                .HasColumnName("ROEX_ID");
            Property(routingExec => routingExec.CaseId)
                .HasColumnName("ROEX_CASEID");
            Property(routingExec => routingExec.CaseType)
                .HasColumnName("ROEX_CASETYPE");
            Property(routingExec => routingExec.UserInactive)
                .HasColumnName("ROEX_INACTIVEUSER");
            Property(routingExec => routingExec.UserReplace)
                .HasColumnName("ROEX_RESPOSIBLEUSER");
            Property(routingExec => routingExec.Date)
                .HasColumnName("ROEX_DATE");
            Property(routingExec => routingExec.RoutingId)
                .HasColumnName("ROEX_ROUTING");
            // The two name properties have no columns, so after a query they hold no data from
            // this table unless other code fills them from the user ids.
            Ignore(routingExec => routingExec.UserInactiveName);
            Ignore(routingExec => routingExec.UserReplaceName);            
        }
    }
}
