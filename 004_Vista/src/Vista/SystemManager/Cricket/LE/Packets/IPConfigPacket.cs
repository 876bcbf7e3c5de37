/*
 * Maps input settings onto numbered ushort slots of a ChangeMonitoringPacket through its indexer.
 * Slots 0 and 1 hold the raw VActive and HTotal values. Slot 2 holds a frame-rate code from 0 to
 * 7. Each slot from 3 onward holds one per-layer eye code, written by FromLayer. The VI_Freq
 * getter and setter form a two-way table between FieldRate values and codes, and anything outside
 * that table falls back to NTSC (code 6). DataChanged reads and writes the inherited dataChanged
 * field directly, with no other side effect.
 */
namespace Vista.SystemManager.Cricket.LE.Packets
{
    #region Using Directives


    using FenvoRix;
    using Vista.HAL;

    #endregion

    #region IPConfigPacket

    /// <summary>
    /// Represents the input configuration sent to the module.
    /// </summary>
    public class IPConfigPacket : ChangeMonitoringPacket
    {
        #region Public Properties

            #region DataChanged

            /// <summary>
            /// Gets or sets a value indicating whether [data changed].
            /// </summary>
            /// <value><c>true</c> if [data changed]; otherwise, <c>false</c>.</value>
            public bool DataChanged
            {
                get
                {
                    // Returns the inherited flag as is; nothing in this class sets it on its own.
                    return dataChanged;
                }
                set
                {
                    dataChanged = value;
                }
            }

            #endregion

            #region VI_VActive

            /// <summary>
            /// Gets or sets the VI_ VACTIVE.
            /// </summary>
            /// <value>The VI_ VACTIVE.</value>
            public ushort VI_VActive
            {
                get
                {
                    // Slot 0 is stored and returned without conversion, and slot 1 works the same
                    // way.
                    return this[0];
                }
                set
                {
                    this[0] = value;
                }
            }

            #endregion

            #region VI_HTotal

            /// <summary>
            /// Gets or sets the VI_ H total.
            /// </summary>
            /// <value>The VI_ H total.</value>
            public ushort VI_HTotal
            {
                get
                {
                    return this[1];
                }
                set
                {
                    this[1] = value;
                }
            }

            #endregion

            #region VI_Freq

            /// <summary>
            /// Gets or sets the VI_ freq.
            /// </summary>
            /// <value>The VI_ freq.</value>
            public FieldRate VI_Freq
            {
                get
                {
                    // Decodes the frame-rate code in slot 2, and must stay in step with the
                    // setter's table below.
                    switch (this[2])
                    {
                        case 0: return FieldRate.FR_23_98;
                        case 1: return FieldRate.FR_24;
                        case 2: return FieldRate.FR_25;
                        case 3: return FieldRate.FR_29_97;
                        case 4: return FieldRate.FR_30;
                        case 5: return FieldRate.PAL;
                        case 6: return FieldRate.NTSC;
                        case 7: return FieldRate.FR_60;

                        // Any unlisted code reads back as NTSC. For example, a stored 9 returns
                        // NTSC and becomes 6 the next time this value is written.
                        default: return FieldRate.NTSC;
                    }
                }
                set
                {
                    // Encodes the value with the same table the getter uses, so a listed rate
                    // survives a write followed by a read.
                    if (value == FieldRate.FR_23_98)
                    {
                        this[2] = 0;
                    }
                    else if (value == FieldRate.FR_24)
                    {
                        this[2] = 1;
                    }
                    else if (value == FieldRate.FR_25)
                    {
                        this[2] = 2;
                    }
                    else if (value == FieldRate.FR_29_97)
                    {
                        this[2] = 3;
                    }
                    else if (value == FieldRate.FR_30)
                    {
                        this[2] = 4;
                    }
                    else if (value == FieldRate.PAL)
                    {
                        this[2] = 5;
                    }
                    else if (value == FieldRate.NTSC)
                    {
                        this[2] = 6;
                    }
                    else if (value == FieldRate.FR_60)
                    {
                        this[2] = 7;
                    }
                    else
                    {
                        // Any FieldRate missing from the table is stored as 6, so reading it back
                        // yields NTSC rather than the value that was set.
                        this[2] = 6; //Default to NTSC
                    }
                }
            }

            #endregion

        #endregion

        #region Methods

            #region Public Methods

                /// <summary>
            /// Froms the layer.
                /// </summary>
                /// <param name="layer">The layer.</param>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                public void FromLayer(LayerCricket layer, int layerIndexInPacket)
                {
                    // A null layer leaves every slot untouched, so the slot keeps whatever code it
                    // held before.
                    if (layer == null)
                    {
                        return;
                    }

                    InputConfig config = layer.InputConfig;

                    if (config == null)
                    {
                        // Without an input configuration no eye code can be chosen, so the slot is
                        // left as it was.
                        return;
                    }

                    // Per-layer codes start after the three header slots. For example, layer index
                    // 2 writes slot 5; the index is not range-checked here.
                    int startIndex = layerIndexInPacket + 3;

                    // A loaded still takes precedence over stereo mode and always produces code 0.
                    if (!string.IsNullOrEmpty(layer.LoadedStill))
                    {
                        this[startIndex] = 0;
                    }
                    else if (config.StereoMode == InputStereoMode.ActiveLeft
                        || config.StereoMode == InputStereoMode.PassiveLeft)
                    {
                        // Both active and passive left-eye modes share code 1.
                        this[startIndex] = 1;
                    }
                    else if (config.StereoMode == InputStereoMode.ActiveRight
                        || config.StereoMode == InputStereoMode.PassiveRight)
                    {
                        // Both active and passive right-eye modes share code 2.
                        this[startIndex] = 2;
                    }
                    else
                    {
                        // Any other stereo mode gives 0, the same code a loaded still uses.
                        this[startIndex] = 0;
                    }
                }

            #endregion

        #endregion
    }

    #endregion
}
