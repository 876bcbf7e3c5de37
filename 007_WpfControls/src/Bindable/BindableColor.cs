using System.ComponentModel;
using System.Windows.Media;

namespace FenvoRix.Bindable
{
	/// <summary>
	/// A color whose alpha, red, green and blue bytes can be bound to; ColorConverter and
	/// ColorToBrushConverter turn it into a WPF Color or brush and back.
	/// </summary>
	public class BindableColor : INotifyPropertyChanged
	{
		private byte a, r, g, b;

		public BindableColor(Color color)
		{
			this.a = color.A;
			this.r = color.R;
			this.g = color.G;
			this.b = color.B;
		}

		public byte A { get { return a; } set { set(ref a, value, "A"); } }
		public byte R { get { return r; } set { set(ref r, value, "R"); } }
		public byte G { get { return g; } set { set(ref g, value, "G"); } }
		public byte B { get { return b; } set { set(ref b, value, "B"); } }

		/// <summary>
		/// The color as a WPF Color.
		/// </summary>
		public Color GetColor()
		{
			return Color.FromArgb(a, r, g, b);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void set(ref byte field, byte value, string propertyName)
		{
			if (field == value)
				return;
			field = value;
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
