/*
 * Persists a text as one row of sd_language_string through Castle ActiveRecord, in a default form
 * plus German and English translations. Implicit conversions link it to plain strings. Converting
 * a string finds or saves a row whose default text matches. Converting back picks the text for
 * LanguageManager.CurrentLanguage, falling back to the prefixed default. Equality and hashing use
 * only the three texts, and the setters turn null into empty strings.
 */
using System;
using System.Runtime.Serialization;

using NHibernate.Expression;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings
{
    [Serializable]
    [ActiveRecord("[sd_language_string]", Lazy = false)]
    public class LanguageString : CopyableActiveRecord
    {
        int _idLanguageString = 0;

        private string _default = "";
        private string _en = "";
        private string _de = "";

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // obj must be a LanguageString. Only the texts are compared, not the id, so two rows
            // with the same texts are equal.
            LanguageString o = (LanguageString)obj;
            return
                _default == o._default &&
                _de == o._de &&
                _en == o._en;
        }

        /// <summary>
        /// Hash code of the texts compared in Equals, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (_default + "\n" + _de + "\n" + _en).GetHashCode();
        }

        /// <summary>
        /// Приведение строки к LanguageString
        /// </summary>
        public static implicit operator LanguageString(string s)
        {
            // MatchMode.Exact adds no wildcards around s, so the default text must match as a
            // whole.
            ICriterion[] criterion = new ICriterion[] {
                new LikeExpression("Default", s, MatchMode.Exact) };


            // FindFirst takes the first match when several rows share the text. When none exists,
            // a new row is saved, so this conversion writes to the database.
            LanguageString rVal = (LanguageString)FindFirst(typeof(LanguageString),  criterion);

            if (rVal == null)
            {
                rVal = new LanguageString(s);
                rVal.Save();
            }

            return rVal;
        }

        public static implicit operator string(LanguageString ls)
        {
            // Languages other than De and En, and empty translations, fall through to the default
            // text. Example: with De current, an empty _de and _default "Pin", the result is
            // NotTranslatedStringPrefix followed by "Pin"; Item.CompareFloatNumbers strips that
            // prefix again.
            switch (LanguageManager.CurrentLanguage)
            {
                case (LanguageManager.Languages.De):
                    {
                        if ((ls._de != "") && (ls._de != null))
                            return ls._de;
                        break;

                    }
                case (LanguageManager.Languages.En):
                    {
                        if ((ls._en != "") && (ls._en != null))
                            return ls._en;
                        break;

                    }
            }

            return string.Format("{0}{1}", LanguageManager.NotTranslatedStringPrefix, ls._default);
        }

        public LanguageString() : base() { }

        /// <summary>
        /// Sets only the key; the texts stay empty until they are loaded or set.
        /// </summary>
        public LanguageString(int id)
        {
            _idLanguageString = id;
        }
        public LanguageString(string defaultString)
        {
            _default = defaultString;
        }

        public LanguageString(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #region Properties
        [PrimaryKey(PrimaryKeyType.Native, "id_language_string")]
        public virtual int IdLanguageString
        {
            get { return _idLanguageString; }
            set { _idLanguageString = value; }
        }
        /// <summary>
        /// Each text column holds up to 100 characters and may be null in the table; the property
        /// still returns an empty string for null.
        /// </summary>
        [Property("lang_default", NotNull = false, Length = 100)]
        public virtual string Default
        {
            get { return _default; }
            set 
            {
                if (value == null)
                    _default = "";
                else
                    _default = value;
            }
        }
        [Property("lang_de", NotNull = false, Length = 100)]
        public virtual string DE
        {
            get { return _de; }
            set
            {
                if (value == null)
                    _de = "";
                else
                    _de = value;
            }
        }
        [Property("lang_en", NotNull = false, Length = 100)]
        public virtual string EN
        {
            get { return _en; }
            set
            {
                if (value == null)
                    _en = "";
                else
                    _en = value;
            }
        }
        #endregion

        #region IQueryable
        public static LanguageString FindLanguageString(string aDefaultString) 
        {
            ICriterion [] criterion = new ICriterion[]{ 
                new LikeExpression("Default", aDefaultString) };


            // Unlike the FindFirst used by the string conversion, FindOne expects a single
            // matching row.
            return ActiveRecordBase.FindOne(typeof(LanguageString), criterion) as LanguageString;

        }
         
        public static LanguageString Find(int id)
        {
            return (LanguageString)FindByPrimaryKey(typeof(LanguageString), id);
        }

        public static LanguageString[] FindAll() { return (LanguageString[])FindAll(typeof(LanguageString)); }
        #endregion
    }
}
