namespace Vista.SystemManager.Net
{
    /// <summary>A server broadcast its drawing data.</summary>
    public delegate void DrawingDataBroadcastHandler(object sender, string serverIP, DrawingData data);
}
