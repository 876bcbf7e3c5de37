/*
 * Exposes the settings of one OutputConfigDX4 as flat properties that a property grid can show and
 * edit, each tagged with a CategoryAttribute string that places it under a whole-output group or a
 * per-edge group. Nearly every getter and setter passes straight through to the wrapped object, to
 * its BlendsA to BlendsD members, or to their Left, Right, Top and Bottom edges, so the wrapper
 * keeps no values of its own and each read reflects the wrapped object at the moment of the call.
 * Two groups add logic: the horizontal offset setters clamp negative offsets to zero after
 * storing, and the black-level ramp start and end setters route through setBlackLevelRamps so the
 * edge can check both bounds together. The same object is handed to the base wrapper at
 * construction, and the DX4-specific members here reach it through their own typed field.
 */
using System.Drawing;
using System.ComponentModel;
using FenvoRix;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Property sheet wrapper for a DX4 output configuration
    /// </summary>
    public class OutputConfigDX4PropertyWrapper : OutputConfigBasePropertyWrapper
    {
        // oc - OutputConfig object passed in constructor.

        private OutputConfigDX4 oc;

        /// <summary>
        /// Gives the configuration to the base wrapper and keeps its own DX4-typed reference,
        /// through which every property below reaches its data at the time it is used. A null
        /// argument is stored as given here; each property below dereferences the field, so using
        /// them would then throw a NullReferenceException.
        /// </summary>
        public OutputConfigDX4PropertyWrapper(OutputConfigDX4 oc)
            : base(oc)
        {
            // This field is the only state the class holds. It is assigned once here and not
            // reassigned anywhere in this class, so every property below works on the object
            // passed to the constructor.
            this.oc = oc;
        }

        /// <summary>
        /// Clamps both horizontal offsets to a floor of zero; no upper bound is checked here. It
        /// runs after either offset setter and checks both offsets each time, so setting one offset
        /// also resets the other if it was already negative. It is protected, so a derived wrapper
        /// can call it after changing offsets by other means.
        /// </summary>
        protected void ensureOffsetsAreValid()
        {
            // Example: assigning OutputBHOffset = -12 stores -12 first, then this branch writes 0,
            // so the grid reads back 0 rather than the entered value. A value of exactly 0 passes
            // the test and is left alone.
            if (oc.OutputBHOffset < 0)
            {
                oc.OutputBHOffset = 0;
            }

            // This check is independent of the first branch rather than an else, so both offsets
            // are corrected in one call whichever setter triggered it.
            if (oc.OutputDHOffset < 0)
            {
                oc.OutputDHOffset = 0;
            }
        }


        /// <summary>
        /// Every property in this whole-output group shares the exact category text "DX4 Output
        /// Properties"; the grid groups by that text, so changing the spelling on one property
        /// moves it into a separate group.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public DX4OutputPairMode PairModeAB { get { return oc.PairModeAB; } set { oc.PairModeAB = value; } }
        /// <summary>
        /// Pair mode for the C and D outputs is stored separately from the A and B mode; this
        /// wrapper applies no check between the two modes or against the offsets and start points.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public DX4OutputPairMode PairModeCD { get { return oc.PairModeCD; } set { oc.PairModeCD = value; } }
        /// <summary>
        /// The rotation mode is passed through unchanged; no other property in this wrapper is
        /// recalculated when it changes.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public RotationMode RotationMode { get { return oc.RotationMode; } set { oc.RotationMode = value; } }
        /// <summary>
        /// Point is a value type, so the getter hands out a copy: code must assign a whole new
        /// Point to move the start position, because changing X or Y on the returned value does not
        /// reach the configuration. Negative coordinates are not rejected by this wrapper.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public Point OutputAStart { get { return oc.OutputAStart; } set { oc.OutputAStart = value; } }
        /// <summary>
        /// Unlike the start points, this offset is checked after storing: the raw value is written,
        /// then ensureOffsetsAreValid raises it to 0 if it was negative, and it fixes
        /// OutputDHOffset in the same call.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public int OutputBHOffset { get { return oc.OutputBHOffset; } set { oc.OutputBHOffset = value; ensureOffsetsAreValid(); } }
        /// <summary>
        /// The C start point is passed through unchecked, in the same way as OutputAStart, and is
        /// not tied to OutputCStart's offset partner OutputDHOffset by any logic here.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public Point OutputCStart { get { return oc.OutputCStart; } set { oc.OutputCStart = value; } }
        /// <summary>
        /// Mirrors OutputBHOffset: the raw value is written, then both offsets are clamped, so
        /// entering -5 reads back as 0 and also clears a negative OutputBHOffset.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public int OutputDHOffset { get { return oc.OutputDHOffset; } set { oc.OutputDHOffset = value; ensureOffsetsAreValid(); } }

        #region FixedBlackLevel

        /// <summary>
        /// The black level for an output lives on its Blends object rather than on a single edge.
        /// No range limit is applied here, so any int entered is written to BlendsA as given.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public int OutputABlackLevel { get { return oc.BlendsA.BlackLevel; } set { oc.BlendsA.BlackLevel = value; } }
        /// <summary>
        /// Same pass-through for output B; the setter writes only BlendsB.BlackLevel and leaves the
        /// ramp bounds on B's edges as they were.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public int OutputBBlackLevel { get { return oc.BlendsB.BlackLevel; } set { oc.BlendsB.BlackLevel = value; } }
        /// <summary>
        /// Output C's level, written without validation; the per-edge ramp values further down are
        /// separate settings and are not adjusted when this changes.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public int OutputCBlackLevel { get { return oc.BlendsC.BlackLevel; } set { oc.BlendsC.BlackLevel = value; } }
        /// <summary>
        /// Output D's level completes the four whole-output black levels, all grouped under the
        /// same category as the pair modes and offsets.
        /// </summary>
        [CategoryAttribute("DX4 Output Properties")]
        public int OutputDBlackLevel { get { return oc.BlendsD.BlackLevel; } set { oc.BlendsD.BlackLevel = value; } }

        /// <summary>
        /// Ramp start and end setters don't write the edge directly. This one sends the new start
        /// together with the end read back through RampEndOutputALeft, which is the value currently
        /// stored on the edge. Example: with the stored end at 40, entering 10 calls
        /// setBlackLevelRamps(oc.BlendsA.Left, 10, 40), and the edge's ForceValid then decides
        /// whether 10 and 40 are kept as given.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Left")]
        public int RampStartOutputALeft { get { return oc.BlendsA.Left.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsA.Left, value, RampEndOutputALeft); } }
        /// <summary>
        /// The mirror of the start setter: the stored start is read back through
        /// RampStartOutputALeft and sent with the new end, so both bounds reach ForceValid in one
        /// call. Reading both getters after the set shows whether ForceValid changed either bound.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Left")]
        public int RampEndOutputALeft { get { return oc.BlendsA.Left.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsA.Left, RampStartOutputALeft, value); } }
        /// <summary>
        /// The rounding values are written straight to the edge; this wrapper makes no ForceValid
        /// call for them, so only the start and end setters in this group trigger that check.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Left")]
        public float RampRound1OutputALeft { get { return oc.BlendsA.Left.BlcRampRound1; } set { oc.BlendsA.Left.BlcRampRound1 = value; } }
        /// <summary>
        /// Same direct write for the second rounding value; this wrapper keeps no order or relation
        /// between Round1 and Round2.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Left")]
        public float RampRound2OutputALeft { get { return oc.BlendsA.Left.BlcRampRound2; } set { oc.BlendsA.Left.BlcRampRound2 = value; } }

        /// <summary>
        /// Each edge of each output repeats this four-property pattern against its own edge object.
        /// The edge passed to setBlackLevelRamps must be the same edge the partner bound is read
        /// from, or a start from one edge would be paired with another edge's end.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Right")]
        public int RampStartOutputARight { get { return oc.BlendsA.Right.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsA.Right, value, RampEndOutputARight); } }
        /// <summary>
        /// Partner read here is RampStartOutputARight, matching the Right edge passed in; keep the
        /// two in step when editing.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Right")]
        public int RampEndOutputARight { get { return oc.BlendsA.Right.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsA.Right, RampStartOutputARight, value); } }
        /// <summary>
        /// Direct write to the right edge's first rounding value, with no validation from this
        /// wrapper.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Right")]
        public float RampRound1OutputARight { get { return oc.BlendsA.Right.BlcRampRound1; } set { oc.BlendsA.Right.BlcRampRound1 = value; } }
        [CategoryAttribute("Output A BlackLevel Right")]
        public float RampRound2OutputARight { get { return oc.BlendsA.Right.BlcRampRound2; } set { oc.BlendsA.Right.BlcRampRound2 = value; } }

        /// <summary>
        /// Top and bottom edges use the same integer ramp bounds as left and right; this wrapper
        /// treats horizontal and vertical edges alike.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Top")]
        public int RampStartOutputATop { get { return oc.BlendsA.Top.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsA.Top, value, RampEndOutputATop); } }
        /// <summary>
        /// The end for the top edge is paired with the start read through RampStartOutputATop, so
        /// the pair stays on the same edge.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Top")]
        public int RampEndOutputATop { get { return oc.BlendsA.Top.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsA.Top, RampStartOutputATop, value); } }
        [CategoryAttribute("Output A BlackLevel Top")]
        public float RampRound1OutputATop { get { return oc.BlendsA.Top.BlcRampRound1; } set { oc.BlendsA.Top.BlcRampRound1 = value; } }
        [CategoryAttribute("Output A BlackLevel Top")]
        public float RampRound2OutputATop { get { return oc.BlendsA.Top.BlcRampRound2; } set { oc.BlendsA.Top.BlcRampRound2 = value; } }

        /// <summary>
        /// Example for the bottom edge of output A: with a stored start of 5, entering an end of 3
        /// sends (5, 3) to ForceValid; whatever it makes of an end below the start is what both
        /// getters then show.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Bottom")]
        public int RampStartOutputABottom { get { return oc.BlendsA.Bottom.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsA.Bottom, value, RampEndOutputABottom); } }
        [CategoryAttribute("Output A BlackLevel Bottom")]
        public int RampEndOutputABottom { get { return oc.BlendsA.Bottom.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsA.Bottom, RampStartOutputABottom, value); } }
        /// <summary>
        /// Rounding values on the bottom edge take any float; nothing here clamps them to a range.
        /// </summary>
        [CategoryAttribute("Output A BlackLevel Bottom")]
        public float RampRound1OutputABottom { get { return oc.BlendsA.Bottom.BlcRampRound1; } set { oc.BlendsA.Bottom.BlcRampRound1 = value; } }
        [CategoryAttribute("Output A BlackLevel Bottom")]
        public float RampRound2OutputABottom { get { return oc.BlendsA.Bottom.BlcRampRound2; } set { oc.BlendsA.Bottom.BlcRampRound2 = value; } }

        /// <summary>
        /// Output B's left edge follows the same pattern, reading its partner bound from the B
        /// getters. Copying a block to add an output means renaming both the edge expression and
        /// the partner property in each setter.
        /// </summary>
        [CategoryAttribute("Output B BlackLevel Left")]
        public int RampStartOutputBLeft { get { return oc.BlendsB.Left.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsB.Left, value, RampEndOutputBLeft); } }
        /// <summary>
        /// The new end is sent with the start currently stored on B's left edge, read through
        /// RampStartOutputBLeft.
        /// </summary>
        [CategoryAttribute("Output B BlackLevel Left")]
        public int RampEndOutputBLeft { get { return oc.BlendsB.Left.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsB.Left, RampStartOutputBLeft, value); } }
        [CategoryAttribute("Output B BlackLevel Left")]
        public float RampRound1OutputBLeft { get { return oc.BlendsB.Left.BlcRampRound1; } set { oc.BlendsB.Left.BlcRampRound1 = value; } }
        [CategoryAttribute("Output B BlackLevel Left")]
        public float RampRound2OutputBLeft { get { return oc.BlendsB.Left.BlcRampRound2; } set { oc.BlendsB.Left.BlcRampRound2 = value; } }

        /// <summary>
        /// Output B's right edge; the category text includes both the output letter and the edge
        /// name, so this edge gets its own group in the grid.
        /// </summary>
        [CategoryAttribute("Output B BlackLevel Right")]
        public int RampStartOutputBRight { get { return oc.BlendsB.Right.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsB.Right, value, RampEndOutputBRight); } }
        [CategoryAttribute("Output B BlackLevel Right")]
        public int RampEndOutputBRight { get { return oc.BlendsB.Right.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsB.Right, RampStartOutputBRight, value); } }
        [CategoryAttribute("Output B BlackLevel Right")]
        public float RampRound1OutputBRight { get { return oc.BlendsB.Right.BlcRampRound1; } set { oc.BlendsB.Right.BlcRampRound1 = value; } }
        [CategoryAttribute("Output B BlackLevel Right")]
        public float RampRound2OutputBRight { get { return oc.BlendsB.Right.BlcRampRound2; } set { oc.BlendsB.Right.BlcRampRound2 = value; } }

        /// <summary>
        /// Output B's top edge, again validated only through setBlackLevelRamps when start or end
        /// changes.
        /// </summary>
        [CategoryAttribute("Output B BlackLevel Top")]
        public int RampStartOutputBTop { get { return oc.BlendsB.Top.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsB.Top, value, RampEndOutputBTop); } }
        [CategoryAttribute("Output B BlackLevel Top")]
        public int RampEndOutputBTop { get { return oc.BlendsB.Top.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsB.Top, RampStartOutputBTop, value); } }
        [CategoryAttribute("Output B BlackLevel Top")]
        public float RampRound1OutputBTop { get { return oc.BlendsB.Top.BlcRampRound1; } set { oc.BlendsB.Top.BlcRampRound1 = value; } }
        [CategoryAttribute("Output B BlackLevel Top")]
        public float RampRound2OutputBTop { get { return oc.BlendsB.Top.BlcRampRound2; } set { oc.BlendsB.Top.BlcRampRound2 = value; } }

        /// <summary>
        /// Output B's bottom edge; both bound setters hand this same edge to setBlackLevelRamps.
        /// </summary>
        [CategoryAttribute("Output B BlackLevel Bottom")]
        public int RampStartOutputBBottom { get { return oc.BlendsB.Bottom.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsB.Bottom, value, RampEndOutputBBottom); } }
        [CategoryAttribute("Output B BlackLevel Bottom")]
        public int RampEndOutputBBottom { get { return oc.BlendsB.Bottom.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsB.Bottom, RampStartOutputBBottom, value); } }
        [CategoryAttribute("Output B BlackLevel Bottom")]
        public float RampRound1OutputBBottom { get { return oc.BlendsB.Bottom.BlcRampRound1; } set { oc.BlendsB.Bottom.BlcRampRound1 = value; } }
        [CategoryAttribute("Output B BlackLevel Bottom")]
        public float RampRound2OutputBBottom { get { return oc.BlendsB.Bottom.BlcRampRound2; } set { oc.BlendsB.Bottom.BlcRampRound2 = value; } }

        /// <summary>
        /// Output C starts its four edge groups here, each following the same start, end and two
        /// rounding pattern against BlendsC.
        /// </summary>
        [CategoryAttribute("Output C BlackLevel Left")]
        public int RampStartOutputCLeft { get { return oc.BlendsC.Left.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsC.Left, value, RampEndOutputCLeft); } }
        [CategoryAttribute("Output C BlackLevel Left")]
        public int RampEndOutputCLeft { get { return oc.BlendsC.Left.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsC.Left, RampStartOutputCLeft, value); } }
        [CategoryAttribute("Output C BlackLevel Left")]
        public float RampRound1OutputCLeft { get { return oc.BlendsC.Left.BlcRampRound1; } set { oc.BlendsC.Left.BlcRampRound1 = value; } }
        [CategoryAttribute("Output C BlackLevel Left")]
        public float RampRound2OutputCLeft { get { return oc.BlendsC.Left.BlcRampRound2; } set { oc.BlendsC.Left.BlcRampRound2 = value; } }

        /// <summary>
        /// Output C's right edge; its partner reads come from the C right getters, not the A or B
        /// ones.
        /// </summary>
        [CategoryAttribute("Output C BlackLevel Right")]
        public int RampStartOutputCRight { get { return oc.BlendsC.Right.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsC.Right, value, RampEndOutputCRight); } }
        [CategoryAttribute("Output C BlackLevel Right")]
        public int RampEndOutputCRight { get { return oc.BlendsC.Right.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsC.Right, RampStartOutputCRight, value); } }
        [CategoryAttribute("Output C BlackLevel Right")]
        public float RampRound1OutputCRight { get { return oc.BlendsC.Right.BlcRampRound1; } set { oc.BlendsC.Right.BlcRampRound1 = value; } }
        [CategoryAttribute("Output C BlackLevel Right")]
        public float RampRound2OutputCRight { get { return oc.BlendsC.Right.BlcRampRound2; } set { oc.BlendsC.Right.BlcRampRound2 = value; } }

        /// <summary>
        /// Output C's top edge, paired with RampEndOutputCTop for the current end.
        /// </summary>
        [CategoryAttribute("Output C BlackLevel Top")]
        public int RampStartOutputCTop { get { return oc.BlendsC.Top.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsC.Top, value, RampEndOutputCTop); } }
        [CategoryAttribute("Output C BlackLevel Top")]
        public int RampEndOutputCTop { get { return oc.BlendsC.Top.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsC.Top, RampStartOutputCTop, value); } }
        [CategoryAttribute("Output C BlackLevel Top")]
        public float RampRound1OutputCTop { get { return oc.BlendsC.Top.BlcRampRound1; } set { oc.BlendsC.Top.BlcRampRound1 = value; } }
        [CategoryAttribute("Output C BlackLevel Top")]
        public float RampRound2OutputCTop { get { return oc.BlendsC.Top.BlcRampRound2; } set { oc.BlendsC.Top.BlcRampRound2 = value; } }

        /// <summary>
        /// Output C's bottom edge, the last of the C groups.
        /// </summary>
        [CategoryAttribute("Output C BlackLevel Bottom")]
        public int RampStartOutputCBottom { get { return oc.BlendsC.Bottom.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsC.Bottom, value, RampEndOutputCBottom); } }
        [CategoryAttribute("Output C BlackLevel Bottom")]
        public int RampEndOutputCBottom { get { return oc.BlendsC.Bottom.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsC.Bottom, RampStartOutputCBottom, value); } }
        [CategoryAttribute("Output C BlackLevel Bottom")]
        public float RampRound1OutputCBottom { get { return oc.BlendsC.Bottom.BlcRampRound1; } set { oc.BlendsC.Bottom.BlcRampRound1 = value; } }
        [CategoryAttribute("Output C BlackLevel Bottom")]
        public float RampRound2OutputCBottom { get { return oc.BlendsC.Bottom.BlcRampRound2; } set { oc.BlendsC.Bottom.BlcRampRound2 = value; } }

        /// <summary>
        /// Output D's edges complete the sixteen edge groups, four outputs by four edges, each with
        /// a start, an end and two rounding values.
        /// </summary>
        [CategoryAttribute("Output D BlackLevel Left")]
        public int RampStartOutputDLeft { get { return oc.BlendsD.Left.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsD.Left, value, RampEndOutputDLeft); } }
        [CategoryAttribute("Output D BlackLevel Left")]
        public int RampEndOutputDLeft { get { return oc.BlendsD.Left.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsD.Left, RampStartOutputDLeft, value); } }
        [CategoryAttribute("Output D BlackLevel Left")]
        public float RampRound1OutputDLeft { get { return oc.BlendsD.Left.BlcRampRound1; } set { oc.BlendsD.Left.BlcRampRound1 = value; } }
        [CategoryAttribute("Output D BlackLevel Left")]
        public float RampRound2OutputDLeft { get { return oc.BlendsD.Left.BlcRampRound2; } set { oc.BlendsD.Left.BlcRampRound2 = value; } }

        /// <summary>
        /// Output D's right edge, partnered with RampEndOutputDRight for the stored end.
        /// </summary>
        [CategoryAttribute("Output D BlackLevel Right")]
        public int RampStartOutputDRight { get { return oc.BlendsD.Right.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsD.Right, value, RampEndOutputDRight); } }
        [CategoryAttribute("Output D BlackLevel Right")]
        public int RampEndOutputDRight { get { return oc.BlendsD.Right.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsD.Right, RampStartOutputDRight, value); } }
        [CategoryAttribute("Output D BlackLevel Right")]
        public float RampRound1OutputDRight { get { return oc.BlendsD.Right.BlcRampRound1; } set { oc.BlendsD.Right.BlcRampRound1 = value; } }
        [CategoryAttribute("Output D BlackLevel Right")]
        public float RampRound2OutputDRight { get { return oc.BlendsD.Right.BlcRampRound2; } set { oc.BlendsD.Right.BlcRampRound2 = value; } }

        /// <summary>
        /// Output D's top edge; same validation route as every other ramp start.
        /// </summary>
        [CategoryAttribute("Output D BlackLevel Top")]
        public int RampStartOutputDTop { get { return oc.BlendsD.Top.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsD.Top, value, RampEndOutputDTop); } }
        [CategoryAttribute("Output D BlackLevel Top")]
        public int RampEndOutputDTop { get { return oc.BlendsD.Top.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsD.Top, RampStartOutputDTop, value); } }
        [CategoryAttribute("Output D BlackLevel Top")]
        public float RampRound1OutputDTop { get { return oc.BlendsD.Top.BlcRampRound1; } set { oc.BlendsD.Top.BlcRampRound1 = value; } }
        [CategoryAttribute("Output D BlackLevel Top")]
        public float RampRound2OutputDTop { get { return oc.BlendsD.Top.BlcRampRound2; } set { oc.BlendsD.Top.BlcRampRound2 = value; } }

        /// <summary>
        /// Last start setter; like the others it reads the current end through the matching D
        /// bottom getter before calling setBlackLevelRamps.
        /// </summary>
        [CategoryAttribute("Output D BlackLevel Bottom")]
        public int RampStartOutputDBottom { get { return oc.BlendsD.Bottom.BlcRampStart; } set { setBlackLevelRamps(oc.BlendsD.Bottom, value, RampEndOutputDBottom); } }
        /// <summary>
        /// Last end setter; after it returns, both RampStartOutputDBottom and this getter show
        /// whatever ForceValid left on the edge.
        /// </summary>
        [CategoryAttribute("Output D BlackLevel Bottom")]
        public int RampEndOutputDBottom { get { return oc.BlendsD.Bottom.BlcRampEnd; } set { setBlackLevelRamps(oc.BlendsD.Bottom, RampStartOutputDBottom, value); } }
        /// <summary>
        /// Direct write for D bottom's first rounding value, with no ForceValid call from this
        /// wrapper.
        /// </summary>
        [CategoryAttribute("Output D BlackLevel Bottom")]
        public float RampRound1OutputDBottom { get { return oc.BlendsD.Bottom.BlcRampRound1; } set { oc.BlendsD.Bottom.BlcRampRound1 = value; } }
        /// <summary>
        /// Direct write for the final rounding value; this closes the black-level block.
        /// </summary>
        [CategoryAttribute("Output D BlackLevel Bottom")]
        public float RampRound2OutputDBottom { get { return oc.BlendsD.Bottom.BlcRampRound2; } set { oc.BlendsD.Bottom.BlcRampRound2 = value; } }
        #endregion

    #region A

        //A_Left
        [CategoryAttribute("Output A Blend")]
        public bool OutputAIsLeftBlendEnabled { get { return oc.BlendsA.Left.BlendEnabled; } set { oc.BlendsA.Left.BlendEnabled = value; } }


        /// <summary>
        /// Blend controls are plain pass-throughs to the edge. Unlike the ramp bounds they get no
        /// ForceValid call from this wrapper, and they are written whether or not the edge's blend
        /// flag above is enabled.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputALeftBlendGammaControl1 { get { return oc.BlendsA.Left.GammaControl1; } set { oc.BlendsA.Left.GammaControl1 = value; } }

        /// <summary>
        /// The two Bezier values are set independently; this wrapper keeps no order between them.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputALeftBlendBezierControl1 { get { return oc.BlendsA.Left.BezierControl1; } set { oc.BlendsA.Left.BezierControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputALeftBlendBezierControl2 { get { return oc.BlendsA.Left.BezierControl2; } set { oc.BlendsA.Left.BezierControl2 = value; } }

        /// <summary>
        /// VVelocity in the property name maps to the edge's VelocityControl1. The grid labels a
        /// property by its name when no display name is given, so renaming it changes the label and
        /// anything that finds the property by name.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputALeftBlendVVelocityControl1 { get { return oc.BlendsA.Left.VelocityControl1; } set { oc.BlendsA.Left.VelocityControl1 = value; } }

        /// <summary>
        /// Second velocity control, written directly like the first, with no link enforced between
        /// them here.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputALeftBlendVVelocityControl2 { get { return oc.BlendsA.Left.VelocityControl2; } set { oc.BlendsA.Left.VelocityControl2 = value; } }


        //A__Right
        [CategoryAttribute("Output A Blend")]
        public bool OutputAIsRightEdgeBlended { get { return oc.BlendsA.Right.BlendEnabled; } set { oc.BlendsA.Right.BlendEnabled = value; } }


        /// <summary>
        /// The right edge's enable flag just above is named IsRightEdgeBlended, unlike the other
        /// three edges, yet it reads and writes the same BlendEnabled member; only the grid label
        /// differs.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputARightBlendGammaControl1 { get { return oc.BlendsA.Right.GammaControl1; } set { oc.BlendsA.Right.GammaControl1 = value; } }

        /// <summary>
        /// Right edge Bezier controls follow the left edge's pattern exactly, against
        /// BlendsA.Right.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputARightBlendBezierControl1 { get { return oc.BlendsA.Right.BezierControl1; } set { oc.BlendsA.Right.BezierControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputARightBlendBezierControl2 { get { return oc.BlendsA.Right.BezierControl2; } set { oc.BlendsA.Right.BezierControl2 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputARightBlendVVelocityControl1 { get { return oc.BlendsA.Right.VelocityControl1; } set { oc.BlendsA.Right.VelocityControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputARightBlendVVelocityControl2 { get { return oc.BlendsA.Right.VelocityControl2; } set { oc.BlendsA.Right.VelocityControl2 = value; } }


        //A_Top
        [CategoryAttribute("Output A Blend")]
        public bool OutputAIsTopBlendEnabled { get { return oc.BlendsA.Top.BlendEnabled; } set { oc.BlendsA.Top.BlendEnabled = value; } }


        /// <summary>
        /// The top edge of output A shares the "Output A Blend" category with the left and right
        /// edges, so all four edges' controls list together in one group.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputATopBlendGammaControl1 { get { return oc.BlendsA.Top.GammaControl1; } set { oc.BlendsA.Top.GammaControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputATopBlendBezierControl1 { get { return oc.BlendsA.Top.BezierControl1; } set { oc.BlendsA.Top.BezierControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputATopBlendBezierControl2 { get { return oc.BlendsA.Top.BezierControl2; } set { oc.BlendsA.Top.BezierControl2 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputATopBlendVVelocityControl1 { get { return oc.BlendsA.Top.VelocityControl1; } set { oc.BlendsA.Top.VelocityControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputATopBlendVVelocityControl2 { get { return oc.BlendsA.Top.VelocityControl2; } set { oc.BlendsA.Top.VelocityControl2 = value; } }


        //A_Bottom
        [CategoryAttribute("Output A Blend")]
        public bool OutputAIsBottomBlendEnabled { get { return oc.BlendsA.Bottom.BlendEnabled; } set { oc.BlendsA.Bottom.BlendEnabled = value; } }

        /// <summary>
        /// Bottom edge controls, like the rest, take any float; no clamping to a range happens
        /// here.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputABottomBlendGammaControl1 { get { return oc.BlendsA.Bottom.GammaControl1; } set { oc.BlendsA.Bottom.GammaControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputABottomBlendBezierControl1 { get { return oc.BlendsA.Bottom.BezierControl1; } set { oc.BlendsA.Bottom.BezierControl1 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputABottomBlendBezierControl2 { get { return oc.BlendsA.Bottom.BezierControl2; } set { oc.BlendsA.Bottom.BezierControl2 = value; } }

        [CategoryAttribute("Output A Blend")]
        public float OutputABottomBlendVVelocityControl1 { get { return oc.BlendsA.Bottom.VelocityControl1; } set { oc.BlendsA.Bottom.VelocityControl1 = value; } }

        /// <summary>
        /// Last blend control for output A; the blend size properties that follow sit in their own
        /// region but use the same category.
        /// </summary>
        [CategoryAttribute("Output A Blend")]
        public float OutputABottomBlendVVelocityControl2 { get { return oc.BlendsA.Bottom.VelocityControl2; } set { oc.BlendsA.Bottom.VelocityControl2 = value; } }
        #endregion


        #region BlendSize

        //A_Left
        [CategoryAttribute("Output A Blend")]
        public int OutputALeftBlendSize { get { return oc.BlendsA.Left.BlendSize; } set { oc.BlendsA.Left.BlendSize = value; } }

        //A_Right
        [CategoryAttribute("Output A Blend")]
        public int OutputARightBlendSize { get { return oc.BlendsA.Right.BlendSize; } set { oc.BlendsA.Right.BlendSize = value; } }


        //A_Top
        [CategoryAttribute("Output A Blend")]
        public int OutputATopBlendSize { get { return oc.BlendsA.Top.BlendSize; } set { oc.BlendsA.Top.BlendSize = value; } }


        //A_Bottom        
        [CategoryAttribute("Output A Blend")]
        public int OutputABottomBlendSize { get { return oc.BlendsA.Bottom.BlendSize; } set { oc.BlendsA.Bottom.BlendSize = value; } }

        #endregion

        #region B

        //B_Left
        [CategoryAttribute("Output B Blend")]
        public bool OutputBIsLeftBlendEnabled { get { return oc.BlendsB.Left.BlendEnabled; } set { oc.BlendsB.Left.BlendEnabled = value; } }


        /// <summary>
        /// Output B's blend group starts here. The B blend size properties are in a later region
        /// but share the "Output B Blend" category, so the grid shows them with these controls
        /// wherever they appear in the file.
        /// </summary>
        [CategoryAttribute("Output B Blend")]
        public float OutputBLeftBlendGammaControl1 { get { return oc.BlendsB.Left.GammaControl1; } set { oc.BlendsB.Left.GammaControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBLeftBlendBezierControl1 { get { return oc.BlendsB.Left.BezierControl1; } set { oc.BlendsB.Left.BezierControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBLeftBlendBezierControl2 { get { return oc.BlendsB.Left.BezierControl2; } set { oc.BlendsB.Left.BezierControl2 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBLeftBlendVVelocityControl1 { get { return oc.BlendsB.Left.VelocityControl1; } set { oc.BlendsB.Left.VelocityControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBLeftBlendVVelocityControl2 { get { return oc.BlendsB.Left.VelocityControl2; } set { oc.BlendsB.Left.VelocityControl2 = value; } }


        //B__Right
        [CategoryAttribute("Output B Blend")]
        public bool OutputBIsRightEdgeBlended { get { return oc.BlendsB.Right.BlendEnabled; } set { oc.BlendsB.Right.BlendEnabled = value; } }


        /// <summary>
        /// Output B's right edge, whose enable flag above uses the IsRightEdgeBlended naming like
        /// output A.
        /// </summary>
        [CategoryAttribute("Output B Blend")]
        public float OutputBRightBlendGammaControl1 { get { return oc.BlendsB.Right.GammaControl1; } set { oc.BlendsB.Right.GammaControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBRightBlendBezierControl1 { get { return oc.BlendsB.Right.BezierControl1; } set { oc.BlendsB.Right.BezierControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBRightBlendBezierControl2 { get { return oc.BlendsB.Right.BezierControl2; } set { oc.BlendsB.Right.BezierControl2 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBRightBlendVVelocityControl1 { get { return oc.BlendsB.Right.VelocityControl1; } set { oc.BlendsB.Right.VelocityControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBRightBlendVVelocityControl2 { get { return oc.BlendsB.Right.VelocityControl2; } set { oc.BlendsB.Right.VelocityControl2 = value; } }


        //B_Top
        [CategoryAttribute("Output B Blend")]
        public bool OutputBIsTopBlendEnabled { get { return oc.BlendsB.Top.BlendEnabled; } set { oc.BlendsB.Top.BlendEnabled = value; } }


        /// <summary>
        /// Output B's top edge gamma, a direct pass-through to BlendsB.Top.
        /// </summary>
        [CategoryAttribute("Output B Blend")]
        public float OutputBTopBlendGammaControl1 { get { return oc.BlendsB.Top.GammaControl1; } set { oc.BlendsB.Top.GammaControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBTopBlendBezierControl1 { get { return oc.BlendsB.Top.BezierControl1; } set { oc.BlendsB.Top.BezierControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBTopBlendBezierControl2 { get { return oc.BlendsB.Top.BezierControl2; } set { oc.BlendsB.Top.BezierControl2 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBTopBlendVVelocityControl1 { get { return oc.BlendsB.Top.VelocityControl1; } set { oc.BlendsB.Top.VelocityControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBTopBlendVVelocityControl2 { get { return oc.BlendsB.Top.VelocityControl2; } set { oc.BlendsB.Top.VelocityControl2 = value; } }


        //B_Bottom
        [CategoryAttribute("Output B Blend")]
        public bool OutputBIsBottomBlendEnabled { get { return oc.BlendsB.Bottom.BlendEnabled; } set { oc.BlendsB.Bottom.BlendEnabled = value; } }

        /// <summary>
        /// Output B's bottom edge controls, written without validation or any check of the blend
        /// flag.
        /// </summary>
        [CategoryAttribute("Output B Blend")]
        public float OutputBBottomBlendGammaControl1 { get { return oc.BlendsB.Bottom.GammaControl1; } set { oc.BlendsB.Bottom.GammaControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBBottomBlendBezierControl1 { get { return oc.BlendsB.Bottom.BezierControl1; } set { oc.BlendsB.Bottom.BezierControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBBottomBlendBezierControl2 { get { return oc.BlendsB.Bottom.BezierControl2; } set { oc.BlendsB.Bottom.BezierControl2 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBBottomBlendVVelocityControl1 { get { return oc.BlendsB.Bottom.VelocityControl1; } set { oc.BlendsB.Bottom.VelocityControl1 = value; } }

        [CategoryAttribute("Output B Blend")]
        public float OutputBBottomBlendVVelocityControl2 { get { return oc.BlendsB.Bottom.VelocityControl2; } set { oc.BlendsB.Bottom.VelocityControl2 = value; } }
        #endregion

        #region B_BlendSize

        //B_Left
        [CategoryAttribute("Output B Blend")]
        public int OutputBLeftBlendSize { get { return oc.BlendsB.Left.BlendSize; } set { oc.BlendsB.Left.BlendSize = value; } }

        //B_Right
        [CategoryAttribute("Output B Blend")]
        public int OutputBRightBlendSize { get { return oc.BlendsB.Right.BlendSize; } set { oc.BlendsB.Right.BlendSize = value; } }


        //B_Top
        [CategoryAttribute("Output B Blend")]
        public int OutputBTopBlendSize { get { return oc.BlendsB.Top.BlendSize; } set { oc.BlendsB.Top.BlendSize = value; } }


        //B_Bottom        
        [CategoryAttribute("Output B Blend")]
        public int OutputBBottomBlendSize { get { return oc.BlendsB.Bottom.BlendSize; } set { oc.BlendsB.Bottom.BlendSize = value; } }

        #endregion

        #region C

        //C_Left
        [CategoryAttribute("Output C Blend")]
        public bool OutputCIsLeftBlendEnabled { get { return oc.BlendsC.Left.BlendEnabled; } set { oc.BlendsC.Left.BlendEnabled = value; } }


        /// <summary>
        /// Output C's blend controls mirror output B's, against BlendsC and under the "Output C
        /// Blend" category.
        /// </summary>
        [CategoryAttribute("Output C Blend")]
        public float OutputCLeftBlendGammaControl1 { get { return oc.BlendsC.Left.GammaControl1; } set { oc.BlendsC.Left.GammaControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCLeftBlendBezierControl1 { get { return oc.BlendsC.Left.BezierControl1; } set { oc.BlendsC.Left.BezierControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCLeftBlendBezierControl2 { get { return oc.BlendsC.Left.BezierControl2; } set { oc.BlendsC.Left.BezierControl2 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCLeftBlendVVelocityControl1 { get { return oc.BlendsC.Left.VelocityControl1; } set { oc.BlendsC.Left.VelocityControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCLeftBlendVVelocityControl2 { get { return oc.BlendsC.Left.VelocityControl2; } set { oc.BlendsC.Left.VelocityControl2 = value; } }


        //C__Right
        [CategoryAttribute("Output C Blend")]
        public bool OutputCIsRightEdgeBlended { get { return oc.BlendsC.Right.BlendEnabled; } set { oc.BlendsC.Right.BlendEnabled = value; } }


        /// <summary>
        /// Output C's right edge gamma; the edge's enable flag above maps to BlendEnabled like the
        /// others.
        /// </summary>
        [CategoryAttribute("Output C Blend")]
        public float OutputCRightBlendGammaControl1 { get { return oc.BlendsC.Right.GammaControl1; } set { oc.BlendsC.Right.GammaControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCRightBlendBezierControl1 { get { return oc.BlendsC.Right.BezierControl1; } set { oc.BlendsC.Right.BezierControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCRightBlendBezierControl2 { get { return oc.BlendsC.Right.BezierControl2; } set { oc.BlendsC.Right.BezierControl2 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCRightBlendVVelocityControl1 { get { return oc.BlendsC.Right.VelocityControl1; } set { oc.BlendsC.Right.VelocityControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCRightBlendVVelocityControl2 { get { return oc.BlendsC.Right.VelocityControl2; } set { oc.BlendsC.Right.VelocityControl2 = value; } }


        //C_Top
        [CategoryAttribute("Output C Blend")]
        public bool OutputCIsTopBlendEnabled { get { return oc.BlendsC.Top.BlendEnabled; } set { oc.BlendsC.Top.BlendEnabled = value; } }


        /// <summary>
        /// Output C's top edge, plain pass-through like every blend control.
        /// </summary>
        [CategoryAttribute("Output C Blend")]
        public float OutputCTopBlendGammaControl1 { get { return oc.BlendsC.Top.GammaControl1; } set { oc.BlendsC.Top.GammaControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCTopBlendBezierControl1 { get { return oc.BlendsC.Top.BezierControl1; } set { oc.BlendsC.Top.BezierControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCTopBlendBezierControl2 { get { return oc.BlendsC.Top.BezierControl2; } set { oc.BlendsC.Top.BezierControl2 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCTopBlendVVelocityControl1 { get { return oc.BlendsC.Top.VelocityControl1; } set { oc.BlendsC.Top.VelocityControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCTopBlendVVelocityControl2 { get { return oc.BlendsC.Top.VelocityControl2; } set { oc.BlendsC.Top.VelocityControl2 = value; } }


        //C_Bottom
        [CategoryAttribute("Output C Blend")]
        public bool OutputCIsBottomBlendEnabled { get { return oc.BlendsC.Bottom.BlendEnabled; } set { oc.BlendsC.Bottom.BlendEnabled = value; } }

        /// <summary>
        /// Output C's bottom edge, the last of the C blend controls before its size region.
        /// </summary>
        [CategoryAttribute("Output C Blend")]
        public float OutputCBottomBlendGammaControl1 { get { return oc.BlendsC.Bottom.GammaControl1; } set { oc.BlendsC.Bottom.GammaControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCBottomBlendBezierControl1 { get { return oc.BlendsC.Bottom.BezierControl1; } set { oc.BlendsC.Bottom.BezierControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCBottomBlendBezierControl2 { get { return oc.BlendsC.Bottom.BezierControl2; } set { oc.BlendsC.Bottom.BezierControl2 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCBottomBlendVVelocityControl1 { get { return oc.BlendsC.Bottom.VelocityControl1; } set { oc.BlendsC.Bottom.VelocityControl1 = value; } }

        [CategoryAttribute("Output C Blend")]
        public float OutputCBottomBlendVVelocityControl2 { get { return oc.BlendsC.Bottom.VelocityControl2; } set { oc.BlendsC.Bottom.VelocityControl2 = value; } }
        #endregion

        #region C_BlendSize

        //C_Left
        [CategoryAttribute("Output C Blend")]
        public int OutputCLeftBlendSize { get { return oc.BlendsC.Left.BlendSize; } set { oc.BlendsC.Left.BlendSize = value; } }

        //C_Right
        [CategoryAttribute("Output C Blend")]
        public int OutputCRightBlendSize { get { return oc.BlendsC.Right.BlendSize; } set { oc.BlendsC.Right.BlendSize = value; } }


        //C_Top
        [CategoryAttribute("Output C Blend")]
        public int OutputCTopBlendSize { get { return oc.BlendsC.Top.BlendSize; } set { oc.BlendsC.Top.BlendSize = value; } }


        //C_Bottom        
        [CategoryAttribute("Output C Blend")]
        public int OutputCBottomBlendSize { get { return oc.BlendsC.Bottom.BlendSize; } set { oc.BlendsC.Bottom.BlendSize = value; } }

        #endregion

        #region D

        //D_Left
        [CategoryAttribute("Output D Blend")]
        public bool OutputDIsLeftBlendEnabled { get { return oc.BlendsD.Left.BlendEnabled; } set { oc.BlendsD.Left.BlendEnabled = value; } }


        /// <summary>
        /// Output D's blend controls, the final repeat of the pattern, against BlendsD.
        /// </summary>
        [CategoryAttribute("Output D Blend")]
        public float OutputDLeftBlendGammaControl1 { get { return oc.BlendsD.Left.GammaControl1; } set { oc.BlendsD.Left.GammaControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDLeftBlendBezierControl1 { get { return oc.BlendsD.Left.BezierControl1; } set { oc.BlendsD.Left.BezierControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDLeftBlendBezierControl2 { get { return oc.BlendsD.Left.BezierControl2; } set { oc.BlendsD.Left.BezierControl2 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDLeftBlendVVelocityControl1 { get { return oc.BlendsD.Left.VelocityControl1; } set { oc.BlendsD.Left.VelocityControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDLeftBlendVVelocityControl2 { get { return oc.BlendsD.Left.VelocityControl2; } set { oc.BlendsD.Left.VelocityControl2 = value; } }


        //D__Right
        [CategoryAttribute("Output D Blend")]
        public bool OutputDIsRightEdgeBlended { get { return oc.BlendsD.Right.BlendEnabled; } set { oc.BlendsD.Right.BlendEnabled = value; } }


        /// <summary>
        /// Output D's right edge gamma, written directly to BlendsD.Right.
        /// </summary>
        [CategoryAttribute("Output D Blend")]
        public float OutputDRightBlendGammaControl1 { get { return oc.BlendsD.Right.GammaControl1; } set { oc.BlendsD.Right.GammaControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDRightBlendBezierControl1 { get { return oc.BlendsD.Right.BezierControl1; } set { oc.BlendsD.Right.BezierControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDRightBlendBezierControl2 { get { return oc.BlendsD.Right.BezierControl2; } set { oc.BlendsD.Right.BezierControl2 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDRightBlendVVelocityControl1 { get { return oc.BlendsD.Right.VelocityControl1; } set { oc.BlendsD.Right.VelocityControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDRightBlendVVelocityControl2 { get { return oc.BlendsD.Right.VelocityControl2; } set { oc.BlendsD.Right.VelocityControl2 = value; } }


        //D_Top
        [CategoryAttribute("Output D Blend")]
        public bool OutputDIsTopBlendEnabled { get { return oc.BlendsD.Top.BlendEnabled; } set { oc.BlendsD.Top.BlendEnabled = value; } }


        /// <summary>
        /// Output D's top edge, grouped with D's other edges under "Output D Blend".
        /// </summary>
        [CategoryAttribute("Output D Blend")]
        public float OutputDTopBlendGammaControl1 { get { return oc.BlendsD.Top.GammaControl1; } set { oc.BlendsD.Top.GammaControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDTopBlendBezierControl1 { get { return oc.BlendsD.Top.BezierControl1; } set { oc.BlendsD.Top.BezierControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDTopBlendBezierControl2 { get { return oc.BlendsD.Top.BezierControl2; } set { oc.BlendsD.Top.BezierControl2 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDTopBlendVVelocityControl1 { get { return oc.BlendsD.Top.VelocityControl1; } set { oc.BlendsD.Top.VelocityControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDTopBlendVVelocityControl2 { get { return oc.BlendsD.Top.VelocityControl2; } set { oc.BlendsD.Top.VelocityControl2 = value; } }


        //D_Bottom
        [CategoryAttribute("Output D Blend")]
        public bool OutputDIsBottomBlendEnabled { get { return oc.BlendsD.Bottom.BlendEnabled; } set { oc.BlendsD.Bottom.BlendEnabled = value; } }

        /// <summary>
        /// Output D's bottom edge, no validation applied here.
        /// </summary>
        [CategoryAttribute("Output D Blend")]
        public float OutputDBottomBlendGammaControl1 { get { return oc.BlendsD.Bottom.GammaControl1; } set { oc.BlendsD.Bottom.GammaControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDBottomBlendBezierControl1 { get { return oc.BlendsD.Bottom.BezierControl1; } set { oc.BlendsD.Bottom.BezierControl1 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDBottomBlendBezierControl2 { get { return oc.BlendsD.Bottom.BezierControl2; } set { oc.BlendsD.Bottom.BezierControl2 = value; } }

        [CategoryAttribute("Output D Blend")]
        public float OutputDBottomBlendVVelocityControl1 { get { return oc.BlendsD.Bottom.VelocityControl1; } set { oc.BlendsD.Bottom.VelocityControl1 = value; } }

        /// <summary>
        /// Last blend control in the class; the D blend sizes that follow complete the per-edge
        /// settings.
        /// </summary>
        [CategoryAttribute("Output D Blend")]
        public float OutputDBottomBlendVVelocityControl2 { get { return oc.BlendsD.Bottom.VelocityControl2; } set { oc.BlendsD.Bottom.VelocityControl2 = value; } }
        #endregion

        #region D_BlendSize

        //D_Left
        [CategoryAttribute("Output D Blend")]
        public int OutputDLeftBlendSize { get { return oc.BlendsD.Left.BlendSize; } set { oc.BlendsD.Left.BlendSize = value; } }

        //D_Right
        [CategoryAttribute("Output D Blend")]
        public int OutputDRightBlendSize { get { return oc.BlendsD.Right.BlendSize; } set { oc.BlendsD.Right.BlendSize = value; } }


        //D_Top
        [CategoryAttribute("Output D Blend")]
        public int OutputDTopBlendSize { get { return oc.BlendsD.Top.BlendSize; } set { oc.BlendsD.Top.BlendSize = value; } }


        //D_Bottom        
        [CategoryAttribute("Output D Blend")]
        public int OutputDBottomBlendSize { get { return oc.BlendsD.Bottom.BlendSize; } set { oc.BlendsD.Bottom.BlendSize = value; } }

        #endregion

        /// <summary>
        /// Called by every ramp start and ramp end setter with the edge being edited and both
        /// bounds. The body stores both bounds on that edge and then calls ForceValid, so any rule about how a ramp's
        /// start and end relate to each other is up to BlendEdge.
        /// </summary>
        private void setBlackLevelRamps(BlendEdge targetEdge, int rampStartValue, int rampEndValue) 
        {
            // The start is written first and the end second; this wrapper validates neither
            // assignment, so the edge holds the unchecked pair until ForceValid runs.
            targetEdge.BlcRampStart = rampStartValue;
            // When called from a start setter this writes back the same end that was just read, so
            // an unchanged bound is rewritten rather than skipped.
            targetEdge.BlcRampEnd = rampEndValue;
            // Runs after both writes so it sees the full pair; the getters read the edge directly
            // afterwards, so any correction it makes is what the grid displays next.
            targetEdge.ForceValid();
        }

        

    }
}
