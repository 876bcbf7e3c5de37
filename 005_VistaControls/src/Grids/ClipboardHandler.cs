namespace Vista.Controls.Grids
{
    /// <summary>
    /// Holds what a grid last copied or cut, for its own paste. IsCopy tells the two apart: after
    /// a paste of cut items the grid empties Contents so they are moved only once.
    /// </summary>
    public class ClipboardHandler<T> where T : class, new()
    {
        public T Contents { get; private set; } = new T();

        public bool IsCopy { get; private set; } = true;

        public void CopyToBoard(T items)
        {
            Contents = items ?? new T();
            IsCopy = true;
        }

        public void CutToBoard(T items)
        {
            Contents = items ?? new T();
            IsCopy = false;
        }
    }
}
