/*
 * Holds one register together with its associated data and display state, raising a property
 * change for each value that actually changes. Setting Register also derives PageIndex and
 * BaseRegisterID from the register ID; their setters are protected, so outside callers cannot set
 * them independently.
 */
using FenvoRix;
using Vista.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids3.RegisterLists
{
  public class RegisterListObject<T> : PropertyChangedBase where T : class
  {
    #region Properties
    private FenvoRix.Register register;
    public FenvoRix.Register Register
    {
      get
      {
        return register;
      }
      set
      {
        // The change for Register is raised before the derived values update; for RegisterID 2005,
        // BaseRegisterID becomes 5 and PageIndex becomes 2, and a null register resets both to 0.
        if (register != value)
        {
          register = value;
          OnPropertyChanged(nameof(Register));
          //Register IDs are allocated as 1000*pageIndex+baseRegisterID.
          this.BaseRegisterID = register == null ? 0 : register.RegisterID % 1000;
          this.PageIndex = register == null ? 0 : register.RegisterID / 1000;
        }
      }
    }

    private T data;
    public T Data
    {
      get
      {
        return data;
      }
      set
      {
        // T is constrained to a class, so this is a reference comparison: assigning an equal but
        // distinct object still raises a change.
        if (data != value)
        {
          data = value;
          OnPropertyChanged(nameof(Data));
        }
      }
    }

    private int pageIndex = 0;
    public int PageIndex
    {
      get
      {
        return pageIndex;
      }
      protected set
      {
        if (pageIndex != value)
        {
          pageIndex = value;
          OnPropertyChanged(nameof(PageIndex));
        }
      }
    }
    
    int baseRegisterID = 0;
    public int BaseRegisterID
    {
      get
      {
        return baseRegisterID;
      }
      protected set
      {
        if (baseRegisterID != value)
        {
          baseRegisterID = value;
          OnPropertyChanged(nameof(BaseRegisterID));
        }
      }
    }

    bool isInPreview = false;
    /// <summary>
    /// IsInPreview and IsInProgram are flags set from outside; nothing in this type derives them.
    /// </summary>
    public bool IsInPreview
    {
      get
      {
        return isInPreview;
      }
      set
      {
        if (isInPreview != value)
        {
          isInPreview = value;
          OnPropertyChanged(nameof(IsInPreview));
        }
      }
    }

    bool isInProgram = false;
    public bool IsInProgram
    {
      get
      {
        return isInProgram;
      }
      set
      {
        if (isInProgram != value)
        {
          isInProgram = value;
          OnPropertyChanged(nameof(IsInProgram));
        }
      }
    }

    /// <summary>
    /// DisplayID starts at -1, while the page index and base ID start at 0.
    /// </summary>
    int displayID = -1;

    public int DisplayID
    {
      get
      {
        return displayID;
      }
      set
      {
        if (displayID != value)
        {
          displayID = value;
          OnPropertyChanged(nameof(DisplayID));
        }
      }
    }

    string infoString = null;
    public string InfoString
    {
      get
      {
        return infoString;
      }
      set
      {
        if (infoString != value)
        {
          infoString = value;
          OnPropertyChanged(nameof(InfoString));
        }
      }
    }

    /// <summary>
    /// Called when data is updated from the core.
    /// </summary>
    protected virtual void Update(DrawingData drawingData) { }
    #endregion
  }
}
