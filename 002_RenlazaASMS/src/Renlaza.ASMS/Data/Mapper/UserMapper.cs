/*
 * Configures the Entity Framework mapping of UserInfo to the AFW_USERS table in the schema the
 * caller passes in. It names the column for each stored property and excludes the rest. A property
 * that is neither mapped nor ignored here falls back to the convention of a column named after the
 * property. Each new UserInfo property therefore needs one of the two.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using Renlaza.ASMS.Entities;

namespace Renlaza.ASMS.Data.Mapper
{
    internal class UserMapper : EntityTypeConfiguration<UserInfo>
    {
        
        public UserMapper(string schema)
        {

            #region Parameters properties

            // The schema is a constructor argument, so the caller chooses it rather than this
            // class.
            this.ToTable("AFW_USERS", schema);
            this.HasKey((x) => x.Id);

            // Several columns are named unlike their properties: ChiefId is USER_CHIEF, JobId is
            // USER_TITLE_ID and DepartmentNumber is USER_NUMBERDEPID. Search by column name when
            // tracing a database field.
            this.Property((x) => x.Id).HasColumnName("USER_ID");
            this.Property(x => x.Name).HasColumnName("USER_NAME");
            this.Property((x) => x.Email).HasColumnName("USER_EMAIL");
            this.Property((x) => x.Address1).HasColumnName("USER_ADDRESS1");
            this.Property((x) => x.Address2).HasColumnName("USER_ADDRESS2");
            this.Property((x) => x.Address3).HasColumnName("USER_ADDRESS3");
            this.Property((x) => x.BirthDate).HasColumnName("USER_BIRTHDATE");
            this.Property((x) => x.BuildingId).HasColumnName("USER_BUILDING_ID");
            this.Property((x) => x.ChiefId).HasColumnName("USER_CHIEF");
            this.Property((x) => x.Comments).HasColumnName("USER_COMMENTS");
            this.Property((x) => x.CityId).HasColumnName("USER_CITY_ID");
            this.Property((x) => x.CompanyId).HasColumnName("USER_COMPANY_ID");
            this.Property((x) => x.DepartmentCode).HasColumnName("USER_DEPARTMENT_CODE");
            this.Property((x) => x.DepartmentNumber).HasColumnName("USER_NUMBERDEPID");
            this.Property((x) => x.DocumentNumber).HasColumnName("USER_IDENTITY_NUMBER");
            this.Property((x) => x.DocumentType).HasColumnName("USER_IDENTITY_TYPE");
            this.Property((x) => x.Ext).HasColumnName("USER_EXT");
            this.Property((x) => x.Fax).HasColumnName("USER_FAX");
            this.Property((x) => x.FloorId).HasColumnName("USER_FLOOR_ID");
            this.Property((x) => x.JobId).HasColumnName("USER_TITLE_ID");
            this.Property((x) => x.Mobil).HasColumnName("USER_MOBILE");
            this.Property((x) => x.Phone1).HasColumnName("USER_PHONE1");
            this.Property((x) => x.Phone2).HasColumnName("USER_PHONE2");
            this.Property((x) => x.Phone3).HasColumnName("USER_PHONE3");
            this.Property((x) => x.Picture).HasColumnName("USER_PICTURE");
            this.Property((x) => x.SiteId).HasColumnName("USER_SITE_ID");
            this.Property((x) => x.GuidLDAP).HasColumnName("USER_GUID_LDAP");
            this.Property((x) => x.IsActive).HasColumnName("USER_ACTIVE");
            this.Property((x) => x.CultureName).HasColumnName("USER_LANGUAGE");
            // Name and UserName are separate columns. UserName is stored in the nickname column,
            // not in USER_NAME.
            this.Property((x) => x.UserName).HasColumnName("USER_NICK_NAME");
            this.Property((x) => x.ProviderId).HasColumnName("USER_AUTHENTICATION_ID");
            this.Property((x) => x.CountryId).HasColumnName("USER_COUNTRY_ID");
            this.Property((x) => x.IsBuiltin).HasColumnName("USER_BUILTIN");
            this.Property((x) => x.TimeZone).HasColumnName("USER_ZONE");


            #endregion

            #region Navigation properties

            // An ignored property has no column, so Entity Framework neither loads nor saves it.
            // Values such as the description fields stay at their defaults on users read through
            // this context unless other code fills them.
            this.Ignore((x) => x.Active);
            this.Ignore((x) => x.ChiefName);
            this.Ignore((x) => x.CodeProfile);
            this.Ignore((x) => x.DocumentTypeDescription);
            this.Ignore((x) => x.Level);
            this.Ignore((x) => x.DepartmentDescription);
            this.Ignore((x) => x.ChargeDescription);
            this.Ignore((x) => x.CountryDescription);
            this.Ignore((x) => x.CityDescription);
            this.Ignore((x) => x.SiteDescription);
            this.Ignore((x) => x.BuildingDescription);
            this.Ignore((x) => x.FloorDescription);
            this.Ignore((x) => x.CompanyDescription);
            this.Ignore((x) => x.NumberDepartmentDescription);
            // DocumentTypeId is ignored, while DocumentType above is stored in USER_IDENTITY_TYPE.
            this.Ignore((x) => x.DocumentTypeId);
            // This mapping does not persist Password, so setting it on a UserInfo and saving
            // writes nothing to AFW_USERS.
            this.Ignore((x) => x.Password);
            this.Ignore((x) => x.ProfileId);
            this.Ignore((x) => x.CalendarId);

            #endregion
        }
    }
}
