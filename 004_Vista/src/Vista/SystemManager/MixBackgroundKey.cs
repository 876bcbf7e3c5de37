/*
 * Function key that starts a background mix through SystemMgr.TransitionBackground, but only when
 * both background layers exist and neither is part-way through a fade. Every rejected case returns
 * without side effects, and most of them trace a warning.
 */
using System;
using Vista.SystemManager;
using Vista.Diagnostics;

namespace Vista.SystemManager
{
    [Serializable]
    public class MixBackgroundKey : FunctionKey
    {
        /// <summary>
        /// Passed on to TransitionBackground after clamping; values of zero or below become 1.
        /// </summary>
        public int Duration = 60;
        public MixBackgroundKey()
            : base("Mix BG", false)
        {

        }

        public override void Execute(SystemMgr sys, FunctionKeyArgs args)
        {
            // A null system, or one without a background mixer, makes the key do nothing and trace
            // nothing.
            if (sys != null)
            {
                BackgroundImageMixer bg = sys.BackgroundImageMixer;
                if (bg != null)
                {
                    FenvoRix.LayerBase pvw = sys.GetLayer(bg.PreviewLayer);
                    FenvoRix.LayerBase pgm = sys.GetLayer(bg.ProgramLayer);
                    if (pvw == null || pgm == null)
                    {
                        TraceQueue.Trace("Unable to transition because background layer(s) are null", 
                            TracingLevel.Warning, this);
                        return;
                    }
                    // Only the end values 0 and 255 count as settled. Any value in between, such
                    // as 128, is taken as a mix already running and cancels this key.
                    if ((pvw.Transparency != 0) && (pvw.Transparency != 255))
                    {
                        TraceQueue.Trace(string.Format("Background is already transitioning (pvw={0}).  Function key cancelled.", pvw.Transparency), 
                            TracingLevel.Warning, this);
                        return;
                    }
                    if ((pgm.Transparency != 0) && (pgm.Transparency != 255))
                    {
                        TraceQueue.Trace(string.Format("Background is already transitioning (pgm={0}).  Function key cancelled.", pgm.Transparency),
                            TracingLevel.Warning, this);
                        return;
                    }


                    // The clamp stops a zero or negative duration from reaching the transition: 0
                    // or -5 both become 1.
                    int duration = (Duration <= 0) ? 1 : Duration;
                    sys.TransitionBackground(duration);
                }
            }
        }
    }
}
