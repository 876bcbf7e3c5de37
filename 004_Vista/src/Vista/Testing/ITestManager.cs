using System.Collections.Generic;

namespace Vista.Testing
{
    /// <summary>
    /// Owns the tests the test runner shows: AllocateHardwareTests makes them for the hardware
    /// present, DestroyHardwareTests releases them when the runner takes another manager.
    /// </summary>
    public interface ITestManager
    {
        IReadOnlyList<ITest> Tests { get; }

        void AllocateHardwareTests();

        void DestroyHardwareTests();
    }
}
