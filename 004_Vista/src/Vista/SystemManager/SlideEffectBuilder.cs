/*
 * Turns slide layout entries into animation effects. BuildKeyFrame makes the target keyframe, and
 * BuildEffect wraps it in a SlideTargetDefinition. The effect is then built by the handler
 * registered for the transition type, which returns the keyframes leading into the target.
 * Handlers write MixDuration, and some also write durations or crop anchors on the definition and
 * its TargetKf, so the definition passed in is changed, and callers read MixDuration afterwards.
 * BuildReverseEffect plays a built effect backwards while keeping the order of its durations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager.CommandProcessor;

namespace Vista.SystemManager
{
    /// <summary>
    /// Defines a helper class to generate slide transition effects.
    /// </summary>
    public class SlideEffectBuilder
    {
        #region Inner Types

        /// <summary>
        /// Shape shared by every transition handler. A handler may change the slide it receives.
        /// </summary>
        private delegate Effect EffectHandler(SystemMgr sys, SlideTargetDefinition slide);

        #endregion

        #region Private Members

        /// <summary>
        /// Transition type to handler. Types without an entry, such as Remove, fall back to Cut in
        /// BuildEffect.
        /// </summary>
        SortedList<Net.SlideTransitionType, EffectHandler> builders;

        #endregion

        #region Construction

        /// <summary>
        /// Creates a new <see cref="SlideEffectBuilder"/> object.
        /// </summary>
        public SlideEffectBuilder()
        {
            // SortedList.Add throws on a duplicate key, so each type can be registered only once.
            builders = new SortedList<Net.SlideTransitionType, EffectHandler>();
            builders.Add(Net.SlideTransitionType.Ascend, buildAscend);
            builders.Add(Net.SlideTransitionType.Compress, buildCompress);
            builders.Add(Net.SlideTransitionType.CurveUp, buildCurveUp);
            builders.Add(Net.SlideTransitionType.Cut, buildCut);
            builders.Add(Net.SlideTransitionType.Descend, buildDescend);
            builders.Add(Net.SlideTransitionType.EaseIn, buildEaseIn);
            builders.Add(Net.SlideTransitionType.Expand, buildExpand);
            builders.Add(Net.SlideTransitionType.Fade, buildFade);
            builders.Add(Net.SlideTransitionType.FadedZoom, buildFadedZoom);
            builders.Add(Net.SlideTransitionType.Glide, buildGlide);
            builders.Add(Net.SlideTransitionType.Magnify, buildMagnify);
            builders.Add(Net.SlideTransitionType.RiseUp, buildRiseUp);
            builders.Add(Net.SlideTransitionType.SpiralIn, buildSpiralIn);
            builders.Add(Net.SlideTransitionType.Stretch, buildStretch);
            builders.Add(Net.SlideTransitionType.Zoom, buildZoom);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a <see cref="KeyFrame"/> object for the specified slide.
        /// </summary>
        /// <param name="sys">A reference to the root <see cref="SystemMgr"/>.</param>
        /// <param name="slide">The definition of the <see cref="KeyFrame"/> to build.</param>
        /// <returns>A reference to a new <see cref="KeyFrame"/>.</returns>
        public KeyFrame BuildKeyFrame(SystemMgr sys, Net.SlideLayoutEntry slide)
        {
            // The source aspect ratio is looked up first; for a still, this opens the image file.
            return BuildKeyFrame(sys, slide, getSourceAspectRatio(sys, slide));
            
        }

        public KeyFrame BuildKeyFrame(SystemMgr sys, Net.SlideLayoutEntry slide, float sourceAR)
        {
            if (sys == null || slide == null)
                return null;

            KeyFrame kf = new KeyFrame();
            // The thickness is doubled here and doubled again into HSize, so a border of 3 adds 12
            // to the width.
            kf.BorderThickness = slide.BorderThickness * 2;
            kf.BorderRed = slide.BorderColor.R;
            kf.BorderGreen = slide.BorderColor.G;
            kf.BorderBlue = slide.BorderColor.B;
            kf.ShadowHOffset = slide.ShadowOffset.X;
            kf.ShadowVOffset = slide.ShadowOffset.Y;
            kf.ShadowTransparency = slide.ShadowTransparency;
            kf.ShadowSoftness = 0;

            kf.HSize = slide.Size.Width + (kf.BorderThickness * 2);
            kf.HPos = slide.Position.X;
            kf.VPos = slide.Position.Y;
            // Calculate the aspect ratio offset.
            float slideAR = slide.Size.Width / (float)slide.Size.Height;
            // Example: a 400×300 slide has an aspect ratio of 1.333, so a 16:9 source (1.778)
            // gives an offset of about −0.444.
            kf.AspectRatioOffset = slideAR - sourceAR;

            return kf;
        }

        /// <summary>
        /// Builds an <see cref="Effect"/> object for the specified slide.
        /// </summary>
        /// <param name="sys">A reference to the root <see cref="SystemMgr"/>.</param>
        /// <param name="slide">The definition of the <see cref="Effect"/> to build.</param>
        /// <param name="pixelSpaceID">A reference to the <see cref="PixelSpace"/> on which the specified slide will be built.</param>
        /// <returns>A reference to a new <see cref="Effect"/>.</returns>
        public Effect BuildEffect(SystemMgr sys, Net.SlideLayoutEntry slide, int pixelSpaceID, out int mixOnDuration)
        {
            // The out value is set before any early return, so a caller gets 1 when no effect is built.
            mixOnDuration = 1;
            if (sys == null)
                return null;

            // Build the target kf, then build a target definition for this slide.
            KeyFrame kf = this.BuildKeyFrame(sys, slide);

            // The target keyframe goes into the definition as TargetKf, which the handlers copy or
            // change.
            SlideTargetDefinition target = SlideTargetDefinition.BuildForSource(sys, slide.SourceName, pixelSpaceID, kf);

            if (target == null)
            {
                TraceQueue.Trace("Failed to build slide target", TracingLevel.Warning, this);
                return null;
            }

            Effect effect = BuildEffect(sys, target);
            // MixDuration is read only after the handler ran, because most handlers overwrite it.
            mixOnDuration = target.MixDuration;
            return effect;
        }

        public Effect BuildEffect(SystemMgr sys, SlideTargetDefinition slide)
        {
            if (sys == null || slide == null)
                return null;

            EffectHandler builder;
            // An unregistered type uses the Cut handler.
            if (builders.ContainsKey(slide.TransitionType))
                builder = builders[slide.TransitionType];
            else
                builder = builders[Net.SlideTransitionType.Cut];

            // A null entry in the table also ends up with buildCut.
            if (builder == null)
            {
                TraceQueue.Trace("No transition handler available to generate effect: " + slide.TransitionType, TracingLevel.Warning, this);
                builder = buildCut;
            }

            // Durations are raised to at least 1 before the handler runs, and the target takes the
            // transition duration. A handler may still overwrite either value afterwards.
            if (slide.MixDuration < 1)
                slide.MixDuration = 1;
            if (slide.TransitionDuration < 1)
                slide.TransitionDuration = 1;

            slide.TargetKf.Duration = slide.TransitionDuration;

            return builder(sys, slide);
        }

        // source is in PS, pos is PS
        public Effect BuildReverseEffect(SystemMgr sys, SlideTargetDefinition slide)
        {
            // The mix duration is saved because the handler overwrites it, and it is restored
            // afterwards; Cut and Remove restore it as 1.
            int actualMixDur = slide.MixDuration;
            if (slide.TransitionType == Net.SlideTransitionType.Cut || slide.TransitionType == Net.SlideTransitionType.Remove)
                actualMixDur = 1;

            Effect retVal = BuildEffect(sys, slide);
            slide.MixDuration = actualMixDur;

            // Durations are copied in forward order and written back by position after the
            // reorder. Keyframes A(10), B(20) therefore become B(10), A(20), so the motion runs
            // backwards with the original timing slots.
            List<int> durs = new List<int>();
            foreach (KeyFrame kf in retVal.KeyFrames)
                durs.Add(kf.Duration);

            // Reverse all keyframe positions, while opacity durations are correct
            retVal.KeyFrames.Reverse();

            for (int x = 0; x < durs.Count; x++)
                ((KeyFrame)retVal.KeyFrames[x]).Duration = durs[x];

            return retVal;
        }

        private float getSourceAspectRatio(SystemMgr sys, Net.SlideLayoutEntry slide)
        {
            // This fallback stays when a still's file is missing, or when the source or its input
            // config can't be found or the source's InputConfigID is −1.
            float retVal = 1.333f; // Default SD ar.
            // If this is a still, load the image to get its actual size.
            if (slide.ContentType == Net.SlideContentType.Still)
            {
                if (!String.IsNullOrEmpty(slide.FullFilePath) && System.IO.File.Exists(slide.FullFilePath))
                {
                    // The image is opened only to read its size and is disposed of right away; for
                    // example, 1920×1080 gives 1.778.
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(slide.FullFilePath))
                    {
                        retVal = img.Width / (float)img.Height;
                    }
                }
            }
            else
            {
                Source src = sys.GetSource(slide.SourceName);
                if (src != null)
                {
                    if (src.InputConfigID != -1)
                    {
                        InputConfig ic = sys.GetInputConfig(src.InputConfigID);
                        if (ic != null)
                            retVal = ic.AspectRatio;
                    }
                }
            }
            return retVal;
        }

        private Effect buildFade(SystemMgr sys, SlideTargetDefinition slide)
        {
            // Fade reuses Cut's single target keyframe, then stretches its duration and the mix to
            // the full transition, so the change comes from mixing rather than movement.
            Effect retVal = buildCut(sys, slide);

            if (retVal == null || retVal.KeyFrames.Count == 0)
                return null;

            ((KeyFrame)retVal.KeyFrames[0]).Duration = slide.TransitionDuration;
            slide.MixDuration = slide.TransitionDuration;


            return retVal;
        }

        private Effect buildAscend(SystemMgr sys, SlideTargetDefinition slide)
        {
            // Ascend starts with VPos 0.25 above the target value and Descend 0.25 below it, and
            // both then move to the target.
            return verticalSlideIn(sys, slide, 0.25f);
        }

        private Effect buildDescend(SystemMgr sys, SlideTargetDefinition slide)
        {
            return verticalSlideIn(sys, slide, -0.25f);
        }

        private Effect verticalSlideIn(SystemMgr sys, SlideTargetDefinition slide, float vOffset)
        {
            // The copy is the start frame and TargetKf itself is the end frame, so later edits to
            // TargetKf change the effect's last frame.
            KeyFrame kf = new KeyFrame(slide.TargetKf);
            kf.VPos += vOffset;

            return new Effect() { KeyFrames = { kf, slide.TargetKf } };
        }

        // Starts with a width that differs from the target KF. We will need to
        // adjust the AR to account for the changing width.
        private Effect horizontalSlideIn(SystemMgr sys, SlideTargetDefinition slide, float initialWidthPercent)
        {
            KeyFrame kf = new KeyFrame(slide.TargetKf);

            float layerAR, finalWidth, incHeight;

            // Example: a 1920×1080 layer (ratio 1.778) with HSize 800 gives a height of 450.
            // Expand (0.75) makes HSize 600 and an adjusted ratio of 1.333, so the offset drops by
            // 0.444. Compress (2.25) makes 1800 and 4.0, so the offset rises by 2.222.
            layerAR = slide.LayerRect.Width / (float)slide.LayerRect.Height;

            finalWidth = kf.HSize;
            incHeight = finalWidth / layerAR;
            // Set the new width to the percentage specifified.
            kf.HSize = (int)(kf.HSize * initialWidthPercent);
            // Now, we need to adjust the AR...
            float adjAR = kf.HSize / (float)incHeight;

            kf.AspectRatioOffset -= (layerAR - adjAR);

            return new Effect() { KeyFrames = { kf, slide.TargetKf } };
        }

        private Effect buildZoom(SystemMgr sys, SlideTargetDefinition slide)
        {
            KeyFrame kf = new KeyFrame(slide.TargetKf);

            // Starts at a quarter of the target width, for example 800 to 200, with a one-frame
            // mix.
            kf.HSize = (int)(kf.HSize * .25f);

            Effect retVal = new Effect();
            retVal.KeyFrames.Add(kf);
            retVal.KeyFrames.Add(slide.TargetKf);
            slide.MixDuration = 1;

            return retVal;
        }

        private Effect buildFadedZoom(SystemMgr sys, SlideTargetDefinition slide)
        {
            Effect retVal = buildZoom(sys, slide);

            // Overrides the one-frame mix that buildZoom set, so the mix lasts the whole
            // transition.
            slide.MixDuration = slide.TransitionDuration;

            return retVal;
        }

        private Effect buildExpand(SystemMgr sys, SlideTargetDefinition slide)
        {
            return horizontalSlideIn(sys, slide, 0.75f);
        }

        private Effect buildCompress(SystemMgr sys, SlideTargetDefinition slide)
        {
            // Compress forces a one-frame mix. Expand keeps the mix value that BuildEffect already
            // clamped.
            slide.MixDuration = 1;
            return horizontalSlideIn(sys, slide, 2.25f);
        }

        private Effect buildEaseIn(SystemMgr sys, SlideTargetDefinition slide)
        {
            PixelSpace ps = sys.GetPixelSpace(slide.PixelSpaceID);
            if (ps == null)
            {
                TraceQueue.Trace("Failed to build ease in effect, because specified PixelSpace did not exist.", TracingLevel.Warning, this);
                return null;
            }

            // Maps the layer's left edge onto −1..1 across the pixel space: a layer at the left
            // edge of the pixel space gives −1, and one at its centre gives 0.
            float xAdj = (slide.LayerRect.Left - (float)ps.Rect.Left) / (ps.Rect.Width / 2.0f) - 1;

            Effect en = new Effect();

            KeyFrame kf = new KeyFrame(slide.TargetKf);
            kf.LeftCrop = 0.99f;
            // The start frame sits 0.1 to the right of that edge, with its left side almost fully
            // cropped.
            kf.HPos = xAdj + 0.1f;
            kf.CropAnchor = CropAnchorTypes.WindowCenter;
            en.KeyFrames.Add(kf);

            // Both frames share the window-centre crop anchor, so the crop opens around one point.
            slide.TargetKf.CropAnchor = CropAnchorTypes.WindowCenter;
            en.KeyFrames.Add(slide.TargetKf);

            // Clamping happened before the handler ran, so this mix duration of 0 is left as it
            // is.
            slide.MixDuration = 0;

            return en;
        }
        
        private Effect buildCut(SystemMgr sys, SlideTargetDefinition slide)
        {
            // Cut returns the target alone and forces its duration and the mix to 1, replacing the
            // transition duration set in BuildEffect.
            slide.MixDuration = 1;
            slide.TargetKf.Duration = 1;
            return new Effect() { KeyFrames = { slide.TargetKf } };
        }

        private Effect buildGlide(SystemMgr sys, SlideTargetDefinition slide)
        {
            KeyFrame kf = new KeyFrame(slide.TargetKf);
            // The start frame is 0.25 to the left and almost fully cropped from the right, both
            // anchored at the input centre.
            kf.HPos += -0.25f;
            kf.RightCrop = 0.99f;
            kf.CropAnchor = CropAnchorTypes.InputCenter;
            slide.TargetKf.CropAnchor = CropAnchorTypes.InputCenter;

            return new Effect() { KeyFrames = { kf, slide.TargetKf } };
        }

        private Effect buildCurveUp(SystemMgr sys, SlideTargetDefinition slide)
        {
            Effect retVal = new Effect();
            // Three copies of the target each get a third of the transition, and integer division
            // drops the remainder, so 100 gives steps of 33. TargetKf is not appended, so the
            // unmodified third copy is the end position.
            int curveStep = slide.TransitionDuration / 3;

            for (int x = 0; x < 3; x++)
            {
                retVal.KeyFrames.Add(new KeyFrame(slide.TargetKf));
                ((KeyFrame)retVal.KeyFrames[x]).Duration = curveStep;
            }

            // Example: the first frame starts 1.9 times wider, so 400 becomes 760. The second
            // shrinks to 0.75 of that (570), and the third is back at 400.
            int newHSz = (int)(((KeyFrame)retVal.KeyFrames[0]).HSize * 1.9f);

            ((KeyFrame)retVal.KeyFrames[0]).VPos = 1.25f;
            ((KeyFrame)retVal.KeyFrames[0]).HPos -= 0.45f;
            ((KeyFrame)retVal.KeyFrames[0]).HSize = newHSz;

            ((KeyFrame)retVal.KeyFrames[1]).HPos += 0.5f;
            ((KeyFrame)retVal.KeyFrames[1]).VPos = (1.25f - slide.TargetKf.VPos ) / 3.0f;
            ((KeyFrame)retVal.KeyFrames[1]).HSize = (int)(newHSz * 0.75f);

            // The mix takes half the transition, and integer division rounds it down.
            slide.MixDuration = slide.TransitionDuration / 2;

            return retVal;
        }

        private Effect buildSpiralIn(SystemMgr sys, SlideTargetDefinition slide)
        {
            Effect retVal = new Effect();
            // Five copies each take a fifth of the transition. The fifth copy is left unmodified,
            // so it is the end position, and the fourth copy's duration is then cut to 2 frames.
            // The mix keeps the value set in BuildEffect.
            int curveStep = slide.TransitionDuration / 5;

            for (int x = 0; x < 5; x++)
            {
                retVal.KeyFrames.Add(new KeyFrame(slide.TargetKf));
                ((KeyFrame)retVal.KeyFrames[x]).Duration = curveStep;
                ((KeyFrame)retVal.KeyFrames[x]).Tension = 0.25f;
            }

            // 0 start over at top.
            ((KeyFrame)retVal.KeyFrames[0]).VPos = -1.50f;
            ((KeyFrame)retVal.KeyFrames[0]).HPos -= 0.5f;
            ((KeyFrame)retVal.KeyFrames[0]).HSize = (int)(((KeyFrame)retVal.KeyFrames[0]).HSize * 0.75f);

            ((KeyFrame)retVal.KeyFrames[1]).HPos += 0.6f;
            ((KeyFrame)retVal.KeyFrames[1]).VPos -= 0.25f;
            ((KeyFrame)retVal.KeyFrames[2]).HPos += 0.25f;
            ((KeyFrame)retVal.KeyFrames[2]).VPos += 0.25f;
            ((KeyFrame)retVal.KeyFrames[3]).VPos += 0.005f;
            ((KeyFrame)retVal.KeyFrames[3]).Duration = 2;

            return retVal;
        }

        private Effect buildStretch(SystemMgr sys, SlideTargetDefinition slide)
        {
            KeyFrame kf = new KeyFrame(slide.TargetKf);
            kf.LeftCrop = 0.75f;
            kf.RightCrop = 0.75f;

            Effect retVal = new Effect();
            retVal.KeyFrames.Add(kf);
            retVal.KeyFrames.Add(slide.TargetKf);
            slide.MixDuration = 1;

            return retVal;
        }

        private Effect buildMagnify(SystemMgr sys, SlideTargetDefinition slide)
        {
            Effect retVal = new Effect();
            // With a transition of 80, the frames last 20, 10 and 40 frames, and then TargetKf
            // follows with 80.
            int curveStep = slide.TransitionDuration / 4;

            // The idea is to increase the zoom to make it bounce a bit
            KeyFrame kf = new KeyFrame(slide.TargetKf);
            kf.Duration = curveStep;
            // The sizes 100 and 1500 are fixed, whatever the target's size is.
            kf.HSize = 100;
            // Like BuildKeyFrame's slide ratio minus source ratio, with the slide ratio replaced
            // by 0.195 here and by 0.455 below.
            kf.AspectRatioOffset = 0.195f - slide.SourceAspectRatio;
            kf.HPos = 0.0f;
            kf.VPos = 1.0f;
            retVal.KeyFrames.Add(kf);
            kf = new KeyFrame(slide.TargetKf);
            kf.Duration = curveStep / 2;
            kf.HSize = 1500;
            kf.AspectRatioOffset = 0.455f - slide.SourceAspectRatio;
            kf.HPos = 0.0f;
            kf.VPos = 0.2f;
            kf.Tension = 0.98f;
            kf.EaseOut = 0.35f;
            retVal.KeyFrames.Add(kf);

            // The third frame copies the second one and holds its values for twice the step.
            kf = new KeyFrame(kf);
            kf.Duration = curveStep * 2;
            retVal.KeyFrames.Add(kf);
            slide.MixDuration = 1;
            retVal.KeyFrames.Add(slide.TargetKf);

            return retVal;
        }

        private Effect buildRiseUp(SystemMgr sys, SlideTargetDefinition slide)
        {
            Effect retVal = new Effect();
            // Starts at VPos 1 and moves to 0.025 short of the target over the transition minus
            // 10, then settles over the last 10 frames; for example, 60 gives 50 and then 10. The
            // mix keeps the value set in BuildEffect.
            KeyFrame kf = new KeyFrame(slide.TargetKf);
            kf.VPos = 1f;
            retVal.KeyFrames.Add(kf);
            kf = new KeyFrame(slide.TargetKf);
            kf.VPos += -0.025f;
            kf.Duration = slide.TransitionDuration - 10;
            retVal.KeyFrames.Add(kf);
            slide.TargetKf.Duration = 10;
            retVal.KeyFrames.Add(slide.TargetKf);

            return retVal;
        }

        #endregion


    }
}
