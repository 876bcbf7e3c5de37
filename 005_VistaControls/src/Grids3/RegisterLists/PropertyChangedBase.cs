using System.ComponentModel;

namespace Vista.Controls.Grids3.RegisterLists
{
    /// <summary>
    /// Raises PropertyChanged for the register list view models and the objects they list.
    /// </summary>
    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
