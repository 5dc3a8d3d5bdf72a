using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;

namespace Quadato.Utils.Core.Resources
{
	/// <summary>
	/// a simple ini-file reader.
	/// </summary>
	/// <remarks>
	/// this class has been implemented only for reading. for using it for all times, it should be modularized
	/// </remarks>
	public class IniFile
	{        /// <summary>
		/// holds all sections
		/// </summary>
		private SortedDictionary<string, Section> _sections = new SortedDictionary<string, Section>();
		/// <summary>
		/// matches a section header line
		/// </summary>
		private Regex _sectionHeaderRegex = new Regex(@"^\[\w*\]$");

		/// <summary>
		/// simple constructor
		/// </summary>
		public IniFile()
		{
		}

		/// <summary>
		/// constructor with readings from a configuration <paramref name="stream"/>
		/// </summary>
		/// <param name="stream"></param>
		public IniFile(Stream stream)
		{
			// The stream is closed by read, because the StreamReader owns it.
			read(stream);
		}

		/// <summary>
		/// constructor with readings from a configuration-<paramref name="path"/>
		/// </summary>
		/// <param name="path"></param>
		public IniFile(string path)
		{
			if (!File.Exists(path))
				throw new System.IO.FileNotFoundException(string.Format("Couldn't find file '{0}'", path));
			using (System.IO.FileStream stream = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
				read(stream);
		}

		/// <summary>
		/// actually, reads a configuration <paramref name="stream"/>
		/// </summary>
		/// <param name="stream"></param>
		private void read(System.IO.Stream stream)
		{
			using(StreamReader reader = new StreamReader(stream))
			{
				IniFile.Section currentSection = null;
				string currentLine = reader.ReadLine();
				while (currentLine != null)
				{
					// Only word characters are allowed between the brackets, so "[my section]" or
					// "[a.b]" is not a header and its lines go to the previous section.
					if (_sectionHeaderRegex.IsMatch(currentLine))
					{
						string sectionName = currentLine.Trim(new char[] { '[', ']' });
						// The indexer creates the section on first sight, so a header with no
						// entries still yields an empty section.
						currentSection = this[sectionName];
					}
					// Lines before the first header are dropped.
					if (currentSection != null)
					{
						// A value that itself contains '=' splits into more than two parts and the
						// whole line is skipped; keys and values are not trimmed, so "a = b"
						// stores key "a " and value " b".
						string[] keyvalue = currentLine.Split(new char[] { '=' });
						if (keyvalue.Length == 2)
						{
							// A repeated key within a section keeps the last value read.
							currentSection[keyvalue[0]] = keyvalue[1];
						}
					}
					currentLine = reader.ReadLine();
				}
			}
		}

		/// <summary>
		/// gets the requested <paramref name="section"/> (or empty)
		/// </summary>
		/// <param name="section"></param>
		/// <returns></returns>
		public Section this[string section]
		{
			get
			{
				// Reading an unknown section adds it as an empty section, so the getter changes
				// the section list.
				if (_sections.ContainsKey(section))
					return _sections[section];
				else
				{
					Section newSection = new Section();
					newSection.Name = section;
					_sections[section] = newSection;
					return newSection;
				}
			}
			set
			{
				_sections[section] = value;
			}
		}

		/// <summary>
		/// gets the requested <paramref name="parameter"/> (or empty) from the requested <paramref name="section"/>
		/// </summary>
		/// <param name="section"></param>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public string this[string section, string parameter]
		{
			get
			{
				// Unlike the section indexer, this getter does not add the missing section.
				if (_sections.ContainsKey(section))
					return _sections[section][parameter];
				else return string.Empty;
			}
			set
			{
				Section sectionInstance;
				if (_sections.ContainsKey(section))
					sectionInstance = _sections[section];
				else
				{
					// Writing to an unknown section creates it, so a value can be set before any
					// section is read.
					sectionInstance = new Section();
					sectionInstance.Name = section;
					_sections[section] = sectionInstance;
				}
				sectionInstance[parameter] = value;
			}
		}

		/// <summary>
		/// indicates a configuration section bearing key-value-pairs
		/// </summary>
		public class Section
		{
			/// <summary>
			/// holds all the key-value-pairs
			/// </summary>
			private SortedDictionary<string, string> _parameters = new SortedDictionary<string, string>();

			/// <summary>
			/// section ctor
			/// </summary>
			public Section()
			{

			}


			private string _name;
			public string Name { get => _name; set => _name = value; }

			/// <summary>
			/// indicates the requested <paramref name="parameter"/> of this section
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public string this[string parameter]
			{
				get
				{
					if (_parameters.ContainsKey(parameter))
						return _parameters[parameter]??string.Empty;
					else return string.Empty;
				}
				set
				{
					// Null is stored as an empty string, so the getter never returns null.
					_parameters[parameter] = value??string.Empty;
				}
			}
		}
	}
}
