/*
 * Base for the EDID manager wizard panels. It exposes the shared wizard state as an
 * EdidManagerState and turns the string-keyed next-panel request into an EdidPanel-typed one that
 * subclasses override. It also offers helpers to pick an EDID file and to list outputs from the
 * current drawing data.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Vista.Controls.Generic;
using Vista.SystemManager;

namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
	public class EdidManagerPanelBase : WizardPanelBase
	{
		public EdidManagerState State
		{
			// Returns null when the base state object is not an EdidManagerState, because of the
			// as cast.
			get { return base.StateObject as EdidManagerState; }
			set { base.StateObject = value; }
		}

		// Seal the base class implementation, but still export it so children can use it
		public sealed override void GetNextPanel(ref bool cancel, ref string nextPanelKey)
		{
			EdidPanel nextPanel = EdidPanel.Finished;
				this.GetNextPanel(ref cancel, ref nextPanel);
			nextPanelKey = nextPanel.ToString();
		}
		/// <summary>
		/// Subclasses override this, and the sealed overload above passes the result on as the
		/// enum's name; by default the wizard is cancelled with Finished as the target.
		/// </summary>
		public virtual void GetNextPanel(ref bool cancel, ref EdidPanel nextPanel)
		{
			cancel = true;
			nextPanel = EdidPanel.Finished;
		}

		protected string browseForEdidFile(DialogType dialogType)
		{
			FileDialog dialog;
			if (dialogType == DialogType.SaveDialog)
			{
				dialog = new SaveFileDialog();
			}
			else
			{
				dialog = new OpenFileDialog();
			}

			dialog.AutoUpgradeEnabled = true;
			dialog.Title = (dialogType == DialogType.SaveDialog ? "Save EDID File" : "Load EDID File");
			dialog.Filter = "EDID Files (*.edid)|*.edid|All Files (*.*)|*.*";
			DialogResult result = dialog.ShowDialog(this.ParentForm);
			if (result == DialogResult.OK)
			{
				return dialog.FileName;
			}

			// An empty string, not null, means the user cancelled or closed the dialog.
			return string.Empty;
		}

		protected List<OutputDescription> getOutputDesriptions()
		{
			List<OutputDescription> outputList = new List<OutputDescription>();

			// With no smc the result is null, while missing drawing data yields an empty list, so
			// callers must handle both.
			if (smc == null)
			{
				return null;
			}

			DrawingData ddata = smc.GetDrawingData(smc.CurrentAccessType);
			if (ddata != null)
			{
				foreach (DrawingOutput output in ddata.Outputs)
				{
					// For example, two outputs of which one is SpyderDX4 give five entries:
					// indexes 0 to 3 for the DX4 and one plain entry for the other.
					if (output.OutputType == OutputModuleType.SpyderDX4)
					{
						// LRFPD must be handled differently
						for (int i = 0; i < 4; ++i)
						{
							outputList.Add(new OutputDescription(output, i));
						}
					}
					else
					{
						outputList.Add(new OutputDescription(output));
					}
				}
			}

			return outputList;
		}
	}
}
