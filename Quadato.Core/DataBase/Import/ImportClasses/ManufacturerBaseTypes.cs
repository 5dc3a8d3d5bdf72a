/*
 * Resolves the three database rows that tag each imported article with its maker and plug family,
 * looking each one up by name and creating it when absent. The constructor only stores the names.
 * The entity properties stay null until CreateBaseTypes runs, which the importers call before they
 * read ManufacturerPlugType.
 */
using Castle.ActiveRecord;
using NHibernate.Expression;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses
{
    /// <summary>
    /// The base types of one manufacturer's plug family: the manufacturer, the plug type and the
    /// ManufacturerPlugType that links them, each found by name or else created.
    /// </summary>
    public class ManufacturerBaseTypes : IBaseTypeImport
    {
        private readonly string _manufacturerName;
        private readonly string _plugTypeName;
        private Manufacturer _manufacturer;
        private PlugType _plugType;
        private ManufacturerPlugType _manufacturerPlugType;

        protected ManufacturerBaseTypes(string aManufacturerName, string aPlugTypeName)
        {
            _manufacturerName = aManufacturerName;
            _plugTypeName = aPlugTypeName;
        }

        public ManufacturerPlugType ManufacturerPlugType
        {
            get { return _manufacturerPlugType; }
        }

        public Manufacturer Manufacturer
        {
            get { return _manufacturer; }
        }

        public string ManufacturerName
        {
            get { return _manufacturerName; }
        }

        public PlugType PlugType
        {
            get { return _plugType; }
        }

        public void CreateBaseTypes()
        {
            _manufacturer = Manufacturer.FindManufacturerName(_manufacturerName);
            if (_manufacturer == null)
            {
                _manufacturer = new Manufacturer();
                _manufacturer.ManufacturerName = _manufacturerName;
                _manufacturer.Create();
            }
            // Several plug types may share the name; the first one returned is taken.
            PlugType[] types = PlugType.FindElementsName(_plugTypeName);
            if (types.Length > 0)
            {
                _plugType = types[0];
            }
            else
            {
                _plugType = new PlugType();
                _plugType.PlugTypeName = _plugTypeName;
                _plugType.Create();
            }
            // This must come after the two lookups above, because the link is matched on both
            // entities they produce.
            _manufacturerPlugType = ActiveRecordBase.FindFirst(typeof(ManufacturerPlugType),
                Expression.Eq("Manufacturer", _manufacturer), Expression.Eq("PlugType", _plugType)) as ManufacturerPlugType;
            if (_manufacturerPlugType == null)
            {
                _manufacturerPlugType = new ManufacturerPlugType();
                _manufacturerPlugType.Manufacturer = _manufacturer;
                _manufacturerPlugType.PlugType = _plugType;
                _manufacturerPlugType.Create();
            }
        }
    }
}
