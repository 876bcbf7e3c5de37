using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenvoRix;
using FenvoRix.TestPatterns;
using SkiaSharp;
using Vista.Diagnostics;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        public void AsserInputHotPlug(AccessType t, MixerBus bus, int layerID)
        {
            trace("SMC Call to 'AsserInputHotPlug'.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.AsserInputHotPlug(bus, layerID);

            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.AsserInputHotPlug(bus, layerID);
                }
                catch
                {
                    trace("SMC Exception 'AsserInputHotPlug' to Remote SystemMgr", TracingLevel.Error, this);
                }
            }
        }

        public void ResetInput(AccessType t, MixerBus bus, int layerID)
        {
            trace("SMC Call to 'ResetInput'.", TracingLevel.Information, this);
            if (t == AccessType.Local || t == AccessType.Both || !IsConnected)
                localSystemMgr.ResetInput(bus, layerID);

            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    remoteSystemMgr.ResetInput(bus, layerID);
                }
                catch
                {
                    trace("SMC Exception 'ResetInput' to Remote SystemMgr", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// The widest input the source may have at the current VI height; 0 (no limit) when it is
        /// unknown. Both asks the remote manager, falling back to the local one.
        /// </summary>
        public int GetInputMaxHActive(AccessType t, string sourceName)
        {
            trace("SMC Call to 'GetInputMaxHActive'.", TracingLevel.Information, this);
            if ((t == AccessType.Remote || t == AccessType.Both) && IsConnected)
            {
                try
                {
                    return remoteSystemMgr.GetInputMaxHActive(sourceName);
                }
                catch
                {
                    trace("SMC Exception 'GetInputMaxHActive' to Remote SystemMgr", TracingLevel.Error, this);
                }
            }
            return localSystemMgr.GetInputMaxHActive(sourceName);
        }

        /// <summary>
        /// Draws the test pattern at the input's active size (1920x1080 when no layer shows the
        /// input) and, with load set, loads it as the still of each program layer the input is
        /// shown on. With saveToStillList set it is kept in the image folder as fileName (a
        /// suggested name when none is given).
        /// </summary>
        public void GenerateTestPatternForInput(AccessType t, TestPatternData data, int inputID, bool load, bool saveToStillList, string fileName)
        {
            trace("SMC Call to 'GenerateTestPatternForInput'.", TracingLevel.Information, this);
            if (data == null)
                return;

            try
            {
                List<DrawingKeyFrame> layers = getLayersShowingInput(inputID);
                DrawingKeyFrame sized = layers.FirstOrDefault(l => l.HActive > 0 && l.VActive > 0);
                int width = sized == null ? 1920 : sized.HActive;
                int height = sized == null ? 1080 : sized.VActive;

                using (SKBitmap pattern = new TestPatternGenerator().GetBitmap(new TestPattern(data), width, height))
                {
                    string file = saveToStillList
                        ? Path.Combine(ImageFolder, string.IsNullOrEmpty(fileName) ? GetSuggestedTestPatternFileName(t) : Path.GetFileName(fileName))
                        : Path.Combine(testPatternFolder(), Guid.NewGuid().ToString("N") + ".png");
                    writeTestPattern(pattern, file);

                    if (load)
                    {
                        foreach (DrawingKeyFrame layer in layers)
                            LoadStillOnLayer(t, MixerBus.Program, layer.LayerID, file);
                    }
                }
            }
            catch (Exception e)
            {
                trace("SMC Exception in 'GenerateTestPatternForInput': " + e.Message, TracingLevel.Error, this);
            }
        }

        /// <summary>Clears the still of each program layer the input is shown on, which brings the input back.</summary>
        public void ClearTestPatternOnInput(AccessType t, int inputID)
        {
            trace("SMC Call to 'ClearTestPatternOnInput'.", TracingLevel.Information, this);
            List<int> layerIDs = getLayersShowingInput(inputID).Select(l => l.LayerID).ToList();
            if (layerIDs.Count > 0)
                ClearStill(t, layerIDs);
        }

        /// <summary>The program layers whose source comes in on the input.</summary>
        private List<DrawingKeyFrame> getLayersShowingInput(int inputID)
        {
            DrawingData data = DrawingData;
            if (data == null || inputID < 0)
                return new List<DrawingKeyFrame>();
            return data.DrawingKeyFrames.Values.Where(l => !l.IsBackground && l.CurrentInputID == inputID).ToList();
        }
    }
}
