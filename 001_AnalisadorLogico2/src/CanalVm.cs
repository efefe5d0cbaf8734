using System.Windows;
using System.Windows.Media;
using Almeto.Mvvm;

namespace AnalisadorLogico2
{
	/// <summary>
	/// One channel of the capture: its legend and the points that draw its square wave.
	/// </summary>
	public class CanalVm : PropertyNotificationObject
	{
		private string _name;
		private int _index;
		private Color _stroke;
		private bool _isVisible = true;
		private Point? _ultimoPonto;

		public string Name
		{
			get { return _name; }
			set { PropertyNotifier.SetAndRaiseIfNecessary(ref _name, value); }
		}

		public int Index
		{
			get { return _index; }
			set { PropertyNotifier.SetAndRaiseIfNecessary(ref _index, value); }
		}

		public Color Stroke
		{
			get { return _stroke; }
			set { PropertyNotifier.SetAndRaiseIfNecessary(ref _stroke, value); }
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set { PropertyNotifier.SetAndRaiseIfNecessary(ref _isVisible, value); }
		}

		public ExplicityObservableCollection<Point> Points { get; } = new ExplicityObservableCollection<Point>();

		/// <summary>
		/// Keeps only the points of the square wave: the first sample, and at each change of level
		/// a point at the new sample's time with the old level followed by the new sample.
		/// </summary>
		public void AddPonto(Point ponto)
		{
			if (!_ultimoPonto.HasValue)
			{
				Points.Add(ponto);
			}
			else if (_ultimoPonto.Value.Y != ponto.Y)
			{
				Points.Add(new Point(ponto.X, _ultimoPonto.Value.Y));
				Points.Add(ponto);
			}

			_ultimoPonto = ponto;
		}

		/// <summary>
		/// Closes the page: the last level is held up to instante.
		/// </summary>
		public void AddUltimoPonto(double instante)
		{
			if (_ultimoPonto.HasValue)
				Points.Add(new Point(instante, _ultimoPonto.Value.Y));
		}

		/// <summary>
		/// Forgets the last level, so the next page starts afresh.
		/// </summary>
		public void ZerarPonto()
		{
			_ultimoPonto = null;
		}
	}
}
