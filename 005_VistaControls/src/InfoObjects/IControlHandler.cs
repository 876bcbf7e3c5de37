namespace Vista.Controls.InfoObjects
{
    /// <summary>
    /// The call that UIMessageRouter makes on each control of type T when it passes a message on.
    /// </summary>
    public delegate void IControlHandler<T>(T control) where T : class, IControl;
}
