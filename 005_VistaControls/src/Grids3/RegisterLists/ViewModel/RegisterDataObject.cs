using System.ComponentModel;
using Common = FenvoRix;

namespace Vista.Controls.Grids3.RegisterLists.ViewModel
{
    /// <summary>
    /// Container class used in the RegisterGrid View (After value property has
    /// already been applied).  Only view - viewpage picker, or anything that modifies the view - should
    /// affect the PageUpDown amount, thus including this object into the view model...
    /// possibly we need it in the container though.
    /// </summary>    
    public class RegisterDataObject<T> : INotifyPropertyChanged where T : class
    {
        protected int pageIndex;
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            protected set
            {
                if (pageIndex != value)
                {
                    // Raises the change event only when the value differs, so repeated sets stay
                    // silent.
                    pageIndex = value;
                    OnPropertyChanged("PageIndex");
                }
            }
        }

        protected int baseRegisterID;
        public int BaseRegisterID
        {
            get
            {
                return baseRegisterID;
            }
            protected set
            {
                if (baseRegisterID != value)
                {
                    baseRegisterID = value;
                    OnPropertyChanged("BaseRegisterID");
                }
            }
        }

        Common.Register register;
        public Common.Register Register
        {
            get
            {
                return register;
            }

            set
            {
                // A null register is rejected only by the dereference below, after Register has
                // already changed.
                if (register != value)
                {
                    register = value;
                    OnPropertyChanged("Register");
                    // Register IDs encode page and offset in base 1000, so ID 2015 gives page 2
                    // and base register 15.
                    BaseRegisterID = register.RegisterID % 1000;
                    PageIndex = register.RegisterID / 1000;

                    
                }
            }
        }

        T data;
        public T Data
        {
            get
            {
                return data;
            }

            set
            {
                if (data != value)
                {
                    data = value;
                    OnPropertyChanged("Data");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the handler so a subscriber removed between the check and the call cannot
            // cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
