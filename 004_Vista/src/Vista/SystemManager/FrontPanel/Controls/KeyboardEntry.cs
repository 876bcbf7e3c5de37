namespace Vista.SystemManager.FrontPanel.Controls
{
    /// <summary>What the user typed on the panel keyboard, and the state the request carried.</summary>
    public class KeyboardState
    {
        public KeyboardState(string text, bool cancelled, object state)
        {
            Text = text ?? string.Empty;
            Cancelled = cancelled;
            State = state;
        }

        public string Text { get; private set; }

        /// <summary>The entry was abandoned; Text is then not to be used.</summary>
        public bool Cancelled { get; private set; }

        public object State { get; private set; }
    }

    /// <summary>Receives the result of a keyboard entry.</summary>
    public delegate void KeyboardCallback(KeyboardState state);

    /// <summary>
    /// Asks for a keyboard entry labelled entryLabel; the callback gets the result together with
    /// the state.
    /// </summary>
    public delegate void KeyboardStartEventHandler(string entryLabel, KeyboardCallback callback, object state);
}
