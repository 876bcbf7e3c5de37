using System;
using System.Drawing;
using Vista.Diagnostics;
using Vista.IO;
using Vista.Drawing;

namespace FenvoRix {
  /// <summary>
  /// Defines the frame configuration object which contains data about a particular frame in the system:
  /// its address, model, areas of responsibility and renew master assignment.
  /// </summary>
  [Serializable]
  public class FrameConfig {
    /// <summary>
    /// Frame address text; empty until assigned.
    /// </summary>
    public string IPAddress = string.Empty;
    public int FrameID;
    /// <summary>
    /// Set equal to FrameID on the one frame that acts as renew master.
    /// </summary>
    public int RenewMasterFrameID;

    public SpyderModels Model {
      get { return model; }
      set {
        model = value;
        // Custom keeps whatever ModelInfo is already set, so hand-edited model data is not
        // replaced by a catalog entry.
        if (model != SpyderModels.Custom)
          if (ModelInfo == null || ModelInfo.Model != value)
            ModelInfo = SpyderModel.GetByEnum(value);
      }
    }

    public ModelInfo ModelInfo = SpyderModel.GetByEnum(SpyderModels.Spyder_344);
    public Rectangle FrameAOR = Rectangle.Empty;
    public Rectangle ProgramAOR = Rectangle.Empty;
    public Rectangle PreviewAOR = Rectangle.Empty;

    public bool IsRenewMaster { get { return FrameID == RenewMasterFrameID; } }
    private SpyderModels model = SpyderModels.Spyder_344;


    public FrameConfig() {
    }

    public FrameConfig(FrameConfig copyFrom) {
      CopyFrom(copyFrom);
    }

    public void CopyFrom(FrameConfig copyFrom) {
      FrameID = copyFrom.FrameID;
      FrameAOR = copyFrom.FrameAOR;
      ProgramAOR = copyFrom.ProgramAOR;
      PreviewAOR = copyFrom.PreviewAOR;
      RenewMasterFrameID = copyFrom.RenewMasterFrameID;
      IPAddress = copyFrom.IPAddress;
      // Model is assigned before ModelInfo, so the setter's lookup is then overwritten by a copy
      // of the source's own info.
      Model = copyFrom.Model;
      if (copyFrom.ModelInfo == null)
        ModelInfo = SpyderModel.GetByEnum(copyFrom.Model);
      else
        ModelInfo = new ModelInfo(copyFrom.ModelInfo);
    }

    /// <summary>
    /// Converts the specified rect to local coordinates within the parent device.
    /// </summary>
    public Rectangle GetLocalFromRect(Rectangle rect) {
      // Offsets by the frame's area origin: a rect at (2100, 50) in a frame whose area starts at
      // (1920, 0) becomes (180, 50).
      return RectUtils.SubtractPosition(rect, FrameAOR.Location);
    }
  }
}
