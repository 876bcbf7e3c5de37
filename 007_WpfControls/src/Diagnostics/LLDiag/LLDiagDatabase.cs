using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace WpfControls.Diagnostics.LLDiag
{
	/// <summary>
	/// LINQ to SQL context of the local LLDiag database (a SQL Server Compact file): one table per
	/// row class below. DataManager wraps each table in an observable collection.
	/// </summary>
	public class LLDiagDatabase : DataContext
	{
		/// <summary>
		/// Opens the database file, creating it with its tables when it does not exist yet.
		/// </summary>
		public LLDiagDatabase(string fileName)
			: base(fileName)
		{
			if (!this.DatabaseExists())
				this.CreateDatabase();
		}

		public Table<Profile> Profile { get { return this.GetTable<Profile>(); } }
		public Table<ModuleType> ModuleType { get { return this.GetTable<ModuleType>(); } }
		public Table<PacketType> PacketType { get { return this.GetTable<PacketType>(); } }
		public Table<RegMap> RegMap { get { return this.GetTable<RegMap>(); } }
		public Table<ValidModulesForRegMap> ValidModulesForRegMap { get { return this.GetTable<ValidModulesForRegMap>(); } }
		public Table<Element> Element { get { return this.GetTable<Element>(); } }
		public Table<View> View { get { return this.GetTable<View>(); } }
		public Table<ViewItem> ViewItem { get { return this.GetTable<ViewItem>(); } }
	}

	/// <summary>
	/// Change notification shared by the row classes, so that an edited row reaches the
	/// collection that holds it and the change is submitted.
	/// </summary>
	public abstract class LLDiagRow : INotifyPropertyChanging, INotifyPropertyChanged
	{
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetValue<T>(ref T field, T value, string propertyName)
		{
			if (Equals(field, value))
				return;
			if (this.PropertyChanging != null)
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			field = value;
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// Diagnostic profile: a named set of module types.
	/// </summary>
	[Table(Name = "Profile")]
	public class Profile : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private string name;
		[Column(Storage = "name")]
		public string Name
		{
			get { return this.name; }
			set { this.SetValue(ref this.name, value, "Name"); }
		}
	}

	/// <summary>
	/// Kind of module in a profile; FollowsInputSelection says whether its view items take the input or the output slot and port.
	/// </summary>
	[Table(Name = "ModuleType")]
	public class ModuleType : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private string name;
		[Column(Storage = "name")]
		public string Name
		{
			get { return this.name; }
			set { this.SetValue(ref this.name, value, "Name"); }
		}

		private Guid? profile;
		/// <summary>Profile the module belongs to.</summary>
		[Column(Storage = "profile")]
		public Guid? Profile
		{
			get { return this.profile; }
			set { this.SetValue(ref this.profile, value, "Profile"); }
		}

		private bool followsInputSelection;
		/// <summary>True when the module is an input module, so it follows the input slot and port selection.</summary>
		[Column(Storage = "followsInputSelection")]
		public bool FollowsInputSelection
		{
			get { return this.followsInputSelection; }
			set { this.SetValue(ref this.followsInputSelection, value, "FollowsInputSelection"); }
		}
	}

	/// <summary>
	/// Hardware packet type; Value holds the Vista.HAL.PacketType code.
	/// </summary>
	[Table(Name = "PacketType")]
	public class PacketType : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private string name;
		[Column(Storage = "name")]
		public string Name
		{
			get { return this.name; }
			set { this.SetValue(ref this.name, value, "Name"); }
		}

		private short value;
		/// <summary>Vista.HAL.PacketType code of the packet.</summary>
		[Column(Storage = "value")]
		public short Value
		{
			get { return this.value; }
			set { this.SetValue(ref this.value, value, "Value"); }
		}
	}

	/// <summary>
	/// Packet definition (register map): header bytes and packet type of the packet whose words hold its elements.
	/// </summary>
	[Table(Name = "RegMap")]
	public class RegMap : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private string name;
		[Column(Storage = "name")]
		public string Name
		{
			get { return this.name; }
			set { this.SetValue(ref this.name, value, "Name"); }
		}

		private string description;
		[Column(Storage = "description")]
		public string Description
		{
			get { return this.description; }
			set { this.SetValue(ref this.description, value, "Description"); }
		}

		private short value1;
		/// <summary>Header byte Value1 of the packet.</summary>
		[Column(Storage = "value1")]
		public short Value1
		{
			get { return this.value1; }
			set { this.SetValue(ref this.value1, value, "Value1"); }
		}

		private short key0;
		/// <summary>Header key byte 0 of the packet.</summary>
		[Column(Storage = "key0")]
		public short Key0
		{
			get { return this.key0; }
			set { this.SetValue(ref this.key0, value, "Key0"); }
		}

		private short key1;
		/// <summary>Header key byte 1 of the packet.</summary>
		[Column(Storage = "key1")]
		public short Key1
		{
			get { return this.key1; }
			set { this.SetValue(ref this.key1, value, "Key1"); }
		}

		private Guid packetType;
		/// <summary>ID of the PacketType of the packet.</summary>
		[Column(Storage = "packetType")]
		public Guid PacketType
		{
			get { return this.packetType; }
			set { this.SetValue(ref this.packetType, value, "PacketType"); }
		}
	}

	/// <summary>
	/// Link row: the register map RegMap is valid for the module type ModuleType.
	/// </summary>
	[Table(Name = "ValidModulesForRegMap")]
	public class ValidModulesForRegMap : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private Guid regMap;
		[Column(Storage = "regMap")]
		public Guid RegMap
		{
			get { return this.regMap; }
			set { this.SetValue(ref this.regMap, value, "RegMap"); }
		}

		private Guid moduleType;
		[Column(Storage = "moduleType")]
		public Guid ModuleType
		{
			get { return this.moduleType; }
			set { this.SetValue(ref this.moduleType, value, "ModuleType"); }
		}
	}

	/// <summary>
	/// Bit field of a register map: BitCount bits from BitOffset in the 16-bit word WordOffset.
	/// </summary>
	[Table(Name = "Element")]
	public class Element : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private string name;
		[Column(Storage = "name")]
		public string Name
		{
			get { return this.name; }
			set { this.SetValue(ref this.name, value, "Name"); }
		}

		private string description;
		[Column(Storage = "description")]
		public string Description
		{
			get { return this.description; }
			set { this.SetValue(ref this.description, value, "Description"); }
		}

		private short wordOffset;
		[Column(Storage = "wordOffset")]
		public short WordOffset
		{
			get { return this.wordOffset; }
			set { this.SetValue(ref this.wordOffset, value, "WordOffset"); }
		}

		private short bitOffset;
		[Column(Storage = "bitOffset")]
		public short BitOffset
		{
			get { return this.bitOffset; }
			set { this.SetValue(ref this.bitOffset, value, "BitOffset"); }
		}

		private short bitCount;
		[Column(Storage = "bitCount")]
		public short BitCount
		{
			get { return this.bitCount; }
			set { this.SetValue(ref this.bitCount, value, "BitCount"); }
		}

		private Guid regMap;
		/// <summary>ID of the RegMap the element belongs to.</summary>
		[Column(Storage = "regMap")]
		public Guid RegMap
		{
			get { return this.regMap; }
			set { this.SetValue(ref this.regMap, value, "RegMap"); }
		}
	}

	/// <summary>
	/// Named set of view items; when FollowsSelection is true its items follow the selected slot and port.
	/// </summary>
	[Table(Name = "View")]
	public class View : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private string name;
		[Column(Storage = "name")]
		public string Name
		{
			get { return this.name; }
			set { this.SetValue(ref this.name, value, "Name"); }
		}

		private bool? followsSelection;
		[Column(Storage = "followsSelection")]
		public bool? FollowsSelection
		{
			get { return this.followsSelection; }
			set { this.SetValue(ref this.followsSelection, value, "FollowsSelection"); }
		}
	}

	/// <summary>
	/// An element read on one slot and port, shown in a view, with the value last read.
	/// </summary>
	[Table(Name = "ViewItem")]
	public class ViewItem : LLDiagRow
	{
		private Guid id;
		[Column(Storage = "id", IsPrimaryKey = true)]
		public Guid ID
		{
			get { return this.id; }
			set { this.SetValue(ref this.id, value, "ID"); }
		}

		private Guid parentView;
		/// <summary>ID of the View that shows the item.</summary>
		[Column(Storage = "parentView")]
		public Guid ParentView
		{
			get { return this.parentView; }
			set { this.SetValue(ref this.parentView, value, "ParentView"); }
		}

		private Guid element;
		/// <summary>ID of the Element read.</summary>
		[Column(Storage = "element")]
		public Guid Element
		{
			get { return this.element; }
			set { this.SetValue(ref this.element, value, "Element"); }
		}

		private Guid moduleType;
		/// <summary>ID of the ModuleType the element was taken from.</summary>
		[Column(Storage = "moduleType")]
		public Guid ModuleType
		{
			get { return this.moduleType; }
			set { this.SetValue(ref this.moduleType, value, "ModuleType"); }
		}

		private short slotID;
		[Column(Storage = "slotID")]
		public short SlotID
		{
			get { return this.slotID; }
			set { this.SetValue(ref this.slotID, value, "SlotID"); }
		}

		private short? portID;
		[Column(Storage = "portID")]
		public short? PortID
		{
			get { return this.portID; }
			set { this.SetValue(ref this.portID, value, "PortID"); }
		}

		private short lastValue;
		/// <summary>Value last read from the hardware; a reading, so not stored in the database.</summary>
		public short LastValue
		{
			get { return this.lastValue; }
			set { this.SetValue(ref this.lastValue, value, "LastValue"); }
		}
	}
}
