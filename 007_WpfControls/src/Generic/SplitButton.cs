/*
 * Button that toggles a popup shown beneath it on each click. The popup is created in the
 * constructor and owned as a logical and visual child. Once PopupContent is set, the popup's
 * IsOpen is bound to the button's IsOpen. A mouse-up inside the popup closes it again when
 * ClosePopupOnClick is true, which is the default.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Data;

namespace WpfControls.Generic
{
    public class SplitButton : Button
    {
        public static readonly DependencyProperty IsOpenProperty;
        public static readonly DependencyProperty PopupContentProperty;
        public static readonly DependencyProperty ClosePopupOnClickProperty;
        /// <summary>
        /// Created once per button and reused; only its Child and its IsOpen binding change.
        /// </summary>
        Popup popupContainer ;
        static SplitButton() 
        { 
            IsOpenProperty = DependencyProperty.Register("IsOpen", 
                typeof(bool), 
                typeof(SplitButton), 
                new FrameworkPropertyMetadata(false)); 
 
             PopupContentProperty = DependencyProperty.Register("PopupContent", 
                typeof(Control), 
                typeof(SplitButton),
                new FrameworkPropertyMetadata( onPopupContentChanged )); 
          
              ClosePopupOnClickProperty = DependencyProperty.Register("ClosePopupOnClick", 
                typeof(bool), 
                typeof(SplitButton), 
                new FrameworkPropertyMetadata(true)); 

            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
        } 
 
        public SplitButton() 
        { 
            Focusable = true; 
            popupContainer = new Popup(); 
            // StaysOpen set to true keeps the popup from closing by itself on clicks elsewhere, so
            // only IsOpen decides when it closes.
            popupContainer.StaysOpen = true; 
            popupContainer.PlacementTarget = this; 
            popupContainer.Placement = PlacementMode.Bottom; 
            popupContainer.Child = PopupContent;
            popupContainer.MouseUp += new MouseButtonEventHandler(popupContainer_MouseUp);
 
            // Registering the popup as a child places it in the button's logical tree, so resource
            // lookups from the popup content reach the button and its ancestors.
            AddLogicalChild(popupContainer); 
            AddVisualChild(popupContainer); 
            Click += new RoutedEventHandler(SplitButton_Click); 
        } 

       
        void SplitButton_Click(object sender, RoutedEventArgs e) 
        { 
            // Each click flips IsOpen; the popup only follows once PopupContent has been set and
            // the binding exists.
            IsOpen = !IsOpen; 
        } 
 
        public bool IsOpen 
        { 
            get { return (bool)GetValue(IsOpenProperty); } 
            set { SetValue(IsOpenProperty, value); } 
        } 
 
        public bool ClosePopupOnClick 
        { 
            get { return (bool)GetValue(ClosePopupOnClickProperty); } 
            set { SetValue(ClosePopupOnClickProperty, value); } 
        } 

        static void onPopupContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SplitButton s = (SplitButton)sender;
            Control c = e.NewValue as Control;
            if (c == null)
            {
                // With no content the binding is removed, so toggling IsOpen no longer opens an
                // empty popup.
                BindingOperations.ClearBinding(s.popupContainer, Popup.IsOpenProperty);
            }
            else
            {
                Binding b = new Binding("IsOpen");
                b.Source = s;
                BindingOperations.SetBinding(s.popupContainer, Popup.IsOpenProperty, b);
            }
            s.popupContainer.Child = c;
        }

        public Control PopupContent 
        { 
            get { return (Control)GetValue(PopupContentProperty); } 
            set { SetValue(PopupContentProperty, value); } 
        } 
 
    

        void popupContainer_MouseUp(object sender, MouseButtonEventArgs e) 
        { 
            // Clicking an item inside the popup closes it by default.
            if (ClosePopupOnClick) 
                IsOpen = false; 
        } 
    }


}
