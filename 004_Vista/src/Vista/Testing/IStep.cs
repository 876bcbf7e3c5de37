namespace Vista.Testing
{
    /// <summary>One step of an ITest, with the result it has reached so far.</summary>
    public interface IStep
    {
        string Name { get; }

        bool Enable { get; set; }

        Result Result { get; }
    }
}
