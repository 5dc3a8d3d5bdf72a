using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Razor;
using Razor.SnapIns;
using Razor.Configuration;

using Quadato.Api.Core.Settings;

namespace Quadato.Utils.Core.Settings
{
	/// <summary>
	/// Category contains sub-categories onlyl
	/// </summary>
	public class DictionarySettings : SimpleSettings
	{
		#region Constructor
		/// <summary>
		/// Constructor 1
		/// </summary>
		/// <param name="a_name">Category name</param>
		/// <param name="a_isUserOptions">Type of category, User or Common options</param>
		public DictionarySettings(string a_name, bool a_isUserOptions) : base(a_name, a_isUserOptions)
		{
		}

		/// <summary>
		/// Constructor 2
		/// </summary>
		/// <param name="a_name">Category name</param>
		/// <param name="a_parent">Parent category</param>
		public DictionarySettings(string a_name, SimpleSettings a_parent) : base(a_name, a_parent)
		{
		}

		/// <summary>
		/// Constructor 3
		/// </summary>
		/// <param name="configuration">Configuration to use</param>
		/// <param name="a_name">Category name</param>
		/// <param name="a_parent">Parent category</param>
		public DictionarySettings(XmlConfiguration configuration, string a_name, SimpleSettings a_parent) : base(configuration, a_name, a_parent)
		{
		}
		#endregion

		#region Public members
		/// <summary>
		/// Get all dict keys
		/// </summary>
		public string[] Keys
		{
			get
			{
				ArrayList aKeys = new ArrayList();
				XmlConfiguration configuration;

				// A custom configuration takes precedence over both the common and the per-user
				// store.
				if (null != CustomXmlConfiguration) // look in custom
				{
					configuration = CustomXmlConfiguration;
				}
				else
				{	// look in common
					// User options read only the per-user store and replace the common store
					// rather than merging with it, so common entries are never consulted for a
					// user category.
					configuration = SnapInHostingEngine.Instance.CommonConfiguration;
					if (_isUserOptions) // look in user for overwriting
						configuration = SnapInHostingEngine.Instance.LocalUserConfiguration;
				}
				// The assert is compiled only into debug builds and does not guard release builds.
				System.Diagnostics.Debug.Assert(configuration != null);
				XmlConfigurationCategory category = configuration.Categories[Id.ToString()];
				// A category that was never installed yields an empty array rather than null.
				if (category == null)
					return new string[0];
				// Each key is a sub-category under this category's Id, so keys come back in the
				// order of those sub-categories.
				foreach(XmlConfigurationCategory cat in category.Categories)
				{
					aKeys.Add(cat.ElementName);
				}
				return (string[])aKeys.ToArray(typeof(string));
			}
		}
		
		/// <summary>
		/// Is value exist in xml
		/// </summary>
		/// <param name="a_keyName">Xml value name</param>
		/// <returns>Value</returns>
		public bool IsSettings(string a_keyName)
		{
			XmlConfiguration configuration;
			
			if (null != CustomXmlConfiguration) // look in custom
			{
				configuration = CustomXmlConfiguration;
			}
			else 
			{	// look in common
				configuration = SnapInHostingEngine.Instance.CommonConfiguration;
				if (_isUserOptions) // look in user for overwriting
					configuration = SnapInHostingEngine.Instance.LocalUserConfiguration;
			}
			// Unlike Keys and Remove, a missing configuration is reported as absent instead of
			// asserted.
			if (configuration == null)
				return false;

			XmlConfigurationCategory category = configuration.Categories[Id.ToString()];
			if (category == null)
				return false;
			// The entry exists only when a sub-category with exactly this key is found.
			return null != category.Categories[a_keyName];
		}

		/// <summary>
		/// Installs new configuration category along with all underlying information within the specified object.
		/// </summary>
		/// <param name="a_object">The object to store in the settings management.</param>
		/// <param name="a_keyName">Key name</param>
		/// <returns><b>true</b> if installation succeeded, otherwise <b>false</b></returns>
		/// 
		public bool Install(ISettingsSerializable a_object, string a_keyName)
		{
			// The entry is stored as a child of this category, so it lands in the same store this
			// category resolves to.
			SimpleSettings settings = new SimpleSettings(a_keyName, this);
			return settings.Install(a_object);
		}

		/// <summary>
		/// Reads all object-specific settings into the current object instance.
		/// </summary>
		/// <param name="configuration">Configuration to read from</param>
		/// <param name="a_object">The configurable object instance.</param>
		/// <param name="a_keyName">Key name</param>
		/// <returns><b>true</b> if the settings have been read successfully, otherwise <b>false</b>.</returns>
		/// <remarks>The specified object has to be installed beforehand, using <see cref="SimpleSettings.Install"/>.</remarks>
		public bool Read(XmlConfiguration configuration, ISettingsSerializable a_object, string a_keyName)
		{
			// The child reads from the given configuration, not from the store this category would
			// choose.
			SimpleSettings simpleSettings = new SimpleSettings(configuration, a_keyName, this);
			return simpleSettings.Read(a_object);
		}

		/// <summary>
		/// Persists all object-specific settings within the current configuration
		/// (<see cref="SimpleSettings.CustomXmlConfiguration" /> or user configuration settings).
		/// </summary>
		/// <param name="a_object">The configurable object instance.</param>
		/// <param name="a_keyName">Key name</param>
		/// <returns><b>true</b> if the settings have been written successfully, otherwise <b>false</b>.</returns>
		public bool Write(ISettingsSerializable a_object, string a_keyName)
		{
			SimpleSettings settings = new SimpleSettings(a_keyName, this);
			return settings.Write(a_object);
		}

		/// <summary>
		/// Removes every dictionary with specified id and all underliying information.
		/// </summary>
		/// <param name="a_keyName">Key name</param>
		/// <returns><b>true</b> if the entry has been removed, otherwise <b>false</b>.</returns>
		public bool Remove(string a_keyName)
		{
			XmlConfiguration configuration;
			
			if (null != CustomXmlConfiguration) // look in custom
			{
				configuration = CustomXmlConfiguration;
			}
			else // look in common
			{
				configuration = SnapInHostingEngine.Instance.CommonConfiguration;
				if (_isUserOptions) // look in user for overwriting
					configuration = SnapInHostingEngine.Instance.LocalUserConfiguration;
			}
			System.Diagnostics.Debug.Assert(configuration != null);
			
			XmlConfigurationCategory category = configuration.Categories[Id.ToString()];
			if (category == null)
				return false;
			// Only the named entry is removed; this category stays even when it ends up empty.
			category = category.Categories[a_keyName];
			if (category != null)
			{
				category.Remove();
				return true;
			}
			// Reaching here means the category exists but holds no entry with this key.
			return false;
		}
		#endregion
	}
}
