/*
 * Maps one row linking a casing to a connection block, with a flag for whether the link is for the
 * male connection, and offers the lookups built on it. Single records are found by primary key, by
 * casing and block ids through an HQL query, or by criteria on the mapped properties. GetCasings
 * and GetConnectionBlocks turn parameter sets into Item lists for selection. These return an empty
 * list when a required id is zero, and a single Item.Empty when the query finds nothing. Saving
 * runs the connection-block-casing business rules before the base save hook.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using System.Runtime.Serialization;
using Quadato.Core.Api;
using NHibernate.Expression;
using NHibernate.SqlCommand;

namespace Quadato.Core.DataBase
{
  namespace Mappings
  {
    /// <summary>
    /// Lazy=true lets NHibernate load this entity through proxies, which is why every mapped
    /// property is virtual.
    /// </summary>
    [Serializable, ActiveRecord("[sx_connection_block_casing]", Lazy=true)]
    public class ConnectionBlockCasing : CopyableActiveRecord
    {
      int _idConnectionBlockCasing;
      Mappings.Casing _casing;
      Mappings.ConnectionBlock _connectionBlock;
      private bool _isMaleConnectionCasing;

      public ConnectionBlockCasing()
      {
      }

      /// <summary>
      /// Passes serialization data to the base class so instances can be rebuilt by the
      /// serialization runtime.
      /// </summary>
      public ConnectionBlockCasing(SerializationInfo info, StreamingContext context)
        : base(info, context)
      {
      }

      [PrimaryKey(PrimaryKeyType.Native, "id_connection_block_casing")]
      public virtual int IdConnectionBlockCasing
      {
        get { return _idConnectionBlockCasing; }
        set { _idConnectionBlockCasing = value; }
      }

      [Property("is_male_connection_casing", NotNull=true)]
      public virtual bool IsMaleConnectionCasing
      {
        get { return _isMaleConnectionCasing; }
        set { _isMaleConnectionCasing = value; }
      }

      [BelongsTo("id_casing", NotNull=true)]
      public virtual Mappings.Casing Casing
      {
        get { return _casing; }
        set { _casing = value; }
      }

      [BelongsTo("id_connection_block", NotNull=true)]
      public virtual Mappings.ConnectionBlock ConnectionBlock
      {
        get { return _connectionBlock; }
        set { _connectionBlock = value; }
      }

      /// <summary>
      /// The business-rule check runs before the base OnSave, so the base save hook is only reached
      /// once the validator returns.
      /// </summary>
      protected override void OnSave()
      {
        DataBase.BusinessRules.ConnectionBlockCasingValidator.OnSave(this);
        base.OnSave();
      }

      public static Mappings.ConnectionBlockCasing[] FindAll()
      {
        return (Mappings.ConnectionBlockCasing[])ActiveRecordBase.FindAll(typeof(Mappings.ConnectionBlockCasing));
      }

      public static Mappings.ConnectionBlockCasing Find(int id)
      {
        return (Mappings.ConnectionBlockCasing)ActiveRecordBase.FindByPrimaryKey(typeof(Mappings.ConnectionBlockCasing), id);
      }

      public static Mappings.ConnectionBlockCasing Find(int idCasing, int idConnectionBlock)
      {
        // An id of zero counts as unset, so no query is run. For example, Find(5, 0) returns null
        // straight away.
        if(idCasing == 0 || idConnectionBlock == 0)
          return null;

        // These are unsaved stub entities that carry only their ids, so the query can compare by
        // entity without loading the real casing and block.
        Casing casing = new Casing();
        casing.IdCasing = idCasing;
        ConnectionBlock conBlock = new ConnectionBlock();
        conBlock.IdConnectionBlock = idConnectionBlock;

        HqlQueries.IsMaleConnectionCasingQuery query = new Quadato.Core.DataBase.HqlQueries.IsMaleConnectionCasingQuery();
        query.Casing = casing;
        query.ConnectionBlock = conBlock;

        object[] result = query.Execute();

        // No match gives null. If several rows match, only the first returned row is used.
        if(result == null || result.Length == 0)
          return null;
        return (ConnectionBlockCasing)result[0];
      }

      public static Mappings.ConnectionBlockCasing[] FindConnectionBlockCasing(ConnectionBlock aConBlock, Casing aCasing, bool aMaleConnection)
      {
        // FindAll applies all three equality criteria together, so a row must match the block, the
        // casing and the male flag.
        ICriterion[] crits = new ICriterion[] { 
        new EqExpression("ConnectionBlock", aConBlock),
        new EqExpression("Casing", aCasing),
        new EqExpression("IsMaleConnectionCasing",aMaleConnection)};
        return (Mappings.ConnectionBlockCasing[])ActiveRecordBase.FindAll(typeof(Mappings.ConnectionBlockCasing), crits);
      }

      public static Mappings.ConnectionBlockCasing[] FindConnectionBlockCasing(ConnectionBlock aConBlock, bool aMaleConnection)
      {
        ICriterion[] crits = new ICriterion[] { 
        new EqExpression("ConnectionBlock", aConBlock),
        new EqExpression("IsMaleConnectionCasing", aMaleConnection)};
        return (Mappings.ConnectionBlockCasing[])ActiveRecordBase.FindAll(typeof(Mappings.ConnectionBlockCasing), crits);
      }

      public static List<Quadato.Core.Api.Item> GetCasings(Quadato.Core.Api.QueryParams.ConnectionBlockCasingArticles parameters)
      {
        List<Quadato.Core.Api.Item> result = new List<Quadato.Core.Api.Item>();

        // All seven ids must be set. If any is zero, the empty list is returned before the query
        // runs.
        if(parameters.IdManufacturerPlugType == 0 || parameters.IdMaterialType == 0 || parameters.IdCodingType == 0 || parameters.IdSizeType == 0 || parameters.IdCaseShapeType == 0 || parameters.IdCaseType == 0 || parameters.IdPinAttachementType == 0)
          return result;

        Item[] items = Item.CreateItemsByIdName(new HqlQueries.ArticlesThroughConnectionBlockCasingQueries.HqlAllCasingsQuery
        {
          IsMaleConnectionCasing = parameters.IsMaleConnectionCasing,
          ManufacturerPlugType = parameters.ManufacturerPlugType,
          MaterialType = parameters.MaterialType,
          CodingType = parameters.CodingType,
          SizeType = parameters.SizeType,
          CaseShapeType = parameters.CaseShapeType,
          CaseType = parameters.CaseType
        }.Execute(), true);
        
        // An empty list means the parameters were incomplete. A list holding only Item.Empty means
        // the query ran but found no casings.
        if(items.Length == 0)
          result.Add(Item.Empty);
        else
          result.AddRange(items);

        return result;
      }

      public static List<Quadato.Core.Api.Item> GetConnectionBlocks(Quadato.Core.Api.QueryParams.ConnectionBlockCasingArticles parameters)
      {
        List<Quadato.Core.Api.Item> result = new List<Quadato.Core.Api.Item>();
        // Only the manufacturer plug type and pin attachment ids are required here. PoleCountType
        // is passed to the query whether it is set or not.
        if(parameters.IdManufacturerPlugType == 0 || parameters.IdPinAttachementType == 0)
          return result;

        Item[] items = Item.CreateItemsByIdName(new HqlQueries.ArticlesThroughConnectionBlockCasingQueries.HqlAllConnectionBlocksQuery
        {
          IsMaleConnectionCasing = parameters.IsMaleConnectionCasing,
          ManufacturerPlugType = parameters.ManufacturerPlugType,
          PinAttachementType = parameters.PinAttachementType,
          PoleCountType = parameters.PoleCountType
        }.Execute(), true);

        if(items.Length == 0)
          result.Add(Item.Empty);
        else
          result.AddRange(items);

        return result;
      }

      public static ConnectionBlockCasing FindFirstForManufacturerPlugType(ManufacturerPlugType manufacturerPlugType)
      {
        // The query returns ids only, capped to one row, and the entity is then loaded by primary
        // key. For example, ids = [42] leads to Find(42), and an empty array returns null.
        object[] ids = new HqlQueries.ConnectionBlockCasingIdByManufacturerPlugTypeQuery
        {
          ManufacturerPlugType = manufacturerPlugType,
          MaxResult = 1
        }.Execute();

        if(ids.Length == 0)
          return null;
        return Find((int)ids[0]);
      }
    }
  }
}
