/*
 * Describes hardware models as ModelInfo records, each holding a model enum, a display name,
 * counts of layers, UniOutputs and DX4Boards, a platform (HardwareType) and an input connector,
 * and answers feature and layer-size questions from those fields. The static SpyderModel class
 * keeps one shared record per known model. Callers find a record either by enum, which returns a
 * fresh copy, or by its exact triple of counts. That lookup returns the shared record itself, or a
 * new record named Custom when nothing matches. Equality compares field values, and ToString gives
 * the name.
 */
namespace FenvoRix
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    [Serializable]
    public class ModelInfo
    {
        /// <summary>
        /// Model identifies the catalog entry GetByEnum resolves; records from CreateCustom and
        /// from GetModel's fallback carry SpyderModels.Custom.
        /// </summary>
        public SpyderModels Model;
        public string Name;
        public int Layers;
        public int UniOutputs;
        public int DX4Boards;
        /// <summary>
        /// Within this file only the six-argument constructor and CopyFrom change this after the
        /// initializer, so records built with five arguments, including every Spyder catalog entry,
        /// are Spider0806.
        /// </summary>
        public HardwareType HardwareType = HardwareType.Spider0806;
        /// <summary>
        /// Connector of the model's inputs, which new input configurations take; HD15, as a new
        /// InputConfig has it, unless a catalog entry says otherwise.
        /// </summary>
        public InputConnector Connector = InputConnector.HD15;

        /// <summary>
        /// Leaves Name null and Model at the enum's zero value, while HardwareType and Connector
        /// keep their initializers; ToString then returns null.
        /// </summary>
        public ModelInfo() { }

        /// <summary>
        /// Runs the five-argument constructor first, then replaces the Spider0806 default with the
        /// given platform; the X20 entries use this for Cricket.
        /// </summary>
        public ModelInfo
        (
            SpyderModels model,
            String name,
            int layers,
            int uniOutputs,
            int dx4Boards,
            HardwareType type
        ) : this(model, name, layers, uniOutputs, dx4Boards)
        {
            this.HardwareType = type;
        }

        /// <summary>
        /// Sets only the five given fields; HardwareType stays at Spider0806 and Connector at HD15
        /// from their initializers.
        /// </summary>
        public ModelInfo(SpyderModels model, String name, int layers, int uniOutputs, int dx4Boards)
        {
            this.Model = model;
            this.Name = name;
            this.Layers = layers;
            this.UniOutputs = uniOutputs;
            this.DX4Boards = dx4Boards;
        }

        /// <summary>
        /// A null source leaves the new record exactly as the parameterless constructor would,
        /// because CopyFrom skips null.
        /// </summary>
        public ModelInfo(ModelInfo copyFrom)
        {
            this.CopyFrom(copyFrom);
        }

        /// <summary>
        /// Copies all seven fields, Connector included, so GetByEnum's copies keep whatever
        /// connector the catalog entry holds; null input is ignored rather than throwing.
        /// </summary>
        public void CopyFrom(ModelInfo copyFrom)
        {
            if (copyFrom != null)
            {
                this.Model = copyFrom.Model;
                this.Name = copyFrom.Name;
                this.Layers = copyFrom.Layers;
                this.UniOutputs = copyFrom.UniOutputs;
                this.DX4Boards = copyFrom.DX4Boards;
                this.HardwareType = copyFrom.HardwareType;
                this.Connector = copyFrom.Connector;
            }
        }

        /// <summary>
        /// Whether this model has the given feature. Both platforms with frames of their own
        /// (Spider and Cricket) run the background image mixer; stills load straight onto layers
        /// only on the Spider platform.
        /// </summary>
        public bool HasCapability(ModelCapability capability)
        {
            // The answer depends only on HardwareType, never on the counts. A Cricket record such
            // as X20 1608 gets every listed capability except SfpStillsGrid, a Spider0806 record
            // gets them all, and a Virtual record gets only Master. Capabilities without a case
            // fall to default and are false on every platform.
            switch (capability)
            {
                case ModelCapability.BackgroundMixEffect:
                    return HardwareType == HardwareType.Spider0806 || HardwareType == HardwareType.Cricket;
                case ModelCapability.SfpStillsGrid:
                    return HardwareType == HardwareType.Spider0806;
                case ModelCapability.ColorEffects:
                case ModelCapability.ChromaKeying:
                case ModelCapability.Freeze:
                    // Every layer of a frame has a frame buffer to freeze (DrawingKeyFrame.HasFrameBuffer).
                    // Both platforms apply an input's colour levels and keyer (Spider input config
                    // packets, Cricket FRC config packets).
                    return HardwareType == HardwareType.Spider0806 || HardwareType == HardwareType.Cricket;
                case ModelCapability.BitmapTestPattern:
                    // Both platforms load a still straight onto a layer (LayerSpider and
                    // LayerCricket LoadStill), which is how a bitmap test pattern is shown.
                    return HardwareType == HardwareType.Spider0806 || HardwareType == HardwareType.Cricket;
                case ModelCapability.Master:
                    // Every model can be the master frame; passive slave is a role a frame's
                    // configuration gives it, not something the model rules out.
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The test patterns the model's input hardware generates itself. No model here has an
        /// input pattern generator: their test patterns are bitmaps (BitmapTestPattern).
        /// </summary>
        public IEnumerable<TestPatternType> SupportedHardwareTPG
        {
            // Builds a new empty array on each call, so callers can enumerate the result without a
            // null check and share no instance.
            get { return new TestPatternType[0]; }
        }

        /// <summary>
        /// The largest size the model allows for the layer at the index on its frame: both
        /// platforms write a layer's window size in 16-bit fields (InputRTDPacket, IPRTDPacket).
        /// Size.Empty (no limit known) for an index the model has no layer at.
        /// </summary>
        public Size GetLayerMaximumSize(int layerIndex)
        {
            // Valid indices run from 0 to Layers - 1: Spyder 240 has 4 layers, so index 3 gives
            // 65535 by 65535 while index 4 or -1 gives Size.Empty. The zero-layer Spyder 308, 207
            // and 204 give Size.Empty for every index.
            if (layerIndex < 0 || layerIndex >= Layers)
                return Size.Empty;
            return new Size(ushort.MaxValue, ushort.MaxValue);
        }

        public override bool Equals(object obj)
        {
            ModelInfo modelInfoToCompare = obj as ModelInfo;
            if (modelInfoToCompare == null)
            {
                return false;
            }

            // Compares six fields by value; Connector is not among them, so two records differing
            // only in connector count as equal.
            if (this.Model != modelInfoToCompare.Model ||
                this.Name != modelInfoToCompare.Name ||
                this.Layers != modelInfoToCompare.Layers ||
                this.UniOutputs != modelInfoToCompare.UniOutputs ||
                this.DX4Boards != modelInfoToCompare.DX4Boards ||
                this.HardwareType != modelInfoToCompare.HardwareType)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString() { return this.Name; }
    }

    /// <summary>
    /// Summary description for SpyderModel.
    /// </summary>
    public static class SpyderModel
    {
        /// <summary>
        /// Walks an if-chain from enum to catalog entry and returns a copy through the copy
        /// constructor, so a caller may change the result without touching the shared entry. An
        /// enum value with no branch, such as Custom, leaves model null and returns null, so
        /// callers must check.
        /// </summary>
        public static ModelInfo GetByEnum(SpyderModels modelEnum)
        {
            ModelInfo model = null;
            if (modelEnum == SpyderModels.Spyder_380)
            {
                model = Spyder_380;
            }
            else if (modelEnum == SpyderModels.Spyder_335)
            {
                model = Spyder_335;
            }
            else if (modelEnum == SpyderModels.Spyder_368)
            {
                model = Spyder_368;
            }
            else if (modelEnum == SpyderModels.Spyder_371)
            {
                model = Spyder_371;
            }
            else if (modelEnum == SpyderModels.Spyder_374)
            {
                model = Spyder_374;
            }
            else if (modelEnum == SpyderModels.Spyder_362)
            {
                model = Spyder_362;
            }
            else if (modelEnum == SpyderModels.Spyder_365)
            {
                model = Spyder_365;
            }
            else if (modelEnum == SpyderModels.Spyder_353)
            {
                model = Spyder_353;
            }
            else if (modelEnum == SpyderModels.Spyder_344)
            {
                model = Spyder_344;
            }
            else if (modelEnum == SpyderModels.Spyder_326)
            {
                model = Spyder_326;
            }
            else if (modelEnum == SpyderModels.Spyder_308)
            {
                model = Spyder_308;
            }
            else if (modelEnum == SpyderModels.Spyder_359)
            {
                model = Spyder_359;
            }
            else if (modelEnum == SpyderModels.Spyder_3410)
            {
                model = Spyder_3410;
            }
            else if (modelEnum == SpyderModels.Spyder_240)
            {
                model = Spyder_240;
            }
            else if (modelEnum == SpyderModels.Spyder_234)
            {
                model = Spyder_234;
            }
            else if (modelEnum == SpyderModels.Spyder_231)
            {
                model = Spyder_231;
            }
            else if (modelEnum == SpyderModels.Spyder_225)
            {
                model = Spyder_225;
            }
            else if (modelEnum == SpyderModels.Spyder_222)
            {
                model = Spyder_222;
            }
            else if (modelEnum == SpyderModels.Spyder_213)
            {
                model = Spyder_213;
            }
            else if (modelEnum == SpyderModels.Spyder_207)
            {
                model = Spyder_207;
            }
            else if (modelEnum == SpyderModels.Spyder_204)
            {
                model = Spyder_204;
            }
            else if (modelEnum == SpyderModels.X20_0808)
            {
                model = X20_0808;
            }
            else if (modelEnum == SpyderModels.X20_1608)
            {
                model = X20_1608;
            }

            if (model == null)
            {
                return null;
            }

            return new ModelInfo(model);
        }

        /// <summary>
        /// Builds a Custom record from the caller's counts without consulting the catalog; its
        /// platform stays at the Spider0806 default and its connector at HD15.
        /// </summary>
        public static ModelInfo CreateCustom(string name, int layers, int uniOutputs, int dx4Boards)
        {
            return new ModelInfo(SpyderModels.Custom, name, layers, uniOutputs, dx4Boards);
        }

        /// <summary>
        /// Each catalog entry has a distinct triple, so the order of tests never changes which
        /// entry wins: (6, 1, 1) gives Spyder 365, and (8, 8, 0) gives X20 0808, not Spyder 380,
        /// which needs (8, 0, 0). Unlike GetByEnum, a match returns the shared static record
        /// itself, so changing the result changes that entry for every later caller.
        /// </summary>
        public static ModelInfo GetModel(int layers, int uniOutputs, int dx4Boards)
        {
            int l = layers;
            int u = uniOutputs;
            int d = dx4Boards;

            if (l == 8 && u == 0 && d == 0)
            {
                return Spyder_380;
            }
            if (l == 3 && u == 5 && d == 0)
            {
                return Spyder_335;
            }
            if (l == 6 && u == 0 && d == 2)
            {
                return Spyder_368;
            }
            if (l == 7 && u == 0 && d == 1)
            {
                return Spyder_374;
            }
            if (l == 7 && u == 1 && d == 0)
            {
                return Spyder_371;
            }
            if (l == 6 && u == 1 && d == 1)
            {
                return Spyder_365;
            }
            if (l == 6 && u == 2 && d == 0)
            {
                return Spyder_362;
            }
            if (l == 5 && u == 3 && d == 0)
            {
                return Spyder_353;
            }
            if (l == 4 && u == 4 && d == 0)
            {
                return Spyder_344;
            }
            if (l == 2 && u == 6 && d == 0)
            {
                return Spyder_326;
            }
            if (l == 0 && u == 8 && d == 0)
            {
                return Spyder_308;
            }
            if (l == 5 && u == 1 && d == 2)
            {
                return Spyder_359;
            }
            if (l == 4 && u == 2 && d == 2)
            {
                return Spyder_3410;
            }
            if (l == 4 && u == 0 && d == 0)
            {
                return Spyder_240;
            }
            if (l == 3 && u == 0 && d == 1)
            {
                return Spyder_234;
            }
            if (l == 3 && u == 1 && d == 0)
            {
                return Spyder_231;
            }
            if (l == 2 && u == 1 && d == 1)
            {
                return Spyder_225;
            }
            if (l == 2 && u == 2 && d == 0)
            {
                return Spyder_222;
            }
            if (l == 1 && u == 3 && d == 0)
            {
                return Spyder_213;
            }
            if (l == 0 && u == 3 && d == 1)
            {
                return Spyder_207;
            }
            if (l == 0 && u == 4 && d == 0)
            {
                return Spyder_204;
            }
            // The X20 triples come last but, being distinct, could sit anywhere in the chain; a
            // new entry must keep its triple unique or an earlier test would shadow it.
            if (l == 16 && u == 8 && d == 0)
            {
                return X20_1608;
            }
            if (l == 8 && u == 8 && d == 0)
            {
                return X20_0808;
            }

            // No triple matched, for example (5, 5, 0): a new record named Custom carrying the
            // given counts, with the Spider0806 default platform whatever hardware supplied them.
            return new ModelInfo(SpyderModels.Custom, "Custom", layers, uniOutputs, dx4Boards);
        }

        #region Definitions of known spyder models.

        // These models now contain a HardwareType property to be assigned
        // during the options loading process.  This ensures that the only
        // hardware presets available are meant to run on the current hardware.

        public static ModelInfo Spyder_335 = new ModelInfo(SpyderModels.Spyder_335, "Spyder 335", 3, 5, 0);

        /// <summary>
        /// Each entry in this region is a public, writable static field initialized once with the
        /// type; GetByEnum hands out copies of them and GetModel the instances themselves, so a
        /// change made through GetModel's result shows up in later copies too.
        /// </summary>
        public static ModelInfo Spyder_368 = new ModelInfo(SpyderModels.Spyder_368, "Spyder 368", 6, 0, 2);

        public static ModelInfo Spyder_380 = new ModelInfo(SpyderModels.Spyder_380, "Spyder 380", 8, 0, 0);

        public static ModelInfo Spyder_371 = new ModelInfo(SpyderModels.Spyder_371, "Spyder 371", 7, 1, 0);

        public static ModelInfo Spyder_374 = new ModelInfo(SpyderModels.Spyder_374, "Spyder 374", 7, 0, 1);

        public static ModelInfo Spyder_362 = new ModelInfo(SpyderModels.Spyder_362, "Spyder 362", 6, 2, 0);

        public static ModelInfo Spyder_365 = new ModelInfo(SpyderModels.Spyder_365, "Spyder 365", 6, 1, 1);

        public static ModelInfo Spyder_353 = new ModelInfo(SpyderModels.Spyder_353, "Spyder 353", 5, 3, 0);

        public static ModelInfo Spyder_344 = new ModelInfo(SpyderModels.Spyder_344, "Spyder 344", 4, 4, 0);

        public static ModelInfo Spyder_326 = new ModelInfo(SpyderModels.Spyder_326, "Spyder 326", 2, 6, 0);

        public static ModelInfo Spyder_308 = new ModelInfo(SpyderModels.Spyder_308, "Spyder 308", 0, 8, 0);

        public static ModelInfo Spyder_359 = new ModelInfo(SpyderModels.Spyder_359, "Spyder 359", 5, 1, 2);

        public static ModelInfo Spyder_3410 = new ModelInfo(SpyderModels.Spyder_3410, "Spyder 3410", 4, 2, 2);

        public static ModelInfo Spyder_240 = new ModelInfo(SpyderModels.Spyder_240, "Spyder 240", 4, 0, 0);

        public static ModelInfo Spyder_234 = new ModelInfo(SpyderModels.Spyder_234, "Spyder 234", 3, 0, 1);

        public static ModelInfo Spyder_231 = new ModelInfo(SpyderModels.Spyder_231, "Spyder 231", 3, 1, 0);

        public static ModelInfo Spyder_225 = new ModelInfo(SpyderModels.Spyder_225, "Spyder 225", 2, 1, 1);

        public static ModelInfo Spyder_222 = new ModelInfo(SpyderModels.Spyder_222, "Spyder 222", 2, 2, 0);

        public static ModelInfo Spyder_213 = new ModelInfo(SpyderModels.Spyder_213, "Spyder 213", 1, 3, 0);

        public static ModelInfo Spyder_207 = new ModelInfo(SpyderModels.Spyder_207, "Spyder 207", 0, 3, 1);

        public static ModelInfo Spyder_204 = new ModelInfo(SpyderModels.Spyder_204, "Spyder 204", 0, 4, 0);

        /// <summary>
        /// The two X20 entries are the only ones built with the six-argument constructor and the
        /// only Cricket records; every Spyder entry keeps Spider0806.
        /// </summary>
        public static ModelInfo X20_0808 = new ModelInfo(SpyderModels.X20_0808, "X20 0808", 8, 8, 0, HardwareType.Cricket);

        public static ModelInfo X20_1608 = new ModelInfo(SpyderModels.X20_1608, "X20 1608", 16, 8, 0, HardwareType.Cricket);

        #endregion Definitions of known spyder models.
    }
}
