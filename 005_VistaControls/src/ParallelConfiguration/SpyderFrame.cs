/*
 * Represents one frame in a parallel configuration: its IP address, virtual flag, frame ID, model
 * description and a sorted map of output configurations keyed by slot. Output counts come from the
 * model info, which the Model setter replaces wholesale. A frame can be built from explicit
 * values, from a FrameConfig, or from another frame. Both copy paths reset the model first and
 * then overwrite its details, and only the frame-to-frame copy carries outputs across.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenvoRix;
using Vista.Runtime.Serialization;

namespace Vista.Controls.ParallelConfiguration {
    public class SpyderFrame {
        
        public SpyderFrame(int frameID, SpyderModels model) {
            IsVirtual = true;
            IpAddress = string.Empty;
            FrameID = frameID;
            Model = model;
        }
        public SpyderFrame(int frameID, string ipAddress, SpyderModels model) {
            IpAddress = ipAddress;
            Model = model;
            IsVirtual = false;
            FrameID = frameID;
        }

        public SpyderFrame() {
        }

        /// <summary>
        /// The modelInfo field initializer runs before this body, so CopyFrom always has an
        /// instance to copy into.
        /// </summary>
        public SpyderFrame(FrameConfig copyFrom) {
            CopyFrom(copyFrom);
        }

        public SpyderFrame(SpyderFrame copyFrom)
        {
            CopyFrom(copyFrom);
        }

        public void CopyFrom(FrameConfig config) {
            if (config == null) {
                return;
            }
            ipAddress = config.IPAddress;
            isVirtual = string.IsNullOrEmpty(ipAddress);
            frameID = config.FrameID;
            // Assigning Model replaces modelInfo with a new object, so the CopyFrom on the next
            // line fills that new instance rather than the previous one.
            Model = config.Model;
            modelInfo.CopyFrom(config.ModelInfo);

            // Outputs are not read from the config, so the frame is left with none.
            outputConfigs.Clear();
            
        }

        public void CopyFrom(SpyderFrame from) {
            if (from == null) {
                return;
            }
            ipAddress = from.ipAddress;
            isVirtual = from.isVirtual;
            frameID = from.frameID;
            Model = from.Model;
            modelInfo.CopyFrom(from.modelInfo);
            outputConfigs.Clear();
            // Each output is cloned and wrapped in a new OutputConfig so the two frames share no
            // output objects, and each keeps its slot key.
            for (int i = 0; i < from.outputConfigs.Count; i++) {
                int k = from.outputConfigs.Keys[i];
                OutputConfigBase v = from.outputConfigs[k].Clone() as OutputConfigBase;
                outputConfigs.Add(k, new OutputConfig(v));
            }
        }

        private string ipAddress;

        public string IpAddress {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        public int Layers {
            get {
                return modelInfo.Layers;
            }
        }

        public int TotalOutputs {
            // Each DX4 board counts as four outputs, so 4 uni outputs and 2 DX4 boards give 4 + 8
            // = 12.
            get { return Outputs + (4 * DX4Outputs); }
        }

        /// <summary>
        /// Counts cards rather than connectors, so the same example gives 4 + 2 = 6.
        /// </summary>
        public int TotalOutputCards {
            get { return Outputs + DX4Outputs; }
        }

        public int Outputs {
            get { return modelInfo.UniOutputs; }
        }

        public int DX4Outputs {
            get { return modelInfo.DX4Boards; }
        }

        public SpyderModels Model {
            get {
                return modelInfo.Model;
            }
            set {
                if (value == SpyderModels.Unknown) {
                    // Unknown skips the model lookup and gets a custom description with all counts
                    // zero.
                    modelInfo = new ModelInfo(SpyderModels.Unknown, "Custom", 0, 0, 0);
                }
                else {
                ModelInfo = new ModelInfo(SpyderModel.GetByEnum(value));
                }
            }
        }
        private bool isVirtual;

        public bool IsVirtual {
            get {
                // A frame with an empty address is reported as virtual even if the flag was
                // cleared, and the flag is rewritten to true.
                if (!isVirtual && string.IsNullOrEmpty(ipAddress)) {
                    isVirtual = true;
                }
                return isVirtual;
            }
            set { isVirtual = value; }
        }

        private int frameID;

        public int FrameID {
            get { return frameID; }
            set { frameID = value; }
        }

        private ModelInfo modelInfo = new ModelInfo(SpyderModels.Unknown, string.Empty, 4, 4, 0);

        public ModelInfo ModelInfo {
            get { return modelInfo; }
            set { modelInfo = value; }
        }

        public HardwareType HardwareType {
            get
            {
                // The ModelInfo setter accepts null, so a missing description falls back to
                // Virtual.
                if(modelInfo!=null)
                return modelInfo.HardwareType;
                else
                    return HardwareType.Virtual;
            }
        }

        

        [RegularXmlArrayAttribute(typeof(OutputConfig), typeof(int))]
        private SortedList<int, OutputConfigBase> outputConfigs = new SortedList<int, OutputConfigBase>();

        [RegularXmlArrayAttribute(typeof(OutputConfigBase), typeof(int))]
        public SortedList<int, OutputConfigBase> OutputConfigs {
            get { return outputConfigs; }
            set { outputConfigs = value; }
        }

        public bool IsOutputModuleDX4(int outputSlotID)
        {
            // Uni output slots come first, so with 4 uni outputs any slot of 4 or more is treated
            // as DX4.
            return outputSlotID >= Outputs;
        }

        /// <summary>
        /// returns true if the frame is X20
        /// </summary>
        public bool IsX20Frame()
        {
            // Tests the enum member's name, so any model whose name begins with X20 matches.
            if (Model.ToString().StartsWith("X20"))
                return true;
            return false;
        }
    }
}
