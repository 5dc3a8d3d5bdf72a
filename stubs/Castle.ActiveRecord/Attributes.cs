// Stand-in for Castle ActiveRecord's mapping attributes: ActiveRecordStarter turns them into
// NHibernate mappings.
using System;

namespace Castle.ActiveRecord
{
    public enum PrimaryKeyType { Native, Assigned }
    public enum CascadeEnum { None, All, SaveUpdate, Delete }
    public enum ManyRelationCascadeEnum { None, All, AllDeleteOrphan, SaveUpdate, Delete }

    /// <summary>Maps a class to a table; Lazy lets NHibernate hand out proxies.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActiveRecordAttribute : Attribute
    {
        public ActiveRecordAttribute(string table) { Table = table; }
        public string Table { get; set; }
        public bool Lazy { get; set; }
    }

    /// <summary>The class is the base of joined subclasses (one table each, joined by key).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class JoinedBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute(PrimaryKeyType generator, string column) { Generator = generator; Column = column; }
        public PrimaryKeyAttribute(string column) : this(PrimaryKeyType.Native, column) { }
        public PrimaryKeyAttribute(PrimaryKeyType generator) : this(generator, null) { }
        public PrimaryKeyType Generator { get; set; }
        public string Column { get; set; }
    }

    /// <summary>The key column of a joined subclass's table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class JoinedKeyAttribute : Attribute
    {
        public JoinedKeyAttribute(string column) { Column = column; }
        public string Column { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyAttribute : Attribute
    {
        public PropertyAttribute() { }
        public PropertyAttribute(string column) { Column = column; }
        public string Column { get; set; }
        public bool NotNull { get; set; }
        public int Length { get; set; }
        public bool Unique { get; set; }
        public bool Update { get; set; } = true;
    }

    /// <summary>A many-to-one reference.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BelongsToAttribute : Attribute
    {
        public BelongsToAttribute() { }
        public BelongsToAttribute(string column) { Column = column; }
        public string Column { get; set; }
        public bool NotNull { get; set; }
        public CascadeEnum Cascade { get; set; }
    }

    /// <summary>A one-to-many bag; the key column is the child's reference to this class unless named.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HasManyAttribute : Attribute
    {
        public HasManyAttribute(Type mapType) { MapType = mapType; }
        public HasManyAttribute(Type mapType, string keyColumn, string table) : this(mapType) { ColumnKey = keyColumn; Table = table; }
        public Type MapType { get; set; }
        public string ColumnKey { get; set; }
        public string Table { get; set; }
        public bool Lazy { get; set; }
        public bool Inverse { get; set; }
        public ManyRelationCascadeEnum Cascade { get; set; }
    }

    /// <summary>A many-to-many bag through a link table.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class HasAndBelongsToManyAttribute : HasManyAttribute
    {
        public HasAndBelongsToManyAttribute(Type mapType) : base(mapType) { }
        public string ColumnRef { get; set; }
    }
}
