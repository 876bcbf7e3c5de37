/*
 * Exposes the editable settings of one output configuration as flat properties, so a tool that
 * reads CategoryAttribute, such as a property grid, can show and change them in named groups. The
 * base class covers timing, colour and sync settings common to OutputConfigBase. The derived class
 * adds encoder, window, black-level and blend settings, reaching into the configuration's Blends
 * edges. Every accessor reads or writes the wrapped object directly, so edits take effect at once
 * and nothing is buffered or validated here. The one exception is the black-level ramp start/end
 * pair, which is written together and then passed through ForceValid on the edge.
 */
using System.ComponentModel;
using FenvoRix;
using System.Drawing;

namespace Vista.Controls.PropertyPanels
{
	/// <summary>
	/// Abstract, so it is only used through a derived wrapper that supplies a concrete
	/// configuration.
	/// </summary>
	public abstract class OutputConfigBasePropertyWrapper
	{
		/// <summary>
		/// Live reference to the wrapped configuration; every property below goes through it, so
		/// the wrapper holds no copy of any setting.
		/// </summary>
		private OutputConfigBase oc;

		/// <summary>
		/// There is no null check; a null configuration only fails later, with a
		/// NullReferenceException on the first property access.
		/// </summary>
		public OutputConfigBasePropertyWrapper(OutputConfigBase oc)
		{
			this.oc = oc;
		}

		/// <summary>
		/// The category string is the group heading; properties with the same string are listed
		/// together.
		/// </summary>
		[Category("Base Output Properties")]
		public int ID
		{
			// Read-only: there is no setter, so the identifier cannot be edited through this
			// wrapper.
			get { return this.oc.ID; }
		}

		[Category("Base Output Properties")]
		public string Name
		{
			get { return this.oc.Name; }
			set { this.oc.Name = value; }
		}
		[Category("Base Output Properties")]
		public float Gamma
		{
			get { return this.oc.Gamma; }
			set { this.oc.Gamma = value; }
		}
		[Category("Base Output Properties")]
		public FenvoRix.ColorSpace Colorspace
		{
			get { return this.oc.Colorspace; }
			set { this.oc.Colorspace = value; }
		}
		[Category("Base Output Properties")]
		public FenvoRix.VerticalRefreshRate RefreshRate
		{
			get { return this.oc.RefreshRate; }
			set { this.oc.RefreshRate = value; }
		}
		[Category("Base Output Properties")]
		public int VTotal
		{
			get { return this.oc.VTotal; }
			set { this.oc.VTotal = value; }
		}
		[Category("Base Output Properties")]
		public int VActive
		{
			get { return this.oc.VActive; }
			set { this.oc.VActive = value; }
		}
		[Category("Base Output Properties")]
		public int HTotal
		{
			get { return this.oc.HTotal; }
			set { this.oc.HTotal = value; }
		}
		[Category("Base Output Properties")]
		public int HActive
		{
			get { return this.oc.HActive; }
			set { this.oc.HActive = value; }
		}
		[Category("Base Output Properties")]
		public float Contrast
		{
			get { return this.oc.Contrast; }
			set { this.oc.Contrast = value; }
		}
		[Category("Base Output Properties")]
		public float Brightness
		{
			get { return this.oc.Brightness; }
			set { this.oc.Brightness = value; }
		}
		[Category("Base Output Properties")]
		public float Hue
		{
			get { return this.oc.Hue; }
			set { this.oc.Hue = value; }
		}
		[Category("Base Output Properties")]
		public float Sat
		{
			get { return this.oc.Sat; }
			set { this.oc.Sat = value; }
		}
		[Category("Base Output Properties")]
		public bool IsInterlaced
		{
			get { return this.oc.IsInterlaced; }
			set { this.oc.IsInterlaced = value; }
		}
		[Category("Base Output Properties")]
		public float VFrontPorch
		{
			get { return this.oc.VFrontPorch; }
			set { this.oc.VFrontPorch = value; }
		}
		[Category("Base Output Properties")]
		public float VSyncWidth
		{
			get { return this.oc.VSyncWidth; }
			set { this.oc.VSyncWidth = value; }
		}
		[Category("Base Output Properties")]
		public int HFrontPorch
		{
			get { return this.oc.HFrontPorch; }
			set { this.oc.HFrontPorch = value; }
		}
		[Category("Base Output Properties")]
		public int HSyncWidth
		{
			get { return this.oc.HSyncWidth; }
			set { this.oc.HSyncWidth = value; }
		}
		[Category("Base Output Properties")]
		public FenvoRix.OutputSyncType SyncType
		{
			get { return this.oc.SyncType; }
			set { this.oc.SyncType = value; }
		}
		[Category("Base Output Properties")]
		public FenvoRix.OutputSerrations Serrations
		{
			get { return this.oc.Serrations; }
			set { this.oc.Serrations = value; }
		}
		[Category("Base Output Properties")]
		public FenvoRix.OutputEq Eq
		{
			get { return this.oc.Eq; }
			set { this.oc.Eq = value; }
		}
		[Category("Base Output Properties")]
		public float PostEqPulses
		{
			get { return this.oc.PostEqPulses; }
			set { this.oc.PostEqPulses = value; }
		}
		[Category("Base Output Properties")]
		public float PreEqPulses
		{
			get { return this.oc.PreEqPulses; }
			set { this.oc.PreEqPulses = value; }
		}
		[Category("Base Output Properties")]
		public int PostSerrationEnd
		{
			get { return this.oc.PostSerrationEnd; }
			set { this.oc.PostSerrationEnd = value; }
		}
		/// <summary>
		/// Exposed as Clipping but backed by the configuration's Clip member.
		/// </summary>
		[Category("Base Output Properties")]
		public System.Drawing.Rectangle Clipping
		{
			get { return this.oc.Clip; }
			set { this.oc.Clip = value; }
		}
		[Category("Base Output Properties")]
		public bool UseAlternateOutputSynchronization
		{
			// The backing member is spelled UseAlternateOutputSyncronization, so a text search for
			// the public name will not find it.
			get { return this.oc.UseAlternateOutputSyncronization; }
			set { this.oc.UseAlternateOutputSyncronization = value; }
		}
	}

	/// <summary>
	/// Adds the OutputConfig-only settings on top of the base ones and keeps its own typed
	/// reference to the same object.
	/// </summary>
	public class OutputConfigPropertyWrapper : OutputConfigBasePropertyWrapper
	{
		/// <summary>
		/// Same object the base class holds, kept here with the OutputConfig type because the base
		/// field is private and typed as OutputConfigBase.
		/// </summary>
		private OutputConfig oc;

		/// <summary>
		/// The same instance goes to both fields, so base and derived properties always act on one
		/// configuration.
		/// </summary>
		public OutputConfigPropertyWrapper(OutputConfig oc) : base(oc)
		{
			this.oc = oc;
		}


		[Category("Universal Output Properties")]
		public bool EncoderEnabled
		{
			get { return this.oc.EncoderEnabled; }
			set { this.oc.EncoderEnabled = value; }
		}
		[Category("Universal Output Properties")]
		public float EncoderHue
		{
			get { return this.oc.EncoderHue; }
			set { this.oc.EncoderHue = value; }
		}
		[Category("Universal Output Properties")]
		public float EncoderSaturation
		{
			get { return this.oc.EncoderSaturation; }
			set { this.oc.EncoderSaturation = value; }
		}
		[Category("Universal Output Properties")]
		public float EncoderContrast
		{
			get { return this.oc.EncoderContrast; }
			set { this.oc.EncoderContrast = value; }
		}
		[Category("Universal Output Properties")]
		public float EncoderBrightness
		{
			get { return this.oc.EncoderBrightness; }
			set { this.oc.EncoderBrightness = value; }
		}
		[Category("Universal Output Properties")]
		public float EncoderHPhase
		{
			get { return this.oc.EncoderHPhase; }
			set { this.oc.EncoderHPhase = value; }
		}
		[Category("Universal Output Properties")]
		public bool SDIEnabled
		{
			get { return this.oc.SDIEnabled; }
			set { this.oc.SDIEnabled = value; }
		}
		[Category("Universal Output Properties")]
		public bool DVIEnabled
		{
			get { return this.oc.DVIEnabled; }
			set { this.oc.DVIEnabled = value; }
		}
		[Category("Universal Output Properties")]
		public int VStart
		{
			get { return this.oc.VStart; }
			set { this.oc.VStart = value; }
		}
		[Category("Universal Output Properties")]
		public int HStart
		{
			get { return this.oc.HStart; }
			set { this.oc.HStart = value; }
		}
		[Category("Universal Output Properties")]
		public FenvoRix.OutputMode Mode
		{
			get { return this.oc.Mode; }
			set { this.oc.Mode = value; }
		}


		[Category("Universal Output Properties")]
		public Rectangle ScaledSourceWindow
		{
			// Builds a new Rectangle from the four members, so changing the returned value does
			// not touch the configuration until it is assigned back.
			get { return new Rectangle(oc.ScaledSource.X, oc.ScaledSource.Y, oc.ScaledSource.Width, oc.ScaledSource.Height); }
			// Writes X, Y, Width and Height one at a time into the existing ScaledSource instead
			// of replacing it; the other window properties below use the same pattern.
			set { oc.ScaledSource.X = value.X; oc.ScaledSource.Y = value.Y; oc.ScaledSource.Width = value.Width; oc.ScaledSource.Height = value.Height; }
		}
		[Category("Universal Output Properties")]
		public Rectangle ScaledDestWindow
		{
			get { return new Rectangle(oc.ScaledDest.X, oc.ScaledDest.Y, oc.ScaledDest.Width, oc.ScaledDest.Height); }
			set { oc.ScaledDest.X = value.X; oc.ScaledDest.Y = value.Y; oc.ScaledDest.Width = value.Width; oc.ScaledDest.Height = value.Height; }
		}
		[Category("Universal Output Properties")]
		public Rectangle OpMonPreviewSourceWindow
		{
			get { return new Rectangle(oc.OpMonPreviewSource.X, oc.OpMonPreviewSource.Y, oc.OpMonPreviewSource.Width, oc.OpMonPreviewSource.Height); }
			set { oc.OpMonPreviewSource.X = value.X; oc.OpMonPreviewSource.Y = value.Y; oc.OpMonPreviewSource.Width = value.Width; oc.OpMonPreviewSource.Height = value.Height; }
		}
		[Category("Universal Output Properties")]
		public Rectangle OpMonPreviewDestWindow
		{
			// Unlike the neighbouring windows, this member is read and assigned as a whole
			// Rectangle with no field-by-field copy.
			get { return this.oc.OpMonPreviewDest; }
			set { this.oc.OpMonPreviewDest = value; }
		}

		[Category("Universal Output Properties")]
		public Rectangle OpMonProgramSourceWindow
		{
			get { return new Rectangle(oc.OpMonProgramSource.X, oc.OpMonProgramSource.Y, oc.OpMonProgramSource.Width, oc.OpMonProgramSource.Height); }
			set { oc.OpMonProgramSource.X = value.X; oc.OpMonProgramSource.Y = value.Y; oc.OpMonProgramSource.Width = value.Width; oc.OpMonProgramSource.Height = value.Height; }
		}
		[Category("Universal Output Properties")]
		public Rectangle OpMonProgramDestWindow
		{
			get { return new Rectangle(oc.OpMonProgramDest.X, oc.OpMonProgramDest.Y, oc.OpMonProgramDest.Width, oc.OpMonProgramDest.Height); }
			set { oc.OpMonProgramDest.X = value.X; oc.OpMonProgramDest.Y = value.Y; oc.OpMonProgramDest.Width = value.Width; oc.OpMonProgramDest.Height = value.Height; }
		}
	
		[Category("Universal Output Properties")]
		public int FlickerFilter
		{
			get { return this.oc.FlickerFilter; }
			set { this.oc.FlickerFilter = value; }
		}

		[Category("Universal Output Properties")]
		public int BlackLevel
		{
			// Black level is stored once on Blends, not on a single edge, so it applies to the
			// whole blend set.
			get { return this.oc.Blends.BlackLevel; }
			set { this.oc.Blends.BlackLevel = value; } 
		}
	
		/// <summary>
		/// The four edge groups below share one pattern: start and end are always written as a pair
		/// through setBlackLevelRamps, while Round1 and Round2 are plain assignments.
		/// </summary>
		[Category("BlackLevel Left")]
		public int RampStartOutputALeft
		{
			get { return this.oc.Blends.Left.BlcRampStart; }
			set 
			{ 
				// Re-reads the current end through its getter so the pair passed on is the new
				// start with the unchanged end; for example, start set to 10 with end 40 calls
				// setBlackLevelRamps(Left, 10, 40).
				setBlackLevelRamps(this.oc.Blends.Left, value, this.RampEndOutputALeft);
			}
		}
		[Category("BlackLevel Left")]
		public int RampEndOutputALeft
		{
			get { return this.oc.Blends.Left.BlcRampEnd; }
			set 
			{ 
				// Mirror of the start setter: the current start is read back and the new end
				// replaces only the end.
				setBlackLevelRamps(this.oc.Blends.Left, this.RampStartOutputALeft, value);
			}
		}
		/// <summary>
		/// Rounding values go straight to the edge and skip ForceValid.
		/// </summary>
		[Category("BlackLevel Left")]
		public float RampRound1OutputALeft
		{
			get { return this.oc.Blends.Left.BlcRampRound1; }
			set { this.oc.Blends.Left.BlcRampRound1 = value; }
		}
		[Category("BlackLevel Left")]
		public float RampRound2OutputALeft
		{
			get { return this.oc.Blends.Left.BlcRampRound2; }
			set { this.oc.Blends.Left.BlcRampRound2 = value; }
		}


		[Category("BlackLevel Right")]
		public int RampStartOutputARight
		{
			get { return this.oc.Blends.Right.BlcRampStart; }
			set {
				// Same pairing as the left edge, applied to the right edge's ramp.
				setBlackLevelRamps(this.oc.Blends.Right, value, this.RampEndOutputARight);
			}
		}
		[Category("BlackLevel Right")]
		public int RampEndOutputARight
		{
			get { return this.oc.Blends.Right.BlcRampEnd; }
			set {
				setBlackLevelRamps(this.oc.Blends.Right, this.RampStartOutputARight, value);
			}
		}
		[Category("BlackLevel Right")]
		public float RampRound1OutputARight
		{
			get { return this.oc.Blends.Right.BlcRampRound1; }
			set { this.oc.Blends.Right.BlcRampRound1 = value; }
		}
		[Category("BlackLevel Right")]
		public float RampRound2OutputARight
		{
			get { return this.oc.Blends.Right.BlcRampRound2; }
			set { this.oc.Blends.Right.BlcRampRound2 = value; }
		}


		[Category("BlackLevel Top")]
		public int RampStartOutputATop
		{
			get { return this.oc.Blends.Top.BlcRampStart; }
			set  {
				// Same pairing as the left edge, applied to the top edge's ramp.
				setBlackLevelRamps(this.oc.Blends.Top, value, this.RampEndOutputATop);
			}
		}
		[Category("BlackLevel Top")]
		public int RampEndOutputATop
		{
			get { return this.oc.Blends.Top.BlcRampEnd; }

			set  {
				setBlackLevelRamps(this.oc.Blends.Top, this.RampStartOutputATop, value);
			}
		}
		[Category("BlackLevel Top")]
		public float RampRound1OutputATop
		{
			get { return this.oc.Blends.Top.BlcRampRound1; }
			set { this.oc.Blends.Top.BlcRampRound1 = value; }
		}
		[Category("BlackLevel Top")]
		public float RampRound2OutputATop
		{
			get { return this.oc.Blends.Top.BlcRampRound2; }
			set { this.oc.Blends.Top.BlcRampRound2 = value; }
		}


		[Category("BlackLevel Bottom")]
		public int RampStartOutputABottom
		{
			get { return this.oc.Blends.Bottom.BlcRampStart; }
			set {
				// Same pairing as the left edge, applied to the bottom edge's ramp.
				setBlackLevelRamps(this.oc.Blends.Bottom, value, this.RampEndOutputABottom);
			}
		}
		[Category("BlackLevel Bottom")]
		public int RampEndOutputABottom
		{
			get { return this.oc.Blends.Bottom.BlcRampEnd; }
			set 
			{ 
				setBlackLevelRamps(this.oc.Blends.Bottom, this.RampStartOutputABottom, value);
			}
		}
		[Category("BlackLevel Bottom")]
		public float RampRound1OutputABottom
		{
			get { return this.oc.Blends.Bottom.BlcRampRound1; }
			set { this.oc.Blends.Bottom.BlcRampRound1 = value; }
		}
		[Category("BlackLevel Bottom")]
		public float RampRound2OutputABottom
		{
			get { return this.oc.Blends.Bottom.BlcRampRound2; }
			set { this.oc.Blends.Bottom.BlcRampRound2 = value; }
		}
		/// <summary>
		/// Shared by the eight ramp setters; the two setters of one edge always pass that edge's
		/// BlendEdge.
		/// </summary>
		private void setBlackLevelRamps(BlendEdge targetEdge, int rampStartValue , int rampEndValue)
		{
			// Start is written before end, and ForceValid runs only after both are stored, so it
			// sees the complete new pair rather than one old and one new value.
			targetEdge.BlcRampStart = rampStartValue;
			targetEdge.BlcRampEnd = rampEndValue;
			// Getters read the stored fields back, so they report whatever ForceValid leaves
			// there, not necessarily the value the user typed.
			targetEdge.ForceValid();
		}

		[Category("Blend")]
		public int LeftAdjacentOutputID
		{
			// Stored as entered; nothing here checks that the number matches another output's ID.
			get { return this.oc.LeftAdjacentOutputID; }
			set { this.oc.LeftAdjacentOutputID = value; }
		}

		[Category("Blend")]
		public int RightAdjacentOutputID
		{
			get { return this.oc.RightAdjacentOutputID; }
			set { this.oc.RightAdjacentOutputID = value; }
		}
		
		
		[Category("Blend")]
		public bool IsLeftBlendEnabled
		{
			// The enable flags for the four edges have mixed names (IsLeftBlendEnabled,
			// IsRightEdgeBlended, ...) but each maps to that edge's BlendEnabled.
			get { return oc.Blends.Left.BlendEnabled; }
			set { oc.Blends.Left.BlendEnabled = value; }
		}

		[Category("Blend")]
		public bool IsRightEdgeBlended
		{
			get{return oc.Blends.Right.BlendEnabled;}
			set { oc.Blends.Right.BlendEnabled = value;}
		}
		
		[Category("Blend")]
		public bool IsTopEdgeBlended
		{
			get { return oc.Blends.Top.BlendEnabled; }
			set { oc.Blends.Top.BlendEnabled = value; }
		}

		[Category("Blend")]
		public bool IsBottomEdgeBlended
		{
			get { return oc.Blends.Bottom.BlendEnabled; }
			set { oc.Blends.Bottom.BlendEnabled = value; }
		}


		[Category("Blend")]
		public float LeftBlendGammaControl1
		{
			// The gamma, Bezier and velocity controls for each edge are written straight to the
			// matching BlendEdge members, with no ForceValid call.
			get { return oc.Blends.Left.GammaControl1; }
			set { oc.Blends.Left.GammaControl1 = value; }
		}

		[Category("Blend")]
		public float LeftBlendBezierControl1
		{
			get { return oc.Blends.Left.BezierControl1; }
			set { oc.Blends.Left.BezierControl1 = value; }
		}

		[Category("Blend")]
		public float LeftBlendBezierControl2
		{
			get { return oc.Blends.Left.BezierControl2; }
			set { oc.Blends.Left.BezierControl2 = value; }
		}

		[Category("Blend")]
		public float LeftBlendVVelocityControl1
		{
			// Named VVelocity here but backed by the edge's VelocityControl1; the same mapping
			// holds for every edge.
			get { return oc.Blends.Left.VelocityControl1; }
			set { oc.Blends.Left.VelocityControl1 = value; }
		}


		[Category("Blend")]
		public float LeftBlendVVelocityControl2
		{
			get { return oc.Blends.Left.VelocityControl2; }
			set { oc.Blends.Left.VelocityControl2 = value; }
		}



		[Category("Blend")]
		public float RightBlendGammaControl1
		{
			get { return oc.Blends.Right.GammaControl1; }
			set { oc.Blends.Right.GammaControl1 = value; }
		}

		[Category("Blend")]
		public float RightBlendBezierControl1
		{
			get { return oc.Blends.Right.BezierControl1; }
			set { oc.Blends.Right.BezierControl1 = value; }
		}

		[Category("Blend")]
		public float RightBlendBezierControl2
		{
			get { return oc.Blends.Right.BezierControl2; }
			set { oc.Blends.Right.BezierControl2 = value; }
		}

		[Category("Blend")]
		public float RightBlendVVelocityControl1
		{
			get { return oc.Blends.Right.VelocityControl1; }
			set { oc.Blends.Right.VelocityControl1 = value; }
		}


		[Category("Blend")]
		public float RightBlendVVelocityControl2
		{
			get { return oc.Blends.Right.VelocityControl2; }
			set { oc.Blends.Right.VelocityControl2 = value; }
		}



		[Category("Blend")]
		public float TopBlendGammaControl1
		{
			get { return oc.Blends.Top.GammaControl1; }
			set { oc.Blends.Top.GammaControl1 = value; }
		}

		[Category("Blend")]
		public float TopBlendBezierControl1
		{
			get { return oc.Blends.Top.BezierControl1; }
			set { oc.Blends.Top.BezierControl1 = value; }
		}

		[Category("Blend")]
		public float TopBlendBezierControl2
		{
			get { return oc.Blends.Top.BezierControl2; }
			set { oc.Blends.Top.BezierControl2 = value; }
		}

		[Category("Blend")]
		public float TopBlendVVelocityControl1
		{
			get { return oc.Blends.Top.VelocityControl1; }
			set { oc.Blends.Top.VelocityControl1 = value; }
		}


		[Category("Blend")]
		public float TopBlendVVelocityControl2
		{
			get { return oc.Blends.Top.VelocityControl2; }
			set { oc.Blends.Top.VelocityControl2 = value; }
		}



		[Category("Blend")]
		public float BottomBlendGammaControl1
		{
			get { return oc.Blends.Bottom.GammaControl1; }
			set { oc.Blends.Bottom.GammaControl1 = value; }
		}

		[Category("Blend")]
		public float BottomBlendBezierControl1
		{
			get { return oc.Blends.Bottom.BezierControl1; }
			set { oc.Blends.Bottom.BezierControl1 = value; }
		}

		[Category("Blend")]
		public float BottomBlendBezierControl2
		{
			get { return oc.Blends.Bottom.BezierControl2; }
			set { oc.Blends.Bottom.BezierControl2 = value; }
		}

		[Category("Blend")]
		public float BottomBlendVVelocityControl1
		{
			get { return oc.Blends.Bottom.VelocityControl1; }
			set { oc.Blends.Bottom.VelocityControl1 = value; }
		}


		[Category("Blend")]
		public float BottomBlendVVelocityControl2
		{
			get { return oc.Blends.Bottom.VelocityControl2; }
			set { oc.Blends.Bottom.VelocityControl2 = value; }
		}


		[Category("Blend")]
		public int LeftBlendSize
		{
			// Blend width per edge is written directly, so it is not adjusted by the ForceValid
			// call that runs for the ramp start/end pair.
			get {return this.oc.Blends.Left.BlendSize;}
			set{this.oc.Blends.Left.BlendSize = value;}
		}

		[Category("Blend")]
		public int RightBlendSize
		{
			get {return this.oc.Blends.Right.BlendSize;}
			set{this.oc.Blends.Right.BlendSize = value;}
		}

		[Category("Blend")]
		public int TopBlendSize
		{
			get {return this.oc.Blends.Top.BlendSize;}
			set{this.oc.Blends.Top.BlendSize = value;}
		}

		[Category("Blend")]
		public int BottomBlendSize
		{
			get {return this.oc.Blends.Bottom.BlendSize;}
			set{this.oc.Blends.Bottom.BlendSize = value;}
		}



    }
}
