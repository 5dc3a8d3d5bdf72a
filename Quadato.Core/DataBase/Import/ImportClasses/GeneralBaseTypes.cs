/*
 * Makes sure the base lookup rows exist in the database: the fixed list of plug type names and one
 * predefined manufacturer. Each record is looked up first and created only when missing, so
 * calling CreateBaseTypes again adds nothing once the rows exist. CurrentType is a static slot for
 * an import type, shared across the process.
 */
using System.Collections.Generic;
using Quadato.Core.DataBase.Import.ImportClasses.Tools;
using Quadato.Core.DataBase.Import.ImportClasses.Interfaces;
using QPin.Import.Normalize.Types;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses
{
	public class GeneralBaseTypes
	{

        static IBaseTypeImport _currentType = null;
        public static IBaseTypeImport CurrentType
        {
            get { return _currentType;  }
            set { _currentType = value; }
        }

		public static void CreateBaseTypes()
		{
			// Тип плагов
	        List<string> basePlugTypeNames = new List<string>();
			basePlugTypeNames.Add(PlugName.PlugNameSignal);
			basePlugTypeNames.Add(PlugName.PlugNamePower);
			basePlugTypeNames.Add(PlugName.PlugNameRectangle);
			basePlugTypeNames.Add(PlugName.PlugNameDSub);
            basePlugTypeNames.Add(PlugName.PlugNameFreeWire);
            basePlugTypeNames.Add(PlugName.PlugNamePxcHtp);

			for (int i = 0; i < basePlugTypeNames.Count ; i++) 
			{
				string typeName = basePlugTypeNames[i];
				// Any existing row with this name counts as present, whether there is one or
				// several; only a name with no match is created.
				PlugType[] types = PlugType.FindElementsName(typeName);
				if (types.Length == 0) {
					PlugType storingType = new PlugType();
					storingType.PlugTypeName = typeName;
					storingType.Create(); // Запись в базу данных
				}
	        }
			
			// Заполнили таблицу производителей
            Manufacturer man = Manufacturer.TalsaniaManufacturer;
            // When the predefined manufacturer property yields null, a new row is created and
            // named from the matching PlugName constant.
            if (man == null) {
				man = new Manufacturer();
				man.ManufacturerName = PlugName.ManufacturerTalsania;
                man.Create();
            }
		}
		
	}
}
