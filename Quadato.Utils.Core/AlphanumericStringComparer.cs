using System;
using System.Collections.Generic;

namespace Quadato.Utils.Core
{
  /// <summary>
  /// Orders strings so that runs of digits compare by numeric value, e.g. "item2" sorts before
  /// "item10".
  /// </summary>
  public class AlphanumericStringComparer : IComparer<string>
  {
    //METHODS

    public int Compare(string x, string y)
    {
      // A null argument throws on its Length.
      int
        indexX = 0,
        indexY = 0,
        lengthX = x.Length,
        lengthY = y.Length;

      while (indexX < lengthX && indexY < lengthY)
      {
        // The buffers are sized to the whole string, so unused slots stay '\0'; this padding takes
        // part in the string comparison.
        char[] charCollectionX = new char[lengthX]; //this x string's chunk could be up to the size of the x string if there are no digits in it
        int charCollectionXi = 0;
        char[] charCollectionY = new char[lengthY]; //same comment as above
        int charCollectionYi = 0;

        char charX = x[indexX], charY = y[indexY];

        //get a chunk from this x string
        do
        {
          charCollectionX[charCollectionXi++] = charX;
          indexX++;
          if (indexX < lengthX)
            charX = x[indexX];
          else
            break;
        } while (char.IsDigit(charX) == char.IsDigit(charCollectionX[0]));

        //get a chunk from this y string
        do
        {
          charCollectionY[charCollectionYi++] = charY;
          indexY++;
          if (indexY < lengthY)
            charY = y[indexY];
          else
            break;
        } while (char.IsDigit(charY) == char.IsDigit(charCollectionY[0]));

        //convert these chunks to strings we can compare
        string
          stringX = new string(charCollectionX),
          stringY = new string(charCollectionY);

        //compare them
        int
          stringsCompared;

        // A numeric run compares by value only when both chunks are digits; a mixed pair falls
        // back to string comparison.
        if (char.IsDigit(charCollectionX[0]) && char.IsDigit(charCollectionY[0]))
        {
          //if they are numbers, drop the padding and leading zeros, so a run of any length compares
          //by value: the longer run is the larger, runs of one length compare digit by digit
          stringX = stringX.TrimEnd('\0').TrimStart('0');
          stringY = stringY.TrimEnd('\0').TrimStart('0');

          //now compare the numbers
          stringsCompared = stringX.Length != stringY.Length ? stringX.Length.CompareTo(stringY.Length) : string.CompareOrdinal(stringX, stringY);
        }
        else
        {
          //if they are not numbers, compare as strings
          stringsCompared = stringX.CompareTo(stringY);
        }

        if (stringsCompared != 0)
        {
          return stringsCompared;
        }
      }

      // When all compared chunks are equal, the shorter string sorts first, e.g. "a1" before
      // "a1b".
      return lengthX - lengthY;
    }
  }
}
