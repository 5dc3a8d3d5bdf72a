/*
 * Gives the price importer the column layouts for one manufacturer's spreadsheets. The constructor
 * looks up the manufacturer record by name, or creates and saves it, then builds five tab layouts
 * that share that record. CanHandle picks files by name prefix, and Tab returns the layouts.
 */
using System;
using System.Collections.Generic;
using QPin.Import.Excel;

namespace Quadato.Core.DataBase.Import.Price
{
	/// <summary>
	/// Describes where the price data for the "Daldelio_power" manufacturer sits in its
	/// spreadsheet. Each tab entry names the columns for article, material, two description fields
	/// and price, starting after a row offset.
	/// </summary>
	internal class DaldelioPowerPriceImport : IPriceDataStructureProvider
	{
		/// <summary>
		/// Filled once in the constructor; Tab returns this same list instance, so callers can
		/// change it.
		/// </summary>
		private List<SheetColumnPriceInfo> _tabs = new List<SheetColumnPriceInfo>();

		public DaldelioPowerPriceImport()
		{
			Mappings.Manufacturer daldelio = Quadato.Core.DataBase.Mappings.Manufacturer.FindManufacturerName("Daldelio_power");

			// Creates and saves the record when the lookup finds none, so every layout gets a
			// manufacturer object.
			if (daldelio == null)
			{
				daldelio = new Quadato.Core.DataBase.Mappings.Manufacturer();
				daldelio.ManufacturerName = "Daldelio_power";
				daldelio.Save();
			}

			SheetColumnPriceInfo c2 = new SheetColumnPriceInfo();
			c2.ArtColumn = Column.AA;
			c2.MatColumn = Column.AB;
			c2.Desc1Column = Column.AC;
			c2.Desc2Column = Column.AD;
			c2.PriceColumn = Column.AE;
			c2.RowOffset = 3;
			c2.CDescryption = "C2";
			c2.Manufacturer = daldelio;
			c2.DoNoConvert = false;

			SheetColumnPriceInfo c3 = new SheetColumnPriceInfo();
			c3.ArtColumn = Column.T;
			c3.MatColumn = Column.U;
			c3.Desc1Column = Column.V;
			c3.Desc2Column = Column.W;
			c3.PriceColumn = Column.X;
			
			c3.RowOffset = 3;
			c3.CDescryption = "C3";
			c3.Manufacturer = daldelio;
			c3.DoNoConvert = false;


			SheetColumnPriceInfo c4 = new SheetColumnPriceInfo();
			c4.ArtColumn = Column.N;
			c4.MatColumn = Column.O;
			c4.Desc1Column = Column.P;
			c4.Desc2Column = Column.Q;
			c4.PriceColumn = Column.R;
			
			c4.RowOffset = 3;
			c4.CDescryption = "C4";
			c4.Manufacturer = daldelio;
			c4.DoNoConvert = false; ;

			SheetColumnPriceInfo c5 = new SheetColumnPriceInfo();
			c5.ArtColumn = Column.H;
			c5.MatColumn = Column.I;
			c5.Desc1Column = Column.J;
			c5.Desc2Column = Column.K;
			c5.PriceColumn = Column.L;
			
			c5.RowOffset = 3;
			c5.CDescryption = "C5";
			c5.Manufacturer = daldelio;
			c5.DoNoConvert = false; ;

			// This fifth layout reuses the "C5" description but starts at column E. Its Desc2 and
			// price columns, H and I, are the same letters as c5's article and material columns.
			SheetColumnPriceInfo c5ea = new SheetColumnPriceInfo();
			c5ea.ArtColumn = Column.E;
			c5ea.MatColumn = Column.F;
			c5ea.Desc1Column = Column.G;
			c5ea.Desc2Column = Column.H;
			c5ea.PriceColumn = Column.I;

			c5ea.RowOffset = 3;
			c5ea.CDescryption = "C5";
			c5ea.Manufacturer = daldelio;
			c5ea.DoNoConvert = false;


			// Layouts are listed in this order: C2, C3, C4, C5, then the second C5.
			_tabs.Add(c2);
			_tabs.Add(c3);
			_tabs.Add(c4);
			_tabs.Add(c5);
			_tabs.Add(c5ea);
		}

		#region IPriceDataStructureProvider Members

		public bool CanHandle(string aFileName)
		{
			// Lower-casing makes the prefix test ignore case; a null name throws here.
			aFileName = aFileName.ToLower();
			if (aFileName.StartsWith("leistung - gr 1"))//Daldelio Steckverbinders GmbH
				return true;
			else
				return false;
		}

		public List<SheetColumnPriceInfo> Tab
		{
			get
			{
				return _tabs;
			}
		}

		#endregion
	}
}
