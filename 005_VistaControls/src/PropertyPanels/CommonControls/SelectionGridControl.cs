/*
 * Custom-drawn WinForms control that shows labelled rectangles laid out in a fixed native
 * coordinate space, 3840×2160 by default, and lets the user pick one by clicking. OnPaint and
 * OnClick compute the same uniform scale and centring offsets from ClientSize. This lets a click
 * be mapped back into native coordinates and tested against each item's Bounds. Selection is held
 * both as selectedIndex and as each item's IsSelected flag, which the SelectedIndex setter keeps
 * in step; painting reads IsSelected to place the thick white outline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.PropertyPanels.CommonControls
{
	[DefaultEvent("SelectedItemChanged")]
	public class SelectionGridControl : UserControl
	{
		private int nativeWidth = 3840;

		private int nativeHeight = 2160;

		private int selectedIndex;
    public List<SelectionGridItem> Items { get; } = new List<SelectionGridItem>();
    /// <summary>
    /// Changing either native dimension repaints, because scale and offsets depend on it; a zero
    /// value makes both painting and clicking return early.
    /// </summary>
    public int NativeWidth
		{
			get { return nativeWidth; }
			set { nativeWidth = value;  Invalidate(); }
		}
		public int NativeHeight
		{
			get { return nativeHeight; }
			set { nativeHeight= value; Invalidate(); }
		}

    public event EventHandler SelectedIndexChanged;
    public event EventHandler SelectedItemChanged;
    public int SelectedIndex
    {
      get { return selectedIndex; }
      set
      {
        // Flags are rewritten on every set, even when the index is unchanged, so flags edited
        // directly on items are brought back in step; an out-of-range value such as -1 clears
        // every flag.
        if( Items != null )
        {
          for( int i = 0; i < Items.Count; i++ )
            Items[i].IsSelected = (i == value);
        }

        // Events fire only on an actual change, SelectedItemChanged before SelectedIndexChanged.
        if( selectedIndex != value )
        {
          selectedIndex = value;
          SelectedItemChanged?.Invoke( this, EventArgs.Empty );
          SelectedIndexChanged?.Invoke( this, EventArgs.Empty );
          Invalidate();
        }
      }
    }

    public SelectionGridItem SelectedItem
    {
      get
      {
        if( Items == null || selectedIndex >= Items.Count || selectedIndex < 0 )
          return null;

        return Items[ selectedIndex ];
      }
      // IndexOf returns -1 for null or for an item not in Items, which clears the selection.
      set { SelectedIndex = Items.IndexOf( value ); }
    }

		public SelectionGridControl()
    {
      DoubleBuffered = true;
      ResizeRedraw = true;
      MouseClick += new MouseEventHandler( OnClick );
		}

    protected override void OnPaint( PaintEventArgs e )
    {
      base.OnPaint( e );

			if( NativeWidth == 0 || NativeHeight == 0)
				return;

      Graphics g = e.Graphics;
      g.Clear( BackColor );

      // Uniform fit: a 960×600 client gives min(0.25, 0.2778) = 0.25, so the native area draws as
      // 960×540 and offsetY = (600 - 540) / 2 = 30 centres it vertically.
      float scale = Math.Min(
        ClientSize.Width / (float) NativeWidth,
        ClientSize.Height / (float) NativeHeight
      );

      float offsetX = ( ClientSize.Width - NativeWidth * scale ) / 2f;
      float offsetY = ( ClientSize.Height - NativeHeight * scale ) / 2f;

      using( Pen border = new Pen( Color.FromArgb( 179, 179, 179 ), 1 ) )
      using( SolidBrush selectedBrush = new SolidBrush( Color.FromArgb( 78, 77, 77 ) ) )
      using( SolidBrush textBrush = new SolidBrush( Color.FromArgb( 224, 224, 224 ) ) )
      {
        Rectangle selectedRect = Rectangle.Empty;

        // Each item gets its border and centred name; the last item with IsSelected set is
        // remembered, and its outline is drawn after the loop so no later cell paints over it.
        foreach( var item in Items )
        {
          var r = new Rectangle(
            (int) Math.Floor( offsetX + item.Bounds.X * scale ),
            (int) Math.Floor( offsetY + item.Bounds.Y * scale ),
            (int) Math.Floor( item.Bounds.Width * scale ),
            (int) Math.Floor( item.Bounds.Height * scale )
          );

          // Factor of -1 accounts for "snapping" the drawn border one pixel back if needed
          g.DrawRectangle( border, r.X, r.Y, Math.Max( r.Width - 1, 0 ), Math.Max( r.Height - 1, 0 ) );
          g.DrawRectangle( border, r );

          if( item.IsSelected )
            selectedRect = r;

          SizeF textSize = g.MeasureString( item.Name, Font );
          // A name wider or taller than its cell gets a negative offset and overflows both sides
          // equally.
          float tx = r.X + ( r.Width - textSize.Width ) / 2f;
          float ty = r.Y + ( r.Height - textSize.Height ) / 2f;
          g.DrawString( item.Name, Font, textBrush, tx, ty );
        }

        if( !selectedRect.IsEmpty )
        {
          using( Pen selectedPen = new Pen( Color.White, 3 ) )
          {
            // Factor of -1 accounts for "snapping" the drawn border one pixel back if needed
            g.DrawRectangle( selectedPen, selectedRect.X, selectedRect.Y, selectedRect.Width, Math.Max( selectedRect.Height - 1, 0 ) );
          }
        }
      }
    }

    private void OnClick( object sender, MouseEventArgs e )
    {
			if(NativeWidth == 0 || NativeHeight == 0)
				return;

			float scale = Math.Min(
        ClientSize.Width / (float) NativeWidth,
        ClientSize.Height / (float) NativeHeight
      );
      float offsetX = ( ClientSize.Width - NativeWidth * scale ) / 2f;
      float offsetY = ( ClientSize.Height - NativeHeight * scale ) / 2f;

      // Inverse of the paint mapping: with scale 0.25 and offsetY 30, a click at (480, 300) maps
      // to ((480 - 0) / 0.25, (300 - 30) / 0.25) = (1920, 1080).
      int imgX = (int) Math.Round( ( e.X - offsetX ) / scale );
      int imgY = (int) Math.Round( ( e.Y - offsetY ) / scale );
      Point click = new Point( imgX, imgY );
      // When items overlap, the first one in Items whose Bounds contain the point wins; clicks
      // outside every item, including the centring margins, leave the selection unchanged.
      foreach( var item in Items )
      {
        if( item.Bounds.Contains( click ) )
        {
          SelectedItem = item;
          break;
        }
      }
    }
  }

  public class SelectionGridItem
  {
    public string Name { get; set; }
    public Rectangle Bounds { get; set; }
    public object Tag { get; set; }
    public bool IsSelected { get; set; }
  }
}
