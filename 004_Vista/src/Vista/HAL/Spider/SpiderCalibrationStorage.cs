using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Vista.Runtime.Serialization;
using Vista.SystemManager;
using Vista.Diagnostics;

namespace Vista.HAL.Spider
{
    /// <summary>
    /// This class stores the calibration of the control, input and output
    /// modules, and moves it between the modules and a file.
    /// </summary>
    [Serializable]
    public class SpiderCalibrationStorage
    {
        /// <summary>
        /// This constant defines the name of the file to place calibration.
        /// </summary>
        [RegularXmlSerializable(false)]
        public const string FILENAME = @"c:\SpyderCalibration.xml";

        /// <summary>
        /// This constant defines the old name of the file to place calibration.
        /// </summary>
        public const string OLDFILENAME = @"c:\SpyderCalibration.old";

        /// <summary>
        /// This constant defines the CAL rev file of the calibration file.
        /// </summary>
        public const string CALFILENAME = @"c:\SpyderCalibration.cal";

        /// <summary>
        /// This member stores the entire control modules calibration during
        /// pull and push operations.
        /// </summary>
        ControlCalibrationPacket control;

        /// <summary>
        /// This member publically stores the control calibration for the
        /// XML serializer.
        /// </summary>
        public ControlCalibrationPacket ControlCalibration
        {
            // The control packet is null until a pull or a file load finds a control module;
            // readers must allow for null.
            get { return control; }
            set { control = value; }
        }

        /// <summary>
        /// This member stores the input calibrations during pull and push
        /// operations, keyed by port.
        /// </summary>
        SortedList inputCalList = new SortedList();

        /// <summary>
        /// This member publically stores the input calibration for the
        /// XML serializer.
        /// </summary>
        [RegularXmlArray(typeof(InputCalibrationPacket), KeyType = typeof(int))]
        public SortedList InputCalibrations
        {
            // Keyed by port ID as int, holding InputCalibrationPacket values; the serializer
            // attribute depends on both types.
            get { return inputCalList; }
            set { inputCalList = value; }
        }

        /// <summary>
        /// This member stores the output calibrations during pull and push
        /// operations, keyed by port.
        /// </summary>
        SortedList outputCalList = new SortedList();

        /// <summary>
        /// This member publically stores the output calibration for the
        /// XML serializer.
        /// </summary>
        [RegularXmlArray(typeof(OutputCalibrationPacket), KeyType = typeof(int))]
        public SortedList OutputCalibrations
        {
            // Keyed by port ID as int, holding OutputCalibrationPacket values.
            get { return outputCalList; }
            set { outputCalList = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SpiderCalibrationStorage()
        {            
        }
                
        /// <summary>
        /// This method will go through the list and pull the calibration
        /// values from each module.
        /// </summary>
        public bool PullFromModules(SpiderUSB usb, ArrayList idents)
        {
            //reset calibration storage
            control = null;
            // Storage is cleared first so a pull never mixes packets from an earlier pull; a pull
            // that finds no modules leaves it empty.
            inputCalList.Clear();
            outputCalList.Clear();

            //step through all idents
            foreach (IdentPacket ident in idents)
            {
                //make sure we have an ident
                if (ident == null)
                {
                    TraceQueue.Trace("supplied ident is null, unable to pull from module.", 
                        TracingLevel.Error, this);
                    // A null ident is logged and skipped, so the remaining modules are still
                    // pulled.
                    continue;
                }

                //control calibration
                if (ident.ModType == ModuleType.Control8x)
                {
                    //create calibration packet
                    control = new ControlCalibrationPacket();

                    //get packet from module
                    usb.GetPacket(control, 0, 0, PacketType.Calibration, 0, 0, 0);
                }

                //input calibration
                if (ident.ModType == ModuleType.Input)
                {
                    //create calibration packet
                    InputCalibrationPacket calpacket = new InputCalibrationPacket();

                    //get packet from module
                    usb.GetPacket(calpacket, (int)ident.FrameID, ident.PortID, PacketType.Calibration, 0, 0, 0);

                    //add calibration packet to list
                    inputCalList.Add(ident.PortID, calpacket);
                }

                //output calibration
                if (ident.ModType == ModuleType.Output)
                {                    
                    //create calibration packet
                    OutputCalibrationPacket calpacket = new OutputCalibrationPacket();

                    //get packet from module
                    usb.GetPacket(calpacket, (int)ident.FrameID, ident.PortID, PacketType.Calibration, 0, 0, 0);

                    //add calibration packet to list
                    outputCalList.Add(ident.PortID, calpacket);
                }
            }

            // Returns true even when GetPacket fails, and SortedList.Add throws if two idents
            // report the same port ID of one module type.
            return true;
        }

        /// <summary>
        /// This method will go through the list and push the internal
        /// calibration values to each module.
        /// </summary>
        public bool PushToModules(SpiderUSB usb, ArrayList idents, bool writeProm)
        {
            //step through all idents
            foreach (IdentPacket ident in idents)
            {
                //make sure we have an ident
                if (ident == null)
                    continue;

                //control calibration
                if (ident.ModType == ModuleType.Control8x)
                {
                    //notify user of what's happening
                    if (control != null)
                    {
                        //set access type
                        control.AccessType = writeProm ? PromAccess.Write : PromAccess.None;

                        //set packet all at once
                        usb.WritePacket(control, (int)ident.FrameID, ident.PortID, PacketType.Calibration, 0, 0, 0);

                        //log calibration
                        TraceQueue.Trace("Control Module Calibration for Port " + ident.PortID + " Loaded",
                            TracingLevel.Success);
                    }
                    else
                    {
                        //log error
                        TraceQueue.Trace("Control Module Calibration for Port " + 0 + " not found",
                            TracingLevel.Error);
                    }
                }

                //input calibration
                if (ident.ModType == ModuleType.Input)
                {
                    //notify user of what's happening
                    if (inputCalList.ContainsKey((int)ident.PortID))
                    {
                        //get calibration from list
                        InputCalibrationPacket calpacket = (InputCalibrationPacket)inputCalList[(int)ident.PortID];

                        //set access type
                        calpacket.AccessType = writeProm ? PromAccess.Write : PromAccess.None;

                        //set packet all at once
                        usb.WritePacket(calpacket, (int)ident.FrameID, ident.PortID, PacketType.Calibration, 0, 0, 0);

                        //log calibration
                        TraceQueue.Trace("Input Calibration for Port " + ident.PortID + " Loaded",
                            TracingLevel.Success);
                    }
                    else
                    {
                        //log error
                        TraceQueue.Trace("Input Calibration for Port " + ident.PortID + " not found",
                            TracingLevel.Error);
                    }
                }

                //output calibration
                if (ident.ModType == ModuleType.Output)
                {
                    //notify user of what's happening
                    if (outputCalList.ContainsKey((int)ident.PortID))
                    {
                        //get calibration from list
                        OutputCalibrationPacket calpacket = (OutputCalibrationPacket)outputCalList[(int)ident.PortID];

                        //set access type
                        calpacket.AccessType = writeProm ? PromAccess.Write : PromAccess.None;

                        //set packet all at once
                        usb.WritePacket(calpacket, (int)ident.FrameID, ident.PortID, PacketType.Calibration, 0, 0, 0);

                        //log calibration
                        TraceQueue.Trace("Output Calibration for Port " + ident.PortID + " Loaded",
                            TracingLevel.Success);
                    }
                    else
                    {
                        //log error
                        TraceQueue.Trace("Output Calibration for Port " + ident.PortID + " not found",
                            TracingLevel.Error);
                    }
                }
            }

            // Returns true whatever the write results were; missing calibrations are only logged.
            return true;
        }

        /// <summary>
        /// This method is useful when loading or verifying calibration from
        /// modules.  If borad does not have valid signal it will cause DQS
        /// to be reduced until board is reset.  Using this method will set
        /// it to the default, though the settings may need to be tweaked
        /// under certain conditions.
        /// </summary>
        public static void ValidateDQS(SpiderUSB usb, ArrayList idents)
        {
            //go through each module
            foreach (IdentPacket ident in idents)
            {
                //make sure we have an ident
                if (ident == null)
                {
                    //log error
                    TraceQueue.Trace("Ident is NULL", TracingLevel.Error);
                    // A null ident is logged and skipped so the other modules are still checked.
                    continue;
                }

                //control
                if (ident.ModType == ModuleType.Control8x)
                {
                    //get control calibration packet
                    ControlCalibrationPacket controlCal = new ControlCalibrationPacket();
                    // The control packet is read with port 0, while the write-back below uses the
                    // ident's own port ID.
                    bool pass = usb.GetPacket(controlCal, (int)ident.FrameID, 0, PacketType.Calibration, 0, 0, 0);
                    // DQS phases in 26..215 or above 255 are reset to 248; 0..25 and 216..255
                    // count as valid.
                    if (pass && controlCal != null)
                    {
                        //check DQS satisfies range
                        if ((controlCal.DQSClockPhase > 25 && controlCal.DQSClockPhase < 216) ||
                            (controlCal.DQSClockPhase > 255))
                        {
                            //log error
                            TraceQueue.Trace("DQS Clock Phase is out of range (" + controlCal.DQSClockPhase 
                                + "), setting to default", TracingLevel.Warning);

                            //set back to default
                            controlCal.DQSClockPhase = 248;

                            //write back to unit
                            bool result = DataIOProcessor.WriteCalibrationPacket(usb,
                                ident.FrameID, ident.PortID, controlCal, true);
                            // A failed write-back is only logged as a warning, so the module keeps
                            // its out-of-range phase.
                            if (!result)
                                TraceQueue.Trace("Error writing calibration packet to set DQS Clock Phase default",
                                    TracingLevel.Warning);                            
                        }
                    }
                    else
                    {
                        //log error
                        TraceQueue.Trace("Error Getting Control Calibration Packet to validate DQS Setting",
                            TracingLevel.Error);
                    }
                }

                //input
                if (ident.ModType == ModuleType.Input)
                {
                    //get input calibration packet
                    InputCalibrationPacket inputCal = new InputCalibrationPacket();
                    // The input check uses the same range rules and default of 248 as the control
                    // check above.
                    bool pass = usb.GetPacket(inputCal, (int)ident.FrameID, ident.PortID, PacketType.Calibration, 0, 0, 0);
                    if (pass && inputCal != null)
                    {
                        //check DQS satisfies range
                        if ((inputCal.DQSClockPhase > 25 && inputCal.DQSClockPhase < 216) ||
                            (inputCal.DQSClockPhase > 255))
                        {
                            //log error
                            TraceQueue.Trace("DQS Clock Phase is out of range (" + inputCal.DQSClockPhase 
                                + "), setting to default", TracingLevel.Warning);

                            //set back to default
                            inputCal.DQSClockPhase = 248;

                            //write back to unit
                            bool result = DataIOProcessor.WriteCalibrationPacket(usb, 
                                ident.FrameID, ident.PortID, inputCal, true);
                            // As with the control module, a failed write-back is only logged.
                            if (!result)
                                TraceQueue.Trace("Error writing calibration packet to set DQS Clock Phase default",
                                    TracingLevel.Warning);
                        }
                    }
                    else
                    {
                        //log error
                        TraceQueue.Trace("Error Getting Input Calibration Packet to validate DQS Setting",
                            TracingLevel.Error);
                    }
                }
            }
        }

        /// <summary>
        /// This method will take the calibration values from each calibration
        /// component (output, input, and control) and read from the modules
        /// to make sure they are identical (e.g. a write-read is done).
        /// </summary>
        public bool VerifyModules(SpiderUSB usb, ArrayList idents)
        {
            //assume we will pass
            bool pass = true;

            //verify idents exist
            foreach (IdentPacket ident in idents)
            {
                //make sure we have an ident
                if (ident == null)
                    return false;

                //control calibration
                if (ident.ModType == ModuleType.Control8x)
                {
                    //zero out BLM regs
                    ControlCalibrationPacket zeroPacket = new ControlCalibrationPacket();
                    // The register copy is read, zeroed and written back before the stored copy is
                    // read, so the comparison below cannot pass on stale register values.
                    DataIOProcessor.ReadCalibrationPacket(usb, ident.FrameID, ident.PortID, zeroPacket, false);
                    zeroPacket.ZeroPacket();
                    DataIOProcessor.WriteCalibrationPacket(usb, ident.FrameID, ident.PortID, zeroPacket, false);

                    //read back packets
                    ControlCalibrationPacket readPacket = new ControlCalibrationPacket();                    
                    // The final argument differs from the zeroing read; the compared packet is
                    // read with it set to true.
                    DataIOProcessor.ReadCalibrationPacket(usb, ident.FrameID, ident.PortID, readPacket, true);

                    //read from halfword list
                    ControlCalibrationPacket controlcal = ControlCalibration;

                    //make sure we have calibration
                    if (controlcal == null || !controlcal.Equals(readPacket))
                        pass = false;
                }

                //input calibration
                if (ident.ModType == ModuleType.Input)
                {
                    //zero out BLM regs
                    InputCalibrationPacket zeroPacket = new InputCalibrationPacket();
                    // Same zero-then-read order as the control module, so matching values must
                    // come from the stored copy.
                    DataIOProcessor.ReadCalibrationPacket(usb, ident.FrameID, ident.PortID, zeroPacket, false);
                    zeroPacket.ZeroPacket();
                    DataIOProcessor.WriteCalibrationPacket(usb, ident.FrameID, ident.PortID, zeroPacket, false);

                    //read back packets
                    InputCalibrationPacket readPacket = new InputCalibrationPacket();
                    // Reads the stored copy of the input calibration for comparison.
                    DataIOProcessor.ReadCalibrationPacket(usb, ident.FrameID, ident.PortID, readPacket, true);

                    //read from halfword list
                    InputCalibrationPacket inputcal = InputCalibrations[(int)ident.PortID] as InputCalibrationPacket;

                    //make sure we have calibration
                    if (inputcal == null || !inputcal.Equals(readPacket))
                        pass = false;
                }

                //output calibration
                if (ident.ModType == ModuleType.Output)
                {
                    //zero out BLM regs
                    OutputCalibrationPacket zeroPacket = new OutputCalibrationPacket();
                    // Same zero-then-read order for the output module.
                    DataIOProcessor.ReadCalibrationPacket(usb, ident.FrameID, ident.PortID, zeroPacket, false);
                    zeroPacket.ZeroPacket();
                    DataIOProcessor.WriteCalibrationPacket(usb, ident.FrameID, ident.PortID, zeroPacket, false);

                    //read back packets
                    OutputCalibrationPacket readPacket = new OutputCalibrationPacket();
                    // Reads the stored copy of the output calibration for comparison.
                    DataIOProcessor.ReadCalibrationPacket(usb, ident.FrameID, ident.PortID, readPacket, true);

                    //read from halfword list
                    OutputCalibrationPacket outputcal = OutputCalibrations[(int)ident.PortID] as OutputCalibrationPacket;

                    //make sure we have calibration
                    if (outputcal == null || !outputcal.Equals(readPacket))
                        pass = false;
                }
            }

            // False if any module differs; a null ident ends the check at once with false.
            return pass;
        }

        /// <summary>
        /// This method will load calibration values for each calibration component
        /// (output, input, and control) from XML.
        /// </summary>
        public bool LoadFromFile(string fileName)
        {
            //clear calibration
            control = null;
            // Storage is cleared before deserializing so a failed or partial load does not keep
            // old values.
            inputCalList.Clear();
            outputCalList.Clear();

            //load file using new serializer
            try
            {
                // Deserializes into this instance instead of returning a new object, so the
                // cleared lists are refilled in place.
                RegularXmlSerializer.Deserialize(fileName, GetType(), this, false);
                TraceQueue.Trace("Loaded Calibration from " + fileName, TracingLevel.Success);
            }
            catch
            {
                TraceQueue.Trace("Error Loading Calibration from " + fileName, TracingLevel.Error);
            	// Any exception counts as a failed load, and whatever was read before the failure
            	// stays in the lists.
            	return false;
            }

            return true;
        }

        /// <summary>
        /// This method will take the internal values for calibration for
        /// the control, input, and output modules and write them to a
        /// XML file for later recall.
        /// </summary>
        public bool SaveToFile(string fileName)
        {
            //save file using new serializer
            try
            {
                // Serializes this class's own type, so a subclass would be saved with only the
                // base fields.
                RegularXmlSerializer.Serialize(fileName, typeof(SpiderCalibrationStorage), this, false);
                TraceQueue.Trace("Saved Calibration to " + fileName, TracingLevel.Success);
                return true;
            }
            catch (Exception ex)
            {
                // The exception message is added to the log line because false alone does not tell
                // the cause.
                TraceQueue.Trace("Error Saving Calibration to " + fileName + " " + ex.Message, TracingLevel.Error);
                return false;
            }
        }
	}
}
