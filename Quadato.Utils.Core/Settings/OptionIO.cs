using System;
using System.Collections;
using System.Collections.Specialized;

namespace Quadato.Utils.Core.Settings
{
	/// <summary>
	/// Utility class for reading/writing option values.
	/// </summary>
	public static class OptionIO
	{
		#region Methods

		/// <summary>
        /// Reads the value of an option from the local user or the common configuration.
        /// </summary>
        /// <param name="a_pathCategory">Path of the category that contains the option.</param>
        /// <param name="a_isUserOption"><see langword="true"/>, if user option otherwise <see langword="false"/>.</param>
        /// <param name="a_nameOption">Name which identifies the option.</param>
        /// <returns>Value or <see langword="null"/> if the option could not be found.</returns>
        static public Object ReadOption(string a_pathCategory, string a_nameOption, bool a_isUserOption)
        {
            Object value = null;

            // Reading passes false so a missing category yields null instead of being created as a
            // side effect of a lookup.
            Razor.Configuration.XmlConfigurationCategory category = getCategory(a_pathCategory, a_isUserOption, false);
            if (category != null)
            {
                // The single-argument indexer only looks the option up, so an unknown name leaves
                // value null and nothing is added to the category.
                Razor.Configuration.XmlConfigurationOption option = category.Options[a_nameOption];
                if (option != null)
                {
                    value = option.Value;
                }
            }

            return (value);
        } // public static Object ReadOption(string a_pathCategory, string a_nameOption, bool a_isUserOption)

        /// <summary>
        /// Sets the value of an option within the local user or the common configuration.
        /// </summary>
        /// <param name="a_pathCategory">Path of the category that contains the option.</param>
        /// <param name="a_isUserOption"><see langword="true"/>, if user option otherwise <see langword="false"/>.</param>
        /// <param name="a_nameOption">Name which identifies the option.</param>
        /// <param name="a_value">Value that will be saved.</param>
        /// <returns><see langword="true"/>, if value has been saved, otherwise <see langword="false"/>.</returns>
        static public bool WriteOption(string a_pathCategory, string a_nameOption, bool a_isUserOption, Object a_value)
        {
            // Writing passes true, so a missing category path is created before the option is set.
            Razor.Configuration.XmlConfigurationCategory category = getCategory(a_pathCategory, a_isUserOption, true);
            if (category != null)
            {
                // The second argument true creates the option when it is absent, so a write to a
                // new name still succeeds.
                Razor.Configuration.XmlConfigurationOption option = category.Options[a_nameOption, true];
                if (option != null)
                {
                    option.Value = a_value;
                    // False is returned only when no category or option could be obtained, for
                    // example when no hosting engine instance exists.
                    return (true);
                }
            }

          return (false);
        } // public static bool WriteOption(string a_pathCategory, string a_nameOption, bool a_isUserOption, Object a_value)

        /// <summary>
        /// Reads the values of a category from the local user or the common configuration.
        /// </summary>
        /// <param name="a_pathCategory">Path of the category the values shall be read from.</param>
        /// <param name="a_isUserOption"><see langword="true"/>, if user option otherwise <see langword="false"/>.</param>
        /// <returns>Dictionary with name value pairs.</returns>
        static public IDictionary ReadOptions(string a_pathCategory, bool a_isUserOption)
        {
            // An empty dictionary, never null, is returned when the category does not exist or the
            // engine is not running.
            ListDictionary options = new ListDictionary();

            Razor.Configuration.XmlConfigurationCategory category = getCategory(a_pathCategory, a_isUserOption, false);
            if (category != null)
            {
                foreach (Razor.Configuration.XmlConfigurationOption option in category.Options)
                {
                    // Add throws on a duplicate key, so two options with the same element name in
                    // one category would abort the read.
                    options.Add(option.ElementName, option.Value);
                }
            }
            
            return (options);
        } // public static IDictionary ReadOptions(string a_pathCategory, bool a_isUserOption)

        /// <summary>
        /// Reads the values of a category from the specified configuration.
        /// </summary>
        /// <param name="pathCategory">Path of the category the values shall be read from.</param>
        /// <param name="configuration">xml configuration</param>
        /// <returns>Dictionary with name value pairs.</returns>
        static public IDictionary ReadOptions(string pathCategory, Razor.Configuration.XmlConfiguration configuration)
        {
            // Like the user and common overload, this returns an empty dictionary rather than null
            // when the category is missing.
            ListDictionary options = new ListDictionary();

            Razor.Configuration.XmlConfigurationCategory category = getCategory(configuration, pathCategory, false);
            if (category != null)
            {
                foreach (Razor.Configuration.XmlConfigurationOption option in category.Options)
                {
                    options.Add(option.ElementName, option.Value);
                }
            }

            return (options);
        }

        /// <summary>
        /// Sets the values of a category within the local user or the common configuration.
        /// </summary>
        /// <param name="a_pathCategory">Path of the category where the values will be saved.</param>
        /// <param name="a_isUserOption"><see langword="true"/>, if user option otherwise <see langword="false"/>.</param>
        /// <param name="a_values">Dictionary with name value pairs.</param>
        /// <returns><see langword="true"/>, if value has been saved, otherwise <see langword="false"/>.</returns>
        static public bool WriteOptions(string a_pathCategory, bool a_isUserOption, IDictionary a_values)
        {
            Razor.Configuration.XmlConfigurationCategory category = getCategory(a_pathCategory, a_isUserOption, true);
            if (category != null)
            {
                // A null dictionary throws here, after the category has been created by the
                // lookup above.
                foreach (DictionaryEntry entry in a_values)
                {
                    // Each key is cast to string, so a non-string key throws an invalid cast
                    // part-way through and earlier entries stay written.
                    Razor.Configuration.XmlConfigurationOption option = category.Options[(string) entry.Key, true];
                    if (option != null)
                    {
                        option.Value = entry.Value;
                    }
                }
                // True only means the category was available; it does not report whether every
                // entry found or created its option.
                return (true);
            }

            return (false);
        } // public static bool WriteOptions(string a_pathCategory, bool a_isUserOption, IDictionary a_values)

		/// <summary>
		/// Sets the values of a category within the configuration file.
		/// </summary>
		/// <param name="xmlConfiguration">xml configuration</param>
		/// <param name="a_pathCategory">Path of the category where the values will be saved.</param>
		/// <param name="a_values">Dictionary with name value pairs.</param>
		/// <returns><see langword="true"/>, if value has been saved, otherwise <see langword="false"/>.</returns>
		static public bool WriteOptions(Razor.Configuration.XmlConfiguration xmlConfiguration, string a_pathCategory, IDictionary a_values)
		{
			if ( xmlConfiguration == null )
			{
				throw new ArgumentNullException("xmlConfiguration");
			}

			Razor.Configuration.XmlConfigurationCategory category = getCategory(xmlConfiguration, a_pathCategory, true);
			if ( category != null )
			{
				// Entries are applied in the dictionary's enumeration order, and a failure leaves
				// the entries already applied in place.
				foreach (DictionaryEntry entry in a_values)
				{
					Razor.Configuration.XmlConfigurationOption option = category.Options[(string) entry.Key, true];
					if ( option != null )
					{
						option.Value = entry.Value;
					}
				}
				return (true);
			}

			return (false);
		}

        /// <summary>
        /// Checks whether a category is valid or not.
        /// </summary>
        /// <param name="a_pathCategory">Path of the category.</param>
        /// <param name="a_isUserOption"><see langword="true"/>, if user option otherwise <see langword="false"/>.</param>
        /// <returns><see langword="true"/>, if valid category, otherwise <see langword="false"/>.</returns>
        static public bool IsCategory(string a_pathCategory, bool a_isUserOption)
        {
            Razor.Configuration.XmlConfigurationCategory category = getCategory(a_pathCategory, a_isUserOption, false);
            return(category != null);
        } // public static bool IsCategory(string a_pathCategory, bool a_isUserOption)

        /// <summary>
        /// Checks whether a category is valid or not.
        /// </summary>
        /// <param name="pathCategory">Path of the category.</param>
        /// <returns><see langword="true"/>, if valid category, otherwise <see langword="false"/>.</returns>
        static public bool IsCategory(string pathCategory, Razor.Configuration.XmlConfiguration xmlConfiguration)
        {
            Razor.Configuration.XmlConfigurationCategory category = getCategory(xmlConfiguration, pathCategory, false);
            return (category != null);
        }

        /// <summary>
        /// Checks whether an option is valid or not.
        /// </summary>
        /// <param name="a_pathCategory">Path of the category that contains the option.</param>
        /// <param name="a_nameOption">Name which identifies the option.</param>
        /// <param name="a_isUserOption"><see langword="true"/>, if user option otherwise <see langword="false"/>.</param>
        /// <returns><see langword="true"/>, if valid option, otherwise <see langword="false"/>.</returns>
        static public bool IsOption(string a_pathCategory, string a_nameOption, bool a_isUserOption)
        {
            Razor.Configuration.XmlConfigurationCategory category = getCategory(a_pathCategory, a_isUserOption, false);
            if (category != null)
            {
                Razor.Configuration.XmlConfigurationOption option = category.Options[a_nameOption];
                if (option != null)
                {
                    return (true);
                }
            }

            return (false);
        } // public static bool IsOption(string a_pathCategory, string a_nameOption, bool a_isUserOption)

		/// <summary>
		/// CopyConfigurationCategory
		/// </summary>
		static public void CopyConfigurationCategory(string category, Razor.Configuration.XmlConfiguration sourceConfiguration, Razor.Configuration.XmlConfiguration targetConfiguration)
		{
			if (string.IsNullOrEmpty(category))
			{
				throw new ArgumentException("null or empty", "category");
			}

			if (sourceConfiguration == null)
			{
				throw new ArgumentNullException("sourceConfiguration");
			}

			if (targetConfiguration == null)
			{
				throw new ArgumentNullException("targetConfiguration");
			}

			// A missing source category is skipped silently, so the target configuration is
			// neither created into nor changed.
			if (false == IsCategory(category, sourceConfiguration))
			{
				return;
			}

			// Only the options directly in the category are copied, as ReadOptions enumerates just
			// that category's option collection.
			IDictionary options = ReadOptions(category, sourceConfiguration);
			// Existing target options with the same names are overwritten; target options absent
			// from the source are kept.
			WriteOptions(targetConfiguration, category, options);
		}


		/// <summary>
		/// Gets category or creates it.
		/// </summary>
		/// <param name="a_pathCategory">Path of the category that shall be returned.</param>
		/// <param name="a_isUserOption"><see langword="true"/>, if user option otherwise <see langword="false"/>.</param>
		/// <param name="a_createIfNotExist"><see langword="true"/> if category >should be created.</param>
		/// <returns>The category, or <see langword="null"/> if the option could not be found.</returns>
		static private Razor.Configuration.XmlConfigurationCategory getCategory(string a_pathCategory, bool a_isUserOption, bool a_createIfNotExist)
		{
			// Without a running hosting engine there is no configuration to use, so every public
			// caller sees a not-found result.
			if (Razor.SnapIns.SnapInHostingEngine.Instance == null)
				return null;

			// The common configuration is the default and is replaced by the local user
			// configuration only when a user option is requested.
			Razor.Configuration.XmlConfiguration configuration = Razor.SnapIns.SnapInHostingEngine.Instance.CommonConfiguration;
			if (a_isUserOption)
			{
				configuration = Razor.SnapIns.SnapInHostingEngine.Instance.LocalUserConfiguration;
			}
			Razor.Configuration.XmlConfigurationCategory category = configuration.Categories[a_pathCategory, a_createIfNotExist];
			return (category);
		}

		/// <summary>
		/// Gets category.
		/// </summary>
		/// <param name="pathCategory">Path of the category that shall be returned.</param>
		/// <param name="createIfNotExist"><see langword="true"/> if category >should be created.</param>
		/// <returns>The category, or <see langword="null"/> if the option could not be found.</returns>
		static private Razor.Configuration.XmlConfigurationCategory getCategory(Razor.Configuration.XmlConfiguration configuration, string pathCategory, bool createIfNotExist)
		{
			// This overload also returns null without a hosting engine.
			if (Razor.SnapIns.SnapInHostingEngine.Instance == null)
				return null;

			// A null configuration throws here; the WriteOptions overload and
			// CopyConfigurationCategory check for it beforehand.
			Razor.Configuration.XmlConfigurationCategory category = configuration.Categories[pathCategory, createIfNotExist];
			return (category);
		}

		#endregion Methods
    }
}
