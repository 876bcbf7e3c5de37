/*
 * Declares a serializable class with no fields, only an empty parameterless constructor.
 */
using System;

namespace Vista.SystemManager
{
	[Serializable]
	public class LockScript
	{
		public LockScript()
		{
		}


	}
}
