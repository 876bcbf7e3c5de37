/*
 * Declares the three FBTestType kinds: RampUp, OnOff and RampDown.
 */
namespace Vista.SystemManager
{
    public enum FBTestType { RampUp, OnOff, RampDown };
}
