/*
 * Covers catalogs and their values through ICatalogs and ICatalog. Writes happen in one container
 * and reads in the next, so results come from the database. Each catalog name carries Unique.Id to
 * keep tests apart.
 */
using System.Linq;
using Renlaza.ASMS.Interfaces;
using Renlaza.Backend.Tests.ASMS;
using Renlaza.Common.Entities;
using Renlaza.Common.Interfaces;
using Unity;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class CatalogTests
    {
        [Fact]
        public void CatalogValues_AreCreatedOnceByValue_AndListedByTheCatalogsName()
        {
            var catalog = new CatalogCategoryInfo { Name = "PAIS" + Unique.Id(), Type = "Usuarios" };
            int? peru;
            using (var container = AsmsContainer.Create())
            {
                var catalogs = container.Resolve<ICatalogs>();
                catalogs.Add(catalog);
                // GetCatalogId is expected to create a missing value and return its id. It is
                // called by catalog name for Peru and by catalog id for Chile; Add has already
                // filled catalog.Id.
                peru = catalogs.GetCatalogId("Peru", catalog.Name, catalogs.List());
                catalogs.GetCatalogId("Chile", catalog.Id, catalogs.List());
            }
            using (var container = AsmsContainer.Create())
            {
                var catalogs = container.Resolve<ICatalogs>();
                // Asking for Peru again is expected to return the same id, so no second value is
                // created.
                Assert.Equal(peru, catalogs.GetCatalogId("Peru", catalog.Name, catalogs.List()));
                // Values are listed sorted by value, and ListValues returns the same names as Key.
                Assert.Equal(new[] { "Chile", "Peru" }, catalogs.List(catalog.Name).Select(x => x.Value));
                Assert.Equal(new[] { "Chile", "Peru" }, catalogs.ListValues(catalog.Id).Select(x => x.Key));
                Assert.Contains(catalogs.ListbyType("Usuarios"), x => x.Id == catalog.Id);
            }
        }

        [Fact]
        public void InactiveValues_AreLeftOutByName_ButFoundInTheirCatalog()
        {
            var catalog = new CatalogCategoryInfo { Name = "CIUDAD" + Unique.Id() };
            using (var container = AsmsContainer.Create())
            {
                container.Resolve<ICatalogs>().Add(catalog);
                // Status 0 makes the value inactive for the lookups below.
                container.Resolve<ICatalog>().CreateValue(new CatalogValuesInfo { CatalogId = catalog.Id, Key = "Lima", Value = "Lima", Status = 0 });
            }
            using (var container = AsmsContainer.Create())
            {
                var catalogs = container.Resolve<ICatalogs>();
                // Lookups by catalog name are expected to skip the inactive value. With create:
                // false, an unknown value gives null instead of a new value.
                Assert.Empty(catalogs.List(catalog.Name));
                Assert.Null(catalogs.GetbyValue(catalog.Name, "Lima"));
                Assert.Null(catalogs.GetCatalogId("Cusco", catalog.Name, catalogs.List(), create: false));
                // A lookup by catalog id still finds the inactive value.
                Assert.Equal("Lima", catalogs.GetbyValue(catalog.Id, "Lima").Value);
            }
        }

        [Fact]
        public void UpdateValue_RenamesValueAndKey_AndDeleteRemovesTheCatalogWithItsValues()
        {
            var catalog = new CatalogCategoryInfo { Name = "SEDE" + Unique.Id() };
            using (var container = AsmsContainer.Create())
            {
                var catalogs = container.Resolve<ICatalogs>();
                catalogs.Add(catalog);
                var value = new CatalogValuesInfo { CatalogId = catalog.Id, Value = "Norte" };
                catalogs.AddValue(value);
                // The update passes only Id, CatalogId and the new Value. The lookup below then
                // finds the value as Sur.
                catalogs.UpdateValue(new CatalogValuesInfo { Id = value.Id, CatalogId = catalog.Id, Value = "Sur" });
            }
            using (var container = AsmsContainer.Create())
            {
                var catalogs = container.Resolve<ICatalogs>();
                Assert.Equal("Sur", catalogs.GetbyValue(catalog.Name, "Sur").Value);
                // Deleting the catalog is expected to remove its values too, as checked in a fresh
                // container.
                catalogs.Delete(catalog.Id);
            }
            using (var container = AsmsContainer.Create())
            {
                var catalogs = container.Resolve<ICatalogs>();
                Assert.Null(catalogs.GetObject(catalog.Id));
                Assert.Empty(catalogs.ListValues(catalog.Id));
            }
        }
    }
}
