namespace Vista.SystemManager.TestModules
{
    /// <summary>
    /// The delegate used for test elements
    /// </summary>
    public delegate bool TestElementHandler();
}
