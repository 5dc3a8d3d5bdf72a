using System;
using Quadato.Api.Core;
using Razor.Configuration;
using Quadato.Api.Core.Settings;
using Razor.SnapIns;
using System.Reflection;

using System.ComponentModel;


namespace Quadato.Utils.Core.Settings
{
	/// <summary>
	/// Simple settings class
	/// </summary>
	public class SimpleSettings : IIdentifiable
	{
		/// <summary>
		/// Settings name
		/// </summary>
		protected string				_name = "Unknown";
		protected Identifier			_id		= null;
		protected bool					_isUserOptions = false;
		protected bool					_isHidden = false;
		protected SimpleSettings		_parent = null;

		private readonly XmlConfiguration _customXmlConfiguration;

		///    <summary>
		///    Determines if this setting is a user setting (default = false).
		///    </summary>
		///    <value><para>Determines if this setting is a user setting or not.</para></value>
		public bool IsUserOptions { get { return _isUserOptions; } }

		/// <summary>
		/// Creates top level settings.
		/// </summary>
		/// <param name="a_name"></param>
		/// <param name="a_isUserOptions"></param>
		public SimpleSettings(string a_name, bool a_isUserOptions)
		{
			// The backslash separates parent and child in Id, so it is refused in names.
			if (a_name.IndexOf("\\") != -1)
			{
				throw new ArgumentException("Illegal character '\\' in path");
			}
			_name = a_name;
			_id = new Identifier(_name);
			_isUserOptions = a_isUserOptions;
			_parent = null;
		}

		public SimpleSettings(XmlConfiguration customXmlConfiguration, string a_name, SimpleSettings a_parent)
		{
			if (a_name.IndexOf("\\") != -1)
			{
				throw new ArgumentException("Illegal character '\\' in path");
			}
			_customXmlConfiguration = customXmlConfiguration;
			_name = a_name;
			_id = new Identifier(_name);
			// A child always takes the user or common store from its parent; a null parent throws
			// here.
			_isUserOptions = a_parent.IsUserOptions;
			_parent = a_parent;
		}

		/// <summary>
		/// Creates settings below a parent.
		/// </summary>
		/// <param name="a_name"></param>
		/// <param name="a_parent"></param>
		public SimpleSettings(string a_name, SimpleSettings a_parent)
			: this(null, a_name, a_parent)
		{
			// This one is required for implicite virtual constructors 
		}

		/// <summary>
		/// Read 
		/// </summary>
		/// <param name="a_object"></param>
		/// <returns></returns>
		public bool Read(ISettingsSerializable a_object)
		{
			// Reset
			a_object.Reset();

			// Reading creates the category if it is missing.
			XmlConfigurationCategory category = getCategory(true);
			category.Hidden = _isHidden;
			System.Diagnostics.Debug.Assert(category != null);

			PropertyDescriptorCollection col = TypeDescriptor.GetProperties(a_object);
			foreach (PropertyDescriptor property in col)
			{
				AttributeCollection attributes = property.Attributes;
				// Properties marked not browsable or read-only are neither read nor written.
				if (attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.No) || property.IsReadOnly)
					continue;

				TypeConverter converter = property.Converter;
				// Find value
				XmlConfigurationOption item = category.Options[property.Name];
				if (item != null)
				{
					// Stored text is parsed with the invariant culture, matching Write, so values
					// do not depend on the user's locale; a raw value stored by Install is set as it is.
					property.SetValue(a_object, item.Value is string ? converter.ConvertFromInvariantString((string)item.Value) : item.Value);
				}
			}

			return true;
		}

		public bool Install(Quadato.Api.Core.Settings.ISettingsSerializable a_object)
		{
			// Reset
			a_object.Reset();

			XmlConfigurationCategory category = getCategory(true);
			category.Hidden = _isHidden;
			System.Diagnostics.Debug.Assert(category != null);

			PropertyInfo[] propInfo = a_object.GetType().GetProperties();

			foreach (PropertyInfo property in propInfo)
			{
				// Only options not yet stored are added, so existing values are kept; unlike Read
				// and Write all public properties count and the raw value is stored.
				if (category.Options[property.Name] == null)
				{
					XmlConfigurationOption option = category.Options[property.Name, true];
					option.Hidden = _isHidden;
					option.Value = property.GetValue(a_object, null);
				}
			}

			return true;
		}

		public bool Write(Quadato.Api.Core.Settings.ISettingsSerializable a_object)
		{
			XmlConfigurationCategory category = getCategory(true);
			category.Hidden = _isHidden;
			System.Diagnostics.Debug.Assert(category != null);

			PropertyDescriptorCollection col = TypeDescriptor.GetProperties(a_object);
			foreach (PropertyDescriptor property in col)
			{
				AttributeCollection attributes = property.Attributes;
				if (attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.No) || property.IsReadOnly)
					continue;

				TypeConverter converter = property.Converter;
				string value = "";
				object v = property.GetValue(a_object);
				// A null property value is stored as an empty string.
				if (v != null)
				{
					value = converter.ConvertToInvariantString(v);
				}

				XmlConfigurationOption option = category.Options[
					property.Name,
					true,
					value];

				option.Hidden = _isHidden;
				option.Value = value;
			}
			return true;
		}

		public bool Exists()
		{
			XmlConfigurationCategory category = getCategory(false);
			return (category != null);
		}

		protected XmlConfigurationCategory getCategory(bool a_createIfNotFound)
		{
			XmlConfiguration config;
			// A custom configuration takes precedence over the common and user stores.
			if (CustomXmlConfiguration != null)
			{
				config = CustomXmlConfiguration;
			}
			else
			{
				config = SnapInHostingEngine.Instance.CommonConfiguration;
				if (_isUserOptions)
				{
					config = SnapInHostingEngine.Instance.LocalUserConfiguration;
				}
			}
			System.Diagnostics.Debug.Assert(config != null);

			if (_parent != null)
			{
				// Only the parent's Id is used as a top-level category name, so for a grandchild
				// the path "a\b" becomes one category name; with a_createIfNotFound false a
				// missing parent yields null, and so does this category.
				XmlConfigurationCategory cat = config.Categories[_parent.Id.ToString(), a_createIfNotFound];
				System.Diagnostics.Debug.Assert(config != null);
				return cat == null ? null : cat.Categories[_name, a_createIfNotFound];
			}

			return config.Categories[_name, a_createIfNotFound];
		}

		public Identifier Id
		{
			get
			{
				if (_parent != null)
				{
					// Built on every call, e.g. parent "A" and name "B" give "A\B".
					return new Identifier(_parent.Id.ToString() + "\\" + _name);
				}
				else return _id;
			}
		}

		protected XmlConfiguration CustomXmlConfiguration
		{
			get { return _customXmlConfiguration; }
		}
	}
}
