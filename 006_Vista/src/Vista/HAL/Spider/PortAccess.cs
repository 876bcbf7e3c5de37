/*
 * Exposes the Out32 and Inp32 functions of inpout32.dll for raw writes to and reads from I/O port
 * addresses.
 */
using System.Runtime.InteropServices;

namespace Vista.HAL.Spider {

	public class PortAccess{
	
		[DllImport("inpout32.dll", EntryPoint = "Out32")] 
		public static extern void Output(int adress,int value); 
 
		[DllImport("inpout32.dll", EntryPoint = "Inp32")] 
		public static extern int Input(int adress);

	}
}
