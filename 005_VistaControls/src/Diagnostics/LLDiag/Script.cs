/*
 * A serializable record pairing a name with an untyped, initially empty list of script elements
 * and a Touched flag.
 */
namespace Vista.Controls.Diagnostics.LLDiag {
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using Vista.Runtime.Serialization;
	using Vista.Diagnostics;

	[Serializable]
	public class Script {
		public bool Touched;
		public string Name=string.Empty;
		/// <summary>
		/// The list itself is untyped; this attribute passes ScriptElement as its element type.
		/// </summary>
		[RegularXmlArray(typeof(ScriptElement))]
		public ArrayList ScriptElements=new ArrayList();

		/// <summary>
		/// Name stays the empty string.
		/// </summary>
		public Script() {
			
		}
		public Script(string name) {
			Name=name;
		}
	}
}
