namespace FenvoRix.Bindable
{
    /// <summary>
    /// Bindable wrapper over a Register of the register data map.
    /// </summary>
    public class BindableRegister : BindingWrapper<Register>
    {
        public BindableRegister(Register copyFrom)
        {
            CopyFrom(copyFrom);
        }

        /// <summary>
        /// The register's ID, the key of its register list.
        /// </summary>
        public int RegisterID
        {
            get { return BaseObject.RegisterID; }
            set
            {
                if (BaseObject.RegisterID != value)
                {
                    BaseObject.RegisterID = value;
                    OnPropertyChanged("RegisterID");
                }
            }
        }
    }
}
