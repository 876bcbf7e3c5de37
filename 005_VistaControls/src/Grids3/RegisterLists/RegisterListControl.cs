/*
 * Shows registers in a list whose items are two collections joined together: a run of placeholder
 * EmptyRegister entries sized Rows times Columns, followed by whatever is bound to
 * RegisterItemsSource. The constructor builds that joined collection and then locks ItemsSource
 * against further changes. Each item container is hooked for mouse and drag events: a press
 * records a point, a move beyond five units starts a drag of the item under that point, and a drop
 * onto a placeholder either moves the dragged register to the placeholder's ID or, with Ctrl held,
 * adds a clone there. Clicks on real registers raise bubbling RegisterClick or RegisterDoubleClick
 * events.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using FenvoRix;

namespace Vista.Controls.Grids3.RegisterLists
{
  /// <summary>
  /// ListBox that hosts RegisterListItems to represent the different register types.
  /// </summary>
  public class RegisterListControl : ListBox
  {
    /// <summary>
    /// Register a routed event to fire when clicked.
    /// </summary>
    public static readonly RoutedEvent RegisterClickEvent = EventManager.RegisterRoutedEvent("RegisterClick", RoutingStrategy.Bubble, typeof(RegisterEventHandler), typeof(RegisterListControl));
    /// <summary>
    /// Register a routed event to fire when double-clicked.
    /// </summary>
    public static readonly RoutedEvent RegisterDoubleClickEvent = EventManager.RegisterRoutedEvent("RegisterDoubleClick", RoutingStrategy.Bubble, typeof(RegisterEventHandler), typeof(RegisterListControl));
    /// <summary>
    /// Both dimensions default to 100 rows by 1 column, giving 100 placeholders; changing either
    /// one resizes the placeholder collection.
    /// </summary>
    public static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(int), typeof(RegisterListControl), new FrameworkPropertyMetadata(100, OnRegisterListDimensionsChanged));
    public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(RegisterListControl), new FrameworkPropertyMetadata(1, OnRegisterListDimensionsChanged));
    public static readonly DependencyProperty DragDataFormatProperty = DependencyProperty.Register("DragDataFormat", typeof(string), typeof(RegisterListControl));
    /// <summary>
    /// Source of the real registers; the constructor binds it into the second container of the
    /// joined items collection, so callers set this instead of ItemsSource.
    /// </summary>
    public static readonly DependencyProperty RegisterItemsSourceProperty = DependencyProperty.Register("RegisterItemsSource", typeof(IEnumerable), typeof(RegisterListControl));
    /// <summary>
    /// Attached register ID for elements; because it affects parent measure and arrange, changing
    /// it on a child makes its parent panel lay out again.
    /// </summary>
    public static readonly DependencyProperty RegisterIDProperty = DependencyProperty.RegisterAttached(
        "RegisterID", 
        typeof(int), 
        typeof(RegisterListControl), 
        new FrameworkPropertyMetadata(
            0, 
            FrameworkPropertyMetadataOptions.AffectsParentArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure));

    /// <summary>
    /// Set at the end of the constructor; once true, any ItemsSource change throws.
    /// </summary>
    private bool constructorCompleted;
    /// <summary>
    /// True between a press on an item and either the matching release or the start of a drag;
    /// mouseDownPoint holds the press position relative to this control.
    /// </summary>
    private bool mouseDown;
    private Point mouseDownPoint;

    static RegisterListControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(RegisterListControl), new FrameworkPropertyMetadata(typeof(RegisterListControl)));
    }
    
    public static int GetRegisterID(UIElement element)
    {
      return (int)element.GetValue(RegisterIDProperty);
    }

    public static void SetRegisterID(UIElement element, int value)
    {
      element.SetValue(RegisterIDProperty, value);
    }

    // Declare a routed event
    public event RegisterEventHandler RegisterClick
    {
      add => AddHandler(RegisterClickEvent, value);
      remove => RemoveHandler(RegisterClickEvent, value);
    }

    // Declare a routed event
    public event RegisterEventHandler RegisterDoubleClick
    {
      add => AddHandler(RegisterDoubleClickEvent, value);
      remove => RemoveHandler(RegisterDoubleClickEvent, value);
    }

    public int Rows
    {
      get => (int)GetValue(RowsProperty);
      set => SetValue(RowsProperty, value);
    }

    public int Columns
    {
      get => (int)GetValue(ColumnsProperty);
      set => SetValue(ColumnsProperty, value);
    }

    public IEnumerable RegisterItemsSource
    {
      get => (IEnumerable)GetValue(RegisterItemsSourceProperty);
      set => SetValue(RegisterItemsSourceProperty, value);
    }

    public string DragDataFormat 
    {
      get => (string)GetValue(DragDataFormatProperty);
      set => SetValue(DragDataFormatProperty, value);
    }

    /// <summary>
    /// When the RegisterListDimensions change, adjust the number of EmptyRegisters to match.
    /// </summary>
    private static void OnRegisterListDimensionsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      // The first call, made by the constructor, finds no CompositeCollection and creates one
      // whose first container holds the placeholders; this runs before constructorCompleted is
      // set, so the ItemsSource assignment is allowed.
      var list = (RegisterListControl)sender;
      if (!(list.ItemsSource is CompositeCollection collection))
      {
        collection = new CompositeCollection();
        collection.Add(new CollectionContainer() { Collection = new ObservableCollection<EmptyRegister>() });
        list.ItemsSource = collection;
      }

      // Placeholders live in the first container; the constructor appends the RegisterItemsSource
      // container after it.
      var container = (CollectionContainer)collection[0];
      var emptyCollection = (ObservableCollection<EmptyRegister>)container.Collection;
      var desiredCount = list.Rows * list.Columns;

      // Shrinking trims from the end and growing appends, so each placeholder's RegisterID equals
      // its index: going from 2x2 to 3x2 adds IDs 4 and 5, and going back removes them.
      if (emptyCollection.Count != desiredCount)
      {
        while (emptyCollection.Count > desiredCount)
          emptyCollection.RemoveAt(emptyCollection.Count - 1);
        
        while (emptyCollection.Count < desiredCount)
          emptyCollection.Add(new EmptyRegister() { RegisterID = emptyCollection.Count });
      }
    }

    /// <summary>
    /// Construct the control.
    /// </summary>
    public RegisterListControl()
    {
      // Registered with handledEventsToo set to true, so the click handler still runs when an
      // inner element has already marked the press handled.
      AddHandler(MouseDownEvent, new MouseButtonEventHandler(listBox_MouseDown), true);
      OnRegisterListDimensionsChanged(this, new DependencyPropertyChangedEventArgs());

      // Bind the RegisterItemsSource property to our list.
      var itemsSource = (CompositeCollection)ItemsSource;
      var collectionContainer = new CollectionContainer();
      // The binding tracks RegisterItemsSource, so assigning a new collection to it swaps the
      // second container's contents without touching ItemsSource.
      BindingOperations.SetBinding(collectionContainer, CollectionContainer.CollectionProperty, new Binding(nameof(RegisterItemsSource)) { Source = this });
      itemsSource.Add(collectionContainer);

      //Mark the constructor as complete so that accessing the ItemsSource is disallowed.
      constructorCompleted = true;
    }

    /// <summary>
    /// Throw an exception if any attempt is made to set the ItemsSource using built-in bindings
    /// rather than the RegisterItemsSource property.
    /// </summary>
    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
      if(constructorCompleted) throw new InvalidOperationException("Use the RegisterItemsSource property instead of ItemsSource on the RegisterListControl");

      base.OnItemsSourceChanged(oldValue, newValue);
    }

    /// <summary>
    /// Subscribe to events for every RegisterListItem contained in our list so that we can fire our own events.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="item"></param>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      base.PrepareContainerForItemOverride(element, item);

      // Monitor for mouse/drag activity over each of the list elements.
      if (element is FrameworkElement listElement)
      {
        // Handlers are attached per container; ClearContainerForItemOverride removes the same set
        // when the container is cleared, so they do not pile up.
        listElement.PreviewMouseDown += new MouseButtonEventHandler(listItem_PreviewMouseDown);
        listElement.PreviewMouseMove += new MouseEventHandler(listItem_PreviewMouseMove);
        listElement.PreviewMouseUp += new MouseButtonEventHandler(listItem_PreviewMouseUp);
        listElement.AllowDrop = true;
        listElement.DragOver += listItem_DragOver;
        listElement.Drop += listItem_Drop;
      }
    }

    /// <summary>
    /// Unsubscribes from events for every RegisterListItem contained in our list.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="item"></param>
    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      base.ClearContainerForItemOverride(element, item);
      if (element is FrameworkElement listElement)
      {
        listElement.PreviewMouseDown -= new MouseButtonEventHandler(listItem_PreviewMouseDown);
        listElement.PreviewMouseMove -= new MouseEventHandler(listItem_PreviewMouseMove);
        listElement.PreviewMouseUp -= new MouseButtonEventHandler(listItem_PreviewMouseUp);
        listElement.DragOver -= listItem_DragOver;
        listElement.Drop -= listItem_Drop;
      }
    }

    /// <summary>
    /// Raise a RegisterDoubleClick event for the provided IRegister instance.
    /// </summary>
    /// <param name="register"></param>
    protected void RaiseRegisterDoubleClick(IRegister register)
    {
      var args = new RegisterItemRoutedEventArgs(RegisterDoubleClickEvent, register);
      RaiseEvent(args);
    }

    /// <summary>
    /// Raise a RegisterClick event for the provided IRegister instance.
    /// </summary>
    /// <param name="register"></param>
    protected void RaiseRegisterClick(IRegister register)
    {
      var args = new RegisterItemRoutedEventArgs(RegisterClickEvent, register);
      RaiseEvent(args);
    }

    /// <summary>
    /// Detect and handle single/double clicks on the listbox.
    /// </summary>
    private void listBox_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // Hit tests at this event's own position, so clicks outside any item container raise nothing.
      if (InputHitTest(e.GetPosition(this)) is FrameworkElement item)
      {
        // Placeholders are ignored; ClickCount 1 raises RegisterClick and 2 raises
        // RegisterDoubleClick, while a third or later rapid press raises neither.
        if (item.DataContext is IRegister register && !(register is EmptyRegister))
        {
          if (e.ClickCount == 1)
          {
            RaiseRegisterClick(register);
          }
          else if (e.ClickCount == 2)
          {
            RaiseRegisterDoubleClick(register);
          }
        }
      }
    }

    private void listItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      mouseDown = true;
      mouseDownPoint = e.GetPosition(this);
    }

    private void listItem_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      if (mouseDown)
      {
        Point point = e.GetPosition(this);

        // Starts a drag once the pointer moves more than 5 units along either axis from the press,
        // for example from (10,10) to (16,11).
        if (Math.Abs(point.X - mouseDownPoint.X) > 5
          || Math.Abs(point.Y - mouseDownPoint.Y) > 5)
        {
          // Hit tests at the press point rather than the current one, so the dragged item is the
          // one originally pressed even after the pointer has left it; placeholders and items
          // without data cannot be dragged.
          if (InputHitTest(mouseDownPoint) is FrameworkElement hit && hit.DataContext != null && !(hit.DataContext is EmptyRegister))
          {
            DataObject dragData = new DataObject(DragDataFormat, hit.DataContext);
            // DoDragDrop returns only when the drag ends, and clearing mouseDown afterwards stops
            // the next move from starting another drag.
            DragDrop.DoDragDrop(this, dragData, DragDropEffects.Copy | DragDropEffects.Move);
            mouseDown = false;
          }
        }
      }
    }

    private void listItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
      mouseDown = false;
    }

    private void listItem_DragOver(object sender, DragEventArgs e)
    {
      // Defaults to no effect, so a drop is refused unless the data carries DragDataFormat and the
      // pointer is over a placeholder; Ctrl then selects Copy, otherwise Move.
      e.Effects = DragDropEffects.None;
      if (e.Data.GetDataPresent(DragDataFormat))
      {
        Point point = e.GetPosition(this);
        if (InputHitTest(point) is FrameworkElement element && element.DataContext is EmptyRegister)
        {
          if (e.KeyStates.HasFlag(System.Windows.DragDropKeyStates.ControlKey))
            e.Effects = DragDropEffects.Copy;
          else
            e.Effects = DragDropEffects.Move;
        }
      }

      e.Handled = true;
    }

    private void listItem_Drop(object sender, DragEventArgs e)
    {
      if (!e.Data.GetDataPresent(DragDataFormat))
        return;

      // Only data that is an IRegister and lands on a placeholder has an effect; other drops are
      // ignored.
      if(e.Data.GetData(DragDataFormat) is IRegister register)
      {
        if (getRegisterAtPoint(e.GetPosition(this)) is EmptyRegister dropRegister)
        {
          // With Ctrl held, a cloneable register is copied with the placeholder's ID and appended
          // to RegisterItemsSource when that is an IList; without ICloneable or a list, nothing
          // happens.
          if (e.KeyStates.HasFlag(System.Windows.DragDropKeyStates.ControlKey))
          {
            if (register is ICloneable)
            {
              var clone = (IRegister)((ICloneable)register).Clone();
              clone.RegisterID = dropRegister.RegisterID;
              if (RegisterItemsSource is IList list)
              {
                list.Add(clone);
              }
            }
          }
          else
          {
            // Without Ctrl, the dragged register itself takes the placeholder's ID, so nothing is
            // added to or removed from RegisterItemsSource.
            register.RegisterID = dropRegister.RegisterID;
          }
        }
      }
    }

    private IRegister getRegisterAtPoint(Point point)
    {
      if (InputHitTest(point) is FrameworkElement element)
      {
        return element.DataContext as IRegister;
      }

      return null;
    }
  }
}
