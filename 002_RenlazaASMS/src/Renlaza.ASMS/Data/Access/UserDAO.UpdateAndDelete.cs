using Renlaza.Common.Exceptions;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;

namespace Renlaza.ASMS.Data.Access
{
    public partial class UserDAO : BaseDAO<UserInfo, BaseContext>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserDAO(BaseContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Elimina el usuario con el id enviado como parámetro
        /// </summary>
        /// <param name="id">Id de usuario</param>
        public void Delete(int id)
        {
            Delete(new UserInfo { Id = id });
        }

        /// <summary>
        /// Actualiza la información de un registro a nivel de contexto
        /// </summary>
        [ExceptionCallHandler]
        public override void Update(UserInfo record)
        {
            context.Entry(record).State = System.Data.Entity.EntityState.Modified;
            // Marking the whole entry Modified flags every property, so the exclusions below must
            // come after this line or they would be undone.
            context.Entry(record).Property(x => x.IsBuiltin).IsModified = false;
            context.Entry(record).Property(x => x.GuidLDAP).IsModified = false;
            context.Entry(record).Property(x => x.ProviderId).IsModified = false;
            // A null picture keeps the stored one instead of clearing it; a non-null picture
            // replaces it.
            if (record.Picture == null)
            {
                context.Entry(record).Property(x => x.Picture).IsModified = false;
            }
            context.SaveChanges();
        }
    }
}
