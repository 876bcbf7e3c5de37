using System;
using FenvoRix;

namespace Vista.SystemManager
{
	/// <summary>
	/// Marked Serializable so the options can be serialized with their settings.
	/// </summary>
	[Serializable]
	public class LayerRepositionOptions
	{
		#region Properties

		/// <summary>
		/// Optional parameter indicates program/preview layer which is supposed to be changed.
		/// </summary>
		public MixerBus Bus { get; set; }

		/// <summary>
		/// Optional parameter indicates type of coordiantes that should be used for changing position of the layer(s).
		/// </summary>
		public LayerOffsetType OffsetType { get; set; }

		/// <summary>
		/// Optional parameter indicates HOffset (in maping coordiantes) for reposioning of the layer. Set parameter 'OffsetType' to Map.
		/// </summary>
		public float HOffset { get; set; }

		/// <summary>
		/// Optional parameter indicates VOffset (in maping coordiantes) for reposioning of the layer. Set parameter 'OffsetType' to Map.
		/// </summary>
		public float VOffset { get; set; }

		/// <summary>
		/// Optional parameter indicates if elements should be updated with new changes.
		/// </summary>
		public bool UpdateElements { get; set; }

		/// <summary>
		/// Optional parameter indicates if slave layers should be auto linked with the layer.
		/// </summary>
		public bool AutoLinkSlaveLayers { get; set; }

		#endregion Properties


		#region Constructor
		/// <summary>
		/// By default the program bus is moved in relative coordinates; offsets start at zero and
		/// both flags at false.
		/// </summary>
		public LayerRepositionOptions()
		{
			this.Bus = MixerBus.Program;
			this.OffsetType = LayerOffsetType.RelativeCoordiates;
		}
		#endregion Constructor
	}
}
