/*
 * Presents the treatment registers as grid cells and edits them through the smc data source for
 * the current access type. The cached _treatments list is reloaded by RefreshDefaultList and
 * GetTreatments, and register cells are resolved through it by the register's LookupID. New
 * treatments (copied, created from a layer's keyframe, or loaded from a file) all go through the
 * same steps: add to the treatment list under -1 to get an ID, build a Register with that ID at a
 * position with Overwrite, then AddTreatment. Context-menu commands and double-clicks drive
 * applying, re-learning, pasting, setting the default and saving or loading treatment files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using SourceGrid3.Cells;
using Vista.Extensions;
using Vista.Diagnostics;
using Vista.Controls.Forms;
using Vista.Controls.Generic;
using Vista.Controls.Grids2.Cells;
using FenvoRix;
using Vista.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids2
{
    public class TreatmentContent : ContentBase
    {       
        /// <summary>
        /// Cached treatment list for the current access type; it stays null until first refreshed,
        /// and several methods fetch it again before use rather than trusting the cache.
        /// </summary>
        private TreatmentSortedList _treatments;
      
        public TreatmentContent()
            :
            base(typeof(TreatmentInfo), RegTypes.Treat)
        {
            // Thumbnails are hidden and multi-select is enabled; the multi-cell save path depends
            // on more than one cell being selectable.
            infoView.ShowThumbnail = false;

            MultiSelectEnabled = true;
        }

        public override void AddDummyContent()
        {
            if (smc == null) return;

            // Existing treatments for the access type are cleared first, so the grid shows exactly
            // the ten placeholders named "Treatment 1" through "Treatment 10".
            smc.ClearData(smc.CurrentAccessType, DataTypes.Treatments);

            for (int i = 0; i < 10; i++)
            {
                Treatment t = new Treatment(new KeyFrame());
                t.ID = -1;
                t.Name = "Treatment " + (i + 1).ToString();
                smc.AddTreatment(smc.CurrentAccessType, t.ID, t);
            }

            FillCells();
        }

        protected override void CopyDefault(InfoBase info, int newPositionIndex)
        {
            _treatments = smc.GetTreatmentList(smc.CurrentAccessType);
            Treatment treatment = _treatments[info.ID];
            if (treatment == null) return;

            string name = treatment.Name;

            // A name that already carries a copy suffix is cut back to its base, so copying "Fade
            // (Copy 1)" gives "Fade (Copy 2)" rather than "Fade (Copy 1) (Copy 1)". A match at
            // position 0 is left untouched.
            int copyPosition = name.IndexOf("(Copy ", StringComparison.CurrentCultureIgnoreCase);

            if (copyPosition > 0)
            {
                name = name.Substring(0, copyPosition);
                name = name.Trim();
            }

            List<string> usedNames = new List<string>();
            foreach (Treatment t in _treatments) usedNames.Add(t.Name);

            int num = 1;
            string newName;
            // Tries suffix numbers from 1 upward and takes the first one no existing treatment
            // uses; if "Fade (Copy 1)" is taken, the result is "Fade (Copy 2)".
            do
            {
                newName = string.Format("{0} (Copy {1})", name, num++);
            } while (usedNames.Contains(newName));
            
            Treatment new_treatment = new Treatment(treatment);
            new_treatment.ID = -1;
            new_treatment.Name = newName;

            // Adding under -1 gives the treatment a new ID. It must run before the Register is
            // built, because the register stores new_treatment.ID.
            _treatments.Add(-1, new_treatment);

            int position;
            // A position of -1 places the copy in the register just after the source cell; any
            // other value is used as given, and whatever register is already there is overwritten.
            if (newPositionIndex == -1)
            {
                position = info.Index + 1;
            }
            else
            {
                position = newPositionIndex;
            }

            Register reg = new Register(RegTypes.Treat, new_treatment.ID, newName);
            smc.SetRegister(smc.CurrentAccessType, RegTypes.Treat, position, reg, RegisterSetOptions.Overwrite);
            smc.AddTreatment(smc.CurrentAccessType, new_treatment.ID, new_treatment);
        }

        protected override void AddDefaultItem( int row)
        {         
            // Only a treatment is added here; no register is set to point at it.
            Treatment t = new Treatment(new KeyFrame());
            t.ID = -1;
            t.Name = "Untitled";
            smc.AddTreatment(smc.CurrentAccessType, t.ID, t);
        }

        protected override void RemoveDefaultItem(InfoBase info)
        {
            smc.RemoveTreatment(smc.CurrentAccessType, info.ID);
        }

        protected override InfoBase CreateDefaultInfoFromRegister(Register reg)
        {
            // This relies on _treatments having been loaded by RefreshDefaultList. It returns null
            // when the register is missing, has no name, or points to an ID that is not in the
            // list.
            if (reg != null && reg.Name != null)
            {
                Treatment t = _treatments[reg.LookupID];
                if (t != null)
                {
                    TreatmentInfo info = new TreatmentInfo(t);
                    info.InfoString = getInfoDescription(t);
                    return info;
                }
            }

            return null;
        }

        protected override void RefreshDefaultList()
        {
            _treatments = smc.GetTreatmentList(smc.CurrentAccessType);
        }

        protected override void PushUndo() { }

        protected override void PopUndo() { }

        protected override void PopRedo() { }

        protected override void GridMouseDown(MouseEventArgs e)
        {
            // A double-click applies the treatment under the mouse and does not reach the base
            // handler; other clicks are passed on to it.
            if (e.Clicks == 2)
            {
                InfoBase info = hoverInfo;
                if (info != null)
                    applyTreatment(info.Index);
            }
            else
                base.GridMouseDown(e);
        }

        protected override void InitializeContextMenu(UIContextMenu menu)
        {
            menu.Commands.Add(new UICommand("Add", "Add New Treatment"));        
            menu.Commands.Add(new UICommand("Apply", "Apply Treatment"));
            menu.Commands.Add(new UICommand("ReLearn", "Re-Learn Treatment"));
            menu.Commands.Add(new UICommand("Default", "Set as Default"));
            menu.Commands.Add(new UICommand("Paste", "Paste Treatment"));
            menu.Commands.Add(new UICommand("SaveToFile", "Save to file"));
            menu.Commands.Add(new UICommand("AddFromFile", "Add from file"));
            
            base.InitializeContextMenu(menu);
        }

        protected override void ContextMenuPopup(UIContextMenu menu)
        {
            // Apply and Re-Learn need at least one selected layer, a populated cell and no more
            // than one selected cell. Save is offered only on a populated cell, and Add from file
            // only on an empty one.
            bool haveLayers = SelectedLayers.Count > 0;
            bool isDefaultTreatment = false;
            bool isUnset = popupInfo == null;
            bool canPasteClipboard = false;

            IDataObject iData = Clipboard.GetDataObject();
            if (iData != null && iData.GetDataPresent(typeof(KeyFrame)))
                canPasteClipboard = true;

            // Set as Default shows a check mark when the clicked cell's treatment ID equals the
            // list's default treatment.
            if (_treatments != null && popupInfo != null && _treatments.DefaultTreatment != null && _treatments.DefaultTreatment.ID == popupInfo.ID)
                isDefaultTreatment = true;

            menu.Commands["Add"].IsEnabled = haveLayers;
            menu.Commands["ReLearn"].IsEnabled = haveLayers && !isUnset && SelectedCells.Count < 2;
            menu.Commands["Default"].IsEnabled = !isUnset && SelectedCells.Count < 2;
            menu.Commands["Default"].IsChecked = isDefaultTreatment;
            menu.Commands["Apply"].IsEnabled = haveLayers && !isUnset && SelectedCells.Count < 2;
            menu.Commands["Paste"].IsEnabled = canPasteClipboard;
            menu.Commands["SaveToFile"].IsEnabled = !isUnset;
            menu.Commands["AddFromFile"].IsEnabled = isUnset;
            

            base.ContextMenuPopup(menu);
        }

        protected override void ContextMenuCommandClick(CommandEventArgs e)
        {
            string tag = e.Command.Key;

            InfoCell ic = popupInfoCell;
            InfoBase info = popupInfo;

            if (tag == "Add")
            {
                if (SelectedLayers.Count == 0 || smc == null) 
                    return;

                // For commands that write to a register, the register index comes from the clicked
                // cell's row, so an empty cell can still be a target.
                int registerId = popupPosition.Row;

                KeyFrame kf = smc.GetKeyframeFromLayer(smc.CurrentAccessType, SelectedBus, SelectedLayers[0]);

                if (kf != null)
                    createTreatment(registerId, kf);
            }
            else if (tag == "ReLearn")
            {
                if (SelectedLayers.Count == 0 || smc == null)
                    return;

                KeyFrame kf = smc.GetKeyframeFromLayer(smc.CurrentAccessType, SelectedBus, SelectedLayers[0]);

                if (kf != null)
                {                   
                    pastKeyFrameToRegisterID(kf, popupPosition.Row);
                }
            }
            else if (tag == "Apply")
            {
                if (info != null)
                    applyTreatment(info.Index);
            }
            else if (tag == "Default")
            {
                if (smc != null && info != null)
                {
                    // IsChecked still holds the state shown when the menu opened, so a treatment
                    // that is already the default is sent -1 instead of its own ID.
                    if (e.Command.IsChecked)
                        smc.SetTreatmentDefault(smc.CurrentAccessType, -1);
                    else
                        smc.SetTreatmentDefault(smc.CurrentAccessType, info.ID);
                }
            }
            else if (tag == "Paste")
            {
                pasteKeyFrameFromClipboardToRegisterID(popupPosition.Row);
            }
            else if (tag == "SaveToFile")
            {
                // With several cells selected, the IDs of every populated selected cell go into
                // one package file and empty cells are skipped. A single cell is saved on its own,
                // and an empty one passes -1.
                if (SelectedCells.Count > 1)
                {
                    List<int> ids = new List<int>();
                    foreach (ICellVirtual cell in SelectedCells)
                    {
                        InfoCell ic3 = cell as InfoCell;
                        if (ic3 == null) continue;

                        InfoBase info2 = ic3.Info;
                        if (info2 == null) continue;

                        ids.Add(ic3.Info.ID);         
                    }

                    SaveTreatmentsPackage(ids);
                }
                else
                    SaveToFile(info?.ID ?? -1, popupPosition.Row);
            }
            else if (tag == "AddFromFile")
            {
                AddFromFile(popupPosition.Row);
            }
            else
            {
                base.ContextMenuCommandClick(e);
            }
        }


        private void SaveTreatmentsPackage(IEnumerable<int> contentIds)
        {
            GetTreatments();

            // IDs that are missing from the list are dropped, and the rest keep the order in which
            // they were selected.
            var treatments = contentIds.Where(id => _treatments.ContainsKey(id))
                .Select(id => _treatments[id]).ToList();

            string filename = OpenSaveDialog.SaveFile(ParentForm, FileType.Treatment, "TreatmentPackage");

            if (filename.IsNotNullOrEmpty())
                FileManager.SaveTreatments(smc, treatments, filename);
        }

        private void SaveToFile(int contentId, int registerIndex)
        {
            GetTreatments();

            Treatment treatment = _treatments[contentId];

            if (treatment == null) 
                return;

            // The suggested file name uses a one-based register number, so row 0 suggests
            // "TreatmentFavorite1".
            string filename = OpenSaveDialog.SaveFile(ParentForm, FileType.Treatment,  string.Format("TreatmentFavorite{0}", registerIndex + 1));

            if (filename.IsNotNullOrEmpty())
                FileManager.SaveTreatments(smc, treatment.ToEnumerable(), filename);
        }

        private void GetTreatments()
        {
            _treatments = smc.GetTreatmentList(smc.CurrentAccessType);
        }

        private void AddFromFile(int registerID)
        {
            string filename = OpenSaveDialog.OpenFile(ParentForm, FileType.Treatment);
            // Nothing changes if the open dialog is cancelled or the file yields no treatments.
            if (filename.IsNullOrEmpty()) return;

            var newTreatments = FileManager.LoadTreatments(smc, filename);

            if (newTreatments.IsNullOrEmpty())
                return;

            foreach (var t in newTreatments)
            {
                // The list is fetched again on each pass so the new ID (adding under -1) follows
                // the IDs given out by earlier iterations.
                var treatments = smc.GetTreatmentList(smc.CurrentAccessType);
                treatments.Add(-1, t);

                var reg = new Register(RegTypes.Treat, t.ID, t.Name);
                smc.SetRegister(smc.CurrentAccessType, RegTypes.Treat, registerID, reg, RegisterSetOptions.Overwrite);
                smc.AddTreatment(smc.CurrentAccessType, t.ID, t);

                // Loaded treatments fill consecutive registers from the clicked one, overwriting
                // what is there; three treatments dropped at register 4 occupy registers 4, 5 and
                // 6.
                registerID++;
            }
            
        }

        protected void pasteKeyFrameFromClipboardToRegisterID(int registerID)
        {
            KeyFrame newKeyFrame = null;
            // Only clipboard data of type KeyFrame is pasted; anything else is ignored.
            if (Clipboard.GetDataObject().GetDataPresent(typeof(KeyFrame)))
            {
                newKeyFrame = Clipboard.GetDataObject().GetData(typeof(KeyFrame)) as KeyFrame;

                if (newKeyFrame != null)
                {
                    pastKeyFrameToRegisterID(newKeyFrame, registerID);
                }
            }
        }

        protected bool pastKeyFrameToRegisterID(KeyFrame keyFrame, int registerID)
        {
            if (keyFrame == null) return false; 

            TreatmentSortedList tl = smc.GetTreatmentList(smc.CurrentAccessType);
            System.Collections.SortedList rl = smc.GetRegisterList(smc.CurrentAccessType, RegTypes.Treat);

            if (tl == null || rl == null)
            {
                TraceQueue.Warn(this, "Unable to copy keyframe into register because the treatment and/or regmap returned from the server was null");
                return false;
            }

            // A register at this index means re-learning: the existing treatment, or a new one if
            // its ID is missing from the list, takes the keyframe's settings and keeps the
            // register's LookupID, so the register still points to it.
            Register reg = (Register)rl[registerID];

            if (reg != null)
            {
                Treatment t = tl[reg.LookupID];

                if (t == null)
                {
                    t = new Treatment(true);
                }

                t.CopyFrom(keyFrame);
                t.ID = reg.LookupID;

                // AddTreatment stores the updated treatment under the same ID.
                smc.AddTreatment(smc.CurrentAccessType, t.ID, t);
                
                return true;
            }
            else
            {
                int position = popupPosition.Row;

                // With no register at this index, a new treatment is created through the naming
                // dialog. The method returns true here even if that dialog is then cancelled.
                createTreatment(registerID, keyFrame);

                return true;
            }       
        }

        /// <summary>
        /// The caller's argument goes straight to ApplyRegister as the register index. The
        /// double-click path and the menu path both pass info.Index.
        /// </summary>
        private void applyTreatment(int registerID)
        {
            if (SelectedLayers.Count == 0 || smc == null) 
                return;

            // When more than one layer is selected, the user must confirm with OK; any other
            // answer, including closing the box, stops the apply. The box can be set not to show
            // again.
            if (SelectedLayers.Count > 1)
            {
                string message = "You have multiple layers selected, are you sure you want to apply this treatment to all these layers?";

                DialogResult result = SmartMessageBox.Show(this, message, "Multi Layer Treatment Warning",
                    RememberQuestion.DontShowAgain, MessageBoxIcon.Warning,
                    MessageBoxButtons.OKCancel, "Multi Layer Treatment Warning");

                if (result != DialogResult.OK)
                    return;
            }

            smc.ApplyRegister(smc.CurrentAccessType, RegTypes.Treat, registerID, SelectedBus, true, SelectedLayers.ToArray());

           
        }

        private void createTreatment(int registerID, KeyFrame kf)
        {
            try
            {
                if (kf == null || smc == null) 
                    return;

                NewTreatmentDialog ntd = new NewTreatmentDialog();
                ntd.StartPosition = FormStartPosition.CenterParent;
                DialogResult result = ntd.ShowDialog(this);

                // The treatment is built from the keyframe and then given the dialog's settings.
                // The -1 add must run before the Register is built, as in the copy path, because
                // the register stores t.ID.
                if (result == DialogResult.OK)
                {
                    TreatmentSortedList tl = smc.GetTreatmentList(smc.CurrentAccessType);

                    Treatment t = new Treatment(kf);
                    ntd.ApplyToTreatment(t);
                    t.ID = -1;
                    tl.Add(-1, t);

                    Register reg = new Register(RegTypes.Treat, t.ID, t.Name);
                    smc.SetRegister(smc.CurrentAccessType, RegTypes.Treat, registerID, reg, RegisterSetOptions.Overwrite);
                    smc.AddTreatment(smc.CurrentAccessType, t.ID, t);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged as warnings and not rethrown, so a failed create leaves the
                // grid unchanged without interrupting the menu action.
                TraceQueue.Warn(this, "Exception creating treatment: " + ex.Message);
            }
        }

        private string getInfoDescription(Treatment t)
        {
            if (t == null) return string.Empty;

            StringBuilder info = new StringBuilder();

            // The string starts with "(DEFAULT) (" for the list's default treatment and "(" for
            // any other, and the check further down looks for that trailing parenthesis.
            if (_treatments != null && t.ID == _treatments.DefaultTreatmentID)
                info.Append("(DEFAULT) (");
            else
                info.Append("(");

            if (t.SizeActive) info.Append("SZ, ");
            if (t.PositionActive) info.Append("PS, ");
            if (t.CloneActive) info.Append("CL, ");
            if (t.CropActive) info.Append("CR, ");
            if (t.BorderActive) info.Append("BO, ");
            if (t.ShadowActive) info.Append("SH, ");
            if (t.AspectRatioActive) info.Append("AR, ");
            if (t.ZoomPanActive) info.Append("ZM, ");
            if (t.DurationActive) info.Append("DN, ");
            if (t.TransparencyActive) info.Append("TP, ");

            // If no flag was appended the text still ends with "(", giving "(None)" or "(DEFAULT)
            // (None)". Otherwise the trailing ", " is removed; Size and Crop alone give "(SZ,
            // CR)".
            if (info[info.Length - 1] == '(')
                info.Append("None)");
            else
            {
                info.Remove(info.Length - 2, 2);
                info.Append(")");
            }

            return info.ToString();
        }

        public override void OnDrawingDataUpdate(DrawingData data)
        {
            // Tallies are skipped until the treatment list has been loaded.
            if (data == null || _treatments == null) 
                return;

            setCellTalliesForInfoType<TreatmentInfo>(data, (dkf, info) =>
            {
                // Cells whose treatment ID is not in the list count as not matching; the others
                // are tallied when their treatment matches the keyframe in the drawing data.
                Treatment t = _treatments[info.ID];
                if (t == null) 
                    return false;

                return t.Matches(dkf.KeyFrame);
            });
        }
    }

}
