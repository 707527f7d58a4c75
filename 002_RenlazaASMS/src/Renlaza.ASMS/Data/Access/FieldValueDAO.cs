/*
 * Reads and deletes field values via the shared BaseDAO and the context's sets; deletion by field
 * removes children before their parents.
 */
using System.Collections.Generic;
using System.Linq;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Access
{
    public class FieldValueDAO : BaseDAO<FieldValueInfo, Context.BaseContext>
    {
        public FieldValueDAO(Context.BaseContext context) : base(context) { }
        /// <summary>
        /// Passes a stub holding only the id to the base Delete.
        /// </summary>
        public void Delete(int id)
        {
            this.Delete(new FieldValueInfo { Id = id });
        }

        public void DeletebyField(int fieldId){
            // Picks leaves: values of the field whose Id no other value of the same field names as
            // ParentId. A chain A<-B<-C goes C, then B, then A.
            var fieldValues = this.context.FieldValues.Where(
                x => x.FieldId == fieldId 
                && !this.context.FieldValues.Where(y => y.FieldId == fieldId && y.ParentId.HasValue).Select(y => y.ParentId.Value).Contains(x.Id.Value))
                .ToList();

            // Saving each round lets the next query see the new leaves; the loop ends when none
            // remain.
            while(fieldValues.Count > 0){
                this.context.FieldValues.RemoveRange(fieldValues);
                this.context.SaveChanges();

                fieldValues = this.context.FieldValues.Where(
                    x => x.FieldId == fieldId 
                    && !this.context.FieldValues.Where(y => y.FieldId == fieldId && y.ParentId.HasValue).Select(y => y.ParentId.Value).Contains(x.Id.Value))
                    .ToList();
            }
        }

        public List<FieldValueInfo> ListbyField(int fieldId)
        {
            return this.List(x => x.FieldId == fieldId);
        }

        public List<FieldValueInfo> ListbyModel(RenlazaType type, int modelId)
        {            
            // Keeps fields of this type tied to the model and to no project.
            return this.List(y => this.context.Fields.Where(x => x.Type == type && x.ModelId == modelId && x.ProjectId == null).Select(x => x.Id).Contains(y.FieldId));
        }

        public List<FieldValueInfo> ListbyProject(RenlazaType type, int projectId)
        {
            // Mirror case: this type, this project, no model.
            return this.List(y => this.context.Fields.Where(x => x.Type == type && x.ProjectId == projectId && x.ModelId == null).Select(x => x.Id).Contains(y.FieldId));
        }
    }
}
