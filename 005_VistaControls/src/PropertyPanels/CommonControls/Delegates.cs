namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// Event handler for the BlendChanged event on the EdgeBlendingControl.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="previousOutputChanged">Indicates if the previous output's blend has changed this time.</param>
    /// <param name="nextOutputChanged">Indicates if the next output's blend has changed this time.</param>
    public delegate void BlendChangedHandler(object sender, bool previousOutputChanged, bool nextOutputChanged);
}
