using System;
using Castle.ActiveRecord;
using Quadato.Core.DataBase.Mappings;

namespace Quadato.Core.DataBase.Import.ImportClasses.Tools
{
    /// <summary>
    /// Empties the catalogue's article tables: casings, connection blocks, pins, pole types, clamps,
    /// accessories and their links. Names and types looked up by name stay.
    /// </summary>
    public static class ArticleTablesRemover
    {
        private static readonly Type[] ArticleTypes = {
            typeof(ConnectionBlockCasing), typeof(ConnectionBlockPin), typeof(ConnectionBlockPoleType),
            typeof(ClampAccessory), typeof(Clamp), typeof(Casing), typeof(ConnectionBlock), typeof(Pin), typeof(PoleType) };

        public static void RemoveAll()
        {
            ActiveRecordBase.Execute(session =>
            {
                session.CreateSQLQuery("delete from sx_clamp_accessory").ExecuteUpdate();
                foreach (Type type in ArticleTypes)
                    session.CreateQuery("delete from " + type.FullName).ExecuteUpdate();
                return 0;
            });
        }
    }
}
