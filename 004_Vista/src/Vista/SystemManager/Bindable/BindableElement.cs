/*
 * BindableElement holds a clone of an ElementBase and exposes its values as read-only properties,
 * which fall back to None, empty, zero or false while no element is held. CopyFrom is the only way
 * the held element changes. It raises one PropertyChanged with an empty property name, which
 * binding clients read as all properties changed, and it does so only when the element appears,
 * disappears or differs.
 */
using System;
using System.ComponentModel;

namespace Vista.SystemManager.Bindable
{
    /// <summary>
    /// An element of a script for data binding: a copy of the element whose values raise
    /// PropertyChanged when a CopyFrom changes them.
    /// </summary>
    public class BindableElement : INotifyPropertyChanged
    {
        private ElementBase element;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The copy of the element, null before the first CopyFrom.</summary>
        public ElementBase BaseObject
        {
            get { return element; }
        }

        public ElementType Type
        {
            get { return element == null ? ElementType.None : element.Type; }
        }

        public string Name
        {
            get { return element == null ? string.Empty : element.Name; }
        }

        public int StartCue
        {
            get { return element == null ? 0 : element.StartCue; }
        }

        public int StartLayer
        {
            get { return element == null ? 0 : element.StartLayer; }
        }

        public int NumCues
        {
            get { return element == null ? 0 : element.NumCues; }
        }

        public int NumLayers
        {
            get { return element == null ? 0 : element.NumLayers; }
        }

        public string ThumbNail
        {
            get { return element == null ? string.Empty : element.ThumbNail; }
        }

        public bool Valid
        {
            get { return element != null && element.Valid; }
        }

        public bool Disabled
        {
            get { return element != null && element.Disabled; }
        }

        /// <summary>Takes a copy of the element; a change of any value raises PropertyChanged for all.</summary>
        public void CopyFrom(ElementBase copyFrom)
        {
            if (copyFrom == null)
            {
                // Clearing raises the event only if an element was held, so repeated null calls
                // stay silent.
                if (element != null)
                {
                    element = null;
                    OnPropertyChanged(string.Empty);
                }
                return;
            }
            // Valid is compared on its own beside Equals. For example, an equal element whose
            // Valid flipped from true to false still raises the event.
            bool changed = element == null || !element.Equals(copyFrom) || element.Valid != copyFrom.Valid;
            // The clone replaces the held element even when nothing changed, so BaseObject always
            // holds the latest copy.
            element = (ElementBase)copyFrom.Clone();
            element.Valid = copyFrom.Valid;
            if (changed)
            {
                OnPropertyChanged(string.Empty);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is read once into a local, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
