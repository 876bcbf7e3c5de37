/*
 * Holds a set of diagnostic expectations: a compare flag, expected USB and per-board hardware, VHW
 * and firmware numbers for linkhead, input and output, and min/max bounds for local temperature
 * and serial number, each behind a plain get/set property.
 */
namespace Vista.Controls.Diagnostics;

public class SpiderDiagnosticsSettings {
    /// <summary>
    /// Defaults to true; nothing in this class reads it or the expected versions, so it only
    /// carries the choice.
    /// </summary>
    bool compareVersions = true;

    int expectedUsbVersion = 31;

    /// <summary>
    /// Linkhead, input and output start with identical defaults (1, 180, 130) but are stored
    /// separately, so each board can be changed alone.
    /// </summary>
    int expectedLinkheadHwVersion = 1;
    int expectedLinkheadVhwVersion = 180;
    int expectedLinkheadFwVersion = 130;

    int expectedInputHwVersion = 1;
    int expectedInputVhwVersion = 180;
    int expectedInputFwVersion = 130;

    int expectedOutputHwVersion = 1;
    int expectedOutputVhwVersion = 180;
    int expectedOutputFwVersion = 130;

    /// <summary>
    /// Setters never check that min stays at or below max, so either pair can be set to any order.
    /// </summary>
    int localTempMax = 100;
    int localTempMin = 0;

    /// <summary>
    /// Default serial bounds are 1 and 2000.
    /// </summary>
    int serialNumberMax = 2000;
    int serialNumberMin = 1;

    /// <summary>
    /// Every property passes straight through to its field, with no validation, clamping or change
    /// notification.
    /// </summary>
    public bool CompareVersions {
        get => compareVersions;

        set => compareVersions = value;
    }

    public int UsbVersion {
        get => expectedUsbVersion;

        set => expectedUsbVersion = value;
    }

    public int LinkheadHWVersion {
        get => expectedLinkheadHwVersion;

        set => expectedLinkheadHwVersion = value;
    }

    public int LinkheadVHWVersion {
        get => expectedLinkheadVhwVersion;

        set => expectedLinkheadVhwVersion = value;
    }

    public int LinkheadFWVersion {
        get => expectedLinkheadFwVersion;

        set => expectedLinkheadFwVersion = value;
    }

    public int InputHWVersion {
        get => expectedInputHwVersion;

        set => expectedInputHwVersion = value;
    }

    public int InputVHWVersion {
        get => expectedInputVhwVersion;

        set => expectedInputVhwVersion = value;
    }

    public int InputFWVersion {
        get => expectedInputFwVersion;

        set => expectedInputFwVersion = value;
    }

    public int OutputHWVersion {
        get => expectedOutputHwVersion;

        set => expectedOutputHwVersion = value;
    }

    public int OutputVHWVersion {
        get => expectedOutputVhwVersion;

        set => expectedOutputVhwVersion = value;
    }

    public int OutputFWVersion {
        get => expectedOutputFwVersion;

        set => expectedOutputFwVersion = value;
    }

    public int LocalTempMax {
        get => localTempMax;

        set => localTempMax = value;
    }

    public int LocalTempMin {
        get => localTempMin;

        set => localTempMin = value;
    }

    public int SerialNumberMax {
        get => serialNumberMax;

        set => serialNumberMax = value;
    }

    public int SerialNumberMin {
        get => serialNumberMin;

        set => serialNumberMin = value;
    }
}
