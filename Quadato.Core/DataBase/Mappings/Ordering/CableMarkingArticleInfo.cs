/*
 * Maps cable marking details for an ordering article as a joined subclass of PlugArticleInfo,
 * adding a marking string stored in its own table.
 */
using System;
using System.Runtime.Serialization;
using Castle.ActiveRecord;

namespace Quadato.Core.DataBase.Mappings.Ordering
{
  [Serializable, ActiveRecord("[ordering.ud_cable_marking_article_info]", Lazy=true)]
  public class CableMarkingArticleInfo : PlugArticleInfo
  {
    int _idCableMarkingArticleInfo;
    string _marking;

    public CableMarkingArticleInfo() {}
    /// <summary>
    /// The id is handed to the PlugArticleInfo constructor.
    /// </summary>
    public CableMarkingArticleInfo(int id) : base(id) {}
    public CableMarkingArticleInfo(SerializationInfo info, StreamingContext context) : base(info, context) {}

    /// <summary>
    /// JoinedKey names this table's column that joins to the base class row, so both rows share one
    /// key.
    /// </summary>
    [JoinedKey("id_cable_marking_article_info")]
    public virtual int IdCableMarkingArticleInfo
    {
      get { return _idCableMarkingArticleInfo; }
      set { _idCableMarkingArticleInfo = value; }
    }


    /// <summary>
    /// The marking column is limited to 20 characters.
    /// </summary>
    [Property("marking", Length=20)]
    public virtual string Marking
    {
      get { return _marking; }
      set { _marking = value; }
    }
  }
}
