/*
 * Moves language string translations between the database and a file. DoImport reads a list of
 * translations from the file and, for each entry, either updates the LanguageString found for its
 * default text or creates a new one. ToFile does the reverse: it writes every LanguageString row
 * out as a translation entry of the same shape.
 */
using System;
using System.Collections.Generic;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Language_support
{
    public class LanguageImporter
    {
        public void DoImport(String FileName)
        {
            List<LanguageStringTranslation> values = LanguageStringTranslation.DeSerialize(FileName);
            // If the file yields no list, nothing is imported and no error is raised.
            if (values != null)
            {
                LanguageString _LanguageString;
                foreach (LanguageStringTranslation item in values)
                {
                    // Rows are looked up by the entry's default text; the IDLanguageString stored
                    // in the file is not used here.
                    _LanguageString = LanguageString.FindLanguageString(item.LanguageDefault);
                    if (_LanguageString != null)
                    {
                        // An existing row gets its default, German and English texts overwritten
                        // and is updated; otherwise a new row is created with the same three
                        // texts.
                        _LanguageString.Default = item.LanguageDefault;
                        _LanguageString.DE = item.LanguageDeutch;
                        _LanguageString.EN = item.LanguageEnglish;
                        _LanguageString.Update();
                    }
                    else
                    {
                        _LanguageString = new LanguageString();
                        _LanguageString.Default = item.LanguageDefault;
                        _LanguageString.DE = item.LanguageDeutch;
                        _LanguageString.EN = item.LanguageEnglish;
                        _LanguageString.Create();
                    }
                }
            }
        }

        public void ToFile(String FileName)
        {
            List<LanguageStringTranslation> values = new List<LanguageStringTranslation>();

            //Laden wir alle Sprachentabelle in Arrays.

            LanguageString[] Languages_String = LanguageString.FindAll();

            //Erzeugen wir für jede Einheit einen Eintrag in den Values
            //Achtung!!!, Struktur geht aus Basissystem einher, spätere Anpassungen müssen übernommen werden.

            foreach (LanguageString _LanguageString in Languages_String)
            {
                LanguageStringTranslation item = new LanguageStringTranslation();

                // The id is written out even though DoImport does not read it back.
                item.IDLanguageString = _LanguageString.IdLanguageString;
                item.LanguageDefault = _LanguageString.Default;
                item.LanguageDeutch = _LanguageString.DE;
                item.LanguageEnglish = _LanguageString.EN;
                values.Add(item);
            }

            //Sind wir durch mit Schreiben, Daten Serializieren.

            LanguageStringTranslation.Serialize(values, FileName);


        }

    }
}
