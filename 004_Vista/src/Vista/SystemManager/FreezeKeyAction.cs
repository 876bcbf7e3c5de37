namespace Vista.SystemManager
{
    /// <summary>
    /// What a FreezeLayerKey does to its layers.
    /// </summary>
    public enum FreezeKeyAction
    {
        Freeze,
        UnFreeze,
    }
}
