namespace Vista.SystemManager.FrontPanel.Bindable
{
    /// <summary>
    /// What the LCD of a segment shows: the labels of its buttons (ButtonRule), its own text
    /// lines (Segment), or whatever it shows now, left alone (HoldScviLabel).
    /// </summary>
    public enum LcdDisplayMode
    {
        ButtonRule,
        Segment,
        HoldScviLabel
    }
}
