/*
 * Turns delimited text commands into calls on a SystemMgr. It extends StringCommandProcessorBase
 * by mapping three-letter tokens to private handler methods. ProcessCommand first replaces
 * control-device placeholders such as <DVCE2:PGM> with layer numbers and then passes the text to
 * the base dispatcher. Each handler splits the text on cmdDelimiter, treats args[0] as the token,
 * checks the remaining parts and acts on the SystemMgr in sys, returning a StringCommandError and,
 * for query commands, filling responseData. Startup must run before any command because it sets
 * sys and subscribes to ScriptRun; Shutdown undoes both. State kept between commands includes the
 * script and cue last recalled by RSC, which SCR reads back, and the layers used by the last SLR
 * slide layout, which the next SLR reuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using FenvoRix;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.SystemManager.Net;
using Vista.Diagnostics;
using Common = FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// Handlers are private and are reached only through the token table built in
    /// setCommandHandlers, so a new command needs a method with the CmdDelegate shape plus a
    /// registration there. Most handlers follow one convention: too few parts give ArgCount, a part
    /// that fails to parse or names a missing object gives ArgValue, and an exception caught inside
    /// the handler gives Execution.
    /// </summary>
    public class StringCommandProcessor : StringCommandProcessorBase
    {
        //****************************
        // manager-related
        protected SystemMgr sys;

        // commands
        /// <summary>The most parts a command is split into.</summary>
        protected const int maxArgCount = MAX_VALUES_IN_COMMAND_STRING;
        /// <summary>
        /// Keyed by physical layer number, each value is the layout entry SLR placed on that layer.
        /// The next SLR uses it to find layers it can reuse and to treat these layers as
        /// unavailable for fresh assignment. The map is cleared when SLR is asked to cut empty
        /// layers, and an entry is dropped when its layer receives a Remove entry.
        /// </summary>
        protected SortedList<int, SlideLayoutEntry> lastUsedSlideLayers = new SortedList<int, SlideLayoutEntry>();
        /// <summary>
        /// Maps the numeric alignment codes received as the first LAC argument to AlignmentEffect
        /// values. The constructor assigns a new list to this field before adding entries, so the
        /// mapping in use is exactly the one built there.
        /// </summary>
        protected readonly SortedList<int, AlignmentEffect> alignmentEffectLookup = new SortedList<int, AlignmentEffect>();
        
        /// <summary>
        /// Used only by SLR to turn layout entries into keyframes, for comparing and reusing
        /// layers, and into effects with a mix speed, for running them.
        /// </summary>
        protected SlideEffectBuilder slideBuilder = new SlideEffectBuilder();

        /// <summary>
        /// Script ID of the last successful RSC recall, or -1 before any recall. sys_ScriptRun
        /// updates the cue only for this script, and SCR answers from the cached cue when it is
        /// asked about this script.
        /// </summary>
        protected int lastScriptID = -1;
        /// <summary>
        /// Cue of the last RSC recall. ScriptRun events for the same script update it as the script
        /// advances, and SCR returns it without scanning layers.
        /// </summary>
        protected int lastCueID = -1;

        //================================
        /// <summary>
        /// Constructor
        /// </summary>
        public StringCommandProcessor()
        {
            // The numbers are the codes clients send to LAC. They follow the alphabetical order of
            // the effect names, but they are fixed values, not positions. A new effect needs a new
            // number, and renumbering existing entries would change what existing clients get.
            alignmentEffectLookup = new SortedList<int, AlignmentEffect>();
            alignmentEffectLookup.Add(0, AlignmentEffect.AlignBottom);
            alignmentEffectLookup.Add(1, AlignmentEffect.AlignCenter);
            alignmentEffectLookup.Add(2, AlignmentEffect.AlignLeft);
            alignmentEffectLookup.Add(3, AlignmentEffect.AlignMiddle);
            alignmentEffectLookup.Add(4, AlignmentEffect.AlignRight);
            alignmentEffectLookup.Add(5, AlignmentEffect.AlignTop);
            alignmentEffectLookup.Add(6, AlignmentEffect.CenterHorizontal);
            alignmentEffectLookup.Add(7, AlignmentEffect.CenterVertical);
            alignmentEffectLookup.Add(8, AlignmentEffect.HorizontalDecrement);
            alignmentEffectLookup.Add(9, AlignmentEffect.HorizontalIncrement);
            alignmentEffectLookup.Add(10, AlignmentEffect.MakeHorizontalEqual);
            alignmentEffectLookup.Add(11, AlignmentEffect.MakeSameHeight);
            alignmentEffectLookup.Add(12, AlignmentEffect.MakeSameWidth);
            alignmentEffectLookup.Add(13, AlignmentEffect.MakeVerticallyEqual);
            alignmentEffectLookup.Add(14, AlignmentEffect.RemoveHorizontalSpacing);
            alignmentEffectLookup.Add(15, AlignmentEffect.RemoveVerticalSpacing);
            alignmentEffectLookup.Add(16, AlignmentEffect.SizeToDisplayHeight);
            alignmentEffectLookup.Add(17, AlignmentEffect.SizeToDisplayWidth);
            alignmentEffectLookup.Add(18, AlignmentEffect.SnapBottom);
            alignmentEffectLookup.Add(19, AlignmentEffect.SnapLeft);
            alignmentEffectLookup.Add(20, AlignmentEffect.SnapRight);
            alignmentEffectLookup.Add(21, AlignmentEffect.SnapTop);
            alignmentEffectLookup.Add(22, AlignmentEffect.StackHorizontal);
            alignmentEffectLookup.Add(23, AlignmentEffect.StackVertical);
            alignmentEffectLookup.Add(24, AlignmentEffect.SwapWindows);
            alignmentEffectLookup.Add(25, AlignmentEffect.VerticalDecrement);
            alignmentEffectLookup.Add(26, AlignmentEffect.VerticalIncrement);
        }

        /// <summary>
        /// Runs when the base class builds its token table. The base entries are added first.
        /// SortedList.Add throws ArgumentException on a duplicate key, so a token already
        /// registered by the base class, or listed twice below, fails here and is not silently
        /// replaced.
        /// </summary>
        protected override void setCommandHandlers(SortedList<string, StringCommand> handlers)
        {
            base.setCommandHandlers(handlers);
            // alphabetize
            handlers.Add("BPL", new StringCommand(new CmdDelegate(bpl_Handler), "Basic Preset Learn"));
            handlers.Add("BPR", new StringCommand(new CmdDelegate(bpr_Handler), "Basic Preset Recall"));
            
            // The input configuration commands ICR, ICL, ICS and SIP, together with IRA, ILA, ILK
            // and ICK further down, all work through the InputConfig of a program-bus layer and
            // write it back with ApplyInputConfig.
            handlers.Add("ICR", new StringCommand(new CmdDelegate(icr_Handler), "Input Config Recall"));
            handlers.Add("ICL", new StringCommand(new CmdDelegate(icl_Handler), "Input Config Learn"));
            handlers.Add("ICS", new StringCommand(new CmdDelegate(ics_Handler), "Input Config Raster Size"));
            handlers.Add("SIP", new StringCommand(new CmdDelegate(sip_Handler), "Set Input Properties"));
            handlers.Add("SAV", new StringCommand(new CmdDelegate(sav_Handler), "Force Server Save"));
            
            // RSC stores the recalled script and cue in lastScriptID and lastCueID, and SCR below
            // reads them back.
            handlers.Add("RSC", new StringCommand(new CmdDelegate(rsc_Handler), "Recall Script Cue"));
            
            handlers.Add("TRN", new StringCommand(new CmdDelegate(trn_Handler), "Transition Layer(s)"));

            // The keyframe commands KSZ, KPS, KBD, KSH, CRP, ARO, LSP, LCC and ZPA follow one
            // shape: read the layer's keyframe, change some fields, then apply it again.
            handlers.Add("KSZ", new StringCommand(new CmdDelegate(ksz_Handler), "Keyframe Size"));
            handlers.Add("KPS", new StringCommand(new CmdDelegate(kps_Handler), "Keyframe Position"));
            handlers.Add("KTL", new StringCommand(new CmdDelegate(ktl_Handler), "Keyframe Learn Treatment"));
            handlers.Add("KTR", new StringCommand(new CmdDelegate(ktr_Handler), "Keyframe Recall Treatment"));

            handlers.Add("SLD", new StringCommand(new CmdDelegate(sld_Handler), "Still Load"));
            handlers.Add("SCL", new StringCommand(new CmdDelegate(scl_Handler), "Still Clear"));

            handlers.Add("BTR", new StringCommand(new CmdDelegate(btr_Handler), "Background Transition"));
            handlers.Add("BLD", new StringCommand(new CmdDelegate(bld_Handler), "Background Load Image"));

            handlers.Add("KBD", new StringCommand(new CmdDelegate(kbd_Handler), "Keyframe Border Adjust"));
            handlers.Add("KSH", new StringCommand(new CmdDelegate(ksh_Handler), "Keyframe Shadow Adjust"));
            handlers.Add("CRP", new StringCommand(new CmdDelegate(crp_Handler), "Crop Adjustment"));
            handlers.Add("SRA", new StringCommand(new CmdDelegate(sra_Handler), "Source Apply to Layer(s)"));

            // RCR and QRC are the only handlers that use sys.RouterHAL. QRC reports an error when
            // RouterHAL is absent, while RCR then does nothing and still reports success.
            handlers.Add("RCR", new StringCommand(new CmdDelegate(rcr_Handler), "Router Crosspoint Recall"));
            handlers.Add("QRC", new StringCommand(new CmdDelegate(qrc_Handler), "Query Router Crosspoint(s)"));
            handlers.Add("FKR", new StringCommand(new CmdDelegate(fkr_Handler), "Function Key Recall"));
            handlers.Add("ARO", new StringCommand(new CmdDelegate(aro_Handler), "Aspect Ratio Offset"));
            handlers.Add("ILA", new StringCommand(new CmdDelegate(ila_Handler), "Input Level Adjust"));
            handlers.Add("ILK", new StringCommand(new CmdDelegate(ilk_Handler), "Input Luminance Key"));
            handlers.Add("ICK", new StringCommand(new CmdDelegate(ick_Handler), "Input Color Key"));
            handlers.Add("LAP", new StringCommand(new CmdDelegate(lap_Handler), "Layer Assign PixelSpace"));
            handlers.Add("RSN", new StringCommand(new CmdDelegate(rsn_Handler), "Request Source Names"));
            handlers.Add("RLC", new StringCommand(new CmdDelegate(rlc_handler), "Request Layer Count"));
            handlers.Add("RAR", new StringCommand(new CmdDelegate(rar_handler), "Request AspectRatio"));
            handlers.Add("FRZ", new StringCommand(new CmdDelegate(frz_handler), "Freeze Layer(s)"));
            // SLR is the only handler that reads and writes lastUsedSlideLayers and uses
            // slideBuilder.
            handlers.Add("SLR", new StringCommand(new CmdDelegate(slr_handler), "Slide Layout Recall"));
            handlers.Add("PPE", new StringCommand(new CmdDelegate(ppe_Handler), "Parallel PixelSpace Expansion"));
            handlers.Add("SCR", new StringCommand(new CmdDelegate(scr_Handler), "Script Cue Request"));
            handlers.Add("RRC", new StringCommand(new CmdDelegate(rrc_Handler), "Request Register Count"));
            handlers.Add("RRL", new StringCommand(new CmdDelegate(rrl_Handler), "Request Register List"));
            handlers.Add("ARL", new StringCommand(new CmdDelegate(arl_handler), "Apply Register to Layer"));
            handlers.Add("RBL", new StringCommand(new CmdDelegate(rbl_Handler), "Request Basic Preset List"));

            handlers.Add("CSO", new StringCommand(new CmdDelegate(cso_Handler), "Clear Still on Output"));
            handlers.Add("LSO", new StringCommand(new CmdDelegate(lso_Handler), "Load Still on Output"));
            handlers.Add("RPS", new StringCommand(new CmdDelegate(rps_Handler), "Request I/O Processor Status"));
            handlers.Add("ZPA", new StringCommand(new CmdDelegate(zpa_handler), "Zoom / Pan Adjust"));
            handlers.Add("LAC", new StringCommand(new CmdDelegate(lac_handler), "Layer Alignment Control"));
            handlers.Add("RPD", new StringCommand(new CmdDelegate(rpd_Handler), "Request PixelSpace Definitions"));
            handlers.Add("LCK", new StringCommand(new CmdDelegate(lck_Handler), "Learn Command Key"));
            handlers.Add("LCC", new StringCommand(new CmdDelegate(lcc_Handler), "Layer Clone Control"));
            handlers.Add("RLK", new StringCommand(new CmdDelegate(rlk_Handler), "Request Layer Keyframe"));
            handlers.Add("RLS", new StringCommand(new CmdDelegate(rls_Handler), "Request Layer Source"));
            handlers.Add("DCK", new StringCommand(new CmdDelegate(dck_Handler), "Delete Command Key"));
            handlers.Add("RCS", new StringCommand(new CmdDelegate(rcs_Handler), "Request Connection Status"));

            handlers.Add("DSL", new StringCommand(new CmdDelegate(dsl_Handler), "Detailed Source List"));
            handlers.Add("SRS", new StringCommand(new CmdDelegate(srs_Handler), "Stop Running Scripts"));
            handlers.Add("RPN", new StringCommand(new CmdDelegate(rpn_Handler), "Request Page Names"));
            
            handlers.Add("IRA", new StringCommand(new CmdDelegate(ira_Handler), "Input Raster Adjustment"));
            handlers.Add("OFZ", new StringCommand(new CmdDelegate(ofz_Handler), "Output Freeze"));
            handlers.Add("LSP", new StringCommand(new CmdDelegate(lsp_Handler), "Layer Size and Position"));
            
            // The OC* output configuration commands fetch the output's config with
            // GetOutputConfigFromOutput, change it according to its concrete type, and store it
            // with ApplyOutputConfig.
            handlers.Add("OCS", new StringCommand(new CmdDelegate(ocs_Handler), "Output Config Save"));
            handlers.Add("OCR", new StringCommand(new CmdDelegate(ocr_Handler), "Output Config Rotation"));
            handlers.Add("OCF", new StringCommand(new CmdDelegate(ocf_Handler), "Output Config Format"));
            handlers.Add("OCM", new StringCommand(new CmdDelegate(ocm_Handler), "Output Config Mode"));
            handlers.Add("OCB", new StringCommand(new CmdDelegate(ocb_Handler), "Output Config Blend"));

            // DMT and DMB take control-device hard IDs, the same IDs that processEncodedDevices
            // resolves in <DVCEn:...> placeholders.
            handlers.Add("DMT", new StringCommand(new CmdDelegate(dmt_Hanlder), "Device Mixer Transition"));
            handlers.Add("DMB", new StringCommand(new CmdDelegate(dmb_Hanlder), "Device Mixer Bus Select"));
            handlers.Add("RSF", new StringCommand(new CmdDelegate(rsf_Handler), "Request System FrameRate"));
            handlers.Add("SWA", new StringCommand(new CmdDelegate(swa_Handler), "Swap Layers"));
            handlers.Add("RPM", new StringCommand(new CmdDelegate(rpm_Handler), "Request PixelSpace Mappings"));
            handlers.Add("RRD", new StringCommand(new CmdDelegate(rrd_Handler), "Request Register Details"));
            handlers.Add("AIR", new StringCommand(new CmdDelegate(air_Handler), "Aspect Insensitive Resize"));
        }

        #region Handlers
        /// <summary>
        /// Process the specified string command
        /// </summary>
        /// <param name="cmd">String command to process</param>
        /// <param name="response">String response to return</param>
        /// <returns>Indication of command's success or failure</returns>
        public override StringCommandError ProcessCommand(string cmd, out string response)
        {
            // Any exception is traced and turned into Execution with an empty response. This
            // includes exceptions from placeholder rewriting, from the base dispatcher and from
            // handlers without a try block of their own, such as OCB, OCM and SWA.
            try
            {
                // Placeholders are replaced before dispatch, so handlers only ever see plain layer
                // numbers where a device reference was written.
                string newCmd = processEncodedDevices(cmd);
                return base.ProcessCommand(newCmd, out response);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace(ex.Message, TracingLevel.Warning, this);
                response = string.Empty;
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Rewrites device references into layer numbers. Example: "TRN 1 30 &lt;DVCE2:PGM&gt;",
        /// with device 2 normalized to a top layer of 5, becomes "TRN 1 30 5". When GetDevice
        /// returns null, the placeholder stays in the text, and the handler's own numeric parsing
        /// later rejects it.
        /// </summary>
        protected string processEncodedDevices(string cmd)
        {
            string newCmd = cmd;
            // The pattern is case-sensitive and allows exactly one digit. Only devices 0 to 9,
            // written in upper case as <DVCEn:PGM> or <DVCEn:PVW>, are recognized; other forms
            // pass through unchanged.
            Regex regEx = new Regex("<DVCE[0-9]:(PGM>|PVW>)");
            MatchCollection matches = regEx.Matches(cmd);
            string[] devSpec;
            int hardID;
            MixerBus mixerBus;
            ControlDevice dvce;
            int layerID;
            foreach (Match match in matches)
            {
                // Splitting "<DVCE2:PGM>" on ':' gives "<DVCE2" and "PGM>". The last character of
                // the first part is the single-digit hard ID.
                devSpec = match.Value.Split(':');
                hardID = int.Parse(devSpec[0].Substring(devSpec[0].Length - 1));
                mixerBus = MixerBus.Preview;
                // The bus defaults to Preview and becomes Program only for "PGM>". The regex
                // already limits the suffix to PGM> or PVW>, so the case-insensitive compare
                // changes nothing in practice.
                if (string.Compare(devSpec[1], "pgm>", true) == 0)
                    mixerBus = MixerBus.Program;
                dvce = sys.GetDevice(hardID);
                if (dvce != null)
                {
                    // The device is normalized against the system before its layers are read, so
                    // TopLayer and BotLayer reflect its state after normalization.
                    dvce.NormalizeDevice(sys);
                    // Program references resolve to the device's top layer and preview references
                    // to its bottom layer.
                    layerID = (mixerBus == MixerBus.Program) ? dvce.TopLayer : dvce.BotLayer; 
                    // Replace substitutes every occurrence of this placeholder text at once. A
                    // later match of the same placeholder then finds nothing left to replace, so
                    // duplicates are harmless.
                    newCmd = newCmd.Replace(match.Value, layerID.ToString());
                }
            }
            return newCmd;
        }

        /// <summary>
        /// Perform required startup functions
        /// </summary>
        public void Startup(SystemMgr sys)
        {
            // Must be called before any command is processed: nearly every handler, and both log
            // overrides, read sys.
            this.sys = sys;
            // Subscribing here keeps lastCueID current while a script recalled by RSC runs.
            sys.ScriptRun += new ScriptExecutionHandler(sys_ScriptRun);
        }

        /// <summary>
        /// Perform required shutdown actions
        /// </summary>
        public override void Shutdown()
        {
            // The null check makes a second Shutdown a no-op. Removal uses a new delegate for the
            // same method and instance, which compares equal to the one added in Startup, so the
            // subscription is actually removed.
            if (sys != null)
            {
                sys.ScriptRun -= new ScriptExecutionHandler(sys_ScriptRun);
                sys = null;
            }
        }
        #region private method handlers

        /// <summary>
        /// Tracks the cue only for the script last recalled by RSC. Events for other scripts, and
        /// the complete flag, are ignored.
        /// </summary>
        private void sys_ScriptRun(object sender, int scriptID, int cue, bool complete)
        {
            if (scriptID == lastScriptID)
                lastCueID = cue;
        }
        /// <summary>
        /// Handler for BPL external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError bpl_Handler(string cmd, ref string responseData)
        {
            // For BPL the layout is "BPL <presetID>". args[0] is always the token.
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;
            
            try
            {
                // The preset ID in args[1] is required.
                if (args.Length < 2)
                {
                    log("Not enough Args ", TracingLevel.Error);
                    return StringCommandError.ArgCount;
                }

				// int.Parse throws on text that is not a number. The outer catch turns that into
				// ArgValue, while the inner try keeps failures inside SystemMgr reported
				// separately as Execution.
				int presetID = int.Parse(args[1]);

                try
                {
                    sys.LearnBasicPreset(presetID);
                }
                catch
                {
                    log("Error during Execution ", TracingLevel.Error);
                    return StringCommandError.Execution;
                }
            }
            catch
            {
                return StringCommandError.ArgValue;
            }

            return StringCommandError.Success;
        }

        /// <summary>
        /// Handler for BPR external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError bpr_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            try
            {
                if (args.Length < 2)
                {
                    log("Not enough Args ", TracingLevel.Error);
                    return StringCommandError.ArgCount;
                }

                // The layout is "BPR <presetID> [duration]", and the duration defaults to 60 when
                // the third part is absent. A duration that is present but not numeric throws and
                // is reported as ArgValue by the outer catch.
                int presetID = int.Parse(args[1]);
                int duration = 60;
                if (args.Length >= 3)
                    duration = int.Parse(args[2]);

                BasicPreset preset;
                try
                {
                    // A missing preset is only logged. ApplyBasicPreset is still called, and only
                    // an exception from it changes the result to Execution.
                    preset = sys.GetBasicPreset(presetID);
                    if (preset == null)
                    {
                        log("Preset not present", TracingLevel.Error);
                    }

                    sys.ApplyBasicPreset(presetID, duration);
                }
                catch
                {
                    log("Error Executing Basic Preset Recall ", TracingLevel.Error);
                    return StringCommandError.Execution;
                }
            }
            catch
            {
                return StringCommandError.ArgValue;
            }

            return StringCommandError.Success;
        }

        /// <summary>
        /// Handler for ICR external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError icr_Handler(string cmd, ref string responseData)
        {
            // ICR needs two numeric arguments. Parse failures are rejected before the try block,
            // so they give ArgValue, not Execution.
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            int layerID;

            if (!int.TryParse(args[1], out layerID))
                return StringCommandError.ArgValue;
            int configID;
            if (!int.TryParse(args[2], out configID))
                return StringCommandError.ArgValue;

            try
            {
                // Values of configID below 2 are rejected in both branches.
                if (configID < 2)
                    return StringCommandError.ArgValue;

                // With a negative first argument, the second argument is what
                // GetInputConfigFromLayer and AutoSync receive, the position other handlers fill
                // with a layer ID. An optional fourth part names an InputConnector by enum name or
                // number. It is written into that config and applied before AutoSync runs.
                // AutoSync runs even when no fourth part is given, or when the config lookup
                // returns null.
                if (layerID < 0)
                {
                    if (args.Length >= 4)
                    {
                        InputConnector connector;
                        if (!Enum.TryParse<InputConnector>(args[3], out connector))
                            return StringCommandError.ArgValue;
                        InputConfig config = sys.GetInputConfigFromLayer(Common.MixerBus.Program, configID);
                        if (config != null)
                        {
                            config.Connector = connector;
                            sys.ApplyInputConfig(Common.MixerBus.Program, configID, config);
                        }
                    }
                        
                    sys.AutoSync(Common.MixerBus.Program, configID);
                    return StringCommandError.Success;
                }
                else
                {
                    // Otherwise the first argument is looked up with GetInputConfig. The result is
                    // applied with ApplyInputConfig under the second argument, the position other
                    // handlers use for a layer ID. A missing config gives ArgValue.
                    InputConfig config = sys.GetInputConfig(layerID);
                    if (config == null)
                    {
                        log("Input config not present", TracingLevel.Warning);
                        return StringCommandError.ArgValue;
                    }

                    sys.ApplyInputConfig(MixerBus.Program, configID, config);
                    return StringCommandError.Success;
                }
            }
            catch (Exception ex)
            {
                log("Exception processing ICR command: " + ex.Message, TracingLevel.Warning);
                return StringCommandError.Execution;
            }
        }


        /// <summary>
        /// Handler for ICL external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError icl_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            try
            {
                if (args.Length < 3)
                {
                    log("Not enough Args ", TracingLevel.Error);
                    return StringCommandError.ArgCount;
                }

				// ICL layout: "ICL <configID> <layerID>". Both values are parsed with int.Parse,
				// so bad text is reported as ArgValue by the outer catch.
				int configID = int.Parse(args[1]);
                int layerID = int.Parse(args[2]);

                try
                {
                    // A configID of -1 first reselects an empty source on the layer and then saves
                    // the layer's input under ID -1. Any other ID copies the layer's current input
                    // config, stamps it with the new ID and adds it to the stored configs.
                    if (configID == -1)
                    {
                        sys.SelectSource(string.Empty, MixerBus.Program, layerID, false, false);
                        sys.SaveInputAsConfig(layerID, configID);
                    }
                    else
                    {
                        // A layer without an input config makes the command fail with ArgValue,
                        // and nothing is added.
                        InputConfig config = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                        if (config == null)
                            return StringCommandError.ArgValue;

                        config.ID = configID;
                        sys.AddInputConfig(configID, config);
                    }
                }
                catch
                {
                    log("Error Executing Input Config Learn ", TracingLevel.Error);
                    return StringCommandError.Execution;
                }
            }
            catch
            {
                return StringCommandError.ArgValue;
            }

            return StringCommandError.Success;
        }

        /// <summary>
        /// Handler for ICS external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ics_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            try
            {
                if (args.Length < 4)
                {
                    log("Not enough Args", TracingLevel.Error);
                    return StringCommandError.ArgCount;
                }

                // ICS layout: "ICS <layerID> <edge> <size>".
                int layerID = int.Parse(args[1]);
                // Enum.Parse with ignoreCase set accepts an OutputEdge name in any letter case, or
                // its numeric value. An unknown edge throws and is reported as ArgValue.
                OutputEdge edge = (OutputEdge)Enum.Parse(typeof(OutputEdge), args[2], true);
                int size = int.Parse(args[3]);

                // This handler has a single catch, so a failure inside SystemMgr is also reported
                // as ArgValue, not Execution.
                InputConfig config = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                if (config == null)
                    return StringCommandError.ArgValue;
                config.SetRasterSizePos(edge, size);
                sys.ApplyInputConfig(MixerBus.Program, layerID, config);

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.ArgValue;
            }
        }

        /// <summary>
        /// Handler for SIP external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError sip_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            try
            {
                if (args.Length < 4)
                {
                    log("Not enough Args", TracingLevel.Error);
                    return StringCommandError.ArgCount;
                }

                int layerID;
                if (!int.TryParse(args[1], out layerID))
                    return StringCommandError.ArgValue;

                InputConfig config = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                if (config == null)
                    return StringCommandError.ArgValue;

                // Reads property/value pairs: the i++ inside the loop body moves from the property
                // ID to its value, and the loop's own i++ moves on to the next pair. Example: "SIP
                // 3 0 RGB" reads property 0 from args[2] and "RGB" from args[3], then stops. A
                // trailing part without a value fails the loop test and is ignored.
                for (int i = 2; i < args.Length - 1; i++)
                {
                    int propID;
                    if (!int.TryParse(args[i++], out propID))
                        return StringCommandError.ArgValue;

                    string value = args[i];
                    // Only property 0, the color space, is supported. Any other property ID, or a
                    // color space name that Enum.TryParse rejects, ends the command with ArgValue
                    // before ApplyInputConfig is reached.
                    if (propID == 0)
                    {
                        ColorSpace space;
                        if (!Enum.TryParse<ColorSpace>(value, out space))
                            return StringCommandError.ArgValue;

                        config.ColorSpace = space;
                    }
                    else
                        return StringCommandError.ArgValue;
                }

                // The config is applied once, after every pair has been accepted.
                sys.ApplyInputConfig(MixerBus.Program, layerID, config);
                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.ArgValue;
            }
        }

        /// <summary>
        /// Handler for OCR external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ocr_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                int outputID;
                if (!int.TryParse(args[1], out outputID))
                    return StringCommandError.ArgValue;

                // The output ID must lie in 0 to GetOutputCount()-1. This is checked before the
                // rotation is parsed.
                if ((outputID < 0) || (outputID >= sys.GetOutputCount()))
                    return StringCommandError.ArgValue;

                int rotation;
                if (!int.TryParse(args[2], out rotation))
                    return StringCommandError.ArgValue;

                RotationMode rot;
                // Only the exact degree values 0, 90, 180 and 270 are accepted. For example, 45 or
                // -90 gives ArgValue.
                if (rotation == 0)
                    rot = RotationMode.Off;
                else if (rotation == 90)
                    rot = RotationMode.Rotate90;
                else if (rotation == 180)
                    rot = RotationMode.Rotate180;
                else if (rotation == 270)
                    rot = RotationMode.Rotate270;
                else
                    return StringCommandError.ArgValue;

                OutputConfigBase config = sys.GetOutputConfigFromOutput(outputID);
                // The two supported config types hold the rotation under different property names.
                // Any other config type, or no config at all, gives ArgValue without applying
                // anything.
                if (config is OutputConfigDX4)
                {
                    ((OutputConfigDX4)config).RotationMode = rot;
                    sys.ApplyOutputConfig(outputID, config);
                    return StringCommandError.Success;
                }
                else if (config is OutputConfigCricketLE)
                {
                    ((OutputConfigCricketLE)config).Rotation = rot;
                    sys.ApplyOutputConfig(outputID, config);
                    return StringCommandError.Success;
                }
                else
                    return StringCommandError.ArgValue;
            }
            catch (Exception ex)
            {
                log("Exception processing output rotation command: " + ex.Message, TracingLevel.Warning);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for OCL external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ocl_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            try
            {
                if (args.Length < 3)
                {
                    log("Not enough Args ", TracingLevel.Error);
                    return StringCommandError.ArgCount;
                }

				int configID = int.Parse(args[1]);
				int outputID = int.Parse(args[2]);

                try
                {
                    sys.SaveOutputAsConfig(outputID, configID);
                }
                catch
                {
                    return StringCommandError.Execution;
                }
            }
            catch
            {
                return StringCommandError.ArgValue;
            }

            return StringCommandError.Success;
        }

        /// <summary>
        /// Handler for TRN external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError trn_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;

            try
            {
                // Every part after the token must pass isNumeric before anything is parsed. A
                // layer list containing a device placeholder therefore depends on
                // processEncodedDevices having already replaced it.
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

                // TRN layout: "TRN <type> <duration> <layer> [layer...]". At least one layer is
                // required by the length check above.
                int type = int.Parse(args[1]);
                int dur = int.Parse(args[2]);
                List<int> layers = new List<int>();
                for (int i = 3; i < args.Length; i++)
                    layers.Add(int.Parse(args[i]));

                // A duration of zero or below is raised to 1.
                if (dur <= 0)
                    dur = 1;

                // Type 0 takes the layers off air and type 1 puts them on air, both on the program
                // bus. Type 2 splits the layers as described below. Any other type gives ArgValue
                // after parsing, without touching any layer.
                if (type == 0)
                    sys.LiveOff(MixerBus.Program, dur, layers);
                else if (type == 1)
                    sys.LiveOn(MixerBus.Program, dur, layers);
                else if (type == 2)
                {
                    // In type 2, a layer whose pixel space has scale 1 and whose preview layer is
                    // visible goes to layersToCut and is taken off air. Every other layer with a
                    // pixel space is mixed through LiveTrans. Layers that are missing or have no
                    // pixel space are skipped. Example: layer 2 at scale 1 with a visible preview
                    // and layer 4 at scale 0.5 give layersToCut [2] and layersToAlign [4].
                    List<int> layersToCut = new List<int>();
                    List<int> layersToAlign = new List<int>();
                    foreach (int layerID in layers)
                    {
                        LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                        if (layer != null && layer.PixelSpace != null)
                        {
                            if (layer.PixelSpace.Scale == 1f && layer.PreviewLayer != null && layer.PreviewLayer.IsVisible)
                                layersToCut.Add(layerID);
                            else
                                layersToAlign.Add(layerID);
                        }
                    }
                    if (layersToCut.Count > 0)
                        sys.LiveOff(MixerBus.Program, dur, layersToCut);
                    if (layersToAlign.Count > 0)
                        sys.LiveTrans(MixerTransType.Mix, MixerBus.Program, dur, layersToAlign);
                }
                else
                    return StringCommandError.ArgValue;

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// AIR layout: "AIR &lt;relative&gt; &lt;direction&gt; &lt;step&gt; &lt;layer&gt;
        /// [layer...]". It changes a layer's width or height by adjusting only AspectRatioOffset,
        /// leaving the other dimension as measured.
        /// </summary>
        private StringCommandError air_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 5)
                return StringCommandError.ArgCount;

            try
            {
                // All parts after the token must pass isNumeric, so the two flags are also given
                // as numbers.
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

                // Only "1" means relative. For the direction, "0" means horizontal and any other
                // number means vertical.
                bool relative = args[1] == "1";
                bool horizontal = args[2] == "0";
                int step;
                if (!int.TryParse(args[3], out step))
                    return StringCommandError.ArgValue;

                List<int> layers = new List<int>();
                int arg;
                for (int i = 4; i < args.Length; i++)
                    if (int.TryParse(args[i], out arg))
                        layers.Add(arg);
                    else
                        return StringCommandError.ArgValue;

                // Layers that do not exist on the program bus are skipped, and the loop continues
                // with the remaining IDs.
                foreach (int layerID in layers)
                {
                    LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                    if (layer == null)
                        continue;

                    // A temporary layer with ID -1 copies the real layer's pixel space, source,
                    // input config, aspect ratio and keyframe, with all four crops set to 0 on it.
                    // GetAbsoluteRectangle then gives the uncropped size on screen, which the new
                    // ratio is computed against.
                    LayerBase frozenLayer = new LayerBase(-1);
                    frozenLayer.ApplyPixelSpace(layer.PixelSpace);
                    frozenLayer.ApplySource(layer.CurSource);
                    frozenLayer.ApplyInputConfig(layer.InputConfig);
                    frozenLayer.AspectRatio = layer.AspectRatio;
                    frozenLayer.ApplyKeyFrame(layer.KeyFrame);
                    frozenLayer.KeyFrame.BottomCrop = 0;
                    frozenLayer.KeyFrame.TopCrop = 0;
                    frozenLayer.KeyFrame.LeftCrop = 0;
                    frozenLayer.KeyFrame.RightCrop = 0;

                    // The keyframe that is changed and applied is a separate KeyFrame built from
                    // the layer's own. The crop values set on the temporary layer above are used
                    // only for measuring.
                    KeyFrame kf = new KeyFrame(layer.KeyFrame);
                    Rectangle rect = frozenLayer.GetAbsoluteRectangle();

                    // Horizontal: HSize becomes the step (absolute) or grows by it (relative), and
                    // the offset makes HSize divided by the measured height the new ratio.
                    // Example: HSize 800 and height 600 give 1.333; with a base aspect ratio of
                    // 1.778 the offset becomes -0.444.
                    if (horizontal)
                    {
                        if (relative)
                            kf.HSize += step;
                        else
                            kf.HSize = step;

                        float newAspectRatio = kf.HSize / (float)rect.Height;

                        kf.AspectRatioOffset = newAspectRatio - frozenLayer.AspectRatio;
                    }
                    else
                    {
                        // Vertical: the measured width is kept and the height is replaced by the
                        // step, or grown by it. Example: width 800, height 450, relative step 150
                        // gives 800/600 = 1.333. A resulting height of 0 yields an infinite float
                        // ratio, not an exception.
                        int widthSize = rect.Width;
                        int newHeight;

                        if (relative)
                            newHeight = rect.Height + step;
                        else
                            newHeight = step;

                        float newAspectRatio = (float)widthSize / newHeight;

                        kf.AspectRatioOffset = newAspectRatio - frozenLayer.AspectRatio;
                    }
                    // Each layer is applied separately as soon as it is computed. An exception on
                    // a later layer leaves earlier layers already changed and reports Execution.
                    sys.ApplyKeyFrame(layer, kf, false);
                }

                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception processing KSZ command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for KSZ external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ksz_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

				// KSZ layout: "KSZ <hSize> <layer> [layer...]". The same HSize is written to every
				// listed layer's keyframe.
				int hSize = int.Parse(args[1]);
                ArrayList layers = new ArrayList();
                for (int i = 2; i < args.Length; i++)
                    layers.Add(int.Parse(args[i]));

                foreach (int layerID in layers)
                {
                    // When GetKeyFrameFromLayer returns null, the assignment throws. The loop
                    // stops there with Execution, and layers earlier in the list remain changed.
                    KeyFrame kf = sys.GetKeyFrameFromLayer(Common.MixerBus.Program, layerID);
                    kf.HSize = hSize;
                    sys.ApplyKeyFrame(MixerBus.Program, layerID, kf, false);
                }

                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing KSZ command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for KPS external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError kps_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

				// KPS layout: "KPS <mode> <x> <y> <layer> [layer...]". Modes 0 and 1 take pixel
				// coordinates, and modes 2 and 3 take keyframe positions directly. The coordinates
				// go through float.Parse, which follows the current culture's decimal separator.
				int mode = int.Parse(args[1]);
                float xPos = float.Parse(args[2]);
                float yPos = float.Parse(args[3]);
                List<int> layers = new List<int>();
                for (int i = 4; i < args.Length; i++)
                    layers.Add(int.Parse(args[i]));

                foreach (int layerID in layers)
                {
                    LayerBase layer = sys.GetLayer(Common.MixerBus.Program, layerID);
                    // Layers that are missing, have no pixel space or have no keyframe are skipped
                    // without error.
                    if (layer == null || layer.PixelSpace == null)
                        continue;

                    KeyFrame kf = sys.GetKeyFrameFromLayer(Common.MixerBus.Program, layerID);
                    if (kf == null)
                        continue;

                    if (mode == 0 || mode == 1)
                    {
                        bool absolute = (mode == 1);

                        // The window's width and height are divided by the pixel space scale to
                        // get its full-scale size, which is the range the relative position is
                        // computed against.
                        Rectangle winRect = layer.PixelSpace.Rect;
                        float winWidth = winRect.Width / layer.PixelSpace.Scale;
                        float winHeight = winRect.Height / layer.PixelSpace.Scale;

                        Rectangle absRect = layer.GetAbsoluteRectangle();
                        float layerX = xPos;
                        float layerY = yPos;
                        // Absolute mode takes screen coordinates, so the window origin is removed
                        // and the point becomes a position inside the window. Offset mode adds the
                        // layer's current edge inside the window.
                        if (absolute)
                        {
                            layerX -= winRect.X;
                            layerY -= winRect.Y;
                        }
                        else
                        {
                            layerX += absRect.Left - winRect.X;
                            layerY += absRect.Top - winRect.Y;
                        }
                        // The keyframe stores the layer's center, not its corner. Half the layer's
                        // scaled size is added to the corner, and the result is mapped into the
                        // -1..1 range of the window. Example: window width 1920 at scale 1 and X
                        // 0, absolute x 100, layer width 400 give a center of 300 and HPos
                        // 300*2/1920-1 = -0.6875.
                        kf.VPos = convertAbsoluteToRelative((float)layerY + (absRect.Height / layer.PixelSpace.Scale / 2f), (int)winHeight);
                        kf.HPos = convertAbsoluteToRelative((float)layerX + (absRect.Width / layer.PixelSpace.Scale / 2f), (int)winWidth);
                    }
                    else if (mode == 2 || mode == 3)
                    {
                        // Mode 3 adds to the current HPos and VPos, and mode 2 replaces them. Both
                        // work in the keyframe's own relative units.
                        bool relative = (mode == 3);
                        if (relative)
                        {
                            kf.HPos += xPos;
                            kf.VPos += yPos;
                        }
                        else
                        {
                            kf.HPos = xPos;
                            kf.VPos = yPos;
                        }
                    }
                    else
                        return StringCommandError.ArgValue;

                    sys.ApplyKeyFrame(Common.MixerBus.Program, layerID, kf, false);
                }

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for OCB external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ocb_Handler(string cmd, ref string responseData)
        {
            // OCB layout: "OCB <output> <l|r> <enable> [size] [calcType] [value] [value2]".
            // Optional fields are positional, so giving a later one requires all earlier ones.
            // There is no try block, so exceptions are reported by ProcessCommand as Execution.
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;
            int outputID;
            if (!int.TryParse(args[1], out outputID))
                return StringCommandError.ArgValue;

            // Only configs of type OutputConfig carry blends here. Any other config type, or a
            // missing one, gives ArgValue.
            OutputConfig config = sys.GetOutputConfigFromOutput(outputID) as OutputConfig;
            if (config == null)
                return StringCommandError.ArgValue;
            BlendEdge edge;
            // The edge letter is compared in lower case, so "L" and "l" both select the left edge.
            string edgeChar = args[2].ToLower();
            if (edgeChar == "l")
                edge = config.Blends.Left;
            else if (edgeChar == "r")
                edge = config.Blends.Right;
            else
                return StringCommandError.ArgValue;

            // Blending is enabled only by exactly "1". Any other value disables it.
            edge.BlendEnabled = (args[3] == "1");

            if (args.Length > 4)
            {
                int blendSize;
                if (!int.TryParse(args[4], out blendSize))
                    return StringCommandError.ArgValue;
                edge.BlendSize = blendSize;
            } 
            
            if (args.Length > 5)
            {
                BlendCalculations type;
                // Enum.TryParse accepts a BlendCalculations name or number. The value set here
                // decides how the following value fields are read within the same command.
                if (!Enum.TryParse<BlendCalculations>(args[5], out type))
                    return StringCommandError.ArgValue;
                config.Blends.BlendCalcType = type;
            }

            if (args.Length > 6)
            {
                float blendVal;
                if (!float.TryParse(args[6], out blendVal))
                    return StringCommandError.ArgValue;
                // The first value sets the gamma control when the calculation type is Gamma, and
                // the width control otherwise.
                if (config.Blends.BlendCalcType == BlendCalculations.Gamma)
                    edge.SetBlendControl(BlendControlType.Gamma, blendVal);
                else
                    edge.SetBlendControl(BlendControlType.Width, blendVal);
            }

            if (args.Length > 7)
            {
                float blendVal2;
                if (!float.TryParse(args[7], out blendVal2))
                    return StringCommandError.ArgValue;
                // The second value sets the mid position only for non-Gamma types. Under Gamma it
                // is still parsed, and can fail the command, but is not used.
                if (config.Blends.BlendCalcType != BlendCalculations.Gamma)
                    edge.SetBlendControl(BlendControlType.MidPosition, blendVal2);
            }
            // Every field is set before the config is applied once. A parse failure earlier in the
            // handler returns before ApplyOutputConfig.
            sys.ApplyOutputConfig(outputID, config);
            return StringCommandError.Success;
        }

        /// <summary>
        /// Handler for OCM external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ocm_Handler(string cmd, ref string responseData)
        {
            // OCM layout: "OCM <output> <mode> ...". The mode is matched in lower case against
            // normal, opmon, scaled and sourcemon; anything else gives ArgValue at the end. There
            // is no try block, so a missing part in a branch below throws and ProcessCommand
            // reports Execution.
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            int outputID;
            if (!int.TryParse(args[1], out outputID))
                return StringCommandError.ArgValue;

            OutputConfigBase config = sys.GetOutputConfigFromOutput(outputID);
            if (config == null)
                return StringCommandError.ArgValue;
            string mode = args[2].ToLower();
            if (mode == "normal")
            {
                int hStart;
                int vStart;
                // Normal mode reads args[3] and args[4] without a length check. With fewer than
                // five parts, the index access throws and the result is Execution.
                if (!int.TryParse(args[3], out hStart) || !int.TryParse(args[4], out vStart))
                    return StringCommandError.ArgValue;

                // HPT implementation requires special case
                if (config is OutputConfigDX4)
                {
                    // For OutputConfigDX4, an optional sixth part selects one of four sub-outputs
                    // and defaults to 0. Indexes 0 and 2 set a start point for A or C. Indexes 1
                    // and 3 set B or D as a horizontal offset from A or C, clamped at 0, and
                    // ignore vStart. Example: A.X 1920 and hStart 3840 give a B offset of 1920,
                    // and hStart 1000 gives 0.
                    int index = 0;
                    if (args.Length >= 6 && !int.TryParse(args[5], out index))
                        return StringCommandError.ArgValue;
                    OutputConfigDX4 config4 = (OutputConfigDX4)config;
                    if (index == 0)
                        config4.OutputAStart = new Point(hStart, vStart);
                    else if (index == 1)
                        config4.OutputBHOffset = Math.Max(0, hStart - config4.OutputAStart.X);
                    else if (index == 2)
                        config4.OutputCStart = new Point(hStart, vStart);
                    else if (index == 3)
                        config4.OutputDHOffset = Math.Max(0, hStart - config4.OutputCStart.X);
                    else
                        return StringCommandError.ArgValue;
                    sys.ApplyOutputConfig(outputID, config4);
                }
                else if (config is OutputConfig)
                {
                    // Other OutputConfig types are switched to normal mode with the given start
                    // position. Any remaining config type is rejected.
                    OutputConfig config2 = (OutputConfig)config;
                    config2.Mode = OutputMode.Normal;
                    config2.HStart = hStart;
                    config2.VStart = vStart;
                    sys.ApplyOutputConfig(outputID, config2);
                }
                else
                    return StringCommandError.ArgValue;

                return StringCommandError.Success;
            }
            
            // opmon and scaled require an OutputConfig and a pixel space ID in args[3].
            if (mode == "opmon" || mode == "scaled")
            {
                OutputConfig config1 = config as OutputConfig;
                if (config1 == null)
                    return StringCommandError.ArgValue;

                int pixelSpaceID;
                if (!int.TryParse(args[3], out pixelSpaceID))
                    return StringCommandError.ArgValue;
                PixelSpace listPS = sys.GetPixelSpace(pixelSpaceID);
                if (listPS == null)
                    return StringCommandError.ArgValue;
                // When the given pixel space is not at scale 1, it is replaced by whatever
                // GetProgramPixelSpace returns for the same ID. That lookup can fail separately
                // with ArgValue.
                if (listPS.Scale != 1f)
                {
                    listPS = sys.GetProgramPixelSpace(pixelSpaceID);
                    if (listPS == null)
                        return StringCommandError.ArgValue;
                }
                // opmon uses the op-monitor layout only when the program pixel space has a preview
                // counterpart. Otherwise, and always for scaled, the output shows the one pixel
                // space scaled.
                PixelSpace previewPS = sys.GetPreviewPixelSpace(listPS.ID);
                if (mode == "opmon" && previewPS != null)
                {
                    ArrayList listPSList = new ArrayList() { listPS };
                    ArrayList previewPSList = new ArrayList() { previewPS };
                    config1.SetAsOpMonShowingProgramPixelSpaces(listPSList, previewPSList);
                }
                else
                {
                    ArrayList listPSList = new ArrayList() { listPS };
                    config1.SetAsScaledOutputShowingPixelSpaces(listPSList);
                }

                sys.ApplyOutputConfig(outputID, config1);
                return StringCommandError.Success;
            }

            // sourcemon is accepted only for OutputConfigCricketLE configs. Any other type gives
            // ArgValue.
            if (mode == "sourcemon")
            {
                // not DX4
                OutputConfigCricketLE config2 = config as OutputConfigCricketLE;
                if (config2 == null)
                    return StringCommandError.ArgValue;
                config2.Mode = OutputMode.SourceMon;
                sys.ApplyOutputConfig(outputID, config2);
                return StringCommandError.Success;
            }
            
            return StringCommandError.ArgValue;
        }

        /// <summary>
        /// Handler for OCF external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ocf_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            // OCF layout: "OCF <output> <hRes> <vRes> <freq> <interlaced> [monochrome]". The flags
            // are on only for exactly "1", and the frequency is parsed with the current culture.
            if (args == null || args.Length < 6)
                return StringCommandError.ArgCount;
            try
            {
                int outputID;
                if (!int.TryParse(args[1], out outputID))
                    return StringCommandError.ArgValue;

                int hRes;
                if (!int.TryParse(args[2], out hRes))
                    return StringCommandError.ArgValue;

                int vRes;
                if (!int.TryParse(args[3], out vRes))
                    return StringCommandError.ArgValue;

                float freq;
                if (!float.TryParse(args[4], out freq))
                    return StringCommandError.ArgValue;

                bool interlaced = (args[5] == "1");

                bool monochrome = false;
                if (args.Length >= 7 && args[6] == "1")
                    monochrome = true;

                OutputConfigBase config = sys.GetOutputConfigFromOutput(outputID);
                if (config == null)
                    return StringCommandError.ArgValue;

                // A VESA timing is generated from the requested resolution, rate and flags and
                // copied into the existing config, so only what CopyTo writes changes. The config
                // is then stored with ApplyOutputConfig.
                VesaFormat format = VesaFormats.GenerateVesaFormat(hRes, vRes, interlaced, freq, monochrome);
                format.CopyTo(config);

                sys.ApplyOutputConfig(outputID, config);
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                log("Exception processing output config format command: " + ex.Message, TracingLevel.Warning);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for OCS external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ocs_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 2)
                return StringCommandError.ArgCount;

            try
            {
                int outputID;
                if (!int.TryParse(args[1], out outputID))
                    return StringCommandError.ArgValue;

                // The same range check as OCR: the ID must be 0 to GetOutputCount()-1.
                if ((outputID < 0) || (outputID >= sys.GetOutputCount()))
                    return StringCommandError.ArgValue;

                // The output's current settings are saved as a config whose ID equals the output
                // ID, so saving output 2 writes config 2.
                sys.SaveOutputAsConfig(outputID, outputID);
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                log("Exception processing output config save: " + ex.Message, TracingLevel.Warning);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for SWA external command
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="responseData"></param>
        /// <returns></returns>
        private StringCommandError swa_Handler(string cmd, ref string responseData)
        {
            // SWA swaps the content, pixel space and keyframe of two program layers. It has no try
            // block, so exceptions are reported by ProcessCommand as Execution.
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;
            int layerID1;
            int layerID2;
            if (!int.TryParse(args[1], out layerID1) || !int.TryParse(args[2], out layerID2))
                return StringCommandError.ArgValue;
            LayerBase layer1 = sys.GetLayer(MixerBus.Program, layerID1);
            LayerBase layer2 = sys.GetLayer(MixerBus.Program, layerID2);
            // Both layers must exist, not be backgrounds, and be visible. Otherwise nothing
            // changes and ArgValue is returned.
            if (layer1 == null || layer1.IsBackground || !layer1.IsVisible ||
                layer2 == null || layer2.IsBackground || !layer2.IsVisible)
                return StringCommandError.ArgValue;

            // Layer 1's still, or its source if no still is loaded, its pixel space ID and a new
            // KeyFrame built from its keyframe are captured before layer 1 is reconfigured. Those
            // values would otherwise be overwritten by the first configureLayer call.
            string source = layer1.IsStillLoaded ? layer1.LoadedStill : layer1.CurSource;
            bool sourceIsStill = layer1.IsStillLoaded;
            int ps = layer1.PixelSpace.ID;
            KeyFrame kf = new KeyFrame(layer1.KeyFrame);
            // Layer 1 takes layer 2's settings first, then layer 2 takes the captured ones. A
            // layer with a null PixelSpace throws on the .ID access and gives Execution.
            configureLayer(layer1, layer2.PixelSpace.ID, layer2.IsStillLoaded, layer2.IsStillLoaded ? layer2.LoadedStill : layer2.CurSource, layer2.KeyFrame);
            configureLayer(layer2, ps, sourceIsStill, source, kf);
            return StringCommandError.Success;
        }

        /// <summary>
        /// Brings one layer to the given pixel space, keyframe and content, calling SystemMgr only
        /// for what differs. The order is pixel space, keyframe, then content.
        /// </summary>
        private void configureLayer(LayerBase layer, int pixelSpaceID, bool contentIsStill, string contentName, KeyFrame kf)
        {
            // LiveShowLayer is called when the layer has no pixel space or a different one. It
            // receives the target keyframe, so the layer shows with its new geometry.
            if (layer.PixelSpace == null || layer.PixelSpace.ID != pixelSpaceID)
                sys.LiveShowLayer(MixerBus.Program, layer.LayerID, pixelSpaceID, kf);
            if (!layer.KeyFrame.Equals(kf))
                sys.ApplyKeyFrame(layer, kf, false);
            // Stills and sources are exclusive: still content is loaded with LoadStillOnLayer and
            // source content is selected with SelectSource. Each is done only when the layer does
            // not already show that item.
            if (contentIsStill)
            {
                if (!layer.IsStillLoaded || layer.LoadedStill != contentName)
                    sys.LoadStillOnLayer(MixerBus.Program, layer.LayerID, contentName);
            }
            else
            {
                if (layer.CurSource != contentName)
                    sys.SelectSource(contentName, MixerBus.Program, layer.LayerID);
            }
        }

        /// <summary>
        /// Handler for LSP external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError lsp_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 5)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

				// LSP layout: "LSP <mode> <x> <y> <size> <layer> [layer...]". Mode "0" sets HSize
				// to size and treats x and y as the layer's top-left inside the window. Any other
				// mode adds size to HSize and x and y to the layer's current top-left.
				bool useSize = (args[1] == "0");
                float xPos = float.Parse(args[2]);
                float yPos = float.Parse(args[3]);
                int size = int.Parse(args[4]);
                ArrayList layers = new ArrayList();
                for (int i = 5; i < args.Length; i++)
                    layers.Add(int.Parse(args[i]));

                foreach (int layerID in layers)
                {
                    // Layers are looked up with GetLayer(layerID) without a bus argument. Missing
                    // layers and layers without a pixel space or keyframe are skipped.
                    LayerBase layer = sys.GetLayer(layerID);
                    if (layer != null && layer.PixelSpace != null)
                    {
                        // Window width and height at full scale are the ranges the keyframe
                        // position is computed against.
                        float width = layer.PixelSpace.Rect.Width / layer.PixelSpace.Scale;
                        float height = layer.PixelSpace.Rect.Height / layer.PixelSpace.Scale;

                        KeyFrame kf = sys.GetKeyFrameFromLayer(MixerBus.Program, layerID);
                        if (kf != null)
                        {
                            if (useSize)
                                kf.HSize = size;
                            else
                                kf.HSize += size;

                            // need to calculate a temp pixel space to get the aspect ratio of the layer
                            LayerBase tempLayer = new LayerBase(-1);
                            // The temporary layer measures the rectangle after the HSize change,
                            // so both the relative offset and the center use the new size.
                            tempLayer.ApplyKeyFrame(kf);
                            tempLayer.AspectRatio = layer.AspectRatio;
                            tempLayer.ApplyPixelSpace(layer.PixelSpace);
                            tempLayer.ApplyInputConfig(layer.InputConfig);
                            Rectangle absRect = tempLayer.GetAbsoluteRectangle();

                            float xAbsPos = xPos;
                            float yAbsPos = yPos;
                            if (!useSize)
                            {
                                xAbsPos += absRect.Left;
                                yAbsPos += absRect.Top;
                            }
                            // The stored position is the center of the rectangle, mapped to -1..1.
                            // Example: absolute mode, full width 1920, x 0 and a new width of 960
                            // give a center of 480 and HPos 480*2/1920-1 = -0.5.
                            kf.VPos = convertAbsoluteToRelative(yAbsPos + (absRect.Height / 2f), height);
                            kf.HPos = convertAbsoluteToRelative(xAbsPos + (absRect.Width / 2f), width);

                            sys.ApplyKeyFrame(MixerBus.Program, layerID, kf);
                        }
                    }
                }
                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for KTL external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ktl_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;
            try
            {
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

				// KTL layout: "KTL <treatmentID> <layer> <x> [position crop clone border shadow]".
				// The layer's current treatment is captured, the optional flags change which parts
				// are marked active, and the result is stored under the treatment ID.
				int id = int.Parse(args[1]);
				int layerID = int.Parse(args[2]);

                Treatment treat = sys.GetTreatmentFromLayer(MixerBus.Program, layerID);
                // A layer without a treatment gives Execution, not ArgValue.
                if (treat == null)
                    return StringCommandError.Execution;

                // Each flag is on for any value other than "0" and is left as captured when its
                // part is absent. All parts have already passed isNumeric.
                if (args.Length > 4)
                    treat.PositionActive = args[4] != "0";
                if (args.Length > 5)
                    treat.CropActive = args[5] != "0";
                if (args.Length > 6)
                    treat.CloneActive = args[6] != "0";
                if (args.Length > 7)
                    treat.BorderActive = args[7] != "0";
                if (args.Length > 8)
                    treat.ShadowActive = args[8] != "0";

                sys.AddTreatment(id, treat);
                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.ArgValue;
            }
        }

        /// <summary>
        /// Handler for KTR external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ktr_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

				// KTR layout: "KTR <treatmentID> <layer> [layer...]". All layers are passed to
				// ApplyTreatment in one call.
				int treatID = int.Parse(args[1]);
                List<int> layers = new List<int>();
                for (int i = 2; i < args.Length; i++)
                    layers.Add(int.Parse(args[i]));

                sys.ApplyTreatment(MixerBus.Program, layers, treatID, false);
                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for SLD external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError sld_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 2; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

                // The still name in args[1] is decoded with stringDecode, so it can carry
                // characters that would otherwise split the command. Each following part is a
                // layer, loaded in the order given.
                string stillName = stringDecode(args[1]);
                for (int i = 2; i < args.Length; i++)
                {
					// A layer part that fails int.Parse stops the loop with Execution, after
					// earlier layers were already loaded.
					int layerID = int.Parse(args[i]);
                    sys.LoadStillOnLayer(MixerBus.Program, layerID, stillName);
                }

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for SCL external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError scl_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 2)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 0; i < args.Length - 1; i++)
                    if (!isNumeric(args[i + 1]))
                        return StringCommandError.ArgValue;

				// Every part after the token is a layer whose still is cleared. ClearStillOnLayer
				// takes no bus argument.
				for (int i = 0; i < args.Length - 1; i++)
                {
                    int layerID = int.Parse(args[i + 1]);
                    sys.ClearStillOnLayer(layerID);
                }

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for BTR external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError btr_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            // No length check: args[1] is optional. When it is absent or fails isNumeric, 60 is
            // passed to TransitionBackground.
            int transType = 60;
            try
            {
                if (args.Length > 1 && isNumeric(args[1]))
                    transType = int.Parse(args[1]);
                sys.TransitionBackground(transType);
                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for BLD external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError bld_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;
            try
            {
                for (int i = 2; i < args.Length - 2; i++)
                    if (!isNumeric(args[i]))
                        return StringCommandError.ArgValue;

                // BLD layout: "BLD <stillName> <buffer> <program>". A program flag other than "0"
                // loads to the program bus, and "0" loads to preview.
                string stillName = stringDecode(args[1]);
				int bufferID = int.Parse(args[2]);
                bool isProgram = (args[3] != "0");

                sys.LoadBackgroundImage(isProgram ? MixerBus.Program : MixerBus.Preview, bufferID, stillName);

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for KBD external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError kbd_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                // All parts, including negative values, must pass isNumeric before any keyframe is
                // read.
                for (int i = 1; i < args.Length; i++)
                    if (!isNumeric(args[i]))
                        return StringCommandError.ArgValue;

                int layerID = int.Parse(args[1]);
                KeyFrame kf = sys.GetKeyFrameFromLayer(MixerBus.Program, layerID);
                if (kf == null)
                    return StringCommandError.ArgValue;
				int thickness = int.Parse(args[2]);

                // A negative thickness sets the outside softness to its magnitude and leaves
                // BorderThickness unchanged; for example -4 gives softness 4. Zero or more clears
                // the outside softness and sets the thickness.
                if (thickness < 0)
                {
                    kf.BorderOutsideSoftness = -thickness;
                }
                else
                {
                    kf.BorderOutsideSoftness = 0;
                    kf.BorderThickness = thickness;
                }
                
                // Border color is set only when all three components are present. byte.Parse
                // throws for values outside 0 to 255, which gives Execution.
                if (args.Length > 5)
                {
                    kf.BorderRed = byte.Parse(args[3]);
                    kf.BorderGreen = byte.Parse(args[4]);
                    kf.BorderBlue = byte.Parse(args[5]);
                }
                
                // args[6] sets the left and right luma values together, and args[7] sets top and
                // bottom together. Each needs every earlier part present.
                if (args.Length > 6)
                {
				    int os = int.Parse(args[6]);
                    kf.BorderLumaOSLeft = os;
                    kf.BorderLumaOSRight = os;
                }
                
                if (args.Length > 7)
                {
				    int os = int.Parse(args[7]);
                    kf.BorderLumaOSTop = os;
                    kf.BorderLumaOSBot = os;
                }
                
                if (args.Length > 8)
                {
				    int softness = int.Parse(args[8]);
                    kf.BorderInsideSoftness = softness;
                }

                sys.ApplyKeyFrame(MixerBus.Program, layerID, kf, false);
                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for KSH external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ksh_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 1; i < args.Length; i++)
                    if (!isNumeric(args[i]))
                        return StringCommandError.ArgValue;

				int layerID = int.Parse(args[1]);
                KeyFrame kf = sys.GetKeyFrameFromLayer(MixerBus.Program, layerID);
                if (kf == null)
                    return StringCommandError.ArgValue;

                // KSH fields are positional and optional: horizontal offset, vertical offset,
                // horizontal size, transparency, softness. Absent fields keep their current
                // values.
                if (args.Length > 2)
                    kf.ShadowHOffset = int.Parse(args[2]);
                if (args.Length > 3)
                    kf.ShadowVOffset = int.Parse(args[3]);
                if (args.Length > 4)
                    kf.ShadowHSize = int.Parse(args[4]);
                if (args.Length > 5)
                    kf.ShadowTransparency = int.Parse(args[5]);
                if (args.Length > 6)
                    kf.ShadowSoftness = int.Parse(args[6]);

                sys.ApplyKeyFrame(MixerBus.Program, layerID, kf, false);
                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for CRP external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError crp_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 6)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 1; i < args.Length; i++)
                    if (!isNumeric(args[i]))
                        return StringCommandError.ArgValue;

                // CRP layout: "CRP <left> <right> <top> <bottom> <layer> [layer...]". The same
                // four crops go to every listed layer, and layers without a keyframe are skipped.
                float leftCrop = float.Parse(args[1]);
                float rightCrop = float.Parse(args[2]);
                float topCrop = float.Parse(args[3]);
                float bottomCrop = float.Parse(args[4]);

                for (int i = 5; i < args.Length; i++)
                {
					int layerID = int.Parse(args[i]);
                    KeyFrame kf = sys.GetKeyFrameFromLayer(MixerBus.Program, layerID);
                    if (kf != null)
                    {
                        kf.LeftCrop = leftCrop;
                        kf.RightCrop = rightCrop;
                        kf.TopCrop = topCrop;
                        kf.BottomCrop = bottomCrop;
                        sys.ApplyKeyFrame(MixerBus.Program, layerID, kf, false);
                    }
                }

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for SRA external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError sra_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 2; i < args.Length; i++)
                    if (!isNumeric(args[i]))
                        return StringCommandError.ArgValue;

                // The decoded source name must exist before any layer is touched. Otherwise
                // ArgValue is returned and nothing changes.
                string sourceName = stringDecode(args[1]);
                Source source = sys.GetSource(sourceName);
                if (source == null)
                    return StringCommandError.ArgValue;

                for (int i = 2; i < args.Length; i++)
                {
                    int layerID = int.Parse(args[i]);
                    // The source is applied to each layer in turn, so a non-numeric layer part
                    // stops midway with Execution.
                    sys.SelectSource(sourceName, MixerBus.Program, layerID, false, false);
                }

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RCR external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rcr_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                // RCR layout: "RCR <router> [P|L] <output> <input> [<output> <input>...]".
                // Example: "RCR 1 P 3 7 4 8" routes input 7 to output 3 and input 8 to output 4.
                int i = 1;
                 int routerID;
                bool success = int.TryParse(args[i++], out routerID);
                if (!success)
                {
                    log("Failed to parse router ID", TracingLevel.Warning);
                    return StringCommandError.ArgValue;
                }
                // An optional P or L marker, in any letter case, after the router ID is skipped.
                // It has no other effect on the salvo.
                string token = args[i].ToUpper();
                if (token.CompareTo("P") == 0 || token.CompareTo("L") == 0)
                    ++i;

                RouterSalvo salvo = new RouterSalvo();
                salvo.RouterID = routerID;
                int output;
                int input;
                // Pairs are read while at least two parts remain, so a trailing single number is
                // ignored. When no pair remains, an empty salvo is built.
                while (i < (args.Length - 1))
                {
                    if ((i+1) >= args.Length)
                    {
                        log("Invalid argument count for crosspoints.");
                        return StringCommandError.ArgCount;
                    }
                    // REMEMBER!!! The arguments come in output, input order!
                    success = int.TryParse(args[i++], out output);
                    if (!success)
                    {
                        log("Failed to parse output from arguments");
                        return StringCommandError.ArgValue;
                    }
                    success = int.TryParse(args[i++], out input);
                    if (!success)
                    {
                        log("Failed to parse input from arguments");
                        return StringCommandError.ArgValue;
                    }
                    salvo.AddSalvo(output, input);
                }

                // The salvo is sent only when RouterHAL exists, and the result is Success either
                // way.
                if (sys.RouterHAL != null)
                    sys.RouterHAL.SetSalvoStatus(salvo);
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                log("Exception executing RCR external command: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for QRC external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError qrc_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 2)
                return StringCommandError.ArgCount;

            try
            {
                int routerID;
                // -1 means every output. A specific output ID in args[2] narrows the query and the
                // response to that output.
                int output = -1; // Request all outputs
                if (sys.RouterHAL == null)
                {
                    log("Unable to process QRC command because router HAL is null.", TracingLevel.Error);
                    return StringCommandError.Execution;
                }
                bool success = int.TryParse(args[1], out routerID);
                if (!success)
                {
                    log("Failed to parse router ID", TracingLevel.Warning);
                    return StringCommandError.ArgValue;
                }
                if (args.Length > 2)
                {
                    success = int.TryParse(args[2], out output);
                    if (!success)
                    {
                        log("Failed to parse output ID", TracingLevel.Warning);
                        return StringCommandError.ArgValue;
                    }
                }
                
                if (output == -1)
                {
                    // A failed live query is only logged, and the cached state from GetOutputs is
                    // still returned.
                    if (!sys.RouterHAL.QueryOutputs(routerID))
                        log("Failed to query router outputs. Returning cache output data...", TracingLevel.Warning);
                }
                else
                {
                    if (!sys.RouterHAL.QueryOutput(routerID, output))
                        log("Failed to query specified output.  Returning cache output data...", TracingLevel.Warning);
                }

                int[] outputs = sys.RouterHAL.GetOutputs(routerID);
                if (outputs == null || outputs.Length == 0)
                {
                    log("No output status was returned for specified router.", TracingLevel.Warning);
                    return StringCommandError.ArgValue;
                }

                // The response starts with the router ID followed by " output:input" pairs.
                // Example: router 2 with outputs [5, 7] gives "2 0:5 1:7", and asking for output 1
                // gives "2 1:7". An output number beyond the array returns just "2".
                StringBuilder sb = new StringBuilder();
                // Construct response string
                sb.Append(routerID);
                int count = outputs.Length;
                int i;
                int currentInput;
                for (i = 0; i < count; ++i)
                {
                    if (output == -1 || i == output)
                    {
                        currentInput = outputs[i];
                        sb.AppendFormat(" {0}:{1}", i, currentInput);
                    }
                }
                responseData = sb.ToString();
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                log("Exception executing RCR external command: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for FKR external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError fkr_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 2)
                return StringCommandError.ArgCount;

            try
            {
                int functionID;
                if (!int.TryParse(args[1], out functionID))
                    return StringCommandError.ArgValue;
                List<int> parameters = new List<int>();
                bool recallInSystem = false;
                // The letters R and F, in any case and at any position after the function ID,
                // switch the mode. The last one given wins, and every other part must be an
                // integer parameter. Example: "FKR 3 R 10 20" applies function key register 3 with
                // parameters [10, 20].
                for (int i = 2; i < args.Length; i++)
                {
                    string arg = args[i];
                    if (string.Compare(arg, "R", true) == 0)
                    {
                        recallInSystem = true;
                        continue;
                    }
                    else if (string.Compare(arg, "F", true) == 0)
                    {
                        recallInSystem = false;
                        continue;
                    }
                    int param;
                    if (!int.TryParse(arg, out param))
                        return StringCommandError.ArgValue;
                    parameters.Add(param);
                }
                // R mode applies the function key as a register on the program bus. Otherwise the
                // function key is executed directly with the parameters as an array.
                if (recallInSystem)
                    sys.ApplyRegister(RegTypes.FuncKey, functionID, MixerBus.Program, parameters);
                else
                    sys.ExecuteFunctionKey(functionID, new FunctionKeyArgs(parameters.ToArray()));

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for ARO external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError aro_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;

            try
            {
                // Mode t gives a target ratio, o sets the offset directly, and a adds to the
                // current offset. The mode is compared in lower case.
                string modeText = args[1].ToLower();
                if (modeText != "t" && modeText != "o" && modeText != "a")
                    return StringCommandError.ArgValue;

                for (int i = 2; i < args.Length; i++)
                    if (!isNumeric(args[i]))
                        return StringCommandError.ArgValue;

				float aspectRatio = float.Parse(args[2]);
                for (int i = 3; i < args.Length; i++)
                {
					int layerID = int.Parse(args[i]);
                    LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                    KeyFrame kf = sys.GetKeyFrameFromLayer(MixerBus.Program, layerID);

                    // Missing, background, or keyframe-less layers are skipped without error.
                    if (layer == null || layer.IsBackground || kf == null)
                        continue;

                    // Example: with a layer aspect ratio of 1.333, "t 1.778" gives an offset of
                    // 0.445, so the layer shows at 1.778. "a 0.1" on a current offset of 0.2 gives
                    // 0.3.
                    float offset = aspectRatio;
                    if (modeText == "t")
                        offset -= layer.AspectRatio;
                    else if (modeText == "a")
                        offset += kf.AspectRatioOffset;

                    kf.AspectRatioOffset = offset;
                    sys.ApplyKeyFrame(MixerBus.Program, layerID, kf, false);
                }

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for ILA external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ila_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 6)
                return StringCommandError.ArgCount;

            try
            {
                // ILA layout: "ILA <brightness> <contrast> <hue> <saturation> <layer> [layer...]".
                // Hue must be an integer and the others may be fractional. Layers without an input
                // config are skipped.
                float bri = float.Parse(args[1]);
                float contrast = float.Parse(args[2]);
				int hue = int.Parse(args[3]);
                float sat = float.Parse(args[4]);
                for (int i = 5; i < args.Length; i++)
                {
					int layerID = int.Parse(args[i]);
                    InputConfig config = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                    if (config != null)
                    {
                        config.BrightnessMaster = bri;
                        config.ContrastMaster = contrast;
                        config.Hue = hue;
                        config.Sat = sat;

                        sys.ApplyInputConfig(MixerBus.Program, layerID, config);
                    }
                }

                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing Input Level Adjust external  command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for ILK external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ilk_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 5)
                return StringCommandError.ArgCount;
            try
            {
                // Keying is enabled only when args[1] parses as exactly 1. Clip and gain must fit
                // ushort, 0 to 65535, or parsing throws and gives Execution.
                bool enable = int.Parse(args[1]) == 1;
                ushort clip = ushort.Parse(args[2]);
                ushort gain = ushort.Parse(args[3]);

                for (int i = 4; i < args.Length; i++)
                {
					int layerID = int.Parse(args[i]);
                    InputConfig config = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                    if (config != null)
                    {
                        if (enable)
                        {
                            config.KeyerMode = KeyerMode.Luma;
                            config.KeyClip = clip;
                            config.KeyGain = gain;
                        }
                        else
                            config.KeyerMode = KeyerMode.Off;

                        sys.ApplyInputConfig(MixerBus.Program, layerID, config);
                    }
                }

                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing Input Luminance Key external command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for ICK external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ick_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            // ICK always needs ten parts, even to disable, because every field is parsed before
            // the layers.
            if (args == null || args.Length < 10)
                return StringCommandError.ArgCount;

            try
            {
                bool enable = int.Parse(args[1]) == 1;
                int red = int.Parse(args[2]);
                int green = int.Parse(args[3]);
                int blue = int.Parse(args[4]);
                byte redWindow = byte.Parse(args[5]);
                byte greenWindow = byte.Parse(args[6]);
                byte blueWindow = byte.Parse(args[7]);
                ushort gain = ushort.Parse(args[8]);

                for (int i = 9; i < args.Length; i++)
                {
					int layerID = int.Parse(args[i]);
                    InputConfig config = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                    if (config != null)
                    {
                        if (enable)
                        {
                            config.KeyerMode = KeyerMode.Color;
                            // Color.FromArgb throws ArgumentException for components outside 0 to
                            // 255, which gives Execution before any layer is changed.
                            config.KeyColor = Color.FromArgb(red, green, blue);
                            config.KeyRedWindow = redWindow;
                            config.KeyGreenWindow = greenWindow;
                            config.KeyBlueWindow = blueWindow;
                            config.KeyColorGain = gain;
                        }
                        else
                            config.KeyerMode = KeyerMode.Off;

                        sys.ApplyInputConfig(MixerBus.Program, layerID, config);
                    }
                }

                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing Input Color Key external command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError ppe_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 2)
                return StringCommandError.ArgCount;

            try
            {
                ParallelConfiguration parallelConfig = new ParallelConfiguration();
                // args[1] holds the whole serialized configuration. On a deserialize failure the
                // response carries a message along with ArgValue.
                if (!parallelConfig.DeSerialize(args[1]))
                {
                    responseData = "Failed to deserialize ParallelConfiguration object.";
                    return StringCommandError.ArgValue;
                }

                // ConfigHelperParallelConfiguration fills responseData through its out parameter,
                // and its return value picks Success or Execution.
                return (sys.ConfigHelperParallelConfiguration(parallelConfig, out responseData)) ? StringCommandError.Success : StringCommandError.Execution;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing Parallel PixelSpace Expansion command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for IRA external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError ira_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 3)
                    return StringCommandError.ArgCount;
                // parse arguments
                int layerID;
                if (!int.TryParse(args[1], out layerID))
                    return StringCommandError.ArgValue;
                LayerBase layer = sys.GetLayer(Common.MixerBus.Program, layerID);
                if (layer == null || layer.IsBackground)
                    return StringCommandError.ArgValue;
                // "A" in any case requests an automatic raster on the layer. It is handled before
                // the size part is required.
                if (string.Compare("A", args[2], true) == 0)
                {
                    sys.AutoRaster(Common.MixerBus.Program, layerID);
                    return StringCommandError.Success;
                }
                if (args.Length < 4)
                    return StringCommandError.ArgCount;

                int size;
                if (!int.TryParse(args[3], out size))
                    return StringCommandError.ArgValue;

                OutputEdge edge;
                if (string.Compare(args[2], "L", true) == 0)
                    edge = OutputEdge.Left;
                else if (string.Compare(args[2], "R", true) == 0)
                    edge = OutputEdge.Right;
                else if (string.Compare(args[2], "T", true) == 0)
                    edge = OutputEdge.Top;
                else if (string.Compare(args[2], "B", true) == 0)
                {
                    edge = OutputEdge.Bottom;
                    // For the bottom edge the size is negated, so 10 becomes -10. Other edges pass
                    // the size unchanged.
                    size -= 2 * size;
                }
                else
                    return StringCommandError.ArgValue;
                // perform raster adjustment
                InputConfig config = sys.GetInputConfigFromLayer(Common.MixerBus.Program, layerID);
                // A layer without an input config gives Execution here, while ICS returns ArgValue
                // in the same case.
                if (config == null)
                    return StringCommandError.Execution;
                config.SetRasterSizePos(edge, size);
                sys.ApplyInputConfig(Common.MixerBus.Program, layerID, config);

                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing Input config raster command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RPN external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rpn_Handler(string cmd, ref string responseData)
        {
            try
            {
                // Split has no part limit here. RPN layout: "RPN <pageType>".
                string[] args = cmd.Split(cmdDelimiter);
                // RPN 1 --> Return command key page names
                // RPN 2  --> Return function key page names

                if (args.Length < 2)
                    return StringCommandError.ArgCount;

                int pageType;
                if (!int.TryParse(args[1], out pageType))
                    return StringCommandError.ArgValue;

                // The number is cast straight to RegTypes, so the client sends the enum value
                // itself, not a code from getRegTypeByLookupID. Only CmdKey and FuncKey pages are
                // supported.
                RegTypes regType = (RegTypes)pageType;
                SortedList pages = new SortedList();
                if (regType == RegTypes.CmdKey)
                    pages = sys.GetCommandKeyPages();
                else if (regType == RegTypes.FuncKey)
                    pages = sys.GetFunctionKeyPages();
                else
                    return StringCommandError.ArgValue;

                // The response is the page count followed, for each page, by the delimiter, the
                // page ID, the delimiter and the encoded page name.
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0}", pages.Count);

                foreach (int pageID in pages.Keys)
                    sb.AppendFormat("{0}{1}{0}{2}", cmdDelimiter[0], pageID, stringEncode(pages[pageID].ToString()));

                responseData = sb.ToString();
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception in RPN: " + ex.Message, TracingLevel.Warning);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RRD external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rrd_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter);
                if (args.Length < 3)
                    return StringCommandError.ArgCount;

                int regType;
                if (!int.TryParse(args[1], out regType))
                    return StringCommandError.ArgValue;
                // RRD layout: "RRD <regType> <registerID>". As in RPN, the type number is cast
                // directly to RegTypes.
                RegTypes regTypes = (RegTypes)regType;

                int regID;
                if (!int.TryParse(args[2], out regID))
                    return StringCommandError.ArgValue;

                Common.Register reg = sys.RegDataMap.GetRegister(regTypes, regID);
                if (reg == null)
                    return StringCommandError.ArgValue;

                StringBuilder sb = new StringBuilder();

                switch (regTypes)
                {
                    case RegTypes.CmdKey:
                        // Command keys answer with script ID, 0 for absolute or 1 otherwise, and
                        // the script's cue count. Keys that are not script keys, or whose script
                        // is missing, produce an empty response and therefore Empty.
                        CommandKeyScript cks = sys.GetCommandKey(reg.LookupID) as CommandKeyScript;
                        if (cks != null)
                        {
                            ScriptFile script = sys.GetScriptFile(cks.ScriptID);
                            if (script != null)
                                sb.AppendFormat("{0} {1} {2}", cks.ScriptID, cks.Absolute ? 0 : 1, script.CueCount);
                        }
                        break;
                    case RegTypes.Treat:
                        Treatment treat = sys.GetTreatment(reg.LookupID);
                        // Nine 0/1 flags in fixed order: size, position, border, shadow, clone,
                        // crop, aspect ratio, zoom/pan, duration.
                        if (treat != null)
                            sb.AppendFormat("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                                treat.SizeActive ? 1 : 0,
                                treat.PositionActive ? 1 : 0,
                                treat.BorderActive ? 1 : 0,
                                treat.ShadowActive ? 1 : 0,
                                treat.CloneActive ? 1 : 0, 
                                treat.CropActive ? 1 : 0,
                                treat.AspectRatioActive ? 1 : 0,
                                treat.ZoomPanActive ? 1 : 0,
                                treat.DurationActive ? 1 : 0);
                        break;
                    case RegTypes.FuncKey:
                        // Name + Params
                        FunctionKey fk = sys.GetFunctionKey(reg.LookupID);
                        if (fk != null)
                            sb.AppendFormat("{0} {1} {2}", reg.LookupID, stringEncode(fk.FunctionName), stringEncode(fk.Name));
                        break;
                    case RegTypes.Still:
                        // Name + Local
                        string path = Path.Combine(sys.ImageFolder, reg.Name);
                        if (isWithinFolder(sys.ImageFolder, path) && File.Exists(path))
                        {
                            FileInfo fileInfo = new FileInfo(path);
                            using (Bitmap im = (Bitmap)Bitmap.FromFile(path))
                                sb.AppendFormat("{0} {1} {2} {3} {4}", Path.GetFileName(path), 1, im.Width, im.Height, fileInfo.Length);
                        }
                        else
                            sb.AppendFormat("{0} 0 0 0 0", reg.Name);
                        break;
                    case RegTypes.Source:
                        Source src = sys.GetSource(reg.Name);
                        if (src != null)
                        {
                            // A source with InputConfigID -1, or one whose config cannot be found,
                            // reports 0 for active width, active height and vertical frequency.
                            // The frequency is printed with three decimals.
                            InputConfig config = src.InputConfigID == -1 ? null : sys.GetInputConfig(src.InputConfigID);
                            sb.AppendFormat("{0} {1} {2} {3} {4} {5} {6} {7} {8:0.000}", stringEncode(src.Name), src.RouterID, src.RouterInput, src.InputConfigID, src.PreferredTreatment, src.PreferredLayer,
                                config == null ? 0 : config.HActive,
                                config == null ? 0 : config.VActive,
                                config == null ? 0f : config.VerticalFreq);
                        }
                        break;
                    default:
                        string msg = string.Format("Register Type {0} not supported in RRD command", regTypes);
                        TraceQueue.Trace(msg, TracingLevel.Warning, this);
                        return StringCommandError.ArgValue;
                }
                responseData = sb.ToString();
                // An empty response, for example a missing treatment or function key, is reported
                // as Empty, not Success.
                return (string.IsNullOrEmpty(responseData) ? StringCommandError.Empty : StringCommandError.Success);
            }
            catch (System.Exception ex)
            {
                log("Exception in RRD: " + ex.Message, TracingLevel.Warning);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for SRS external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError srs_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter);

                // No argument, or "D", disconnects layers from scripts, and "S" cancels the
                // trigger. Any other argument does nothing but still returns Success.
                if (args.Length <= 1 || args[1] == "D")
                    sys.DisconnectLayersFromScripts();
                else if (args.Length > 1 && args[1] == "S")
                    sys.CancelTrigger();

                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                log("Exception in SRS Handler: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for DSL external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError dsl_Handler(string cmd, ref string responseData)
        {
            try
            {
                List<object> list = new List<object>();
                // DSL walks the source registers in key order and reports only those whose name
                // matches an existing source.
                SortedList registers = sys.RegDataMap.GetRegisterList(RegTypes.Source);
                SourceSortedList sources = sys.Sources;
                InputConfigSortedList configs = sys.InputConfigs;
                int numSources = 0;
                
                if (registers != null && sources != null && configs != null)
                {
                    foreach (int registerID in registers.Keys)
                    {                        
                        Common.Register reg = (Register)registers[registerID];                                              
                        Source source = sources[reg.Name];                       
                        if (source != null)
                        {
                            // Each source adds six fields: register ID, encoded name, active
                            // width, active height, connector number, and encoded thumbnail file
                            // name. The three config fields are -1 when the source has no config.
                            InputConfig config = configs[source.InputConfigID];    
                            list.Add(registerID);
                            list.Add(stringEncode(reg.Name));
                            list.Add(config == null ? -1 : config.HActive);
                            list.Add(config == null ? -1 : config.VActive);
                            list.Add(config == null ? -1 : (int)config.Connector);
                            list.Add(stringEncode(string.IsNullOrEmpty(source.Thumbnail) ? string.Empty : Path.GetFileName(source.Thumbnail)));
                            ++numSources;
                        }
                    }
                }
                StringBuilder sb = new StringBuilder();
                // The response is the number of reported sources, then every field preceded by the
                // first delimiter character. Example: one source gives "1", delimiter, ID,
                // delimiter, name, and so on.
                sb.Append(numSources);
                foreach (object listObj in list)
                {
                    sb.Append(cmdDelimiter[0]);
                    sb.Append(listObj.ToString());
                }
                responseData = sb.ToString();
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                log("Exception in DSL Handler: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RSN external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rsn_Handler(string cmd, ref string responseData)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // RSN 1 --> Return source names
                SortedList registers = sys.RegDataMap.GetRegisterList(RegTypes.Source);
                if (registers != null)
                {
                    int count = registers.Count;
                    // Names are joined in register order. A register with an empty name still gets
                    // its slot, so positions in the response line up with the register list.
                    for (int i = 0; i < count; ++i)
                    {
                        Common.Register reg = registers.GetByIndex(i) as Common.Register;
                        if (reg != null && !string.IsNullOrEmpty(reg.Name))
                            sb.Append(stringEncode(reg.Name));
                        // Append with a char array appends every character of cmdDelimiter, unlike
                        // other handlers that use only its first character.
                        if (i < registers.Count - 1)
                            sb.Append(cmdDelimiter);
                    }
                }
                responseData = sb.ToString();
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception processing Request Source Name command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RLC external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rlc_handler(string cmd, ref string responseData)
        {
            try
            {
                // request layer count
                responseData = sys.GetLayerCount().ToString();
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception processing Request Layer Count command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError slr_handler(string cmd, ref string responseData)
        {
            // Parts are read through index in order: args[1] is the target pixel space, args[2]
            // the cut flag, args[3] a count n of reserved layers, the next n parts the reserved
            // layer numbers, and every remaining part one layout entry. The GetLayerCount call
            // just below is outside the try block, so its exceptions reach ProcessCommand.
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);;
            // need to determine the number of physical layers
            int physLayerCount = sys.GetLayerCount();
            // arg[0] is the ASCII token "SLR"
            int index = 1;

            try
            {
                // pixelspace context in which to recall slide
                int targetPsID = int.Parse(args[index++]);
                // The target pixel space must exist. Otherwise nothing is changed and ArgValue is
                // returned.
                if (sys.GetPixelSpace(targetPsID) == null)
                {
                    TraceQueue.Trace("Specified PixelSpaceID does not exist.  Exiting...", TracingLevel.Warning, this);
                    return StringCommandError.ArgValue;
                }
                // should we cut empty layers (layers with no entry)
                bool shouldCutEmptyLayers = (args[index++] == "0" ? false : true);
                // determine the number of layers that we should explicitly cut (0 for automatic)
                int numMixLayers = int.Parse(args[index++]);
                // Starts with the layers the client reserves and is then extended with every layer
                // that may not take a new entry. Both getUnusedLayer and the hardpatch check
                // consult this list.
                List<int> assumeUnavailableLayers = new List<int>();
                for (int i = 0; i < numMixLayers; ++i)
                    assumeUnavailableLayers.Add(int.Parse(args[index++]));

                // first cut the layers that are not on the target PS
                if (shouldCutEmptyLayers)
                {
                    // Cutting empty layers also forgets the previous layout, so none of its layers
                    // are offered for reuse and none are blocked for having been used last time.
                    lastUsedSlideLayers.Clear();
                    List<int> readyToCutLayers = new List<int>(physLayerCount);
                    // Every non-reserved, non-background layer currently on the target pixel space
                    // is collected. They are all taken off air together with duration 1.
                    for (int i = 0; i < physLayerCount; ++i)
                    {
                        if (assumeUnavailableLayers.Contains(i))
                            continue;
                        LayerBase layer = sys.GetLayer(MixerBus.Program, i);
                        if (layer != null && layer.PixelSpace != null && layer.PixelSpace.ID == targetPsID && !layer.IsBackground)
                            readyToCutLayers.Add(i);
                    }
                    sys.LiveOff(MixerBus.Program, 1, readyToCutLayers);
                }
                // Missing and background layers, layers showing and not mixing off, and layers
                // remembered from the last recall are added. Example: with layers 0 to 7,
                // background layer 0, layer 3 on air and reserved [6], the list becomes [6, 0, 3].
                for (int i = 0; i < physLayerCount; ++i)
                {
                    LayerBase layer = sys.GetLayer(MixerBus.Program, i);
                    // missing and background layers are unavailable
                    // if the layer is visible or was used in the last recall, it must get mixed
                    if (layer == null || layer.IsBackground || (layer.IsVisible && !layer.IsMixingOff) || lastUsedSlideLayers.ContainsKey(layer.LayerID))
                        assumeUnavailableLayers.Add(i);
                }
                List<SlideLayoutEntry> entries = new List<SlideLayoutEntry>();
                // Entries that FromString rejects are dropped silently.
                while (index < args.Length)
                {
                    SlideLayoutEntry entry = new SlideLayoutEntry();
                    if (entry.FromString(args[index++]))
                        entries.Add(entry);
                }

                // Entries are handled in the order defined by SlideLayoutEntry's comparison. That
                // order decides which entry wins when two want the same layer.
                entries.Sort();

                // assign the source to a physical layer
                SortedList<int, SlideLayoutEntry> assignedLayers = new SortedList<int, SlideLayoutEntry>();
                for (int i = 0; i < entries.Count; ++i)
                {
                    SlideLayoutEntry entry = entries[i];
                    // Entries naming an unknown source are skipped and get no layer.
                    Source src = sys.GetSource(entry.SourceName);
                    if (src == null)
                    {
                        TraceQueue.Trace("Layer entry didn't have valid source: " + entry.SourceName, TracingLevel.Warning, this);
                        continue;
                    }

                    int physicalLayer = -1;
                    // we want to reuse the same layer for the same source if possible to minimize the iris motion artifact
                    KeyFrame generatedKeyframe = slideBuilder.BuildKeyFrame(sys, entry);
                    if (generatedKeyframe != null)
                    {
                        // A remembered layer is reused only when its stored entry has the same
                        // source name and builds an equal keyframe, and it is taken off air at
                        // once with duration 1. The loop does not stop at a match, so with several
                        // matches the highest-numbered layer wins. Reuse bypasses
                        // assumeUnavailableLayers, which is needed because every remembered layer
                        // was marked unavailable above.
                        for (int j = 0; j < lastUsedSlideLayers.Count; ++j)
                        {
                            int key = lastUsedSlideLayers.Keys[j];
                            SlideLayoutEntry value = lastUsedSlideLayers[key];

                            KeyFrame possibleReuseKeyframe = slideBuilder.BuildKeyFrame(sys, value);
                            if (possibleReuseKeyframe != null && generatedKeyframe.Equals(possibleReuseKeyframe) &&
                                entry.SourceName == value.SourceName)
                            {
                                sys.LiveOff(MixerBus.Program, 1, new int[] { key });
                                physicalLayer = key;
                            }
                        }
                    }
                    if (physicalLayer == -1)
                    { 
                        // A source with RouterID -1 is tied to layer RouterInput plus 2, so router
                        // input 3 maps to layer 5. If that layer is unavailable, the entry is
                        // dropped with a trace.
                        if (src.RouterID == -1)
                        {
                            physicalLayer = src.RouterInput + 2;
                            if (assumeUnavailableLayers.Contains(physicalLayer))
                            {
                                TraceQueue.Trace("Hardpatched source cannot use a reserved layer: " + src.Name, TracingLevel.Warning, this);
                                continue;
                            }
                            else
                            {
                                // When an earlier entry already holds the fixed layer, a
                                // fixed-layer occupant keeps it and this entry is dropped. A
                                // routed occupant moves to the lowest free layer, and this entry
                                // takes the fixed layer.
                                if (assignedLayers.ContainsKey(physicalLayer))
                                {
                                    // redirect layer to another open layer since this is a hardpatched layer already in use
                                    SlideLayoutEntry entry2 = assignedLayers[physicalLayer];
                                    Source src2 = sys.GetSource(entry2.SourceName);

                                    if (src2.RouterID == -1)
                                    {
                                        TraceQueue.Trace("Hardpatched layer in use.  Cannot display source " + src.Name, TracingLevel.Warning, this);
                                        continue;
                                    }
                                    else
                                    {
                                        int nextLayer = getUnusedLayer(assignedLayers.Keys, physLayerCount, assumeUnavailableLayers);
                                        if (nextLayer == -1)
                                        {
                                            TraceQueue.Trace("No more layers available for source: " + src2.Name, TracingLevel.Warning, this);
                                            continue;
                                        }
                                        assignedLayers.Remove(physicalLayer);
                                        assignedLayers.Add(nextLayer, entry2);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // find the first unassigned layer
                            physicalLayer = getUnusedLayer(assignedLayers.Keys, physLayerCount, assumeUnavailableLayers);
                        }
                    }

                    // Entries that found no layer are traced and skipped. They do not stop the
                    // remaining entries.
                    if (physicalLayer != -1)
                        assignedLayers.Add(physicalLayer, entry);
                    else
                    {
                        TraceQueue.Trace("No more layers available for source: " + src.Name, TracingLevel.Warning, this);
                    }
                }

                // Keyed by physical layer, each value is the mix speed BuildEffect returned for
                // that layer. It is filled while layers are prepared and consumed when they go
                // live.
                SortedList<int, int> effectsToRun = new SortedList<int, int>(assignedLayers.Count);
                bool needsPause = false;
                for (int i = 0; i < assignedLayers.Count; ++i)
                {
                    int physicalLayer = assignedLayers.Keys[i];
                    SlideLayoutEntry entry = assignedLayers[physicalLayer];

                    LayerBase thisLayer = sys.GetLayer(MixerBus.Program, physicalLayer);
                    // A cut entry whose layer already shows the same source with an equal keyframe
                    // is left untouched and not re-run. Any other cut entry falls through and is
                    // reloaded.
                    if (entry.TransitionType == SlideTransitionType.Cut)
                    {
                        KeyFrame entryKF = slideBuilder.BuildKeyFrame(sys, entry);
                        if (thisLayer.IsVisible && thisLayer.CurSource == entry.SourceName &&
                            thisLayer.KeyFrame.Equals(entryKF))
                            continue;// its already committed... reuse it
                        // don't change the image on a actice layer.  cut it then reassign it.
                    }
                    else if (entry.TransitionType == SlideTransitionType.Remove)
                    {// remove is a special case... just cut the layer if its active
                        // A remove entry only takes the layer off air. It is forgotten when the
                        // layout is recorded at the end.
                        thisLayer.MixOff(1);
                        continue;
                    }
                    // The layer goes off air, then IsMixing is polled every 16 ms. This blocks the
                    // calling thread until the mix ends, so the source and geometry change below
                    // happen while the layer is off air.
                    thisLayer.MixOff(1);
                    while (thisLayer.IsMixing)
                        Thread.Sleep(16);

                    int newMixSpeed;
                    // BuildEffect also returns the speed later passed to LiveOn. An effect that is
                    // null or has no keyframes leaves the layer off air and out of effectsToRun,
                    // although its entry is still remembered at the end.
                    Effect effect = slideBuilder.BuildEffect(sys, entry, targetPsID, out newMixSpeed);
                    if (effect != null)
                    {
                        if (effect.KeyFrames.Count != 0)
                        {    
                            if (thisLayer.CurSource != entry.SourceName )
                            {
                                // needsPause records that at least one layer changed source, which
                                // triggers the 500 ms wait below.
                                needsPause = true;
                                sys.SelectSource(entry.SourceName, thisLayer);
                            }
                            // The effect is stored under 26000 plus the physical layer, so layer 4
                            // uses effect 26004. The run loop below recomputes the same sum to
                            // find it.
                            sys.AddEffect(26000 + physicalLayer, effect);
                            sys.AssignLayerToPixelSpace(physicalLayer, targetPsID);
                            effectsToRun.Add(physicalLayer, newMixSpeed);
                            
                            sys.AssignLayerToPixelSpace(physicalLayer, targetPsID);
                            // The layer is set to the effect's first keyframe before it goes live,
                            // so it starts from the effect's opening geometry.
                            sys.ApplyKeyFrame(Common.MixerBus.Program, physicalLayer, (Common.KeyFrame)effect.KeyFrames[0], false);
                        }
                    }
                }
                if (needsPause) // give time for the media hub to settle
                    Thread.Sleep(500);
                // Effects are started and layers put on air only after every layer is prepared and
                // any pause has passed. This happens in ascending layer order, each layer with its
                // own mix speed.
                for (int i = 0; i < effectsToRun.Count; ++i)
                {
                    int layerID = effectsToRun.Keys[i];
                    int effectID = 26000 + layerID;
                    int speed = effectsToRun[layerID];
                    sys.RunEffect(effectID, layerID);
                    sys.LiveOn(MixerBus.Program, speed, new int[] { layerID });
                }
                // remember this allocation for next time
                for (int i = 0; i < assignedLayers.Count; ++i)
                {
                    int physicalLayer = assignedLayers.Keys[i];
                    SlideLayoutEntry entry = assignedLayers[physicalLayer];
                    // Each assigned layer's remembered entry is replaced by the new one, and a
                    // remove entry just deletes it. Layers not assigned in this recall keep their
                    // earlier entries, unless the cut flag cleared everything at the start.
                    if (lastUsedSlideLayers.ContainsKey(physicalLayer))
                        lastUsedSlideLayers.Remove(physicalLayer);
                    if (entry.TransitionType != SlideTransitionType.Remove)
                        lastUsedSlideLayers.Add(physicalLayer, entry);
                }

                return StringCommandError.Success;
            }
            catch ( Exception ex )
            {
                log("Exception processing slide layout recall: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError ofz_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {                
                // Only "1" freezes. Any other value unfreezes the listed outputs.
                bool state = (args[1] == "1") ? true : false;
                List<int> outputs = new List<int>();
                int outputID;
                // All output IDs are parsed before any output is changed, so a bad ID leaves every
                // output as it was.
                for (int i = 2; i < args.Length; ++i)
                {    
                    if (!int.TryParse(args[i], out outputID))
                    {
                        TraceQueue.Trace("Failed to parse outputID: " + args[i]);
                        return StringCommandError.ArgValue;
                    }
                    outputs.Add(outputID);
                }

                for (int i = 0; i < outputs.Count; ++i)
                    sys.OutputFreeze(outputs[i], state);

                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception processing output freeze: " + ex.Message, TracingLevel.Warning, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError frz_handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                // Only "1" freezes. Every layer ID is parsed before any program layer is frozen or
                // released.
                bool state = (args[1] == "1") ? true : false;
                List<int> layers = new List<int>();
                int layerID;
                for (int i = 2; i < args.Length; ++i)
                {
					if (!int.TryParse(args[i], out layerID))
					{
						TraceQueue.Trace("Failed to parse layerID: " + args[i]);
						return StringCommandError.ArgValue;
					}
                    layers.Add(layerID);
                }
                for (int i = 0; i < layers.Count; ++i)
                    sys.LayerFreeze(MixerBus.Program, layers[i], state);

                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing Freeze command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError rbl_Handler(string cmd, ref string responseData)
        {
            try
            {
            	string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            	if( args == null || args.Length == 0 )
                	return StringCommandError.ArgCount;

                //Argument 1: optional start index, default 0
                //Argument 2: max number of results to send back, default all
                int startIndex = 0;
                // Optional parts: args[1] is the first list position to send, args[2] the most
                // entries to send, and args[3] a positive length limit passed to stringEncode for
                // each name.
                int maxCount = int.MaxValue;
                int maxLength = int.MaxValue;

                if (args.Length > 1)
                {
                    if (!int.TryParse(args[1], out startIndex))
                        return StringCommandError.ArgValue;
                }
                if (args.Length > 2)
                {
                    if (!int.TryParse(args[2], out maxCount))
                        return StringCommandError.ArgValue;
                }
                if (args.Length > 3)
                {
                    if( !int.TryParse(args[3], out maxLength) )
                        return StringCommandError.ArgValue;
                    if( maxLength <= 0 )
                        return StringCommandError.ArgValue;
                }

                StringBuilder presetData = new StringBuilder();
                BasicPresetSortedList presetList = sys.BasicPresets;
                int count = presetList.Count;
                int sendCount = 0;

                // Positions before startIndex are skipped, so a negative start behaves like 0.
                // Entries stop once maxCount have been sent.
                for (int i = 0; i < count; ++i)
                {
                    if (i < startIndex)
                        continue;
                    if (sendCount >= maxCount)
                        break;

                    int presetID = (int)presetList.GetKey(i);
                    BasicPreset preset = presetList[presetID];
                    presetData.Append(cmdDelimiter[0]);
                    presetData.Append(presetID);
                    presetData.Append(cmdDelimiter[0]);
                    presetData.Append(stringEncode(preset.Name, maxLength));
                    
                    ++sendCount;
                }
                // The count is inserted at the front after the loop, because it is only known
                // then. Example: start 1, max 2 over presets 4, 7 and 9 gives "2", then delimiter,
                // 7, delimiter, name, delimiter, 9, delimiter, name.
                presetData.Insert(0, sendCount.ToString());
                responseData = presetData.ToString();
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing 'Request Basic Preset List': " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for DMT external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError dmt_Hanlder(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 3)
                    return StringCommandError.ArgCount;

                int duration;
                if (!int.TryParse(args[1], out duration))
                    return StringCommandError.ArgValue;

                // Every hard ID must resolve to a device, or the command fails before any
                // transition. The list is keyed by argument position, so devices keep the order
                // they were given in.
                SortedList devices = new SortedList();
                for (int i = 2; i < args.Length; ++i)
                {
                    int hardID;
                    if (!int.TryParse(args[i], out hardID))
                        return StringCommandError.ArgValue;
                    ControlDevice dvce = sys.GetDevice(hardID);
                    if (dvce == null)
                        return StringCommandError.ArgValue;
                    devices.Add(i, dvce);
                }
                
                sys.AutoTrans(devices, duration);
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing DMT command: " + ex.Message, TracingLevel.Warning, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError dmb_Hanlder(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 4)
                    return StringCommandError.ArgCount;

                int hardID;
                if (!int.TryParse(args[1], out hardID))
                    return StringCommandError.ArgValue;

                LayerBus bus;
                // The bus is matched by LayerBus name or number, ignoring case. The device list is
                // built as in DMT, starting at args[3].
                if( !Enum.TryParse<LayerBus>(args[2], true, out bus) )
                    return StringCommandError.ArgValue;

                SortedList devices = new SortedList();
                for (int i = 3; i < args.Length; ++i)
                {
                    int hid;
                    if (!int.TryParse(args[i], out hid))
                        return StringCommandError.ArgValue;
                    ControlDevice dvce = sys.GetDevice(hid);
                    if (dvce == null)
                        return StringCommandError.ArgValue;
                    devices.Add(i, dvce);
                }

                sys.SetDeviceBus(devices, bus, hardID);
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing DMB command: " + ex.Message, TracingLevel.Warning, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError rsf_Handler(string cmd, ref string responseData)
        {
            try
            {
                // Answers with the system field rate cast to int.
                int fieldRate = (int)sys.VIFieldRate;
                responseData = fieldRate.ToString();
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing RSF command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError arl_handler(string cmd, ref string responseData)
        {
        	try
                {
                    string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                    if (args == null || args.Length < 3)
                        return StringCommandError.ArgCount;

                    // ARL layout: "ARL <regTypeCode> <registerID> [timing...]". The type code is
                    // translated by getRegTypeByLookupID, so unmapped codes give ArgValue.
                    int regTypeID;
                    if (!int.TryParse(args[1], out regTypeID))
                        return StringCommandError.ArgValue;
                    int registerID;
                    if (!int.TryParse(args[2], out registerID))
                        return StringCommandError.ArgValue;
                    RegTypes regType = RegTypes.Still;
                    if (!getRegTypeByLookupID(regTypeID, ref regType))
                        return StringCommandError.ArgValue;
                    Register reg = sys.RegDataMap.GetRegister(regType, registerID);
                    if (reg == null)
                        return StringCommandError.ArgValue;

                    List<int> timingData = new List<int>();
                    int i = 3;
                    // All remaining parts are integers passed to ApplyRegister as timing data. A
                    // non-integer part fails the command before anything is applied.
                    while (i < args.Length)
                    {
                        int idata;
                        if (int.TryParse(args[i++], out idata))
                            timingData.Add(idata);
                        else
                            return StringCommandError.ArgValue;
                    }
                    bool success = sys.ApplyRegister(regType, registerID, MixerBus.Program, timingData, false);
                    return success ? StringCommandError.Success : StringCommandError.Execution;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception processing 'apply register to layer' command: " + ex.Message, TracingLevel.Error, this);
                    return StringCommandError.Execution;
                }
        }

        /// <summary>
        /// Handler for the 'Request Register List' (RRL) Command
        /// </summary>
        /// <param name="cmd">2-> Delimiter-separated list containing the requested registers</param>
        /// <param name="responseData"></param>
        /// <returns></returns>
        private StringCommandError rrl_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);

                // Parse the arguments, ensuring the client gave us valid values
                if (args == null || args.Length < 2)
                    return StringCommandError.ArgCount;
                // Valid strCmd = "RRL"+cmdDelimiter+regTypeID+cmdDelimiter+pageID+cmdDelimiter+startIndex+cmdDelimiter+maxCount

                int regTypeID;
                // RRL layout: "RRL <regTypeCode> [page] [start] [max] [maxLength]". Omitted parts
                // keep the defaults set here.
                if (!int.TryParse(args[1], out regTypeID))
                    return StringCommandError.ArgValue;
                int pageID = -1;
                int startIndex = 0;
                int maxCount = int.MaxValue;
                int maxLength = int.MaxValue;

                // Optional:  pass key page if not present, send 'em all
                if (args.Length > 2)
                {
                    if (!int.TryParse(args[2], out pageID))
                        return StringCommandError.ArgValue;
                }
                // Optional:  pass start/end if not present, send 'em all
                if (args.Length > 3)
                {
                    if (!int.TryParse(args[3], out startIndex))
                        return StringCommandError.ArgValue;
                }
                if (args.Length > 4)
                {
                    if (!int.TryParse(args[4], out maxCount))
                        return StringCommandError.ArgValue;
                }
                if (args.Length > 5)
                {
                    if (!int.TryParse(args[5], out maxLength))
                        return StringCommandError.ArgValue;
                }

                RegTypes regType = RegTypes.Still;
                if (!getRegTypeByLookupID(regTypeID, ref regType))
                    return StringCommandError.ArgValue;

                SortedList registers = sys.GetRegisterList(regType, pageID);
                if (registers == null)
                    return StringCommandError.ArgValue;

                // Fill up the responseData string with all the register data we were asked for
                StringBuilder regData = new StringBuilder();

                int sendCount = 0;
                // Positions before startIndex are skipped, and entries that are not Register
                // objects are skipped without being counted. The count goes in front after the
                // loop, in the same response shape as RBL.
                for (int i = 0; i < registers.Count; ++i)
                {
                    if (i < startIndex)
                        continue;
                    if (sendCount >= maxCount)
                        break;

                    int regID = (int)registers.GetKey(i);
                    Common.Register register = registers[regID] as Common.Register;
                    if (register != null)
                    {
                        regData.Append(cmdDelimiter[0]);
                        regData.Append(regID);
                        regData.Append(cmdDelimiter[0]);
                        regData.Append(stringEncode(register.Name, maxLength));
                        ++sendCount;
                    }
                }

                regData.Insert(0, sendCount.ToString());
                responseData = regData.ToString();
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in rrl_Handler: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for the 'Request Register Count' (RRC) Command
        /// </summary>
        /// <param name="cmd">regTypeID + cmdDelimiter + pageID</param>
        /// <param name="responseData"></param>
        /// <returns></returns>
        private StringCommandError rrc_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                // Valid strCmd = "RRC"+cmdDelimiter+regTypeID+cmdDelimiter+pageID

                // Parse the arguments, ensuring the client gave us valid values
                if (args == null || args.Length < 2)
                    return StringCommandError.ArgCount;

                // RRC answers with the number of registers of the given type. A page of -1, the
                // default when args[2] is absent, is what GetRegisterList receives when no page is
                // given.
                int regTypeID;
                if (!int.TryParse(args[1], out regTypeID))
                    return StringCommandError.ArgValue;
                int pageID = -1;
                if (args.Length > 2)
                {
                    int newPageID;
                    if (!int.TryParse(args[2], out newPageID))
                        return StringCommandError.ArgValue;
                    pageID = newPageID;
                }

                RegTypes regType = RegTypes.Still;
                if (!getRegTypeByLookupID(regTypeID, ref regType))
                    return StringCommandError.ArgValue;

                SortedList list = sys.GetRegisterList(regType, pageID);
                if (list == null)
                    return StringCommandError.ArgValue;

                responseData = list.Count.ToString();

                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in rrc_Handler: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError scr_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 2)
                    return StringCommandError.ArgCount;
                int scriptID;
                if (!int.TryParse(args[1], out scriptID))
                    return StringCommandError.ArgValue;

                // With "R" in any case, the number is a command-key register ID and is resolved to
                // its script through getScriptID. An unresolvable register gives ArgValue.
                if (args.Length > 2 && string.Compare(args[2], "R", true) == 0)
                {
                    scriptID = getScriptID(scriptID);
                    if (scriptID == -1)
                        return StringCommandError.ArgValue;
                }
                int cue = -1;
                // For the script last recalled by RSC, the cue tracked through ScriptRun is
                // returned.
                if (scriptID == lastScriptID)
                    cue = lastCueID;
                else
                {
                    // Otherwise the first non-background program layer whose last script is this
                    // one supplies the cue: its last element's StartCue plus LastCueOffset minus
                    // 1. Example: StartCue 10 and offset 3 give 12.
                    int layerCount = sys.GetLayerCount();
                    for (int i = 0; i < layerCount; ++i)
                    {
                        LayerBase layer = sys.GetLayer(MixerBus.Program, i);
                        if (layer != null)
                        {
                            ElementBase lastElement = layer.LastElement;
                            if (!layer.IsBackground && lastElement != null && layer.LastScript == scriptID)
                            {
                                cue = lastElement.StartCue + (layer.LastCueOffset - 1);
                                break;
                            }
                        }
                    }
                }

                // If no layer matches, "-1" is returned with Success.
                responseData = cue.ToString();
                return StringCommandError.Success;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception processing SCR command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError rar_handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 2)
                return StringCommandError.ArgCount;

            try
            {
            	// The decoded name is first looked up as a source. When no source has that name
            	// but the text is numeric, it is read as a program layer ID instead.
            	string srcName = stringDecode(args[1]);
            	InputConfig config = null;
            	Source src = sys.GetSource(srcName);
            	// execute on source present on I/O server
            	if (src != null)
                {
                    // A source without a configured input config (ID -1) uses the input config of
                    // the first non-background program layer currently showing that source.
                    if (src.InputConfigID != -1)
                        config = sys.GetInputConfig(src.InputConfigID);
                    else
                    {
                        int layerCount = sys.GetLayerCount();
                        for (int i = 0; i < layerCount; ++i)
                        {
                            LayerBase layer = sys.GetLayer(MixerBus.Program, i);
                            if (layer != null && !layer.IsBackground && layer.CurSource == srcName)
                            {
                                config = sys.GetInputConfigFromLayer(MixerBus.Program, i);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    int layerID;
                    if (isNumeric(srcName))
                    {
                        if (int.TryParse(srcName, out layerID))
                            config = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                    }
                }
                
                if( config == null )
                {
                	TraceQueue.Trace("Unable to find input configuration for specified source or layer: " + srcName, TracingLevel.Warning, this);
                	return StringCommandError.ArgValue;
                }
                // AspectRatio.ToString uses the current culture, so the decimal separator in the
                // response follows it.
                responseData = config.AspectRatio.ToString();
                return StringCommandError.Success;
            }
            catch( Exception ex )
            {
                TraceQueue.Trace("Exception processing Request Aspect Ratio command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }
        
        /// <summary>
        /// Handler for LAP external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError lap_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;

            try
            {
				// LAP layout: "LAP <pixelSpace> <snap> <layer> [layer...]". Background and missing
				// layers are skipped.
				int pixelSpaceID = int.Parse(args[1]);
                bool snapToPixelSpace = int.Parse(args[2]) == 1;
                for (int i = 3; i < args.Length; i++)
                {
				    int layerID = int.Parse(args[i]);
                    LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                    if (layer != null && !layer.IsBackground)
                    {
                        // Snap "1" re-shows the layer on the pixel space with its current
                        // keyframe. Any other value hides the layer and only reassigns it.
                        if (snapToPixelSpace)
                            sys.LiveShowLayer(MixerBus.Program, layerID, pixelSpaceID, sys.GetKeyFrameFromLayer(MixerBus.Program, layerID), false, false);
                        else
                        {
                            layer.IsVisible = false;
                            sys.AssignLayerToPixelSpace(layerID, pixelSpaceID);
                        }
                    }
                }
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                TraceQueue.Trace("Exception processing Layer Assign PixelSpace external command: " + ex.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for SAV external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError sav_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            // The save itself is in processSave, which is virtual so a subclass can change what
            // SAV does.
            return processSave();
        }


        /// <summary>
        /// Handler for RSC external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rsc_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            try   // Valid strCmd = "RSC" + CmdDelimeter + ScriptID + CmdDelimeter + CueID
            {
                if (args.Length < 3)
                {
                    log("Not enough Args ", TracingLevel.Error);
                    return StringCommandError.ArgCount;
                }

				int scriptID;
                if (!int.TryParse(args[1], out scriptID))
                    return StringCommandError.ArgValue;
                int cueID;
                if (!int.TryParse(args[2], out cueID))
                    return StringCommandError.ArgValue;

                // As in SCR, a trailing "R" makes the first number a command-key register resolved
                // with getScriptID.
                if (args.Length > 3 && string.Compare(args[3], "R", true) == 0)
                {
                    scriptID = getScriptID(scriptID);
                    if (scriptID == -1)
                        return StringCommandError.ArgValue;
                }

                ScriptFile script = sys.GetScriptFile(scriptID);
                if (script == null)
                    return StringCommandError.ArgValue;

                // Both the script and the cue must exist before anything is recorded or run.
                if (script.GetCueData(cueID) == null)
                    return StringCommandError.ArgValue;

                // The recall is recorded before RunScript, so ScriptRun events raised during this
                // run, including ones raised synchronously, already match lastScriptID and update
                // lastCueID.
                this.lastScriptID = scriptID;
                this.lastCueID = cueID;

                sys.RunScript(scriptID, cueID);
                return StringCommandError.Success;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in rsc Handler: " + e.Message, TracingLevel.Warning, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RPS Command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rps_Handler(string cmd, ref string responseData)
        {
            // Format:   RPS +cmdDelimiter+ stringDelimiter (0-max, default all)
            // this method returns an int:    0-100 % of copy complete.
            // This command determines whether the image copy from remote to local server has completed
            // The receiving media hub should query this command after sending images via file transfer
            // (the client is expected to wait for copies to complete before attempting to load or recall)

            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length == 0)
                return StringCommandError.ArgCount;

            try
            {
                // args[1] is an optional length limit for the encoded progress text. Without it
                // the text is not limited.
                int maxLength = int.MaxValue;
                if (args.Length > 1)
                    if (!int.TryParse(args[1], out maxLength))
                        return StringCommandError.ArgValue;

                int progressVal = DataIOProcessor.PercentComplete;
                string progressText = DataIOProcessor.ProgressString;
                // The response is the percentage followed by a space and the encoded progress
                // text.
                responseData = string.Format("{0} {1}", progressVal, stringEncode(progressText, maxLength));
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception getting DataIOProcessor progress: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler RLS external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rls_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 2)
                    return StringCommandError.ArgCount;

                int layerID;
                if (!int.TryParse(args[1], out layerID))
                    return StringCommandError.ArgValue;
                
                LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                if (layer == null || layer.IsBackground)
                    return StringCommandError.ArgValue;

                // An empty current source returns Empty, with no response text.
                string srcName = layer.CurSource;
                if (string.IsNullOrEmpty(srcName))
                    return StringCommandError.Empty;

                int regID = -1;

                // The source register ID is found by an exact, case-sensitive name match. The
                // response is the encoded name, the delimiter, and the register ID, or -1 when no
                // register matches.
                SortedList registers = sys.GetRegisterList(RegTypes.Source);
                foreach (int registerID in registers.Keys)
                {
                    Common.Register reg = registers[registerID] as Common.Register;
                    if (reg != null && string.Compare(srcName, reg.Name) == 0)
                    {
                        regID = registerID;
                        break;
                    }
                }

                responseData = string.Format("{0}{1}{2}", stringEncode(srcName), cmdDelimiter[0], regID);
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception processing RLS command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RLK external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rlk_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 2)
                    return StringCommandError.ArgCount;

                int layerID;
                if (!int.TryParse(args[1], out layerID))
                    return StringCommandError.ArgValue;

                bool normalized = false;
                if (args.Length > 2)
                {
                    // "n" or "normalize", in any case, requests the rectangle at full scale.
                    if (args[2].ToLower() == "n" || args[2].ToLower() == "normalize")
                        normalized = true;
                }

                LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                if (layer == null || layer.IsBackground)
                    return StringCommandError.ArgValue;
                KeyFrame kf = layer.KeyFrame;
                if (kf == null)
                    return StringCommandError.ArgValue;

                Rectangle rect = layer.GetAbsoluteRectangle();

                // On a scaled pixel space with normalization requested, the rectangle is measured
                // again on a temporary layer. That layer has the same origin, scale 1, and the
                // size of the program pixel space for that ID. When no program pixel space exists,
                // the scaled rectangle is reported.
                if (layer.PixelSpace != null && layer.PixelSpace.Scale != 1f)
                {
                    if (normalized)
                    {
                        PixelSpace psRef = sys.GetProgramPixelSpace(layer.PixelSpace.ID);
                        if (psRef != null)
                        {
                            PixelSpace fullScalePS = new PixelSpace(layer.PixelSpace);
                            fullScalePS.Scale = 1f;
                            fullScalePS.Rect = new Rectangle() { X = layer.PixelSpace.Rect.X, Y = layer.PixelSpace.Rect.Y, Width = psRef.Rect.Width, Height = psRef.Rect.Height };
                            LayerBase normalLayer = new LayerBase(-1);
                            normalLayer.ApplyPixelSpace(fullScalePS);
                            normalLayer.ApplyKeyFrame(layer.KeyFrame);
                            normalLayer.ApplyInputConfig(layer.InputConfig);
                            normalLayer.AspectRatio = layer.AspectRatio;
                            rect = normalLayer.GetAbsoluteRectangle();
                        }
                    }
                }

                // The soft outside edges form a bit mask: top 1, bottom 2, left 4, right 8.
                // Example: top and left soft gives 5.
                byte edges = 0;
                if (kf.BorderOutsideSoftTop)
                    edges |= 0x01;
                if (kf.BorderOutsideSoftBottom)
                    edges |= 0x02;
                if (kf.BorderOutsideSoftLeft)
                    edges |= 0x04;
                if (kf.BorderOutsideSoftRight)
                    edges |= 0x08;
                
                // Off, Offset and Mirror are reported as 0, 1 and 2. Any other clone mode is
                // reported as 0.
                byte cloneMode = 0;
                if (kf.CloneMode == CloneMode.Off)
                    cloneMode = 0;
                else if (kf.CloneMode == CloneMode.Offset)
                    cloneMode = 1;
                else if (kf.CloneMode == CloneMode.Mirror)
                    cloneMode = 2;

                byte cropMode = 0;
                if (kf.CropAnchor == CropAnchorTypes.InputCenter)
                    cropMode = 0;
                else if (kf.CropAnchor == CropAnchorTypes.WindowCenter)
                    cropMode = 1;

                // The response is 33 fields, each followed by the first delimiter character, so it
                // ends with a trailing delimiter. Fields are listed in the order appended below,
                // and clients read them by position.
                char delimit = cmdDelimiter[0];
                StringBuilder kfData = new StringBuilder();
                kfData.AppendFormat("{0}{1}", kf.HPos, delimit);
                kfData.AppendFormat("{0}{1}", kf.VPos, delimit);
                kfData.AppendFormat("{0}{1}", rect.X, delimit);
                kfData.AppendFormat("{0}{1}", rect.Y, delimit);
                kfData.AppendFormat("{0}{1}", rect.Width, delimit);
                kfData.AppendFormat("{0}{1}", rect.Height, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderThickness, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderRed, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderGreen, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderBlue, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderLumaOSLeft, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderLumaOSTop, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderInsideSoftness, delimit);
                kfData.AppendFormat("{0}{1}", kf.BorderOutsideSoftness, delimit);
                kfData.AppendFormat("{0}{1}", edges, delimit);
                kfData.AppendFormat("{0}{1}", kf.ShadowHOffset, delimit);
                kfData.AppendFormat("{0}{1}", kf.ShadowVOffset, delimit);
                kfData.AppendFormat("{0}{1}", kf.ShadowHSize, delimit);
                kfData.AppendFormat("{0}{1}", kf.ShadowSoftness, delimit);
                kfData.AppendFormat("{0}{1}", kf.ShadowTransparency, delimit);
                kfData.AppendFormat("{0}{1}", cloneMode, delimit);
                kfData.AppendFormat("{0}{1}", kf.CloneOffset, delimit);
                kfData.AppendFormat("{0}{1}", kf.LeftCrop, delimit);
                kfData.AppendFormat("{0}{1}", kf.RightCrop, delimit);
                kfData.AppendFormat("{0}{1}", kf.TopCrop, delimit);
                kfData.AppendFormat("{0}{1}", kf.BottomCrop, delimit);
                kfData.AppendFormat("{0}{1}", cropMode, delimit);
                kfData.AppendFormat("{0}{1}", kf.AspectRatioOffset, delimit);
                kfData.AppendFormat("{0}{1}", kf.Zoom, delimit);
                kfData.AppendFormat("{0}{1}", kf.PanH, delimit);
                kfData.AppendFormat("{0}{1}", kf.PanV, delimit);
                kfData.AppendFormat("{0}{1}", layer.PixelSpace == null ? -1 : layer.PixelSpace.ID, delimit);
                // Transparency is reported inverted, so a stored 0 is sent as 255.
                kfData.AppendFormat("{0}{1}", 255 - layer.Transparency, delimit);
                responseData = kfData.ToString();                
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception processing RLK command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for LCC external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError lcc_Handler(string cmd, ref string responseData)
        {
            // Valid strCmd = "LCC"+cmdDelimiter+layerID+cmdDelimiter+cloneMode+cmdDelimiter+pixelOffset+cmdDelimiter+absolute
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 3)
                    return StringCommandError.ArgCount;

                int layerID;
                if (!int.TryParse(args[1], out layerID))
                    return StringCommandError.ArgValue;

                // Enum.Parse is case-sensitive and accepts a CloneMode name or number. An unknown
                // mode throws and gives Execution.
                CloneMode cloneMode = (CloneMode)Enum.Parse(typeof(CloneMode), args[2]);

                bool calcOffset = false;
                float cloneOffset = 0f;

                // An offset is computed only for Offset mode when args[3] is present. Otherwise
                // the keyframe keeps its current offset.
                if (cloneMode == CloneMode.Offset && args.Length > 3)
                {
                    bool newMode = true;
                    if (args.Length > 4 && args[4] == "0")
                        newMode = false;

                    // By default args[3] is a relative offset used as is. When args[4] is "0" it
                    // is a pixel offset from the layer's center instead. Example: full width 1920
                    // and 480 pixels give (960 + 480) * 2 / 1920 - 1 = 0.5.
                    if (newMode)
                    {
                        if (!float.TryParse(args[3], out cloneOffset))
                            return StringCommandError.ArgValue;
                        calcOffset = true;
                    }
                    else
                    {
                        int offsetInPixels;
                        if (!int.TryParse(args[3], out offsetInPixels))
                            return StringCommandError.ArgValue;
                        
                        LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                        if (layer == null || layer.PixelSpace == null)
                            return StringCommandError.ArgValue;

                        float fullWidth = layer.PixelSpace.Rect.Width / layer.PixelSpace.Scale;
                        cloneOffset = convertAbsoluteToRelative((fullWidth / 2f) + offsetInPixels, fullWidth);
                        
                        calcOffset = true;
                    }
                }

                KeyFrame kf = sys.GetKeyFrameFromLayer(MixerBus.Program, layerID);
                if (kf == null)
                    return StringCommandError.ArgValue;

                kf.CloneMode = cloneMode;
                if (calcOffset)
                    kf.CloneOffset = cloneOffset;
                
                sys.ApplyKeyFrame(MixerBus.Program, layerID, kf);
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception processing LCC command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RCS external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rcs_Handler(string cmd, ref string responseData)
        {
            // RCS cmdDelimiter layer -->  returns LayerID inputConnector connectionStatus
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);
                if (args == null || args.Length < 2)
                    return StringCommandError.ArgCount;
				int layerID;
				if (!int.TryParse(args[1], out layerID))
					return StringCommandError.ArgValue;
                LayerBase layer = sys.GetLayer(MixerBus.Program, layerID);
                if (layer == null || layer.IsBackground)
                    return StringCommandError.ArgValue;
                InputConfig inputConfig = sys.GetInputConfigFromLayer(MixerBus.Program, layerID);
                if( inputConfig == null )
                	return StringCommandError.ArgValue;
                // Only LayerSpider layers carry a connection status. Every other layer type is
                // reported as Disconnected.
                ConnectionStatus conStatus = layer is LayerSpider 
                	? ((LayerSpider)layer).ConnectionStatus
                    : ConnectionStatus.Disconnected;
                
                // The response is the layer ID, the connector as a number and the status as a
                // number, separated by spaces.
                StringBuilder sb = new StringBuilder();
                // Construct response data string.
                sb.AppendFormat("{0} {1} {2}", layer.LayerID, (int)inputConfig.Connector, (int)conStatus);
                responseData = sb.ToString();
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception processing RIC command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for DCK external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError dck_Handler(string cmd, ref string responseData)
        {
            try
            {
                string[] args = cmd.Split(cmdDelimiter, maxArgCount);

                if (args == null || args.Length < 2)
                    return StringCommandError.ArgCount;

                int registerID;
                if (!int.TryParse(args[1], out registerID))
                    return StringCommandError.ArgValue;

                // Without an "r" third part, the number is a command key ID. It is converted to
                // the register ID as 1000 times the page plus the key number; for example page 2,
                // key 15 gives 2015. With "r" it is taken as the register ID directly.
                if (args.Length < 3 || string.Compare(args[2], "r", true) != 0)
                {
                    // default legacy mode
                    // array key identifier vs. registerID
                    CommandKey cmdKey = sys.GetCommandKey(registerID);
                    if (cmdKey == null)
                        return StringCommandError.ArgValue;

                    registerID = (1000 * cmdKey.Page) + cmdKey.KeyID;
                }

                    // Tell the manager to delete the key
                bool ret = sys.RemoveRegisterIDAndData(RegTypes.CmdKey, new int[]{registerID});

                // A false result from the removal is reported as Empty, not as an error.
                return ret ? StringCommandError.Success : StringCommandError.Empty;
            }
            catch (System.Exception ex)
            {
                log("Exception processing DCK command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for LCK external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError lck_Handler(string cmd, ref string responseData)
        {
            // Learns a new Command Key
            // Valid strCmd = "LCK"+cmdDelimiter+absolute+cmdDelimiter+name+cmdDelimiter+keyID+cmdDelimiter+mode+cmdDelimiter+cut
            // responseData on success = ID + " " + ScriptID
            try
            {
                String[] args = cmd.Split(cmdDelimiter, maxArgCount);

                if (args == null || args.Length < 6)
                    return StringCommandError.ArgCount;

                // Only "1" means absolute. Mode 1 reverses, 2 records, 3 does both, and any other
                // value does neither. Cut is on only for "1".
                bool absolute = args[1] == "1";
                string name = stringDecode(args[2]);
                // int.Parse throws on a non-numeric key ID, which gives Execution here rather than
                // ArgValue.
                int keyID = int.Parse(args[3]);

                bool reverse = args[4] == "1" || args[4] == "3";
                bool record = args[4] == "2" || args[4] == "3";

                bool cut = args[5] == "1";

                // The key ID packs page and position: 2015 gives page 2, key 15.
                int pageID = keyID / 1000;
                int localArrayID = keyID % 1000;
                CommandKeyScript key = sys.LearnCommandKey(name, pageID, localArrayID, reverse, record, absolute, cut);
                if (key == null)
                    return StringCommandError.Execution;

                // A page that does not yet exist is created with the name "Page " followed by the
                // page number plus one, so page 2 is named "Page 3".
                SortedList pages = sys.GetCommandKeyPages();
                if (!pages.ContainsKey(pageID))
                    sys.SetCommandKeyPage(pageID, "Page " + (pageID + 1));
                responseData = string.Format("{0} {1}", key.ID, key.ScriptID);
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception processing LCK command: " + ex.Message);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for RPD external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError rpd_Handler(string cmd, ref string responseData)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                PixelSpaceSortedList psList = sys.PixelSpaces;

                // The response is the pixel space count, then for each one: ID, encoded name,
                // encoded file names of the last and next background stills, X, Y, width, height
                // and RenewMasterFrameID, each preceded by the delimiter.
                sb.Append(psList.Count);
                foreach (PixelSpace ps in sys.PixelSpaces.Values)
                    sb.AppendFormat("{0}{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}", cmdDelimiter[0], ps.ID, stringEncode(ps.Name), stringEncode(Path.GetFileName(ps.LastBackgroundStill)), stringEncode(Path.GetFileName(ps.NextBackgroundStill)), ps.Rect.X, ps.Rect.Y, ps.Rect.Width, ps.Rect.Height, ps.RenewMasterFrameID); 

                responseData = sb.ToString();
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception in RPD Handler: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        private StringCommandError rpm_Handler(string cmd, ref string responseData)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                PreviewPixelSpaceSortedList previewPSList = sys.PreviewPixelSpaces;

                int numPreviewPixelSpaces = 0;
                // Each entry maps a program pixel space ID to its preview pixel space ID. Pairs
                // where either pixel space is missing are left out of the response and the count.
                foreach (int programPixelSpaceID in previewPSList.Keys)
                {
                    int previewPixelSpaceID = previewPSList[programPixelSpaceID];
                    PixelSpace programPS = sys.GetPixelSpace(programPixelSpaceID);
                    PixelSpace previewPS = sys.GetPixelSpace(previewPixelSpaceID);
                    if (programPS != null && previewPS != null)
                    {
                        ++numPreviewPixelSpaces;
                        sb.AppendFormat("{0}{1}{0}{2}{0}{3}", cmdDelimiter[0], programPixelSpaceID, previewPixelSpaceID, previewPS.Scale);
                    }
                }
                // The count is inserted at the front once known, followed by triples of program
                // ID, preview ID and preview scale.
                sb.Insert(0, numPreviewPixelSpaces);
                responseData = sb.ToString();
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception in RPM Handler: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for LAC external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError lac_handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 4)
                return StringCommandError.ArgCount;

            try
            {
                int alignmentCode;
                if (!int.TryParse(args[1], out alignmentCode))
                    return StringCommandError.ArgValue;
                
                AlignmentEffect alignmentEffect;
                // Codes not in alignmentEffectLookup give ArgValue before the other arguments are
                // parsed.
                if (alignmentEffectLookup.ContainsKey(alignmentCode))
                    alignmentEffect = alignmentEffectLookup[alignmentCode];
                else
                    return StringCommandError.ArgValue;

                int transitionTime;
                if (!int.TryParse(args[2], out transitionTime))
                    return StringCommandError.ArgValue;

                // A transition time below 1 is raised to 1, as TRN does with its duration.
                if (transitionTime < 1)
                    transitionTime = 1;

                List<int> layers = new List<int>();
                for (int i = 3; i < args.Length; ++i)
                {
                    int layerID;
                    if (!int.TryParse(args[i], out layerID))
                        return StringCommandError.ArgValue;
                    layers.Add(layerID);
                }

                sys.ApplyLayerAlignment(new LayerAlignmentOptions(alignmentEffect, layers, false, transitionTime));
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
                log("Exception applying layer alignemnt: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for Zoom Pan Adjust (ZPA) external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError zpa_handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 6)
                return StringCommandError.ArgCount;
            
            try
            {
            	// Only "0" means absolute. Any other value adds the zoom and pan values to the
            	// current ones.
            	CommandRecallMode recallMode = ((args[1] == "0") ? CommandRecallMode.Absolute : CommandRecallMode.Relative);
                float zoom;
                if( !float.TryParse(args[2], out zoom) )
                	return StringCommandError.ArgValue;
				int hPan;
                if( !int.TryParse(args[3], out hPan) )
                	return StringCommandError.ArgValue;
                int vPan;
                if( !int.TryParse(args[4], out vPan) )
                	return StringCommandError.ArgValue;
                int layerID;
                if( !int.TryParse(args[5], out layerID) )
                	return StringCommandError.ArgValue;
                
                KeyFrame kf = sys.GetKeyFrameFromLayer( MixerBus.Program, layerID );
                if( kf == null )
                	return StringCommandError.ArgValue;
                
                if( recallMode == CommandRecallMode.Absolute )
                {
                	kf.Zoom = zoom;
                	kf.PanH = hPan;
                	kf.PanV = vPan;
                }
                else
                {
                	kf.Zoom += zoom;
                	kf.PanH += hPan;
                	kf.PanV += vPan;
                }

                // ensure zoom boundaries and pan boundaries are set property
                if (kf.Zoom < 0f)
            		kf.Zoom = 0f;
            	if (kf.Zoom > 20f)
            		kf.Zoom = 20f;
            	if (kf.PanH < -2048)
            		kf.PanH = -2048;
            	if (kf.PanH > 2048)
            		kf.PanH = 2048;
            	if (kf.PanV < -2048)
            		kf.PanV = -2048;
            	if (kf.PanV > 2048)
            		kf.PanV = 2048;
            	
                sys.ApplyKeyFrame(MixerBus.Program, layerID, kf, false);
                return StringCommandError.Success;
            }
            catch (System.Exception ex)
            {
            	log("Exception in Zoom/Pan Adjust handler: " + ex.Message, TracingLevel.Error);
            	return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for LSO external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError lso_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 3)
                return StringCommandError.ArgCount;

            try
            {
                for (int i = 2; i < args.Length; i++)
                    if (!isNumeric(args[i]))
                        return StringCommandError.ArgValue;

                // Path.Combine returns the decoded name unchanged when it is rooted, and a name
                // containing ".." can resolve outside ImageFolder. isWithinFolder compares full
                // paths, so both cases give ArgValue, as does a file that does not exist.
                string filename = Path.Combine(sys.ImageFolder, stringDecode(args[1]));
                if (!isWithinFolder(sys.ImageFolder, filename))
                    return StringCommandError.ArgValue;
                if (!File.Exists(filename))
                    return StringCommandError.ArgValue;
                int outputID;
                if (!int.TryParse(args[2], out outputID))
                    return StringCommandError.ArgValue;
                // The output is looked up with GetHardwareOutput. An ID with no output gives
                // ArgValue.
                OutputBase output = sys.GetHardwareOutput(outputID);// outputID is not physical output ID
                if (output == null)
                    return StringCommandError.ArgValue;
                // HPT implementation
                if (output is OutputBaseDX4)
                {
                    // DX4 outputs need a fourth part choosing sub-output 0 to 3. Other outputs
                    // ignore any extra part.
                    if (args.Length < 4)
                        return StringCommandError.ArgCount;
                    int index;
                    if (!int.TryParse(args[3], out index))
                        return StringCommandError.ArgValue;
                    if (index < 0 || index > 3)
                        return StringCommandError.ArgValue;

                    sys.LoadStillOnDX4Output(outputID, index, filename);
                    return StringCommandError.Success;
                }
                else
                {
                    sys.LoadStillOnOutput(outputID, filename);
                    return StringCommandError.Success;
                }
            }
            catch (System.Exception ex)
            {
                log("Exception loading still to output: " + ex.Message, TracingLevel.Error);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for CSO external command
        /// </summary>
        /// <param name="cmd">Command to Process</param>
        /// <param name="responseData">Response Data String</param>
        /// <returns></returns>
        private StringCommandError cso_Handler(string cmd, ref string responseData)
        {
            string[] args = cmd.Split(cmdDelimiter, maxArgCount);
            if (args == null || args.Length < 2)
                return StringCommandError.ArgCount;

            try
            {
				int outputID;
                if( !int.TryParse(args[1], out outputID) )
                	return StringCommandError.ArgValue;
                OutputBase output = sys.GetHardwareOutput(outputID);
                if (output == null)
                    return StringCommandError.ArgValue;

                if (output is OutputBaseDX4)
                {
                    // On a DX4 output a given index clears that sub-output's still. Without an
                    // index, all four, 0 to 3, are cleared.
                    if (args.Length >= 3)
                    {
                        // clear still on the specified index
                        int index;
                        if (!int.TryParse(args[2], out index))
                            return StringCommandError.ArgValue;

                        sys.ClearStillOnDX4Output(outputID, index);
                    }
                    else
                    {
                        // clear all stills
                        for (int i = 0; i < 4; ++i)
                            sys.ClearStillOnDX4Output(outputID, i);
                    }
                }
                else
                {
                    sys.ClearStillOnOutput(outputID);
                }

                return StringCommandError.Success;
            }
            catch
            {
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Handler for the restart command
        /// </summary>
        /// <param name="mode">Restart mode to process</param>
        /// <returns></returns>
        protected override StringCommandError processRestart(RestartMode mode)
        {
            try
            {
                // A manager restart shuts the system down, runs Post and then AppInit, in that
                // order, all on the calling thread. Other modes go to the base implementation.
                if (mode == RestartMode.RestartSystemMgr)
                {
                    sys.Shutdown(false);
                    sys.Post();
                    sys.AppInit();
                    return StringCommandError.Success;
                }
                else if (mode == RestartMode.RestartServerApp)
                {
                    sys.PerformShutdownApplication();
                    return StringCommandError.Success;
                }
                else
                {
                    return base.processRestart(mode);
                }
            }
            catch(System.Exception shutdownExp)
            {
                string msg = "Exception processing restart command: " + shutdownExp.Message;
                TraceQueue.Trace(msg, TracingLevel.Error, this);
                return StringCommandError.Execution;                
            }
        }

        /// <summary>
        /// Resolves a command-key register ID to the script it runs. It returns -1 when there is no
        /// manager, no register, or the key is not a script key, and callers treat -1 as ArgValue.
        /// </summary>
        protected int getScriptID(int registerID)
        {
            if (sys == null)
                return -1;

            Register reg = sys.RegDataMap.GetRegister(RegTypes.CmdKey, registerID);
            if (reg == null)
                return -1;

            CommandKeyScript cmdKey = sys.GetCommandKey(reg.LookupID) as CommandKeyScript;
            if (cmdKey == null)
                return -1;

            return cmdKey.ScriptID;
        }

        /// <summary>
        /// Both paths are made absolute, and the base gets a trailing separator, so a folder named
        /// Images does not match a sibling such as Images2. An empty folder means the current
        /// directory. The comparison ignores case.
        /// </summary>
        private static bool isWithinFolder(string folder, string path)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the lowest layer number below layerCount that is neither assigned nor
        /// unavailable, or -1 when none is left. Example: used [0, 2] and reserved [1] give 3.
        /// </summary>
        private int getUnusedLayer(IList<int> usedLayers, int layerCount, List<int> reservedLayers)
        {
            for (int i = 0; i < layerCount; ++i)
            {
                if (!usedLayers.Contains(i) && !reservedLayers.Contains(i))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Messages reach the base logger only after Startup and only while the config file's
        /// StringCommandAlerts is on. Before Startup both overloads drop everything.
        /// </summary>
        protected override void log(string msg)
        {
			if (sys != null && sys.ConfigFile.StringCommandAlerts)
				base.log(msg);
        }

        protected override void log(string msg, TracingLevel level)
        {
            if (sys != null && sys.ConfigFile.StringCommandAlerts)
                base.log(msg, level);
        }
        #endregion
        #endregion

        #region helper methods
        /// <summary>
        /// Execution of SAV command
        /// </summary>
        /// <returns></returns>
        protected virtual StringCommandError processSave()
        {
            try
            {
                // Any exception from Save is traced and reported as Execution.
                sys.Save();
                return StringCommandError.Success;
            }
            catch (System.Exception sysSaveException)
            {
                TraceQueue.Trace("Exception saving systemMgr: " + sysSaveException.Message, TracingLevel.Error, this);
                return StringCommandError.Execution;
            }
        }

        /// <summary>
        /// Maps a relative position in -1..1 to pixels in 0..size, with the cast truncating toward
        /// zero. Example: with size 1920, -1 gives 0, 0 gives 960 and 0.5 gives 1440.
        /// </summary>
        protected int convertRelativeToPixel(float position, int widthOrHeight)
        {
            return (int)(((1 + position) * widthOrHeight) / 2f);
        }

        /// <summary>
        /// The inverse mapping, from pixels in 0..size to -1..1. Example: 480 of 1920 gives -0.5. A
        /// size of 0 produces an infinite or NaN float instead of an exception.
        /// </summary>
        protected float convertAbsoluteToRelative(float position, float widthOrHeight)
        {
            return ((position * 2) / widthOrHeight) - 1;
        }

        /// <summary>
        /// Given a regTypeID as specified by the API, attempts to fill in the regType variable with the corresponding
        /// RegTypes enum value
        /// </summary>
        /// <param name="regTypeID">The regTypeID specified by the client</param>
        /// <param name="regType">If the lookup is successful, this is filled with the corresponding RegTypes enum value</param>
        /// <returns>true if successful, false if not</returns>
        protected bool getRegTypeByLookupID(int regTypeID, ref RegTypes regType)
        {
            // Only codes 0, 1, 4, 5, 6, 7 and 10 are mapped. Any other code returns false and
            // leaves regType unchanged, and the callers return ArgValue.
            switch (regTypeID) // note that these are defined in the API
            {
                case 0:
                    regType = RegTypes.Effect;
                    return true;
                case 1:
                    regType = RegTypes.DDR;
                    return true;
                case 4:
                    regType = RegTypes.CmdKey;
                    return true;
                case 5:
                    regType = RegTypes.Treat;
                    return true;
                case 6:
                    regType = RegTypes.Source;
                    return true;
                case 7:
                    regType = RegTypes.FuncKey;
                    return true;
                case 10:
                    regType = RegTypes.Still;
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
