/*
 * Keeps six observable register collections, one per register type, in step with a RegisterDataMap
 * for data binding. CopyFrom walks every RegTypes value, takes the source map's SortedList of
 * registers keyed by ID, finds the matching local collection through GetRegisterList and hands
 * both to syncRegisterList. The sync adds missing registers, updates existing ones in place and
 * drops entries whose ID the source no longer has, so each collection object stays the same across
 * updates.
 */
namespace FenvoRix.Bindable
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class BindableRegisterDataMap : BindingWrapper<RegisterDataMap>
    {

        /// <summary>
        /// Each collection is created once with the object and never replaced; syncing only changes
        /// its contents, so a binding to it stays attached.
        /// </summary>
        private ObservableCollection<BindableRegister> treatmentRegisters = new ObservableCollection<BindableRegister>();

        private ObservableCollection<BindableRegister> commandKeyRegisters = new ObservableCollection<BindableRegister>();

        private ObservableCollection<BindableRegister> sourceRegisters = new ObservableCollection<BindableRegister>();

        private ObservableCollection<BindableRegister> functionKeyRegisters = new ObservableCollection<BindableRegister>();

        private ObservableCollection<BindableRegister> stillRegisters = new ObservableCollection<BindableRegister>();

        private ObservableCollection<BindableRegister> playItemRegisters = new ObservableCollection<BindableRegister>();


        public BindableRegisterDataMap()
        {
            // Both copy constructors chain here, so BaseObject is a fresh RegisterDataMap before
            // CopyFrom runs; CopyFrom fills the collections and leaves BaseObject alone.
            this.BaseObject = new RegisterDataMap();
        }

        public BindableRegisterDataMap(RegisterDataMap copyFrom)
            : this()
        {
            this.CopyFrom(copyFrom);
        }

        public BindableRegisterDataMap(BindableRegisterDataMap copyFrom)
            : this()
        {
            this.CopyFrom(copyFrom);
        }

        public override void CopyFrom(BindingWrapper<RegisterDataMap> origonal)
        {
            // Passes the wrapper's SourceObject on, so both overloads take the same sync path.
            this.CopyFrom(origonal.SourceObject);
        }

        public override void CopyFrom(RegisterDataMap copyFrom)
        {
            // A RegTypes value with no collection mapped in GetRegisterList yields null, and
            // syncRegisterList skips it, as it does a null source list.
            foreach (RegTypes regType in Enum.GetValues(typeof(RegTypes)))
            {
                SortedList registerList = copyFrom.GetRegisterList(regType);
                ObservableCollection<BindableRegister> localList = this.GetRegisterList(regType);
                this.syncRegisterList(registerList, localList);
            }
        }

        public ObservableCollection<BindableRegister> GetRegisterList(RegTypes type)
        {
            if (type == RegTypes.CmdKey)
            {
                return this.CommandKeyRegisters;
            }

            if (type == RegTypes.DDR)
            {
                return this.PlayItemRegisters;
            }

            if (type == RegTypes.FuncKey)
            {
                return this.FunctionKeyRegisters;
            }

            if (type == RegTypes.Source)
            {
                return this.sourceRegisters;
            }

            if (type == RegTypes.Still)
            {
                return this.StillRegisters;
            }

            if (type == RegTypes.Treat)
            {
                return this.TreatmentRegisters;
            }

            return null;
        }

        private void syncRegisterList(SortedList registerSourceList, ObservableCollection<BindableRegister> targetList)
        {
            if (registerSourceList == null || targetList == null)
            {
                return; // bail out
            }

            // add or update
            foreach (int registerID in registerSourceList.Keys)
            {
                // Matching is a linear scan by RegisterID, so work grows with source count times
                // target count. A matched item is updated in place rather than replaced, keeping
                // its identity for bound views. Keys are unboxed to int, so a non-int key throws.
                BindableRegister targetRegister = targetList.FirstOrDefault<BindableRegister>(r => r.RegisterID == registerID);
                Register sourceRegister = (Register)registerSourceList[registerID];

                if (targetRegister == null)
                {
                    targetRegister = new BindableRegister(sourceRegister);
                    targetList.Add(targetRegister);
                }
                else
                {
                    targetRegister.CopyFrom(sourceRegister);
                }
            }

            //  remove old list items
            if (registerSourceList.Count != targetList.Count)
            {
                // After the loop every source key has an entry, so with unique IDs in the target
                // equal counts mean nothing is stale. Example: source {1,2,3}, target {1,2,4}: 3
                // is added, four items against three, so 4 is removed. The matches are copied to a
                // list first because removing while enumerating targetList would throw.
                List<BindableRegister> itemsToDelete = targetList.Where(r => !registerSourceList.ContainsKey(r.RegisterID)).ToList();
                foreach (BindableRegister regToRemove in itemsToDelete)
                {
                    targetList.Remove(regToRemove);
                }
            }
        }

        public ObservableCollection<BindableRegister> TreatmentRegisters
        {
            get
            {
                return this.treatmentRegisters;
            }
        }

        public ObservableCollection<BindableRegister> CommandKeyRegisters
        {
            get
            {
                return this.commandKeyRegisters;
            }
        }

        public ObservableCollection<BindableRegister> SourceRegisters
        {
            get
            {
                return this.sourceRegisters;
            }
        }

        public ObservableCollection<BindableRegister> FunctionKeyRegisters
        {
            get
            {
                return this.functionKeyRegisters;
            }
        }

        public ObservableCollection<BindableRegister> StillRegisters
        {
            get
            {
                return this.stillRegisters;
            }
        }

        public ObservableCollection<BindableRegister> PlayItemRegisters
        {
            get
            {
                return this.playItemRegisters;
            }
        }

    }
}
