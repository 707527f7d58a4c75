/*
 * Applies brand business rules through two lazily created data-access objects, one for brands and
 * one for per-brand console files built from templates. Writes run inside a transaction opened on
 * the shared context, which is rolled back and the exception rethrown on any failure. A new brand
 * gets a copy of every default console, and each copy's template text is filled with that
 * console's colors, images, fonts, texts and carousel images. For the default brand, the filled
 * text is also written over existing files under the application directory, and UpdateDefaults
 * clears the default flag on every other brand.
 */
using Renlaza.ASMS.Data.Access;
using Renlaza.ASMS.Data.Context;
using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using Renlaza.ASMS.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Text;

namespace Renlaza.ASMS.Business.Rules
{
    /// <summary>
    /// Reglas de negocio de las marcas
    /// </summary>
    public class Brands : IBrands
    {
        /// <summary>
        /// Gets Context data access
        /// </summary>
        private readonly ASMSContext context;
        /// <summary>
        /// The brand DAO is created on the first use of moduleBrand, so a call that only touches
        /// consoles never builds it.
        /// </summary>
        private readonly Lazy<BrandDAO> lazyModuleBrand;
        private BrandDAO moduleBrand
        {
            get { return lazyModuleBrand.Value; }
        }
        private readonly Lazy<BrandConsoleDAO> lazyModuleConsole;
        private BrandConsoleDAO moduleConsole
        {
            get { return lazyModuleConsole.Value; }
        }

        public Brands(ASMSContext _context, Lazy<BrandDAO> _lazyModuleBrand, Lazy<BrandConsoleDAO> _lazyModuleConsole)
        {
            context = _context;
            lazyModuleBrand = _lazyModuleBrand;
            lazyModuleConsole = _lazyModuleConsole;
        }

        /// <summary>
        /// Lista de Marcas
        /// </summary>
        /// <returns>The brand list</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<BrandInfo> List()
        {
            return moduleBrand.List();
        }

        /// <summary>
        /// Busca las Marcas que cumplan el texto a buscar
        /// </summary>
        /// <param name="filter">Condición de busqueda</param>
        /// <returns>The list of search</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public List<BrandInfo> Search(string filter)
        {
            return moduleBrand.Search(filter);
        }

        /// <summary>
        /// Adds a new item.
        /// </summary>
        /// <param name="item">The item.</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Add(BrandInfo item)
        {
            // The brand insert, the console copies and the default handling commit as one unit;
            // any failure rolls all of them back before the exception is rethrown.
            using (DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleBrand.Add(item);
                    // Each default console becomes this brand's copy: CalculateFile fills its
                    // template File with its own colors and assets, and the result is stored as a
                    // new console row. item.Id is read after moduleBrand.Add, so the new key must
                    // be set by then.
                    foreach (BrandConsoleInfo console in moduleConsole.GetDefaults())
                    {
                        console.isBuiltin = false;
                        console.BrandId = item.Id;
                        // Html is not stored on brand copies; GetConsole(brandId, consoleType)
                        // copies it from the default console when reading.
                        console.Html = null;
                        CalculateFile(console);
                        moduleConsole.Add(console);
                    }
                    // Runs after the consoles exist, so that for a default brand their paths and
                    // files can be rewritten.
                    UpdateDefaults(item);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Actualiza los datos de la Marca
        /// </summary>
        /// <param name="item">marca a actualizar</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Update(BrandInfo item)
        {
            using (DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    moduleBrand.Update(item);
                    UpdateDefaults(item);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes the console's File over an existing file at Path, relative to the application
        /// base directory. It does nothing when either value is empty or the file is absent, so it
        /// never creates files, and a transaction rollback does not undo the write.
        /// </summary>
        private void UpdateFile(BrandConsoleInfo item)
        {
            if (!string.IsNullOrEmpty(item.Path) && !string.IsNullOrEmpty(item.File))
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, item.Path);
                if (File.Exists(path))
                    File.WriteAllText(path, item.File);
            }
        }

        /// <summary>
        /// Actualiza los datos de un archivo de la Marca
        /// </summary>
        /// <param name="item">archivo a actualizar</param>
        public void UpdateConsole(BrandConsoleInfo item)
        {
            using (DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // If there is no default console of this type, nothing is changed and the
                    // transaction is committed without changes.
                    var console = moduleConsole.GetDefaultConsole(item.ConsoleType);
                    if (console != null)
                    {
                        // Colores
                        item.File = console.File;
                        // The stored File already has its placeholders replaced, so the default
                        // template is loaded first to give CalculateFile fresh {{...}} markers to
                        // fill.
                        CalculateFile(item);
                        moduleConsole.Update(item);
                        // Rutas
                        if (item.BrandId.HasValue)
                        {
                            BrandInfo brand = moduleBrand.GetObject(item.BrandId.Value);
                            if (brand != null)
                            {
                                // Only the default brand's consoles are written to disk, at the
                                // default console's Path.
                                if (brand.isDefault)
                                {
                                    item.Path = console.Path;
                                    UpdateFile(item);
                                }
                            }
                        }
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Fills the template in item.File in place; File and each of Colors, Images, Fonts, Texts
        /// and Carusel are used without null checks. The replacements run in a fixed order: colors,
        /// secondary-colors, images, fonts, texts, then carousel-images. A value inserted early
        /// that contains a later placeholder is therefore replaced as well.
        /// </summary>
        private void CalculateFile(BrandConsoleInfo item)
        {
            StringBuilder colors = new StringBuilder();
            foreach (var color in item.Colors)
            {
                // For Colors {primary: "#336699"}, every {{primary}} becomes #336699, and the
                // secondary block gains --primary-light and --primary-dark lines. These hold that
                // color with its brightness changed by +0.23 and -0.23.
                item.File = item.File.Replace("{{" + color.Key + "}}", color.Value);
                Color far = BrandConsoleInfo.ChangeColorBrightness(StatusInfo.HexToColor(color.Value), 0.23f);
                Color dark = BrandConsoleInfo.ChangeColorBrightness(StatusInfo.HexToColor(color.Value), -0.23f);
                string lightcolor = StatusInfo.ColortoHex(far);
                string darkcolor = StatusInfo.ColortoHex(dark);
                colors.Append("  --" + color.Key + "-light: " + lightcolor + ";\n");
                colors.Append("  --" + color.Key + "-dark: " + darkcolor + ";\n");
            }
            // All the light and dark variables go into the single {{secondary-colors}}
            // placeholder; with no colors it is replaced by an empty string.
            item.File = item.File.Replace("{{secondary-colors}}", colors.ToString());
            foreach (var image in item.Images)
            {
                item.File = item.File.Replace("{{" + image.Key + "}}", image.Value);
            }
            foreach (var font in item.Fonts)
            {
                item.File = item.File.Replace("{{" + font.Key + "}}", font.Value);
            }
            foreach (var text in item.Texts)
            {
                item.File = item.File.Replace("{{" + text.Key + "}}", text.Value);
            }
            StringBuilder carousel = new StringBuilder();
            int count = 0;
            foreach (var image in item.Carusel)
            {
                carousel.Append("  --" + image.Key + ": url('" + image.Value + "');\n");
                count++;
            }
            // For two carousel entries slide1=a.jpg and slide2=b.jpg, the block is --slide1:
            // url('a.jpg'); --slide2: url('b.jpg'); --slides: 2;. With no entries it is only
            // --slides: 0;.
            carousel.Append("  --slides: " + count + ";");
            item.File = item.File.Replace("{{carousel-images}}", carousel.ToString());
        }

        /// <summary>
        /// Elimina la Marca
        /// </summary>
        /// <param name="brandId">ID de la marca a eliminar</param>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public void Delete(int brandId)
        {
            using (DbContextTransaction transaction = context.Database.BeginTransaction())
            {
                try
                {
                    // The brand's consoles are deleted before the brand itself, and both deletes
                    // commit or roll back together.
                    moduleConsole.DeletebyBrand(brandId);
                    moduleBrand.Delete(brandId);
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Obtiene la Marca cuyo ID sea el ingresado
        /// </summary>
        /// <param name="id">ID de la marca a consultar</param>
        /// <returns>The brand object</returns>
        [ExceptionCallHandler(Common.Exceptions.PolicyType.TwoLayers)]
        public BrandInfo GetObject(int id)
        {
            return moduleBrand.GetObject(id);
        }

        /// <summary>
        /// Obtiene el Archivo cuyo ID sea el ingresado
        /// </summary>
        /// <param name="id">ID del archivo a consultar</param>
        /// <returns>The console object</returns>
        public BrandConsoleInfo GetConsole(int id)
        {
            return moduleConsole.GetObject(id);
        }

        /// <summary>
        /// Obtiene el Archivo de la consola para la marca ingresada
        /// </summary>
        /// <param name="brandId">ID de la marca a consultar</param>
        /// <param name="consoleType">Tipo de consola</param>
        /// <returns>The console object</returns>
        public BrandConsoleInfo GetConsole(int brandId, RenlazaConsoleType consoleType)
        {
            var brandConsole = moduleConsole.GetConsole(brandId, consoleType);
            var defaultConsole = moduleConsole.GetDefaultConsole(consoleType);
            // The brand copy is returned carrying the default console's Html. If either lookup is
            // null, the brand console, which may itself be null, is returned unchanged.
            if (brandConsole != null && defaultConsole != null)
            {
                brandConsole.Html = defaultConsole.Html;
            }
            return brandConsole;
        }

        /// <summary>
        /// Obtiene el Archivo por defecto de la consola
        /// </summary>
        /// <param name="consoleId">Tipo de la consola</param>
        /// <returns>The default console</returns>
        public BrandConsoleInfo GetDefaultConsole(RenlazaConsoleType consoleId)
        {
            return moduleConsole.GetDefaultConsole(consoleId);
        }

        /// <summary>
        /// Does nothing for a non-default brand. For a default one, every other brand flagged
        /// default is cleared and saved. Then each of this brand's consoles that has a default of
        /// the same ConsoleType takes that default's Path and has its File written there. Example:
        /// if brands 3 and 5 are flagged default and 5 is saved, brand 3 is cleared and brand 5's
        /// files are rewritten.
        /// </summary>
        private void UpdateDefaults(BrandInfo item)
        {
            if (item.isDefault)
            {
                foreach (var brand in moduleBrand.List(x => x.Id != item.Id && x.isDefault))
                {
                    brand.isDefault = false;
                    moduleBrand.Update(brand);
                }
                var brandconsoles = moduleConsole.GetConsoles(item.Id);
                var defaults = moduleConsole.GetDefaults();
                foreach (var console in brandconsoles)
                {
                    var d = defaults.Find(x => x.ConsoleType == console.ConsoleType);
                    if (d != null)
                    {
                        console.Path = d.Path;
                        UpdateFile(console);
                    }
                }
            }
        }
    }
}
