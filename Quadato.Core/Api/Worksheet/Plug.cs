using System;
using System.Collections.Generic;
using Quadato.Core.DataBase;
using Quadato.Core.DataBase.Mappings.Ordering;
using Quadato.Hql.Api;
using Quadato.Core.DataBase.HqlQueries;
using QPin.Diagnostics;

namespace Quadato.Core.Api.Worksheet
{
	[Serializable]
	public class Plug : ElementsCollection
	{
		#region Constructors ...

		public Plug()
			: base()
		{
		}

		#endregion

		#region Constructors and initialisations ...

		/// <summary>
		/// Builds the worksheet entry for one plug ending in a fixed order: own properties, then
		/// connection block, casing, pole assignments, pin wire assignments and extensions.
		/// Elements appear in the sheet in that order.
		/// </summary>
		public Plug(PlugEnding plugEnding, ArticlePricePropertiesCache cache)
		{
			#region Step 1: copy object porperties

			// first of all, collect plug properties into the sheet
			if (!String.IsNullOrEmpty(plugEnding.CodingType))
				this._codingType = plugEnding.CodingType;
			// The sign of CodingVariant carries the gender and the sheet stores only its size. For
			// example, 3 gives variant 3 male and -3 gives variant 3 female. Zero counts as
			// female.
			if (plugEnding.CodingVariant > 0)
			{
				// plug is male
				this._codingVariant = plugEnding.CodingVariant;
				this._codingIsMale = true;
			}
			else
			{
				// plug is female
				this._codingVariant = -plugEnding.CodingVariant;
				this._codingIsMale = false;
			}
			this._isMaleConnectionBlock = plugEnding.IsMaleConnectionBlock;
			this.ConnectionBlockMountType = plugEnding.ConnectionBlockMountType;
			// True as soon as the ending has any pin wire assignment, whatever its pin type or
			// article data.
			this._hasFreeEnds = ((plugEnding.PinWireAssignments.Count > 0) ? true : false);
			this._shieldLength = plugEnding.ShieldLength;
			// Needs EndingType and PinWireAssignments only, so it can run before any element is
			// added.
			this.getFreeEndPinAssignmentCount(plugEnding);

			#endregion

			#region Step 2: add nested connection block element
			if (plugEnding.ConnectionBlock != null)
			{
				// process ConnectionBlock
				this.AddElement(new Element(plugEnding.ConnectionBlock, 
					"ConnectionBlock", cache));
				// A connection block always carries a manufacturer.
				this._connectionBlockManufacturerName = plugEnding.ConnectionBlock.Manufacturer.ManufacturerName;

				this.getConnectionBlockImages(plugEnding);
			}
			#endregion

			#region Step 3: add nested casing element
			if (plugEnding.Casing != null)
			{
				// only add casing in this case
				if (plugEnding.ConnectionBlock == null || 
					(plugEnding.ConnectionBlock.ArticleNumber != plugEnding.Casing.ArticleNumber 
					|| plugEnding.ConnectionBlock.MaterialNumber != plugEnding.Casing.MaterialNumber))
					this.AddElement(new Element(plugEnding.Casing, 
						"Casing", cache));
				this._casingManufacturerName = plugEnding.Casing.Manufacturer.ManufacturerName;
				getCasingImage(plugEnding);
			}
			#endregion

			#region Step 4: process pin pole wire assignments
			List<int> poleCounter = new List<int>();
			int pole1; int pole2;
			BridgePair newBridge;
			foreach (PinPoleWireAssignemnt pinPoleWireAssignment in plugEnding.PinPoleWireAssignments)
			{
				// PinPoleWireAssignment can have more than 2 poles
				// to solve this problem we have to use the pole number as id
				pole1 = pinPoleWireAssignment.PoleNumber;
				// An assignment can list several poles, so the pole number serves as the id and
				// each pole gets at most one element. A pole is recorded only once an element was
				// added, so a later assignment for the same pole that has article data can still
				// add one.
				if (!poleCounter.Contains(pole1))
				{
					// check whether there is an article number
					if (!String.IsNullOrEmpty(pinPoleWireAssignment.ArticleNumber)
						&& !String.IsNullOrEmpty(pinPoleWireAssignment.MaterialNumber))
					{
						this.AddElement(new Element(pinPoleWireAssignment, 
							"PinPoleWireAssignemnt", cache));
						poleCounter.Add(pole1);
					}
				}
				// process bridges
				foreach (PoleBridge poleBridge in pinPoleWireAssignment.PoleBridges)
				{
					// now copy this bridge to the datatype much easier to use 
					// for the macro
					pole2 = poleBridge.PoleNumber;
					newBridge = new BridgePair(pole1, pole2);
					if (!this._bridges.Contains(newBridge))
						this._bridges.Add(newBridge);
				}
			}
			// Sorting first makes the backward sweep below see the pairs in a fixed order.
			this._bridges.Sort(); // this is necessary because of a too simple filter algorithm
			// remove also pairs which were already entered e.g. if not 1-5 but 5-1
			int counter;
			BridgePair bridgePair;
			// the collection needs to traverse from behind !! 
			for (counter=this._bridges.Count-1; counter > 0 ;counter--)
			{
				bridgePair = this._bridges[counter];
				if (this._bridges.Contains(new BridgePair(bridgePair.Pole2,bridgePair.Pole1)))
					this._bridges.Remove(bridgePair);
			}
			#endregion

			#region Step 5: add pin wire assignments
			// check whether there is an article number
			foreach (PinWireAssignemnt pinWireAssignment in plugEnding.PinWireAssignments)
				if (pinWireAssignment.ArticleNumber != "" && pinWireAssignment.MaterialNumber != "")
					this.AddElement(new Element(pinWireAssignment, 
						"PinWireAssignemnt", cache));
			#endregion

			#region Step 6: add extensions
			// check whether there is an article number
			foreach (ExtensionArticleInfo extension in plugEnding.ExtensionArticleInfos)
				if (extension.ArticleNumber != "" && extension.MaterialNumber != "")
					this.AddElement(new Element(extension, 
						"ExtensionArticleInfo", cache));
			#endregion
		}

		#endregion

		#region Methods ...

		private void getFreeEndPinAssignmentCount(PlugEnding plugEnding)
		{
			// -1 marks an ending that is not a free end. Otherwise the count starts at 0 and
			// includes only pins whose type is not 0.
			if (plugEnding.EndingType != 5) // 5 := free end
			{
				this._freeEndPinAssignmentCount = -1;
				return;
			}
			// now determine the pin assignments
			this._freeEndPinAssignmentCount = 0;
			foreach (PinWireAssignemnt assignment in plugEnding.PinWireAssignments)
			{
				if (assignment.PinType == 0) // 0 := normal pin type
					continue;
				this._freeEndPinAssignmentCount++;
			}
		}

		/// <summary>
		/// retrieves the casing image 
		/// </summary>
		private void getCasingImage(PlugEnding plugEnding)
		{
			HqlQuery<object> query =
				new CasingPicture {
					ArticleNumber = plugEnding.Casing.ArticleNumber,
					MaterialNumber = plugEnding.Casing.MaterialNumber,
					Manufacturer = plugEnding.Casing.Manufacturer
				};
			// touch hibernate
			object[] objects = query.Execute();
			// No picture row found: image name and plug type are reset so the sheet shows no
			// image.
			if (objects.Length == 0)
			{
				this._casingImageName = "";
				this._casingPlugType = 0;
				return;
			}
			object[] objectList = objects[0] as object[];
			if (objectList != null)
			{
				// A row of any other shape leaves the fields unchanged.
				if (objectList.Length == 2)
				{
					// it is okay to cast in that way because the database provides 
					// typesafety
					this._casingImageName = (string) objectList[0];
					this._casingPlugType = (int) objectList[1];
				}
			}
		}

		private void getConnectionBlockImages(PlugEnding plugEnding)
		{
			HqlQuery<object> query =
				new ConnectionBlockPictures {
					ArticleNumber = plugEnding.ConnectionBlock.ArticleNumber,
					MaterialNumber = plugEnding.ConnectionBlock.MaterialNumber,
					Manufacturer = plugEnding.ConnectionBlock.Manufacturer
				};
			// touch hibernate
			object[] objects = query.Execute();
			if (objects.Length == 0)
			{
				this._connectionBlockImageName = "";
				this._poleDataFile = "";
				this._connectionBlockPlugType = 0;
				return;
			}
			object [] objectList = objects[0] as object[];
			if (objectList != null)
			{
				// Expects exactly image name, pole data file and plug type, in that order.
				if (objectList.Length == 3)
				{
					// it is okay to cast in that way because the database provides 
					// typesafety
					this._connectionBlockImageName = (string) objectList[0];
					this._poleDataFile = (string) objectList[1];
					this._connectionBlockPlugType = (int) objectList[2];
				}
			}

		}

		#endregion

		#region Properties ...
		/// <summary>
		/// bridges are exchanged via this property because it's type safe
		/// </summary>
		public BridgePair [] Bridges
		{
			// Returns a copy, so editing the array does not change the plug. The setter copies
			// too, and null gives an empty list.
			get { return this._bridges.ToArray(); }
			set {
				if (value == null) {
					this._bridges = new List<BridgePair>();
				}
				else {
					this._bridges = new List<BridgePair>(value);
				}
			}
		}

		/// <summary>
		/// type of the plug
		/// </summary>
		public string CodingType
		{
			get { return this._codingType; }
			set { this._codingType = value; }
		}

		/// <summary>
		/// variant of the plug
		/// </summary>
		public int CodingVariant
		{
			get { return this._codingVariant; }
			set { this._codingVariant = value; }
		}

		/// <summary>
		/// shows whether the plug ending is male
		/// </summary>
		public bool CodingIsMale
		{
			get { return this._codingIsMale; }
			set { this._codingIsMale = value; }
		}

		/// <summary>
		/// is male connection block?
		/// </summary>
		public bool IsMaleConnectionBlock
		{
			get { return this._isMaleConnectionBlock; }
			set { this._isMaleConnectionBlock = value; }
		}

		public string CasingManufacturerName
		{
			get { return this._casingManufacturerName; }
			set { this._casingManufacturerName = value; }
		}

		public int CasingPlugType
		{
			get { return this._casingPlugType; }
			set { this._casingPlugType = value; }
		}

		public string ConnectionBlockManufacturerName
		{
			get { return this._connectionBlockManufacturerName; }
			set { this._connectionBlockManufacturerName = value; }
		}

		public int ConnectionBlockPlugType
		{
			get { return this._connectionBlockPlugType; }
			set { this._connectionBlockPlugType = value; }
		}

		/// <summary>
		/// describes the file name of the casing image
		/// </summary>
		public string CasingImageName
		{
			get { return this._casingImageName; }
			set { this._casingImageName = value; }
		}

		/// <summary>
		/// describes the file name of the connection block image
		/// </summary>
		public string ConnectionBlockImageName
		{
			get { return this._connectionBlockImageName; }
			set { this._connectionBlockImageName = value; }
		}

		/// <summary>
		/// describes the file name of the pole file
		/// </summary>
		public string PoleDataFile
		{
			get { return this._poleDataFile; }
			set { this._poleDataFile = value; }
		}

		public bool HasFreeEnds
		{
			get { return this._hasFreeEnds; }
			set { this._hasFreeEnds = value; }
		}

		public int FreeEndPinAssignmentCount
		{
			get { return this._freeEndPinAssignmentCount; }
			set { this._freeEndPinAssignmentCount = value; }
		}

		public int ShieldLength
		{
			get { return this._shieldLength; }
			set { this._shieldLength = value; }
		}

		public string ConnectionBlockMountType
		{
			get { return this._connectionBlockMountType; }
			set {
				// Maps "left" and "right" to the display texts. Any other value, null included,
				// stores an empty string.
				switch (value)
				{
					case "left":
						this._connectionBlockMountType = "PIN 1 am Kabeleinlass";
						break;
					case "right":
						this._connectionBlockMountType = "PIN 1 am oder entgegen Kabeleinlass";
						break;
					default:
						this._connectionBlockMountType = "";
						break;
				}
			}
		}

		#endregion

		#region used fields ...

		private List<BridgePair> _bridges = new List<BridgePair>();

		private string _codingType;
		private int _codingVariant;
		private bool _codingIsMale;

		private bool _isMaleConnectionBlock;

		private string _casingImageName;
		private string _connectionBlockImageName;
		private string _connectionBlockMountType;
		private string _poleDataFile;

		private string _casingManufacturerName;
		private string _connectionBlockManufacturerName;

		private int _casingPlugType;
		private int _connectionBlockPlugType;

		private int _shieldLength;

		private bool _hasFreeEnds;

		private int _freeEndPinAssignmentCount;

		#endregion
	}
}
