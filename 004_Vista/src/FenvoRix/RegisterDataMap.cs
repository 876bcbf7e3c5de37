/*
 * Keeps one sorted list of registers per register type, keyed by integer register ID.
 * GetRegisterList maps each RegTypes value to its list, and every lookup, add, rename, move and
 * page filter goes through it. Keys also carry a page: key / 1000 is the page, so Automap numbers
 * command and function keys as page * 1000 + key. Automap rebuilds a list from a SystemMgr, and
 * the layout methods store and apply PanelLayout objects against a console. Register is the stored
 * value with copy and field-wise equality, and OutputCollection is a typed list of OutputBase
 * objects.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using Vista.Controller;
using Vista.Controller.Modules;
using Vista.SystemManager;
using Vista.Runtime.Serialization;

namespace FenvoRix
{
	/// <summary>
	/// Holds the register lists of the console.
	/// </summary>
	[Serializable]
	public class RegisterDataMap
	{
		//This is a brute-force filtering solution!
		public static readonly string[] StillFilePrefixesToIgnore = {"thumbs.db" ,"thumb-","sourcemon","blend output", "tpg"};

		/// <summary>
		/// Lowercases the name before the prefix check, so "Thumbs.db" is rejected too. The folder
		/// is stripped only when the name contains a backslash; a bare file name is tested as
		/// given. Null or empty names are rejected.
		/// </summary>
		public static bool FileNameIsValidStill(string fileName)
		{
			if (String.IsNullOrEmpty(fileName))
			{
				return false;
			}
			string nameCheck;
			if (fileName.Contains(@"\"))
			{
				nameCheck = Path.GetFileName(fileName).ToLower();
			}
			else
			{
				nameCheck = fileName.ToLower();
			}

			foreach (string prefix in RegisterDataMap.StillFilePrefixesToIgnore)
			{
				if (nameCheck.StartsWith(prefix))
				{
					return false;
				}
			}
			return true;	
		}

		/// <summary>
		/// None of the methods in this class take this lock, so any locking around the lists is
		/// left to callers.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this.syncRoot;
			}
		}

		private readonly object syncRoot = new object();

		/// <summary>
		/// Every list's keys are ints, and the (int) casts in the methods below depend on that.
		/// </summary>
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList Layouts = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList SourceRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList TreatmentRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList CommandKeyRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList PlayItemRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList EffectRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList FunctionKeyRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList TransitionRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList Devices = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList StillRegs = new SortedList();
		[RegularXmlArray(true, KeyType = typeof(Int32))]
		public SortedList BackgroundContentRegs = new SortedList();

		public bool ShowLayerOnTreatmentApply = true;
		public int TransSlavePort = 15;			// port that transition slaves should connect to
		public bool SelectPropertyOnDeviceSel = true;


		public RegisterDataMap()
		{
		}

		//Register stuff
		public void ClearRegisterList(RegTypes type)
		{
			// Types with no mapped list give null, which is skipped here; ClearAll calls this for
			// every enum value.
			SortedList regList = this.GetRegisterList(type);
			if (regList != null)
			{
				regList.Clear();
			}
		}

		public void ClearAll()
		{
			foreach (RegTypes type in Enum.GetValues(typeof(RegTypes)))
			{
				ClearRegisterList(type);
			}
		}
	
		public SortedList GetRegisterList(RegTypes type)
		{
			if (type == RegTypes.CmdKey)
			{
				return this.CommandKeyRegs; 
			}
			else if (type == RegTypes.DDR)
			{
				return this.PlayItemRegs; 
			}
			else if (type == RegTypes.Effect)
			{
				return this.EffectRegs; 
			}
			else if (type == RegTypes.Layout)
			{
				return this.Layouts; 
			}
			else if (type == RegTypes.FuncKey)
			{
				return this.FunctionKeyRegs; 
			}
			else if (type == RegTypes.Source)
			{ 
				return this.SourceRegs; 
			}
			else if (type == RegTypes.TransDur)
			{
				return this.TransitionRegs; 
			}
			else if (type == RegTypes.Treat)
			{
				return this.TreatmentRegs; 
			}
			else if (type == RegTypes.Device)
			{
				return this.Devices; 
			}
			else if (type == RegTypes.Still)
			{
				return this.StillRegs;
			}
			else if (type == RegTypes.BackgroundContent)
			{
				return this.BackgroundContentRegs;
			}
			// Reached by any RegTypes value not matched above; callers such as ClearRegisterList
			// and GetRegister check for it.
			return null;
		}

		/// <summary>
		/// Returns a list of registers that only lie on the passed in page. Keep in mind that register id 0 and 1000 are bothe on page 0.
		/// Use -1 to indicate returning ALL registers.
		/// </summary>
		public SortedList GetRegisterList(RegTypes type, int page)
		{
			// Page -1 returns the live list itself, not a copy, so changes to it change the map.
			SortedList list = this.GetRegisterList(type);
			if (list == null || page == -1) return list;
			SortedList regs = new SortedList();
			foreach (int key in list.Keys)
			{
				// Integer division truncates toward zero: key 1500 gives page 1, key 999 gives
				// page 0, and a negative key such as -5 also gives page 0.
				int reg_page = key / 1000;
				if (reg_page == page)
				{
					regs.Add(key, list[key]);
				}
			}
			return regs;
		}

		/// <summary>
		/// SortedList keeps keys ascending, so the last key is the highest and the result is one
		/// past it: keys {0, 3, 7} give 8. Gaps below the highest key are never reused; an empty
		/// list gives 0.
		/// </summary>
		public int GetFreeID(SortedList list)
		{
			if (list.Count == 0)
			{
				return 0;
			}
			else
			{
				return ((int)(list.GetKey(list.Count-1))+1);
			}
		}
		
		public int GetNextUsedID(int afterID, SortedList list)
		{
			return this.GetNextUsedID(afterID, list, false);
		}

		/// <summary>
		/// Returns the next used ID in a list after afterID.  If allowWrap is true then the next lowest ID is returned when afterID is the
		/// highest id in the list.
		/// </summary>
		public int GetNextUsedID(int afterID, SortedList list, bool allowWrap)
		{
			// If the list is empty then return -1
			if (list == null || list.Count == 0) return -1;
			// Keys come out ascending, so the first key above afterID is the next one. With keys
			// {2, 5, 9}: afterID 5 gives 9, and afterID 9 gives -1, or 2 when wrapping.
			foreach (int i in list.Keys)
			{
				if (i > afterID)
				{
					return i;
				}
			}
			// If we made it this far then we must have wrapped around, this is OK if allowWrap is true!
			if (allowWrap)
			{
				return ((int)(list.GetKey(0)));
			}
			return -1;
		}
		
		/// <summary>
		/// Gives null both when the type has no list and when the ID is not present.
		/// </summary>
		public Register GetRegister (RegTypes type, int regID)
		{
			SortedList list = this.GetRegisterList(type);
			// Sorted lists use key instead of index to retrieve data.
			// This is cleaner as you don't have to worry about empty slots.
			if (list != null && list.ContainsKey(regID))
			{
				return (Register)list[regID];
			}
			return null;
		}
		
		/// <summary>
		/// A negative registerID means "take the next free ID". The passed register is changed in
		/// place so its RegisterID and Type match the slot it is stored under, and any register
		/// already at that ID is replaced.
		/// </summary>
		public void AddRegister(RegTypes type, int registerID, Register reg)
		{
			SortedList list = this.GetRegisterList(type);
			if (registerID < 0)
			{
				registerID = this.GetFreeID(list);
			}
			reg.RegisterID = registerID;
			
			// Clear any existing ids.
			if (list.ContainsKey(registerID))
			{
				list.Remove(registerID);
			}
			reg.Type = type;
			list.Add(registerID, reg);
		}
		
		/// <summary>
		/// Always stores a new Register, so colour settings on a register being replaced are not
		/// carried over.
		/// </summary>
		public void SetRegister(RegTypes type, int regID, int lookupID, string name)
		{
			SortedList list = this.GetRegisterList(type);
			// If the list already contains a register of this ID then we just need to
			// change the existing register
			if (list.ContainsKey(regID))
			{
				list.Remove(regID);
			}
			// Sorted lists use key instead of index to retrieve data.
			// This is cleaner as you don't have to worry about empty slots.
			list.Add(regID, new Register(type, lookupID, name){RegisterID=regID});
		}

		public void RemoveRegister(RegTypes type, int regID)
		{
			SortedList list = this.GetRegisterList(type);
			if (list.ContainsKey(regID))
			{
				list.Remove(regID);
			}

		}
		
		/// <summary>
		/// This removes the registers that use the passed in ID as a look up, eg. treatment ID)
		/// </summary>
		public void RemoveRegistersByLookupID(RegTypes type, int lookupID)
		{
			// Iterates over the separate list returned by GetRegistersByLookupID, so removing from
			// the real list does not break the loop's enumerator.
			SortedList regs = this.GetRegistersByLookupID(type, lookupID);
			foreach (int key in regs.Keys)
			{
				this.RemoveRegister(type, key);
			}
		}
		
		/// <summary>
		///	This removes the registers that use the passed in Name as a look up, eg. treatment Name)
		/// </summary>
		public void RemoveRegistersByLookupName(RegTypes type, string lookupName)
		{
			SortedList regs = this.GetRegistersByLookupName(type, lookupName);
			foreach (int key in regs.Keys)
			{
				this.RemoveRegister(type, key);
			}
		}
		
		/// <summary>
		///	This renames the registers that use the passed in ID as a look up, eg. treatment ID)
		/// </summary>
		public void RenameRegister(RegTypes type, int lookupID, string newName)
		{
			// The returned list holds the same Register objects as the stored list, so setting
			// Name renames the stored register; AddRegister then puts it back under the same key.
			SortedList regs = this.GetRegistersByLookupID(type, lookupID);
			if (regs != null)
			{
				foreach (int key in regs.Keys)
				{
					Register reg = (Register)regs[key];
					reg.Name = newName;
					this.AddRegister(type, key, reg);
				}
			}
		}
		
		/// <summary>
		/// Scans values in ascending key order, so the match with the lowest register ID wins.
		/// </summary>
		public Register GetFirstRegisterByLookupName(RegTypes type, string name, bool ignoreCase)
		{
			SortedList list = this.GetRegisterList(type);
			if (list != null)
			{
				foreach (Register reg in list.Values)
				{
					if (string.Compare(name, reg.Name, ignoreCase) == 0)
					{
						return reg;
					}
				}
			}
			return null;
		}
		
		public Register GetFirstRegisterByLookupID (RegTypes type, int lookupID)
		{
			SortedList regs = this.GetRegistersByLookupID(type, lookupID);
			if (regs != null && regs.Count > 0)
			{
				// Index 0 of a sorted list is the lowest register ID among the matches.
				return (Register)(regs.GetByIndex(0));
			}
			return null;
		}
		
		/// <summary>
		/// Builds a new list on each call; removing from it leaves the stored list unchanged.
		/// </summary>
		public SortedList GetRegistersByLookupID (RegTypes type, int lookupID)
		{
			SortedList lookupRegs = new SortedList();
			SortedList regList = this.GetRegisterList(type);
			foreach (int key in regList.Keys)
			{
				Register reg = (Register)regList[key];
				if (reg.LookupID == lookupID)
				{
					lookupRegs.Add(key, reg);
				}
			}
			return lookupRegs;
		}

		public SortedList GetRegistersByLookupName(RegTypes type, string lookupName)
		{
			// Still names are file names, so they match case-insensitively; every other type needs
			// an exact match.
			bool ignoreCase = (type == RegTypes.Still);
			SortedList lookupRegs = new SortedList();
			SortedList regList = this.GetRegisterList(type);
			foreach (int key in regList.Keys)
			{
				Register reg = (Register)regList[key];
				if (string.Compare(reg.Name, lookupName, ignoreCase) == 0)
				{
					lookupRegs.Add(key, reg);
				}
			}
			return lookupRegs;
		}
		
		public void EditSource(string origName, string newName)
		{
			this.editRegisterName(RegTypes.Source, origName, newName);
		}
		
		public void EditStill(string origName, string newName)
		{
			this.editRegisterName(RegTypes.Still, origName, newName);
		}
		
		/// <summary>
		/// Renames every register whose name equals origName exactly, including stills, unlike the
		/// case-insensitive still lookup. Keys are untouched, so changing names inside the index
		/// loop is fine.
		/// </summary>
		protected void editRegisterName(RegTypes type, string origName, string newName)
		{
			// Sorted lists use key instead of index to retrieve data.
			// This is cleaner as you don't have to worry about empty slots.
			SortedList list = this.GetRegisterList(type);
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					Register register = list.GetByIndex(i) as Register;
					if (register != null && register.Name == origName)
					{
						register.Name = newName;
					}
				}
			}
		}
		
		/// <summary>
		/// Clears the chosen list and rebuilds it from the system's current data. Types with no
		/// branch here are left unchanged.
		/// </summary>
		public void Automap(SystemMgr sys, RegTypes type)
		{
			if (type == RegTypes.Treat)
			{
				TreatmentRegs.Clear();
				TreatmentSortedList treats =	sys.Treatments;
				int i=0;
				foreach (Treatment t in treats.Values)
				{
					// Register IDs are 0, 1, 2… in the treatments' list order, and each lookup ID
					// is the treatment's own ID.
					this.SetRegister(RegTypes.Treat, i++, t.ID, t.Name);
				}
			}
			else if (type == RegTypes.CmdKey)
			{
				this.CommandKeyRegs.Clear();
				CommandKeySortedList keys = sys.GetCommandKeys();
				foreach (CommandKey key in keys.Values)
				{
					// Page 2, key 5 gives register 2005, which GetRegisterList(type, 2) then
					// returns. Two keys with the same page and KeyID share a register, and the
					// later one replaces the earlier.
					int pageOffset = key.Page*1000;
					this.SetRegister(RegTypes.CmdKey, pageOffset+key.KeyID, key.ID, key.DisplayText);
				}
			}
			else if (type == RegTypes.Source)
			{
				this.SourceRegs.Clear();
				SourceSortedList srces = sys.Sources;
				int i=0;
				foreach (Source s in srces.Values)
				{
					// i++ yields the old value before i is read for the lookup argument, so
					// register 0 gets lookup ID 1, register 1 gets lookup ID 2, and so on.
					this.SetRegister(RegTypes.Source, i++, i, s.Name);
				}
			}
			else if (type == RegTypes.DDR)
			{
				this.PlayItemRegs.Clear();
				PlayItemSortedList items = sys.PlayItems;
				int i=0;
				foreach (PlayItem item in items.Values)
				{
					this.SetRegister(RegTypes.DDR, i, item.ID, item.Name);
					i++;
				}
			}
			else if (type == RegTypes.FuncKey)
			{
				this.FunctionKeyRegs.Clear();
				FunctionKeySortedList keys = sys.FunctionKeys;
				foreach (FunctionKey key in keys.Values)
				{
					int pageOffset = key.Page*1000;
					this.SetRegister(RegTypes.FuncKey, pageOffset+key.KeyID, key.ID, key.Name);
				}
			}
			else if (type == RegTypes.Still)
			{
				this.StillRegs.Clear();
				// Only files that pass FileNameIsValidStill take an ID, so IDs stay consecutive
				// with no gaps. Numbering follows the order Directory.GetFiles returns, which is
				// not guaranteed to be sorted.
				int i = 0;
				// Now go through all the available stills and fill the list
				foreach (string file in Directory.GetFiles(sys.ImageFolder))
				{
					if (RegisterDataMap.FileNameIsValidStill(file))
					{
						// Lookup ID equals register ID, and the name is the file name without its
						// folder.
						this.SetRegister(RegTypes.Still, i, i, Path.GetFileName(file));
						i++;
					}
				}
			}
		}

		public void LearnLayout(int id, Vista.Controller.Console con )
		{
			PanelLayout layout = null;
			// A new ID is learned from the console before it is stored.
			if (!this.Layouts.ContainsKey(id))
			{
				layout = new PanelLayout();
				layout.LearnLayout(con);
				this.Layouts.Add(id, layout);
			}
			else
			{
				// An entry that is not a PanelLayout is replaced by a new layout, which is then
				// learned below.
				layout = this.Layouts[id] as PanelLayout;
				if (layout == null)
				{
					this.Layouts.Remove(id);
					layout = new PanelLayout();
					this.Layouts.Add(id, layout);
				}
				if (layout != null)
				{
					layout.LearnLayout(con);
				}
			}
		}

		public void RecallLayout(int id, Vista.Controller.Console con)
		{
			PanelLayout layout = null;
			// For an unknown ID, the console's current layout is captured, every segment is set to
			// SRCE, and the result is applied. It is not stored and ActiveRegs is not updated.
			if (!this.Layouts.ContainsKey(id))
			{
				layout = new PanelLayout();
				//We should learn what the PanelLayout should be first. Presumably, 
				//if it doesn't exist in the register map, it should be a good
				//idea to learn what the console is before applying it.
				layout.LearnLayout(con);
				foreach (SegmentConfig cfg in layout.SegmentConfigs.Values)
				{
					cfg.Type = SubControllerTypes.SRCE;
				}
				layout.RecallLayout(con);
			}
			else
			{
				// A stored entry that is not a PanelLayout is skipped silently. Otherwise it is
				// applied and recorded as the active layout register.
				layout = this.Layouts[id] as PanelLayout;
				if (layout != null)
				{
					layout.RecallLayout(con);
					con.ActiveRegs[RegTypes.Layout] = id;
				}
			}
		}

		/// <summary>
		/// Creates and stores devices on demand, so later calls return the same object. ID 0 is
		/// named "MIX1", and ID 4 is named "MIX5".
		/// </summary>
		public ControlDevice GetDevice(int id)
		{
			if (!this.Devices.ContainsKey(id))
			{
				ControlDevice newDevice = new ControlDevice();
				newDevice.Name = "MIX" + (id+1);
				this.Devices.Add(id, newDevice);
			}
			return (this.Devices[id] as ControlDevice);
		}

		public void ReLocateRegister(RegTypes type, int regID, int destIndex)
		{
			SortedList regList = this.GetRegisterList(type);
			Register masterReg = this.GetRegister(type, regID);
			this.RemoveRegister(type, regID);
			// An existing register at destIndex is replaced; a negative destIndex means the next
			// free ID.
			this.AddRegister(type, destIndex, masterReg);
		}

		public void InsertRegister(RegTypes type, int regID)
		{
			SortedList regList = this.GetRegisterList(type);
			int start = this.GetFreeID(regList);
			Stack moveStack = new Stack();
			// Collects every occupied key from regID up to the highest key, in ascending order.
			for (int i = regID; i < start; i++)
			{
				if (regList.ContainsKey(i))
				{
					moveStack.Push(i);
				}
			}
			if (moveStack.Count == 0)
			{
				//nothing else, add a new one and return
				this.AddRegister(type, regID, new Register(type));
				// With nothing at or above regID, a blank register simply fills the slot.
				return;
			}
			// The stack gives keys highest first, so each register moves into a slot already
			// emptied. With keys {0, 1, 2, 4}, inserting at 1 moves 4→5, 2→3 and 1→2, giving {0,
			// 2, 3, 5}. On this path slot 1 is left empty, with no register added.
			while (moveStack.Count > 0)
			{
				int key = (int)moveStack.Pop();
				Register reg = this.GetRegister(type, key);
				if (reg != null)
				{
					this.RemoveRegister(type, key);
					this.AddRegister(type, key+1, reg);
				}
			}
		}

		public void RemoveRegisterSlot(RegTypes type, int regID)
		{
			SortedList regList = this.GetRegisterList(type);
			if (regList.ContainsKey(regID))
			{
				regList.Remove(regID);
			}
			// Keys above regID are pushed from the top down, so they come off lowest first, each
			// dropping into the slot just freed below it.
			Stack moveStack = new Stack();
			int start = this.GetFreeID(regList);
			for (int i = start; i > regID; i--)
			{
				if (regList.ContainsKey(i))
				{
					moveStack.Push(i);
				}
			}
			// With keys {0, 1, 2, 4}, removing slot 1 leaves {0, 2, 4}, then moves 2→1 and 4→3,
			// giving {0, 1, 3}; gaps between later keys are kept.
			while (moveStack.Count > 0)
			{
				int key = (int)moveStack.Pop();
				if (regList.ContainsKey(key))
				{
					Register reg = regList[key] as Register;
					if (reg != null)
					{
						regList.Remove(key);
						regList.Add(key-1, reg);
					}
				}
			}
		}

		/// <summary>
		/// Display names for the register types. Types without a case here, such as
		/// BackgroundContent, fall back to the enum name.
		/// </summary>
		public static string GetRegTypeName(RegTypes regType)
		{
			switch (regType)
			{
				case RegTypes.CmdKey:
				{
					return "Command Keys";
				}
				case RegTypes.DDR:
				{
					return "Play Items";
				}
				case RegTypes.Device:
				{
					return "Devices";
				}
				case RegTypes.Effect:
				{
					return "Effects";
				}
				case RegTypes.FuncKey:
				{
					return "Function Keys";
				}
				case RegTypes.Layout:
				{
					return "Console Layouts";
				}
				case RegTypes.Source:
				{
					return "Sources";
				}
				case RegTypes.Still:
				{
					return "Stills";
				}
				case RegTypes.Treat:
				{
					return "Treatments";
				}
				case RegTypes.TransDur:
				{
					return "Transition Durations";
				}
			}
			return regType.ToString();

		}
		
	}

	[Serializable]
	public class Register : ICloneable
	{
		public int RegisterID;
		public string Name;
		public RegTypes Type;
		public int LookupID;

		public System.Drawing.Color RegisterColor = System.Drawing.Color.LightBlue;
		public bool RegisterColorDefined;

		public Register(RegTypes type)
		{
			// -1 marks the register ID and lookup as not yet assigned.
			RegisterID = -1;
			Type = type;
			LookupID = -1;
			Name = string.Empty;
		}

		/// <summary>
		/// RegisterID stays 0 here; SetRegister sets it through an object initializer.
		/// </summary>
		public Register(RegTypes type, int lookupID, string name)
		{
			Type = type;
			Name = name;
			LookupID = lookupID;
		}
			
		public Register()
		{
		}

		public Register(Register copyFrom)
		{
			this.CopyFrom(copyFrom);
		}

		public void CopyFrom(Register copyFrom)
		{
			// A null source leaves every field unchanged.
			if (copyFrom == null) return;

			this.RegisterID = copyFrom.RegisterID;
			this.Type = copyFrom.Type;
			this.Name = copyFrom.Name;
			this.LookupID = copyFrom.LookupID;
			this.RegisterColor = copyFrom.RegisterColor;
			this.RegisterColorDefined = copyFrom.RegisterColorDefined;
		}



		/// <summary>
		/// Equal only when all six fields match, including colour and whether a colour was defined.
		/// </summary>
		public override bool Equals(object obj)
		{
			Register r = obj as Register;
			if (r == null) return false;
			if (r.RegisterID != this.RegisterID) return false;
			if (r.LookupID != this.LookupID) return false;
			if (r.Name != this.Name) return false;
			if (r.Type != this.Type) return false;
			if (r.RegisterColor != this.RegisterColor) return false;
			if (r.RegisterColorDefined != this.RegisterColorDefined) return false;
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		#region ICloneable Members

		/// <summary>
		/// Builds a new Register through the copy constructor, so changes to the clone do not
		/// affect this register.
		/// </summary>
		public object Clone()
		{
			return new Register(this);
		}

		#endregion
	}	


	public class OutputCollection: System.Collections.CollectionBase 
	{

		public OutputCollection() 
		{
		}

		public virtual void Add(OutputBase value) 
		{
			// Null values are ignored here, although Insert and the indexer setter do not check
			// for null.
			if (value != null) this.List.Add(value);
		}

		public virtual bool Contains(OutputBase value) 
		{
			return this.List.Contains(value);
		}

		public virtual int IndexOf(OutputBase value) 
		{
			return this.List.IndexOf(value);
		}

		public virtual void Insert(int index, OutputBase value) 
		{
			this.List.Insert(index, value);
		}

		public virtual OutputBase this[int index] 
		{
			get 
			{
				// Out-of-range indexes give null from the getter instead of throwing.
				if (index < 0 || index >= this.Count) return null;
				return ((OutputBase)this.List[index]);
			}
			set 
			{
				this.List[index] = value;
			}
		}

		public virtual void Remove(OutputBase value) 
		{
			this.List.Remove(value);
		}


		/// <summary>
		/// Gives foreach a typed enumerator, so loop items are already OutputBase.
		/// </summary>
		public virtual Enumerator GetEnumerator() 
		{
			return new Enumerator(this);
		}

		public class Enumerator : System.Collections.IEnumerator 
		{
			private System.Collections.IEnumerator wrapped;
			public Enumerator(OutputCollection collection) 
			{
				// Casting to CollectionBase calls the base enumerator, not this class's
				// GetEnumerator, so this constructor does not call itself again.
				this.wrapped = ((System.Collections.CollectionBase)collection).GetEnumerator();
			}

			public OutputBase Current 
			{
				get { return (OutputBase)(this.wrapped.Current); }
			}

			object System.Collections.IEnumerator.Current 
			{
				get { return (OutputBase)(this.wrapped.Current); }
			}

			public bool MoveNext() 
			{
				return this.wrapped.MoveNext();
			}

			public void Reset() 
			{
				this.wrapped.Reset();
			}
		}
	}

}
