using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using FenvoRix;
using Vista.Diagnostics;
using Vista.Drawing;

namespace Vista.Controls.PropertyPanels.CommonControls
{
	[DefaultEvent("BlendChanged")]
	public partial class OutputBlendControl : UserControl
	{
		/// <summary>
		/// Guard against re-entry: setting controls from the model raises their change events,
		/// which would otherwise write half-loaded values back into the model.
		/// </summary>
		private bool editing = false;
		private bool dx4RotationEnabled = false;

		private bool adjustingPreviousPhysicalOutput = false;
		private bool adjustingNextPhysicalOutput = false;

		WireFramer wireframer = new WireFramer();
		// The current blend for the current output being set to controls.
		BlendData blendData = new BlendData();
		// The next blend for the current output being set to controls.
		BlendData nextBlendData = new BlendData();
		// The previous blend for the current output being set to controls.
		BlendData previousBlendData = new BlendData();

		public OutputBlendControl()
		{
			InitializeComponent();

			// Keeps filling the combo and selecting index 0 from writing to the default blend.
			editing = true;
			try 
			{
				foreach( BlendCalculations bc in Enum.GetValues( typeof( BlendCalculations ) ) )
				{
					cbBlendCalc.Items.Add( bc.ToString(), bc );
				}
				cbBlendCalc.SelectedIndex = 0;

			}
			finally
			{
				editing = false;
			}
		}

		protected bool DX4RotationEnabled
		{
			get 
			{
				return dx4RotationEnabled;
			}
			set 
			{
				dx4RotationEnabled = value;
				// Channels 3 and 4 (Tags 2 and 3) cannot be picked while rotation is not Normal.
				rbTpg3.Enabled = !value;
				rbTpg4.Enabled = !value;
			}
		}

		private bool showDX4Channels = true;
		/// <summary>
		/// Gets / Sets the Display of the DX4 Rotation Selector
		/// </summary>
		[
		DefaultValue( true ),
		Description( 
@"Determines whether to display the DX4 output channel selector" 
		)]
		public bool ShowDX4Channels
		{
			get 
			{
				return showDX4Channels;
			}
			set
			{
				grpSubOutput.Visible = value;
				showDX4Channels = value;
			}
		}

		[
		DefaultValue( 0 ),
		Description(
@"Gets / Sets the selected DX4 Channel."
		)]
		public int SelectedDX4Channel 
		{
			get 
			{
				// With the selector hidden, channel 0 is always used.
				if( !ShowDX4Channels )
					return 0;

				// Every control in the group must be a RadioButton with an integer Tag, or the
				// cast or parse throws.
				foreach( RadioButton rb in grpSubOutput.Controls )
				{
					if( rb.Checked )
					{
						return int.Parse( rb.Tag.ToString() );
					}
				}
				// No button checked: channel 0 is checked and reported.
				SelectedDX4Channel = 0;
				return 0;
			}
			set 
			{
				foreach( RadioButton rb in grpSubOutput.Controls )
				{
					int x = int.Parse( rb.Tag.ToString() );
					// A value matching no Tag leaves the selection unchanged.
					if( x == value )
					{
						rb.Checked = true;
						return;
					}
				}
			}
		}

		#region Events
		public event BlendChangedHandler BlendChanged;

		protected void OnBlendChanged()
		{
			if( BlendChanged != null )
			{
				// The adjacent change is flagged only for a neighbour on another physical output,
				// on the selected edge, with adjacent adjust on; a plain output not in DX4 mode is
				// never flagged.
				bool prevEnable = adjustingPreviousPhysicalOutput && chkAdjustAdjacentOutput.Checked && rbBlendLeft.Checked;
				bool nextEnable = adjustingNextPhysicalOutput && chkAdjustAdjacentOutput.Checked && rbBlendRight.Checked;
				// In any non-dx4 configurations, disable adjacent channel setting.
				if( previousOutput != null && previousOutput is OutputConfig )
					prevEnable = false;
				if( nextOutput != null && nextOutput is OutputConfig )
					nextEnable = false;
					
				BlendChanged( this, prevEnable, nextEnable );
			}
		}
		#endregion


		private OutputConfigBase previousOutput, currentOutput, nextOutput;
		/// <summary>
		/// Gets/sets the blend parameters to this control which is bound to the 
		/// specified output data.
		/// </summary>
		/// <param name="currentOutput">Provides the current output information</param>
		public void SetBlendToControls( OutputConfigBase previousOutput, OutputConfigBase currentOutput, OutputConfigBase nextOutput )
		{
			SetBlendToControls( previousOutput, currentOutput, nextOutput, this.SelectedDX4Channel );
		}

		/// <summary>
		/// Gets / Sets the blend parameters to this control which is bound to the 
		/// specified output data.
		/// </summary>
		/// <param name="dx4OutputID">Determines the SubOutput index of the 
		/// DX4 configuration if the current output is configed in DX4 Mode</param>
		public void SetBlendToControls( OutputConfigBase previousOutput, OutputConfigBase currentOutput, OutputConfigBase nextOutput, int dx4OutputID )
		{
			this.previousOutput = previousOutput;
			this.currentOutput = currentOutput;
			this.nextOutput = nextOutput;

			// Only a DX4 or plain config is loaded; any other type leaves the previous blend and
			// outputs in the controls.
			if( currentOutput is OutputConfigDX4 || currentOutput is OutputConfig )
			{
				adjustingNextPhysicalOutput = false;
				adjustingPreviousPhysicalOutput = false;
				OutputConfigDX4 ccd = currentOutput as OutputConfigDX4;

				DX4RotationEnabled = (ccd != null && ccd.RotationMode != RotationMode.Off);

				bool isDX4;

				BlendData current, previous, next;

				current = getBlendData( currentOutput, dx4OutputID, out isDX4 );
				if( isDX4 )  //current is dx4, get previous and next from dx4 config
				{
					// Channel 0's left neighbour is channel 3 of the previous physical output, and
					// channel 3's right neighbour is channel 0 of the next one; channels 1 and 2
					// pair within the same output.
					if( dx4OutputID == 0 ) //previous config would grab the previous physical output
					{
						adjustingPreviousPhysicalOutput = true;
						previous = getBlendData( previousOutput, 3 );  //get the last DX4 blend on the previous physical output
					}
					else
					{
						previous = getBlendData( currentOutput, dx4OutputID - 1 );
					}
										

					if( dx4OutputID == 3 ) //next config would grab the next physical output
					{
						adjustingNextPhysicalOutput = true;
						next = getBlendData( nextOutput, 0 ); //get the first DX4 blend on the next physical output
					}
					else
					{
						next = getBlendData( currentOutput, dx4OutputID + 1 );
					}
				}
				else //current is not dx4, get previous and next from thier respective configs
				{
					adjustingNextPhysicalOutput = true;
					adjustingPreviousPhysicalOutput = true;
					previous = getBlendData( previousOutput, 3 );  //get the last DX4 blend on the previous physical output
					next = getBlendData( nextOutput, 0 ); //get the first DX4 blend on the next physical output
				}

				previousBlendData = previous;
				blendData = current;
				nextBlendData = next;
				
				pushToControls();
			}
		}

		private BlendData getBlendData( OutputConfigBase configBase, int dx4ID )
		{
			bool isDX4;
			return getBlendData( configBase, dx4ID, out isDX4 );
		}

		private BlendData getBlendData( OutputConfigBase configBase, int dx4OutputID, out bool isDX4 )
		{
			// Null or any other type yields null with isDX4 false.
			if( configBase is OutputConfig )
			{
				isDX4 = false;
				return ((OutputConfig)configBase).Blends;
			}
			else if( configBase is OutputConfigDX4 )
			{
				isDX4 = true;
				OutputConfigDX4 ccd = (OutputConfigDX4)configBase;
				return ccd.GetBlendByChannelID( dx4OutputID );
			}
			isDX4 = false;
			return null;
		}


		private void value_Changed( object sender, System.EventArgs e )
		{
			setFromControls();
		}

		private BlendData getAdjacentBlend()
		{
			if( rbBlendLeft.Checked )
			{
				return previousBlendData;
			}
			else
			{
				return nextBlendData;
			}
		}

		private BlendEdge getBlendEdgeFromAdjacentOutput()
		{
			OutputConfigBase config = null;
			if( rbBlendLeft.Checked )
			{
				config = adjustingPreviousPhysicalOutput? previousOutput : currentOutput;
			}
			else
			{
				config = adjustingNextPhysicalOutput? nextOutput : currentOutput;
			}

			if( config == null )
				return null;

			BlendData bd = rbBlendLeft.Checked? previousBlendData : nextBlendData;

			if( bd == null )
				return null;

			// Edges are mirrored: the current left edge pairs with the neighbour's right edge, and
			// the current right edge pairs with the neighbour's left edge.
			if( rbBlendLeft.Checked )
			{
				return bd.Right;
			}
			else
			{
				return bd.Left;
			}
		}

		private BlendEdge getBlendEdgeFromCurrentOutput()
		{
			if( currentOutput == null || blendData == null )
				return null;

			if( rbBlendLeft.Checked )
			{
				return blendData.Left;
			}
			else
			{
				return blendData.Right;
			}
		}

		private void pushToControls()
		{
			if( blendData == null || editing )
				return;

			try
			{
				editing = true;
				cbBlendCalc.SelectedValue = blendData.BlendCalcType;
				BlendEdge be = getBlendEdgeFromCurrentOutput();
				ckbEnableBlend.Checked = be.BlendEnabled;
				setEnabledState( be.BlendEnabled );
				udSize.Value = be.BlendSize;
				setBlendControl( udBlend1, be.GetBlendControl( 0 ) );
				setBlendControl( udBlend2, be.GetBlendControl( 1 ) );
				setBlendControl( udBlend3, be.GetBlendControl( 2 ) );
				if( blendData.BlendCalcType == BlendCalculations.Gamma )
				{
					pnlGammaBlendAdjust.Visible = true;
					pnlBezierAdjust.Visible = false;
				}
				else
				{
					pnlGammaBlendAdjust.Visible = false;
					pnlBezierAdjust.Visible = true;
				}
				
				pnlBlendCurve.Invalidate();
			}
			finally
			{
				editing = false;
			}
		}

		private void setFromControls()
		{
			if( blendData == null || editing)
				return;

			try 
			{
				editing = true;
				blendData.BlendCalcType = (BlendCalculations)cbBlendCalc.SelectedValue;
				BlendEdge be = getBlendEdgeFromCurrentOutput();
				be.BlendEnabled = ckbEnableBlend.Checked;
				be.BlendSize = (int)udSize.Value;

				// Gamma writes only value 2 and the other types write only values 0 and 1, so the
				// unused values stay stored and return when the type is switched back.
				if( blendData.BlendCalcType == BlendCalculations.Gamma )
				{
					be.SetBlendControl( 2, udBlend3.Value );
				}
				else
				{
					be.SetBlendControl( 0, udBlend1.Value );
					be.SetBlendControl( 1, udBlend2.Value );
				}
				if( chkAdjustAdjacentOutput.Checked )
				{
					BlendEdge adjacent = getBlendEdgeFromAdjacentOutput();
					BlendData bd = getAdjacentBlend();
					if( adjacent != null )
					{
						//copies the same settings for the blend and size from the mirrored blend location
						//we call this ADJACENT output
						adjacent.CopyFrom( be );
					}
					if( bd != null )
					{
						//copies the same blend calculation to the adjacent edge's blend data
						bd.BlendCalcType = blendData.BlendCalcType;
					}
				}
			}
			finally
			{
				// Editing is cleared before listeners run so a handler that pushes new outputs
				// back in is not ignored; the reload then shows what was stored, including values
				// clamped by the selectors.
				editing = false;
				OnBlendChanged();
				pushToControls();
			}
		}

		private void setEnabledState( bool enabled )
		{
			udSize.Enabled = enabled;
			udBlend1.Enabled = enabled;
			udBlend2.Enabled = enabled;
			udBlend3.Enabled = enabled;
			cbBlendCalc.Enabled = enabled;
		}

		/// <summary>
		/// Clamps into the selector's range, e.g. a stored gamma of 0.1 shows as 0.3; the clamped
		/// value is written back only on the next edit.
		/// </summary>
		private void setBlendControl( ZenrolioTrackBarUpDownSelector upDown, float value )
		{
			if( value < upDown.Minimum )
			{
				upDown.Value = upDown.Minimum;
			}
			else if( value > upDown.Maximum )
			{
				upDown.Value = upDown.Maximum;
			}
			else
			{
				upDown.Value = value;
			}
		}

		private void pnlBlendCurve_Paint( object sender, PaintEventArgs e )
		{
			// Nothing is drawn while the blend is off; yellow is this edge and red is the mirrored
			// adjacent edge.
			if( blendData == null || !ckbEnableBlend.Checked )
				return;

			try
			{
				BlendEdge be = getBlendEdgeFromCurrentOutput();
				float b1 = be.GetBlendControl( 0 );
				float b2 = be.GetBlendControl( 1 );
				float b3 = be.GetBlendControl( 2 );
				float ab1 = 0;
				float ab2 = 0;
				float ab3 = 0;
				bool hasAdjacentChannel = false;

				BlendData bd = getAdjacentBlend();
				BlendEdge adjacent = getBlendEdgeFromAdjacentOutput();
				if( bd != null && adjacent != null && adjacent.BlendEnabled )
				{
					hasAdjacentChannel = true;
					ab1 = adjacent.GetBlendControl( 0 );
					ab2 = adjacent.GetBlendControl( 1 );
					ab3 = adjacent.GetBlendControl( 2 );
				}

				if( blendData.BlendCalcType == BlendCalculations.Bezier )
				{
					// draw the bezier curve for this output
					wireframer.DrawBezier( e.Graphics, Color.Yellow, 1, b1, b2, false, false, pnlBlendCurve.Width, pnlBlendCurve.Height );
					if( hasAdjacentChannel )
					{
						// draw the bezier curve for the output on the other edge which adjusts this one.
						wireframer.DrawBezier( e.Graphics, Color.Red, 1, ab1, ab2, false, true, pnlBlendCurve.Width, pnlBlendCurve.Height );
					}
				}
				else if( blendData.BlendCalcType == BlendCalculations.Velocity )
				{
					wireframer.DrawVelocity( e.Graphics, Color.Yellow, 1, b1, b2, pnlBlendCurve.Width, pnlBlendCurve.Height, false, false );
					if( hasAdjacentChannel )
					{
						// draw the velocity curve for the output on the other edge which adjusts this one.
						wireframer.DrawVelocity( e.Graphics, Color.Red, 1, ab1, ab2, pnlBlendCurve.Width, pnlBlendCurve.Height, true, false );
					}
				}
				else // Gamma Blend
				{
					// draw the gamma curve for this output
					wireframer.DrawGamma( e.Graphics, Color.Yellow, 1, b3, pnlBlendCurve.Width, pnlBlendCurve.Height, false, false );
					if( hasAdjacentChannel )
					{
						// draw the gamma curve for the output on the other edge which adjusts this one.
						wireframer.DrawGamma( e.Graphics, Color.Red, 1, ab3, pnlBlendCurve.Width, pnlBlendCurve.Height, true, false );
					}
				}
			}
			catch( Exception ex )
			{
				TraceQueue.Trace( "Exception drawing blend: " + ex.Message, TracingLevel.Error, this );
			}
		}

		/// <summary>
		/// Switching edge only reloads the controls and writes nothing.
		/// </summary>
		private void refresh_Control( object sender, System.EventArgs e )
		{
			pushToControls();
		}

		/// <summary>
		/// Only the values used by the current curve type are reset, e.g. Bezier 0.66 and 0.99;
		/// setFromControls then stores them and copies to the adjacent edge when that is on.
		/// </summary>
		private void btnBlendDefault_Click(object sender, System.EventArgs e)
		{
			if( blendData.BlendCalcType == BlendCalculations.Bezier )
			{
				udBlend1.Value = 0.66F;
				udBlend2.Value = 0.99F;
			}
			else if( blendData.BlendCalcType == BlendCalculations.Gamma )
			{
				udBlend3.Value = 2F;
			}
			else if( blendData.BlendCalcType == BlendCalculations.Velocity )
			{
				udBlend1.Value = 0.15F;
				udBlend2.Value = 0.15F;
			}
			setFromControls();
		}

		/// <summary>
		/// Raised for both the button leaving and the one entering the checked state; each call
		/// reloads from whichever channel is checked at that moment.
		/// </summary>
		private void dx4Output_Changed(object sender, System.EventArgs e)
		{
			SetBlendToControls( previousOutput, currentOutput, nextOutput );
		}


	}
}
