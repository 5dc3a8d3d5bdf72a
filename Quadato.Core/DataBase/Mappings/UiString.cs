/*
 * Maps sd_ui_string rows, which hold a text per language, and converts each one to a string for
 * the current language. Each instance built through the parameterless constructor registers itself
 * with LanguageManager. The implicit conversion returns the German or English column when the
 * current language matches and that value is non-empty. Otherwise it returns the default text
 * behind LanguageManager's not-translated prefix.
 */
using System;
using System.Runtime.Serialization;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings
{
    /// <summary>
    /// UiString.
    /// </summary>
    [ActiveRecord("[sd_ui_string]", Lazy = true), Serializable]
    public class UiString : CopyableActiveRecord
    {
        #region INNER FIELDS

        private string _idUiString;
        /// <summary>
        /// Default has no Property attribute, so this text is neither read from nor written to the
        /// table; it only comes from code.
        /// </summary>
        private string _default;
        private string _en;
        private string _de;

        #endregion INNER FIELDS

        public static implicit operator string(UiString us)
        {
            switch (LanguageManager.CurrentLanguage) {
            case LanguageManager.Languages.De:
                // Empty and null both fall through to the prefixed default. Example: with language
                // En and EN set to "", the result is the prefix followed by the default text.
                if (us._de != "" && us._de != null)
                    return us._de;
                break;
            case LanguageManager.Languages.En:
                if (us._en != "" && us._en != null)
                    return us._en;
                break;
            }

            // A null default formats as an empty string, so the result is the prefix alone; a null
            // us throws before reaching this point.
            return string.Format("{0}{1}", LanguageManager.NotTranslatedStringPrefix,
                us._default);
        }

        #region CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UiString()
        {
            // Registration happens only here. The deserialization constructor does not chain to
            // this(), so deserialized instances are not registered.
            LanguageManager.Register(this);
        }

        public UiString(string id) : this()
        {
            _idUiString = id;
        }

        public UiString(string id, string defaultValue):this(id) {
            _default = defaultValue;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">SerializationInfo.</param>
        /// <param name="context">StreamingContext.</param>
        public UiString(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        /// <summary>
        /// Id.
        /// </summary>
        [PrimaryKey(Castle.ActiveRecord.PrimaryKeyType.Assigned, Column = "id_ui_string")]
        public virtual string IdUiString
        {
            // The key is Assigned, so the id must be set, for example through UiString(string),
            // before the row is saved.
            get { return _idUiString; }
            set { _idUiString = value; }
        }
        /// <summary>
        /// Default value.
        /// </summary>
        public virtual string Default
        {
            get { return _default; }
            // The setters turn null into an empty string, so after any set the null and empty
            // checks in the conversion behave the same.
            set { if (value == null) _default = ""; else _default = value;  }
        }

        /// <summary>
        /// German value.
        /// </summary>
        [Property("lang_de", NotNull = false, Length = 100)]
        public virtual string DE
        {
            get { return _de; }
            set {
                if (value == null)
                    _de = ""; else _de = value;
            }
        }

        /// <summary>
        /// English value.
        /// </summary>
        [Property("lang_en", NotNull = false, Length = 100)]
        public virtual string EN
        {
            get { return _en; }
            set
            {
                if (value == null)
                    _en = ""; else _en = value;
            }
        }

        #endregion PROPERTIES
    }
}
