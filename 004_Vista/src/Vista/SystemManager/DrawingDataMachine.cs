/*
 * Serializable snapshot of one machine-control port: its port number, last played item ID, time
 * code and status. It is filled either from the live machine HAL through SystemMgr or from another
 * snapshot. Time and Status are copied into the instance's own objects rather than shared.
 */
using System;
using FenvoRix;
using Vista.Peripherals.MachineControl;

namespace Vista.SystemManager
{
	[Serializable]
	public class DrawingDataMachine
	{
		public int Port;
		public TimeCode Time = new TimeCode();
		public MachineStatus Status = new MachineStatus();
		public int LastPlayItemID;

		public DrawingDataMachine()
		{
		}

		public DrawingDataMachine(DrawingDataMachine copyFrom)
		{
			this.CopyFrom(copyFrom);
		}

		/// <summary>
		/// If the HAL or the port's machine data is missing, the snapshot is left unchanged. Port
		/// is taken from the machine data, not from the argument.
		/// </summary>
		public void CopyFrom(int port, SystemMgr sys)
		{
			MachineHAL machineHAL = sys.GetMachineHAL();
			if (machineHAL != null)
			{
				MachineData machineData = machineHAL.GetMachineData(port);
				if (machineData != null)
				{
					this.Port = machineData.Port;
					this.LastPlayItemID = machineData.LastPlayItem;
					this.Time.CopyFrom(machineHAL.GetMachineTime(port));
					this.Status.CopyFrom(machineHAL.GetMachineStatus(port));
				}
			}
		}

		/// <summary>
		/// LastPlayItemID is not compared, so two snapshots that differ only in it are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			DrawingDataMachine drawingDataMachine = obj as DrawingDataMachine;
			if (drawingDataMachine == null)
			{
				return false;
			}
			if (this.Port != drawingDataMachine.Port)
			{
				return false;
			}
			if (this.Time == null && drawingDataMachine.Time != null)
			{
				return false;
			}
			if (this.Time != null && drawingDataMachine.Time == null)
			{
				return false;
			}
			if (this.Status == null && drawingDataMachine.Status != null)
			{
				return false;
			}
			if (this.Status != null && drawingDataMachine.Status == null)
			{
				return false;
			}
			if (!this.Time.Equals(drawingDataMachine.Time))
			{
				return false;
			}
			if (!this.Status.Equals(drawingDataMachine.Status))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// A null source is ignored. A null Time or Status in the source leaves this instance's
		/// value as it was.
		/// </summary>
		public void CopyFrom(DrawingDataMachine machine)
		{
			if (machine == null)
			{
				return;
			}
			this.Port = machine.Port;
			this.LastPlayItemID = machine.LastPlayItemID;
			if (machine.Time != null)
			{
				this.Time.CopyFrom(machine.Time);
			}
			if (machine.Status != null)
			{
				this.Status.CopyFrom(machine.Status);
			}
		}
	}
}
