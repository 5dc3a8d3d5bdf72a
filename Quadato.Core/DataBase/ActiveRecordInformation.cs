/*
 * Builds a text listing of the ActiveRecord configuration section. It writes a header, then one
 * "name : value" line for each child setting, with each value cut before any "User ID" text. It
 * returns an empty string when the "activeRecord" section is absent or is not an
 * IConfigurationSource.
 */
using System;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using System.Configuration;
using Castle.Core.Configuration;

namespace Quadato.Core.DataBase
{
    public static class ActiveRecordInformation
    {
        public static string GetConfiguration()
        {
            IConfigurationSource source = ConfigurationManager.GetSection("activeRecord") as IConfigurationSource;
            if (source == null)
                return string.Empty;
            string items = "ActiveRecordConfiguration:\n";
            IConfiguration configuration = source.GetConfiguration(typeof(ActiveRecordBase));
            string txt;
            foreach(IConfiguration c in configuration.Children)
            {
                txt =  c.Value;
                // The value is cut before "User ID" only where text precedes it.
                if (txt.IndexOf("User ID") > 0)
                {
                    // Example: "Data Source=x;User ID=y;Password=z" becomes "Data Source=x;", so
                    // every key after "User ID" is dropped too.
                    txt = txt.Substring(0, txt.IndexOf("User ID"));
                }
                    items += string.Format("{0} : {1}\n", c.Name, txt);
            }
            return items;
        }
    }
}
