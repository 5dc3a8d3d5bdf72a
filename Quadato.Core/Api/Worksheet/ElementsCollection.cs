using System;
using System.Collections.Generic;

namespace Quadato.Core.Api.Worksheet
{
	/// <summary>
	/// The order elements of a worksheet entry, in the order they were added.
	/// </summary>
	[Serializable]
	public class ElementsCollection
	{
		private List<Element> _elements = new List<Element>();

		public Element[] Elements
		{
			get { return this._elements.ToArray(); }
			set
			{
				this._elements.Clear();
				this._elements.AddRange(value);
			}
		}

		public void AddElement(Element aElement)
		{
			this._elements.Add(aElement);
		}
	}
}
