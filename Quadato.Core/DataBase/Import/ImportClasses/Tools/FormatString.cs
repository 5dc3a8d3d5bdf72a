using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;

namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
  public class FormatString
  {
    /// <summary>
    /// Static caches kept for the process lifetime and never cleared: the converted results, and
    /// each trimmed lower-case input with its result.
    /// </summary>
    private static HybridDictionary _convertedElements = new HybridDictionary();
    private static HybridDictionary _trimmedElements = new HybridDictionary();
    /// <summary>
    /// Bug 1549 - Format Raster [EL7]
    /// Make first letter upper and rest lower case. optimized with cache
    /// </summary>
    /// <param name="aString"></param>
    /// <returns></returns>
    public static string TrimFirstUpperLetter(string aString)
    {
      if (aString == null)
        return "";

      string retVal = aString;
      if (aString.Length != 0)
      {
        // Test cache for converted ones
        if (_convertedElements.Contains(aString))
        {
          return aString;
        }
        // Trim and lower first so that, for example, "  ABC " and "abc" share one cache entry,
        // "abc" -> "Abc".
        retVal = aString.Trim();
        retVal = retVal.ToLower();
        aString = retVal;
        if (retVal.Length == 0) return "";

        // Test first for trimmed elements if there is a converted one in cache
        if (_trimmedElements.Contains(retVal))
        {
          return (string)_trimmedElements[retVal];          
        }


        string firstChar = retVal.Substring(0, 1).ToUpper();
        retVal = firstChar + retVal.Substring(1, retVal.Length - 1);

        //Store converted element in cache
        _convertedElements.Add(retVal, null);
        _trimmedElements.Add(aString, retVal);

      }

      return retVal;

    }


    /// <summary>
    /// Despite the name this also lowers the case; null becomes "".
    /// </summary>
    public static string Trim(string aString)
    {
        if (aString == null)
            return "";

        string retVal = aString;
        if (aString.Length != 0)
        {
            retVal = aString.Trim();
            retVal = retVal.ToLower();
            if (retVal.Length == 0) return "";
        }
        return retVal;
    }

		public static string ToGifFile(string aFileName)
		{
			if (aFileName == null)
				return null;

			// Names of four characters or fewer come back unchanged, with no upper-casing and no
			// ".gif".
			if (aFileName.Length > 4)
			{
				try 
				{
					// Upper-cased before the extension is swapped, so "a.png" becomes "A.gif";
					// only the lower-case ".gif" is added.
					aFileName = aFileName.ToUpper();
					string extension = Path.GetExtension(aFileName);
          // Any directory part is dropped when an extension is replaced, but kept when ".gif" is
          // just appended.
          string filename = Path.GetFileNameWithoutExtension(aFileName);
          if (extension != string.Empty)
					{
						aFileName = filename + ".gif";
					}
					else
					{
						aFileName = aFileName + ".gif";
					}
				}
				catch (System.Exception)
				{
					Console.WriteLine("aaaa");
				}
			}

			return aFileName;
		}

    /// <summary>
    /// Returns value as float by converting the string
    /// </summary>
    /// <param name="aText"></param>
    /// <returns></returns>
    public static float ParseToFloat(string aText)
    {
      // Make our string more robust
      aText = Trim(aText);
      // Commas become points and the invariant culture is used, so "1,5" and "1.5" both give 1.5
      // whatever the machine's locale. Bad text throws FormatException.
      aText = aText.Replace(',', '.');

      //Fix Bug 1182
      //To get right value in USA where decimals are set with a Point
      float retVal = float.Parse(aText, CultureInfo.InvariantCulture.NumberFormat);
      
      return retVal;
    }

    public static int[] ParseRelationsCollection(string aText)
    {
      return ParseRelationsCollection(aText, ',');
    }

    /// <summary>
    /// Empty parts are skipped, so "1,,2" gives {1, 2}; each value goes through float and is cut
    /// toward zero, so "2.9" gives 2.
    /// </summary>
    public static int[] ParseRelationsCollection(string aText, char aSeparator)
    {
      List<int> retVal = new List<int>();


      aText = Trim(aText);
      if (aText.Length > 0)
      {
        string[] retVals = aText.Split(aSeparator);
        int number;

        foreach (string val in retVals)
        {
          if (val.Length == 0)
            continue;
          number = (int)ParseToFloat(val);
          retVal.Add(number);

        }

      }

      return retVal.ToArray();
    }


  }
}
