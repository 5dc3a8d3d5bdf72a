/*
 * Maps rows of the sd_file_name table to lazily loaded ActiveRecord objects, each holding a
 * native-key id and a required name. Static helpers list all rows, fetch one by key, or look one
 * up by name and optionally insert it.
 */
using System;
using NHibernate.Expression;
using Castle.ActiveRecord;
using System.Runtime.Serialization;
using System.IO;

namespace Quadato.Core.DataBase.Mappings
{
  [Serializable]
  [ActiveRecord("[sd_file_name]", Lazy = true)]
  public class FileName : CopyableActiveRecord
  {
    
    private int _idFileName;
    private string _fileName;

    public FileName() : base() { }
    /// <summary>
    /// Serialization constructor that hands the stored state to the base class, matching the
    /// Serializable attribute.
    /// </summary>
    public FileName(SerializationInfo info, StreamingContext context) : base(info, context) { }

    [
    PrimaryKey(PrimaryKeyType.Native, "id_file_name")
    ]
    public virtual Int32 IdFileName 
    {
      get 
      { 
        return _idFileName;
      }
      set
      {
        _idFileName = value;
      }
    }

    [Property("file_name", NotNull = true, Length = 50)]
    public virtual String Name
    {
      get
      {
        return _fileName;
      }
      set
      {
        _fileName = value;
      }
    }

    public static FileName[] FindAll()
    {
      return (FileName[])FileName.FindAll(typeof(FileName));
    }

    public static new FileName Find(int id)
    {
        return (FileName)ActiveRecordBase.FindByPrimaryKey(typeof(FileName), id);
    }

    public static FileName FindByTypeName(string aValue, bool aCreateIfNotFound)
    {
      ICriterion[] parms = new ICriterion[1];
      // LIKE is built from aValue as given, so any % or _ it contains act as wildcards.
      parms[0] = Expression.Like("Name", aValue);

      FileName result = ActiveRecordBase.FindOne(typeof(FileName), parms) as FileName;

      // An unmatched name with aCreateIfNotFound true is inserted at once via Create and then
      // returned; with false, null is returned.
      if ((result == null) && aCreateIfNotFound)
      {
        result = new FileName();
        result.Name = aValue;
        result.Create();
      }

      return result;
    }

  }
}
