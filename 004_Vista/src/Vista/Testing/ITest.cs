using System;
using System.Collections.Generic;

namespace Vista.Testing
{
    /// <summary>
    /// A hardware test as the test runner (005's TestRunnerForm) shows and runs it: where it sits
    /// in the tree (Node, Subsystem, PortId), its steps, the resources it holds while it runs
    /// (tests sharing none run side by side) and its named parameters.
    /// </summary>
    public interface ITest
    {
        /// <summary>The node (frame, device) the test belongs to; empty for a global test.</summary>
        string Node { get; }

        /// <summary>The subsystem under the node; empty for none.</summary>
        string Subsystem { get; }

        /// <summary>The port under test; null (or negative) when the test is not a port's.</summary>
        int? PortId { get; }

        string Name { get; }

        bool Enable { get; set; }

        /// <summary>The steps, in the order they run; each keeps its own Result.</summary>
        IReadOnlyList<IStep> Steps { get; }

        /// <summary>What the test holds while it runs (a port, a bus...).</summary>
        IEnumerable<string> Resources { get; }

        IEnumerable<string> ParameterNames { get; }

        object GetParameter(string name);

        void SetParameter(string name, object value);

        /// <summary>Clears the results of the steps before a run.</summary>
        void Reset();

        /// <summary>Runs the enabled steps from start for duration, updating their results.</summary>
        void Run(DateTime start, TimeSpan duration);
    }
}
