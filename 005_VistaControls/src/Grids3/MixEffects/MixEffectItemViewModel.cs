/*
 * Adds a local selection flag to a mix effect so the panel can mark mix effects for transitions.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using FenvoRix.Bindable;
using Vista.SystemManager.Net.Bindable;

namespace Vista.Controls.Grids3.MixEffects
{
    public class MixEffectItemViewModel : BindableMixEffect
    {
        private bool isSelected = false;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Change notification is raised only on an actual change, which the panel's
                // command enabling relies on.
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
