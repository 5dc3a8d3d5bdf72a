/*
 * Maps a plug configuration row to an ActiveRecord entity that ties together one cable, a left and
 * right plug ending, and a list of wire records, along with status flags, descriptive fields and
 * prices. Prices are stored as integers scaled by RatioConstants.PRICE, and paired double
 * properties convert them for callers. Create puts a temporary GUID in IdForUser before the insert
 * and then replaces the field with the generated key. The static finders hand their work to query
 * classes or ActiveRecord lookups; the "oldest" finders return the first row or null. Clear
 * deletes the related records inside a new transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Castle.ActiveRecord;

using Quadato.Core.DataBase.BusinessRules;
using Quadato.Core.DataBase.Mappings.Ordering.HqlQueries;

using NHibernate.Expression;
using NHibernate.Util;

using QPin.Diagnostics;

using Expr = NHibernate.Expression.Expression;


namespace Quadato.Core.DataBase.Mappings.Ordering
{
    /// <summary>
    /// Plug configuration
    /// </summary>
    [
        Serializable,

        JoinedBase,
        ActiveRecord("[ordering.ud_plug_configuration]", Lazy=true)
    ]
    public class PlugConfiguration : CopyableActiveRecord
    {
        #region Fields

        private int _idPlugConfiguration;
        private string _idForUser;
        private DateTime _created;
        private bool _isOrdered;
        private bool _isP8Generated;
        private bool _isExcelGenerated;
        private CableInfo _cableInfo;
        private PlugEnding _leftEnding;
        private PlugEnding _rightEnding;
        /// <summary>
        /// A new instance starts with an empty list rather than null, so Clear can iterate and
        /// clear it without a null check.
        /// </summary>
        private IList _cableWireInfos = new ArrayList();
        private string _materialNumber;
        private int _orderPrice;
        private int _orderSpecialPrice;

        private int _seriesId;
        private int _catId;
        private string _description;
        private string _currency;
        private string _copperSurchargeCurrency;

        private int _cablePrice;

        private int _copperSurcharge;
        private int _cuttingCost;

        #endregion


        /// <summary>
        /// Hands the serialized data to the base class's deserialization constructor.
        /// </summary>
        public PlugConfiguration(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context) : 
            base(info, context)
        {
        }


        public PlugConfiguration()
        { }
    

    
        /// <summary>
        /// IdForUser is mapped as unique, so the insert needs a distinct value before the native
        /// key exists, and a fresh GUID provides one.
        /// </summary>
        public override void Create()
        {
            this._idForUser = Guid.NewGuid().ToString();
            base.Create();
            // After base.Create the native key has been assigned, so for a key of 42 the field
            // becomes "42"; this replaces the GUID on the object itself.
            this._idForUser = this._idPlugConfiguration.ToString();
        }
    

        [PrimaryKey(PrimaryKeyType.Native, "id_plug_configuration")]
        public virtual int IdPlugConfiguration
        {
            get { return _idPlugConfiguration; }
            set { this._idPlugConfiguration = value; }
        }


        /// <summary>
        /// Auxilary ID
        /// </summary>
        [Property("id_for_user", Unique=true, NotNull=false, Length=50)] 
        public virtual string IdForUser
        {
            get { return _idForUser; }
            set { this._idForUser = value; }
        }


        /// <summary>
        /// Update = false means this column is written on insert only. Create does not set Created,
        /// so the caller's value at insert time is the one kept.
        /// </summary>
        [Property("date_created", Update = false)] 
        public virtual DateTime Created
        {
            get { return _created; }
            set { this._created = value; }
        }


        [Property("is_ordered")]
        public virtual bool IsOrdered
        {
            get { return _isOrdered; }
            set { this._isOrdered = value; }
        }


        [Property("is_p8_generated")]
        public virtual bool IsP8Generated
        {
            get { return _isP8Generated; }
            set { this._isP8Generated = value; }
        }


        /// <summary>
        /// True if the Excel sheet were generated at least once for this product
        /// </summary>
        [Property("is_excel_generated")]
        public virtual bool IsExcelGenerated
        {
            get { return _isExcelGenerated; }
            set { this._isExcelGenerated = value; }
        }



        [Property("material_number", NotNull = false, Length = 50)] 
        public virtual string MaterialNumber
        {
            get { return _materialNumber; }
            set { this._materialNumber = value; }
        }


        /// <summary>
        /// This and the other Db-prefixed price properties hold the scaled integer that is stored;
        /// callers normally use the double wrapper properties further down.
        /// </summary>
        [Property("order_price", NotNull=false)] 
        public virtual int DbOrderPrice
        {
            get { return _orderPrice; }
            set { _orderPrice = value; }
        }

        [Property("order_special_price", NotNull=false)]
        public virtual int DbOrderSpecialPrice 
        {
            get { return _orderSpecialPrice; }
            set { _orderSpecialPrice = value; }
        }
        
        
        [Property("series_id", NotNull=false)]
        public virtual int SeriesId
        {
            get { return _seriesId; }
            set { _seriesId = value; }
        }

        [Property("cat_id", NotNull=false)]
        public virtual int CatId
        {
            get { return _catId; }
            set { _catId = value; }
        }

        [Property("description", NotNull=false, Length=255)]
        public virtual string Description
        {
            get { return _description; }
            set { this._description = value; }
        }


        /// <summary>
        /// The currency of price.
        /// </summary>
        [Property("currency", NotNull=false, Length=50)] 
        public virtual string Currency
        {
            get { return _currency; }
            set { this._currency = value; }
        }


        /// <summary>
        /// The currency for the copper surcharge.
        /// </summary>
        [Property("copper_surcharge_currency", NotNull=false, Length=50)] 
        public virtual string CopperSurchargeCurrency
        {
            get { return _copperSurchargeCurrency; }
            set { this._copperSurchargeCurrency = value; }
        }


        [Property("cable_price", NotNull=false)] 
        public virtual int DbCablePrice
        {
            get {return _cablePrice;}
            set { this._cablePrice = value; }
        }


        [Property("copper_surcharge", NotNull=false)] 
        public virtual int DbCopperSurcharge
        {
            get {return _copperSurcharge;}
            set { this._copperSurcharge = value; }
        }


        [Property("cutting_cost", NotNull=false)] 
        public virtual int DbCuttingCost
        {
            get { return _cuttingCost; }
            set { this._cuttingCost = value; }
        }


        public virtual double CablePrice
        {
            // Reading converts to double before dividing by RatioConstants.PRICE, so the
            // fractional part survives. Writing multiplies and casts to int, which truncates
            // toward zero rather than rounding; with a scale of 100, for example, 2.999 would be
            // stored as 299.
            get { return (double)DbCablePrice / RatioConstants.PRICE; }
            set { DbCablePrice = (int)(value * RatioConstants.PRICE); }
        }


        public virtual double CopperSurcharge
        {
            get { return (double)DbCopperSurcharge / RatioConstants.PRICE; }
            set { DbCopperSurcharge = (int)(value * RatioConstants.PRICE); }
        }


        public virtual double CuttingCost 
        { 
            get { return (double)DbCuttingCost / RatioConstants.PRICE; }
            set { DbCuttingCost = (int) (value * RatioConstants.PRICE); }
        }


        public virtual double OrderPrice
        {
            get { return ((double)DbOrderPrice / RatioConstants.PRICE); }
            set { DbOrderPrice = (int)(value * RatioConstants.PRICE); }
        }


        public virtual double OrderSpecialPrice
        {
            get { return ((double)DbOrderSpecialPrice / RatioConstants.PRICE); }
            set { DbOrderSpecialPrice = (int)(value * RatioConstants.PRICE); }
        }


        /// <see cref="CableInfo"/>
        [BelongsTo("id_cable_info")]
        public virtual CableInfo CableInfo
        {
            get { return _cableInfo; }
            set { _cableInfo = value; }
        }


        [BelongsTo("id_left_ending_info")]
        public virtual PlugEnding LeftEnding
        {
            get { return _leftEnding; }
            set { _leftEnding = value; }
        }


        [BelongsTo("id_right_ending_info")]
        public virtual PlugEnding RightEnding
        {
            get { return _rightEnding; }
            set { _rightEnding = value; }
        }


        /// <summary>
        /// Inverse = true leaves the foreign key to the CableWireInfo side. AllDeleteOrphan
        /// cascades saves and deletes and also removes entries that are dropped from the list.
        /// </summary>
        [HasMany(typeof(CableWireInfo), Inverse = true, Cascade=ManyRelationCascadeEnum.AllDeleteOrphan)]
        public virtual IList CableWireInfos
        {
            get { return _cableWireInfos; }
            set { _cableWireInfos = value; }
        }

        #region Queries


        /// <summary>
        /// Matches IdForUser exactly. Because that column is unique, at most one row can match.
        /// </summary>
        public static PlugConfiguration FindByIdForUser(string idForUser)
        {
            return
                (PlugConfiguration) ActiveRecordBase.FindOne(typeof (PlugConfiguration),
                                                             new ICriterion[] {
                                                                                  Expr.Eq("IdForUser", idForUser)
                                                                              });
        }

        /// <summary>
        /// The query's own ordering decides which row counts as oldest. Only element zero is used,
        /// and the method returns null when the query returns null or an empty array.
        /// </summary>
        public static PlugConfiguration GetOldestForP8()
        {
            GetOldestForP8 query = new GetOldestForP8();
            PlugConfiguration[] configs = query.Execute();

            PlugConfiguration result = null;

            if (configs != null && configs.Length > 0)
            {
                result = configs[0];
            }

            return result;
        }


        public static PlugConfiguration GetOldestForWorksheet()
        {
            PlugConfiguration result = null;

            // The QPinLogTimeSpan is disposed when the using block ends, so its span covers both
            // building and executing the query.
            using (
                QPinLogTimeSpan t =
                    new QPinLogTimeSpan("Working sheet. GetOldestForWorksheet function prepare query")) 
            {
                GetOldestForWorksheet query = new GetOldestForWorksheet();
                PlugConfiguration[] configs = query.Execute();
    
                if (configs != null && configs.Length > 0)
                {
                    result = configs[0];
                }
            }

            return result;
        }


        public static PlugConfiguration[] GetConfigurationsWithRectanglePlugs()
        {
            GetConfigurationsWithRectanglePlugs  query = new GetConfigurationsWithRectanglePlugs();
            return query.Execute();
        }


        public static PlugConfiguration[] GetLastTwentyConfigurations()
        {
            GetLastTwentyConfigurations query = new GetLastTwentyConfigurations();
            // Limits the result to at most twenty rows. The query class defines the order that
            // makes these the last ones.
            query.MaxResult = 20;

            return query.Execute();
        }

        #endregion


        public virtual void Clear()
        {
            // The transaction is separate from any surrounding one and rolls back on dispose. If
            // any Delete throws, VoteCommit is never reached and none of the deletions are kept.
            using (TransactionScope scope = new TransactionScope(TransactionMode.New, OnDispose.Rollback))
            {
                if (CableInfo != null)
                {
                    // The related record is deleted first and then the reference is set to null,
                    // so this object no longer points at a row that is gone.
                    CableInfo.Delete();
                    CableInfo = null;
                }

                if (LeftEnding != null)
                {
                    LeftEnding.Delete();
                    LeftEnding = null;
                }

                if (RightEnding != null)
                {
                    RightEnding.Delete();
                    RightEnding = null;
                }

                // Each wire record is deleted explicitly while the list is enumerated. The list is
                // cleared only afterwards, because changing an ArrayList during foreach throws
                // InvalidOperationException.
                foreach (CableWireInfo info in CableWireInfos)
                {
                    info.Delete();
                }

                CableWireInfos.Clear();

                scope.VoteCommit();
            }
        }


        /// <summary>
        /// The cable price divided by 100, so a CablePrice of 250.0 returns 2.5.
        /// </summary>
        public virtual double GetCorrectPriceAfterSave()
        {
            // CablePrice has already divided the stored integer by RatioConstants.PRICE, so the
            // stored value is divided by that scale and then by 100.
            return CablePrice / 100d;
        }


        public virtual void CheckP8Session(string hashedP8SessionId)
        {
            PlugConfigurationHasP8SessionValidator validator 
                = new PlugConfigurationHasP8SessionValidator();
            // Whether a mismatch throws or is only reported depends on the validator; this method
            // just passes in the instance and the hashed session id.
            validator.CheckThatP8SessionMathesTheUser(this, hashedP8SessionId);
        }


        #region Find functions

        /// <summary>
        /// The new modifier hides the inherited Find so that callers get a typed PlugConfiguration
        /// instead of a base object.
        /// </summary>
        public static new PlugConfiguration Find(int plugConfigurationId)
        {
            return (PlugConfiguration)FindByPrimaryKey(typeof(PlugConfiguration), plugConfigurationId);
        }

        public static PlugConfiguration[] FindByDescription(string description)
        {
            // Uses an exact equality match on Description and returns every matching configuration
            // as an array.
            return (PlugConfiguration[])FindAll(typeof(PlugConfiguration), 
                new EqExpression("Description", description));
        }

        #endregion

    }
}
