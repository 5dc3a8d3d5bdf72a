/*
 * Maps a pair of mount-type parameters, or a combined id, to a normalized mount-type string, and
 * returns an empty string for any id without a case.
 */
using System;
using QPin.Import.Normalize.Types;

namespace Quadato.Core.DataBase.Import.ImportClasses.Daldelio
{
	public class DaldelioBusinessRules
	{
		public static string MountTypeParamsToString(int aParam0, int aParam1)
		{
			// Combines the parameters as tens and units, so 2 and 5 give id 25.
			return MountTypeIdToString(aParam0 * 10 + aParam1);
		}

		public static string MountTypeIdToString(int aId)
		{
			switch (aId)
			{
				case 11: return NormalizeMountType.SteckerUWM;
				case 22: return NormalizeMountType.KupplungAG;
				case 13: return NormalizeMountType.PushPull;
				case 14: return NormalizeMountType.SpeedTecUWM;
				case 25: return NormalizeMountType.SteedTecUWM;
				case 101: return NormalizeMountType.SteckerEinzelUMW;
				case 202: return NormalizeMountType.KupplunkgEinzelAG;
				default: return String.Empty;
			}
		}
	}
}
