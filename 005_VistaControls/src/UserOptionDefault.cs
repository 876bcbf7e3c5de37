/*
 * Flags: WithPreview and ParallelDiscreet combine as bits; None is zero.
 */
using System;

namespace Vista.Controls
{
	[Flags]
	public enum UserOptionDefault
	{
		None = 0,
		WithPreview = 1,
		ParallelDiscreet = 2
	}
}
