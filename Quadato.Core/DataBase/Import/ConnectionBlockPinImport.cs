/*
 * Import class whose ToString gives "ConnectionBlockPin" for BaseTable's messages and whose ilme
 * Kontakt handler does nothing instead of writing the default note.
 */
using System;
using System.Data;

using QPin.Import.Excel;
using QPin.Diagnostics;

using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import
{
	public class ConnectionBlockPinImport : BaseTable
	{
	    #region ToString

	    public override String ToString()
	    {
	        return "ConnectionBlockPin";
	    }
	    #endregion	
	    #region Kontakt

	    public override void proceedRowsIlmeForKontakt(DataTable aDataTable, string aFileName)
	    {
		   
	    }
	    #endregion	

	}
}
