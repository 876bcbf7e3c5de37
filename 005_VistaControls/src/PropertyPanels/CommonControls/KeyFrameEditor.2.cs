using System;
using System.Windows.Forms;
using Vista.Extensions;
using Janus.Windows.EditControls;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Controls.Controller;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    public partial class KeyFrameEditor : UserControl
    {
        /// <summary>
        /// Change notifications are dropped while `updating` is set, so values written during
        /// synchronisation do not each raise `KeyFrameChanged`. A notification that does go out
        /// ends the edit session.
        /// </summary>
        protected void keyframe_changed(object sender, EventArgs e)
        {
            if (KeyFrameChanged != null && !updating)
            {
                editing = false;
                KeyFrameChanged(this, e);

            }
        }

        /// <summary>
        /// While the mouse button is held, slider moves are copied into the number boxes.
        /// `slider_changed` copies only while `EditingSliders` is true.
        /// </summary>
        private void slider_mousedown(object sender, MouseEventArgs e)
        {
            EditingSliders = true;
        }

        /// <summary>
        /// The change is reported once, when the drag ends, rather than for every tick.
        /// </summary>
        private void slider_mouseup(object sender, MouseEventArgs e)
        {
            EditingSliders = false;
            keyframe_changed(this, EventArgs.Empty);
        }

        private void OnEditorLeave(object sender, EventArgs e)
        {
            editing = false;
        }

        private void OnEditorEnter(object sender, EventArgs e)
        {
            editing = true;
        }

        /// <summary>
        /// Text changes made by code while `updating` is set do not count as user editing.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            if (!updating)
                editing = true;
        }

        private void OnEditorKeypress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus away, so the editor leaves edit mode and commits its value.
            if (e.KeyChar == '\r')
                groupBoxSizeAndPosition.Focus();
        }

        /// <summary>
        /// The absolute pixel X is converted to the relative -1..1 position. The result is clamped
        /// so that assigning it to `udHPos` stays in range.
        /// </summary>
        private void AbsoluteXValueChanged(object sender, EventArgs e)
        {
            if (updating || _pixelSpace == null)
                return;

            var widthOrHeight = (decimal) _pixelSpace.Rect.Width;
            var position = inputAbsoluteX.Value;
            var width = _keyframe.HSize;
            var x = ConvertAbsoluteToRelative(position, widthOrHeight, width);
            if (x > udHPos.Maximum)
                x = udHPos.Maximum;
            else if (x < udHPos.Minimum)
                x = udHPos.Minimum;
            udHPos.Value = x;
        }

        private void AbsoluteYValueChanged(object sender, EventArgs e)
        {
            // A non-positive total aspect ratio would make the height division meaningless, so the
            // call does nothing in that case.
            if (updating || _pixelSpace == null || TotalAspectRatio <= 0f)
                return;
            var widthOrHeight = (decimal) _pixelSpace.Rect.Height;
            var position = inputAbsoluteY.Value;
            // Height is not stored, so it is derived from the width. Example: HSize 1920 at ratio
            // 1.6 gives 1200.
            var height = (int) Math.Round(_keyframe.HSize/TotalAspectRatio);
            var y = ConvertAbsoluteToRelative(position, widthOrHeight, height);
            if (y > udYPos.Maximum)
                y = udYPos.Maximum;
            else if (y < udYPos.Minimum)
                y = udYPos.Minimum;
            udYPos.Value = y;
        }


        /// <summary>
        /// Slider positions are integers holding thousandths of the box value, so 1500 becomes 1.5.
        /// Pan values are the exception and are copied unscaled.
        /// </summary>
        private void updateTextboxFromSlider(ZenrolioTrackBar ZenrolioTrackBar)
        {
            if (ZenrolioTrackBar == trkTopCrop)
            {
                udTopCrop.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkRightCrop)
            {
                udRightCrop.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkBottomCrop)
            {
                udBottomCrop.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkLeftCrop)
            {
                udLeftCrop.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkPanVert)
            {
                udPanVert.Value = ZenrolioTrackBar.Value;
            }
            else if (ZenrolioTrackBar == trkPanHorz)
            {
                udPanHorz.Value = ZenrolioTrackBar.Value;
            }
            else if (ZenrolioTrackBar == trkZoom)
            {
                udZoom.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset1)
            {
                udCloneOffset1.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset2)
            {
                udCloneOffset2.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset3)
            {
                udCloneOffset3.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkCloneOffset4)
            {
                udCloneOffset4.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkAROffset)
            {
                udAROffset.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkARTotal)
            {
                // `udAROffset` is recalculated from the total box before the total box takes the
                // slider value.
                udAROffset.Value = udARTotal.Value - (decimal)_aspectRatio;
                updateSliderFromTextbox(udAROffset);
                udARTotal.Value = ((decimal) ZenrolioTrackBar.Value)/1000;
            }
            else if (ZenrolioTrackBar == trkEaseIn)
            {
                udEaseIn.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
            else if (ZenrolioTrackBar == trkEaseOut)
            {
                udEaseOut.Value = ((decimal)ZenrolioTrackBar.Value) / 1000;
            }
        }

        /// <summary>
        /// This is the inverse of the slider-to-box mapping: 1.5 becomes 1500. The cast truncates,
        /// so 1.2345 becomes 1234.
        /// </summary>
        private void updateSliderFromTextbox(ZenrolioSpinEditorValueWrapper upDown)
        {
            if (upDown == udTopCrop)
            {
                trkTopCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udLeftCrop)
            {
                trkLeftCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udRightCrop)
            {
                trkRightCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udBottomCrop)
            {
                trkBottomCrop.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udPanVert)
            {
                trkPanVert.Value = (int) upDown.Value;
            }
            else if (upDown == udPanHorz)
            {
                trkPanHorz.Value = (int) upDown.Value;
            }
            else if (upDown == udZoom)
            {
                trkZoom.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udCloneOffset1)
            {
                trkCloneOffset1.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udCloneOffset2)
            {
                trkCloneOffset2.Value = (int)(upDown.Value * 1000);
            }
            else if (upDown == udCloneOffset3)
            {
                trkCloneOffset3.Value = (int)(upDown.Value * 1000);
            }
            else if (upDown == udCloneOffset4)
            {
                trkCloneOffset4.Value = (int)(upDown.Value * 1000);
            }
            else if (upDown == udAROffset)
            {
                trkAROffset.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udARTotal)
            {
                // The offset is kept as the total minus the base ratio. Example: total 2.0 with
                // base 1.7778 gives an offset of 0.2222.
                udAROffset.Value = udARTotal.Value - (decimal)_aspectRatio;
                trkAROffset.Value = (int)(udAROffset.Value * 1000);
                trkARTotal.Value = (int) (udARTotal.Value*1000);
            }
            else if (upDown == udEaseIn)
            {
                trkEaseIn.Value = (int) (upDown.Value*1000);
            }
            else if (upDown == udEaseOut)
            {
                trkEaseOut.Value = (int) (upDown.Value*1000);
            }
            // Every box change reaches here, but `keyframe_changed` ignores it while `updating` is
            // set.
            keyframe_changed(upDown, EventArgs.Empty);
        }

        private void btnResetCrop_Click(object sender, EventArgs e)
        {
            udLeftCrop.Value = udLeftCrop.Minimum;
            udTopCrop.Value = udTopCrop.Minimum;
            udBottomCrop.Value = udBottomCrop.Minimum;
            udRightCrop.Value = udRightCrop.Minimum;

            keyframe_changed(this, EventArgs.Empty);
        }

        private void btnResetPan_Click(object sender, EventArgs e)
        {
            udPanHorz.Value = 0;
            udPanVert.Value = 0;
            udZoom.Value = udZoom.Minimum;

            keyframe_changed(this, EventArgs.Empty);
        }

        private void slider_changed(object sender, EventArgs e)
        {
            var slider = sender as ZenrolioTrackBar;
            if (EditingSliders && slider != null) updateTextboxFromSlider(slider);
        }

        private void upDown_changed(object sender, EventArgs e)
        {
            updateSliderFromTextbox(sender as ZenrolioSpinEditorValueWrapper);
        }

        /// <summary>
        /// Each visible clone row adds 40 px to the group height. Rows beyond the key frame's clone
        /// count stay hidden, and so do all rows when the mode is off.
        /// </summary>
        private void rbCloneMode_Changed(object sender, EventArgs e)
        {
            bool cloneMode = rbCloneOffset.IsChecked;
            // A missing key frame or offset array counts as zero clones.
            int cloneCount = _keyframe?.CloneOffsets?.Length ?? 0;
            for (int i = 0; i < _cloneOffsetControls.Count; ++i)
            {
                var triple = _cloneOffsetControls[i];
                triple.Item1.Visible = cloneMode && cloneCount > i;
                triple.Item2.Visible = cloneMode && cloneCount > i;
                triple.Item3.Visible = cloneMode && cloneCount > i;
            }

            int groupHeight = DefaultCloneGroupHeight;
            if (cloneMode)
            {
                groupHeight += cloneCount * 40;
            }

            groupBoxClone.Height = groupHeight;
            keyframe_changed(sender, e);
        }

        private void btnARReset_Click(object sender, EventArgs e)
        {
            udAROffset.Value = 0;
            trkAROffset.Value = 0;
            keyframe_changed(sender, e);
        }

        private void lnkAdjustInputConfig_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnInputConfigLinkClicked();
        }

        /// <summary>
        /// Only leaf controls are checked, so a track bar that has child controls of its own is not
        /// subscribed.
        /// </summary>
        private void subscribeAllZenrolioTrackBarWheelEventsToHandler(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if(c.Controls !=null && c.Controls.Count>0)
                    subscribeAllZenrolioTrackBarWheelEventsToHandler(c);
                else
                {
                    if(c is ZenrolioTrackBar)
                        c.MouseWheel += KeyFrameEditor_MouseWheel;
                }
            }
        }

        /// <summary>
        /// `updating` is set so that the box changes triggered by the wheel raise no change event.
        /// `finally` clears it and then raises exactly one event, even if the synchronisation
        /// throws.
        /// </summary>
        private void KeyFrameEditor_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                updating = true;
                bool oldEditingSliders = EditingSliders;
                // `EditingSliders` is forced on because `slider_changed` only copies values while
                // it is set. The previous state is restored afterwards.
                EditingSliders = true;
                slider_changed(sender, e);
                EditingSliders = oldEditingSliders;
            }
            finally
            {
                updating = false;
                keyframe_changed(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Nothing happens while the editor is in edit mode. The tag "all" sets all four edges, and
        /// any other tag sets only its own edge.
        /// </summary>
        private void chkSoftness_changed(object sender, EventArgs e)
        {
            var uiCheckBox = sender as UICheckBox;
            if (uiCheckBox == null || editing)
                return;
            bool isChecked = uiCheckBox.Checked;
            string tag = uiCheckBox.Tag.ToString();
            if (tag == "all")
            {
                chkSoftAll.Checked = isChecked;
            }

            if (tag == "left" || tag == "all")
            {
                chkSoftLeft.Checked = isChecked;
            }

            if (tag == "right" || tag == "all")
            {
                chkSoftRight.Checked = isChecked;
            }

            if (tag == "top" || tag == "all")
            {
                chkSoftTop.Checked = isChecked;
            }

            if (tag == "bottom" || tag == "all")
            {
                chkSoftBottom.Checked = isChecked;
            }

            keyframe_changed(sender, e);
            // The check boxes are redrawn from the key frame after the change has been reported.
            updateSoftEdgeCheckBoxes(_keyframe);
        }

        private void uiContextMenu1_Popup(object sender, EventArgs e)
        {
            updateSoftEdgeCheckBoxes(_keyframe);
        }

        /// <summary>
        /// The total aspect ratio is held at 0.05 or more. Example: base 1.7778 with offset -2 gets
        /// offset -1.7278.
        /// </summary>
        private void sanityCheckAspectRatioOffset(KeyFrame kf)
        {
            if (_aspectRatio > 0f && _aspectRatio + kf.AspectRatioOffset < 0.05f)
                kf.AspectRatioOffset = 0.05f - _aspectRatio;
        }

        /// <summary>
        /// This writes the track bars directly. The boxes follow only through the handlers attached
        /// to those sliders.
        /// </summary>
        private void btnResetMotion_Click(object sender, EventArgs e)
        {
            trkEaseIn.Value = (int)_defaultKf.EaseIn;
            trkEaseOut.Value = (int)_defaultKf.EaseOut;

            keyframe_changed(null, EventArgs.Empty);
        }

        private void btnResetTransparency_Click(object sender, EventArgs e)
        {
            trkTransparency.Value = _defaultKf.Transparency;

            keyframe_changed(null, EventArgs.Empty);
        }

        public void FinishUp()
        {
            editing = false;
        }

        /// <summary>
        /// A relative position from -1 to 1 is mapped to a pixel and then moved back by half the
        /// size to give the left or top edge. Example: position 0, span 1920 and size 400 give 960
        /// - 200 = 760.
        /// </summary>
        private int ConvertRelativeToPixel(float position, float widthOrHeight, int offset)
        {
            int pixel = (int) Math.Round((1f + position)*widthOrHeight/2f) - (offset/2);
            return pixel;
        }

        /// <summary>
        /// This is the inverse of `ConvertRelativeToPixel`, using the same integer halving.
        /// Example: (200 + 760) * 2 / 1920 - 1 = 0.
        /// </summary>
        private decimal ConvertAbsoluteToRelative(decimal position, decimal widthOrHeight, int offset)
        {
            decimal relative = (((decimal) (offset/2) + position)*2)/widthOrHeight - 1.0M;
            return relative;
        }


        private void udWidth_ValueChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // When the ratio is unlocked, the new width changes the aspect ratio offset and the
            // height stays the same. The ratio is rounded to four places and is never below 0.05.
            // Example: 1920/1080 = 1.7778 against base 1.3333 gives an offset of 0.4445.
            if (!tbArLock.IsChecked && _aspectRatio > 0 && udWidth.Value > 0 && udHeight.Value > 0)
            {
                float ar = Math.Max((float)Math.Round(udWidth.Value / udHeight.Value, 4), 0.05f);
                updating = true;
                udAROffset.Value = (decimal)(ar - _aspectRatio);
                updating = false;
            }
            else
            {
                // When the ratio is locked, the width is pulled back so the implied height does
                // not exceed `udHeight.Maximum`.
                int height =
                    (TotalAspectRatio > 0) ? (int) Math.Round(((int)udWidth.Value/TotalAspectRatio)) : 0;
                if (height > udHeight.Maximum)
                {
                    updating = true;
                    udWidth.Value = (int) Math.Round(((int)udHeight.Maximum*TotalAspectRatio));
                    updating = false;
                }
            }

            keyframe_changed(sender, e);
        }

        private void udHeight_ValueChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            // When the ratio is locked, width follows height. If the width would pass its maximum,
            // the height is instead recomputed from the current width.
            if (tbArLock.IsChecked)
            {
                int width = (int) Math.Round(((int)udHeight.Value*TotalAspectRatio));
                if (width > udWidth.Maximum)
                {
                    updating = true;
                    udHeight.Value = (int) Math.Round(((int)udWidth.Value/TotalAspectRatio));
                    updating = false;
                }
                else
                    udWidth.Value = width;
            }
            else if (udHeight.Value <= 0)
                udWidth.Value = 0;
            else if (_aspectRatio > 0)
            {
                float ar = udHeight.Value > 0 ? (float)Math.Round(udWidth.Value / udHeight.Value, 4) : 0f;
                ar = Math.Max(ar, 0.05f);
                decimal correctingOffset = (decimal) (ar - _aspectRatio);

                // The offset is applied only if it falls inside the offset box range. Otherwise
                // the height reverts to the value implied by HSize and the total ratio.
                if (correctingOffset ==
                    correctingOffset.Constrain(udAROffset.Minimum, udAROffset.Maximum))
                    udAROffset.Value = correctingOffset;
                else if (_keyframe != null)
                    udHeight.Value = TotalAspectRatio > 0 ? (int) (Math.Round((_keyframe.HSize / TotalAspectRatio))) : 0;
            }
        }

        private void tbArLock_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (tbArLock.IsChecked)
                toolTip.SetToolTip(tbArLock, "Aspect Ratio Locked");
            else
                toolTip.SetToolTip(tbArLock, "Aspect Ratio Not Locked");
        }
    }
}
