/*
 * Runs a 32-channel logic analyzer window: it connects to an accepted USB device, drives capture
 * through connection and screen state objects, and draws each page of samples as 32 stepped traces
 * on a DynamicDataDisplay chart. A page holds NumDados four-byte samples with one bit per channel.
 * ProcessarPacote spreads the bits over CanaisVMs, ProcessarTrigger shifts every trace so a chosen
 * edge sits mid-page, and RefreshRotacao derives an RPM reading with overlays. Pages come from
 * live capture or from .alo files, which also carry legend records. A lock serializes connection
 * state changes arriving from the UI, a thread-pool timer and the USB reader.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using AnalisadorLogico2.Properties;
using AnalisadorLogico2.Resources.Strings;
using Almeto.Mvvm;
using LibUsbDotNet;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.DeviceNotify.Info;
using LibUsbDotNet.Main;
using LibUsbDotNet.WinUsb;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using Microsoft.Win32;

#endregion

namespace AnalisadorLogico2
{
	public partial class MainWindow : INotifyPropertyChanged
	{
		#region INPC

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged for the WPF bindings. The string passed must match the property
		/// name exactly, or bound controls stop updating.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;

			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion INPC

		#region Constructors

		public MainWindow()
		{
			InitializeComponent();

			Title = LogicAnalyzerStrings.AnalisadorLogicoAlmetoLabel + " " + Settings.Default.AppVersion;

			// Array position is the bit position in a sample: byte k, bit j of each four-byte
			// sample feeds CanaisVMs[8k+j]. That puts Fase at position 9 and Rpm at 10, although
			// their Index values are 10 and 11. Reordering this list remaps which input feeds
			// which trace.
			CanaisVMs = new[]
			{
			                    _ignicao1, _ignicao2, _ignicao3, _ignicao4, _ignicao5, _ignicao6, _ignicao7, _ignicao8, _distribuidor,
			                    Fase, Rpm, _banca1, _banca2, _banca3, _banca4, _banca5, _banca6, _banca7, _banca8, _borboletaM1A,
			                    _borboletaM1B, _borboletaM2A, _borboletaM2B, _corteAquecimento, _corteArrancada, _arCondicionador,
			                    _sinalNitro, _sinalBooster, _velTracao, _velLivre, _extra3, _extra4
			                    };

		 // Must run after the array exists, because LoadUsuarioLegendas overwrites index,
		 // visibility, name and color of these same 32 objects in place and returns that array.
		 // When the file cannot be read, the defaults set in the field initializers stay.
		 CanaisVMs = LoadUsuarioLegendas();

			Chart.MouseNavigation = new MyMouseNavigation();

			PropertyNotifier = new PropertyNotifier(RaisePropertyChanged);

			// Whenever AppCulture changes in Settings, OnSettingsLanguageChanged pulls the new
			// culture into Language.
			_settingsObserver = new PropertyObserver<Settings>(Settings.Default);
			_settingsObserver.RegisterHandler(n => n.AppCulture, OnSettingsLanguageChanged);

			// Both state machines start idle and get Context before their first Prepare, since
			// Prepare may hand over to a successor state that ConnectionStateAction and
			// ScreenStateAction then wire to this window.
			_connectionState = new IdleConnectionState();
			_screenState = new IdleScreenState();

			// Created with no due time, so it stays off until ConnectionStateAction arms it with
			// the current state's TimerTick; its callbacks arrive on thread-pool threads.
			_connectionStateTimer = new Timer(OnConnectionStateTimerTick);

			_screenStateTimer = new System.Windows.Threading.DispatcherTimer();
			_screenStateTimer.Tick += OnScreenStateTimerTick;

			_connectionState.Context = this;
			_screenState.Context = this;

			ConnectionStateAction(n => n.Prepare());
			ScreenStateAction(n => n.Prepare());

			// Plugging or unplugging any USB device raises OnUsbDeviceNotify, which filters by VID
			// and PID against AcceptedDevices.
			_usbDeviceNotifier = DeviceNotifier.OpenDeviceNotifier();
			_usbDeviceNotifier.Enabled = true;
			_usbDeviceNotifier.OnDeviceNotify += OnUsbDeviceNotify;

			Portugues.Click += Portugues_Click;
			Ingles.Click += Ingles_Click;
			Espanhol.Click += Espanhol_Click;


			Portugues.IsEnabled = true;
			Ingles.IsEnabled = true;
			Espanhol.IsEnabled = true;

			AbrirButton.Click += OnAbrirButtonClick;
			SalvarButton.Click += OnSalvarButtonClick;
			// Saving stays disabled until a capture is stopped with pages in memory.
			SalvarButton.IsEnabled = false;

			ResetLegenda.Click += OnResetLegendaClick;

			ProximoButton.Click += OnProximo;
			AnteriorButton.Click += OnAnterior;
			ZoomButton.Click += OnReiniciarZoom;

			ToggleConnectionButton.Click += OnToggleConnection;

			Loaded += OnLoaded;
			Closing += OnClosing;
			// PreviewKeyDown on the window sees keys before focused controls do, so the play and
			// paging keys work anywhere in the window.
			PreviewKeyDown += PlayButtonKeyDown;

			// Tries at startup to connect to the first accepted device already plugged in; with
			// none found the window opens disconnected.
			OnToggleConnection(null, null);
		}


		/// <summary>
		/// Reads the per-language user legend file. It skips the "CAV" header string and the
		/// version, then reads NumCanais records: an Int32 index, a Boolean visibility, a string
		/// name and four color bytes stored R, G, B, A, the order SaveLegendaAtual writes. Any
		/// failure, including a culture whose path is empty, shows the path in a message box and
		/// keeps the records read before the error.
		/// </summary>
		private  CanalVm[] LoadUsuarioLegendas()
		{
			string pathLegendasUsuario = GetUserLanguagePathToReader(Settings.Default.AppCulture);
		
			try{
				using (var rd = new BinaryReader(File.Open(pathLegendasUsuario, FileMode.Open)))
				{
				    rd.ReadString();
				    rd.ReadUInt16();
				    for (int i = 0; i < NumCanais; i++)
				    {
				        CanaisVMs[i].Index = rd.ReadInt32();
				        CanaisVMs[i].IsVisible = rd.ReadBoolean();
				        CanaisVMs[i].Name = rd.ReadString();
				        byte[] col = rd.ReadBytes(4);
				        // FromArgb takes alpha first, so the fourth stored byte becomes alpha and
				        // the first three become red, green and blue.
				        var color = System.Windows.Media.Color.FromArgb(col[3], col[0], col[1], col[2]);
				        CanaisVMs[i].Stroke = color;
				    }
				}
			}
			catch {
				System.Windows.MessageBox.Show(LogicAnalyzerStrings.PathErrorLabel + " " + pathLegendasUsuario);
			}
			
			return CanaisVMs;
		}
		
		
		
		
		/// <summary>
		/// Space, Play and MediaPlayPause toggle capture, MediaStop only stops it, and the arrow
		/// keys page through stored pages; every other key is left unhandled for the focused
		/// control.
		/// </summary>
		private void PlayButtonKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			e.Handled = true;
			switch (e.Key)
			{
				case Key.Space:
				case Key.MediaPlayPause:
				case Key.Play:
					IsPlaying = !IsPlaying;
					break;
				case Key.MediaStop:
					IsPlaying = false;
					break;
				case Key.Right:
					OnProximo(null, null);
					break;
				case Key.Left:
					OnAnterior(null, null);
					break;
				default:
					e.Handled = false;
					break;
			}
		}

		#endregion Constructors

		#region Fields

		/// <summary>
		/// 32 channels make four bytes per sample, so the default 4096 samples are 16384 bytes per
		/// page.
		/// </summary>
		private const int NumCanais = 32;
		private const ushort DefaultNumDados = 4096;
		private const ushort _versaoAnalisadorLogico = 2;

		/// <summary>
		/// Default channel names and colors. Index values run from 1 to 32, with 10 and 11 taken by
		/// the Fase and Rpm properties, and the legend files can replace all of these.
		/// </summary>
		private readonly CanalVm _ignicao1 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao1Label, Index = 1, Stroke = System.Windows.Media.Colors.Black };
		private readonly CanalVm _ignicao2 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao2Label, Index = 2, Stroke = System.Windows.Media.Colors.Red };
		private readonly CanalVm _ignicao3 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao3Label, Index = 3, Stroke = System.Windows.Media.Colors.Yellow };
		private readonly CanalVm _ignicao4 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao4Label, Index = 4, Stroke = System.Windows.Media.Colors.Green };
		private readonly CanalVm _ignicao5 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao5Label, Index = 5, Stroke = System.Windows.Media.Colors.Purple };
		private readonly CanalVm _ignicao6 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao6Label, Index = 6, Stroke = System.Windows.Media.Colors.Blue };
		private readonly CanalVm _ignicao7 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao7Label, Index = 7, Stroke = System.Windows.Media.Colors.Brown };
		private readonly CanalVm _ignicao8 = new CanalVm { Name = LogicAnalyzerStrings.Ignicao8Label, Index = 8, Stroke = System.Windows.Media.Colors.Gray };
		private readonly CanalVm _distribuidor = new CanalVm { Name = LogicAnalyzerStrings.DistribuidorLabel, Index = 9, Stroke = System.Windows.Media.Colors.Pink };

		private readonly CanalVm _banca1 = new CanalVm { Name = LogicAnalyzerStrings.Banca1Label, Index = 12, Stroke = System.Windows.Media.Colors.Olive };
		private readonly CanalVm _banca2 = new CanalVm { Name = LogicAnalyzerStrings.Banca2Label, Index = 13, Stroke = System.Windows.Media.Colors.Cyan };
		private readonly CanalVm _banca3 = new CanalVm { Name = LogicAnalyzerStrings.Banca3Label, Index = 14, Stroke = System.Windows.Media.Colors.RoyalBlue };
		private readonly CanalVm _banca4 = new CanalVm { Name = LogicAnalyzerStrings.Banca4Label, Index = 15, Stroke = System.Windows.Media.Colors.Orchid };
		private readonly CanalVm _banca5 = new CanalVm { Name = LogicAnalyzerStrings.Banca5Label, Index = 16, Stroke = System.Windows.Media.Colors.Lime };
		private readonly CanalVm _banca6 = new CanalVm { Name = LogicAnalyzerStrings.Banca6Label, Index = 17, Stroke = System.Windows.Media.Colors.Black };
		private readonly CanalVm _banca7 = new CanalVm { Name = LogicAnalyzerStrings.Banca7Label, Index = 18, Stroke = System.Windows.Media.Colors.Red };
		private readonly CanalVm _banca8 = new CanalVm { Name = LogicAnalyzerStrings.Banca8Label, Index = 19, Stroke = System.Windows.Media.Colors.Yellow };

		private readonly CanalVm _borboletaM1A = new CanalVm { Name = LogicAnalyzerStrings.BorboletaM1ALabel, Index = 20, Stroke = System.Windows.Media.Colors.Green };
		private readonly CanalVm _borboletaM1B = new CanalVm { Name = LogicAnalyzerStrings.BorboletaM1BLabel, Index = 21, Stroke = System.Windows.Media.Colors.Purple };
		private readonly CanalVm _borboletaM2A = new CanalVm { Name = LogicAnalyzerStrings.BorboletaM2ALabel, Index = 22, Stroke = System.Windows.Media.Colors.Blue };
		private readonly CanalVm _borboletaM2B = new CanalVm { Name = LogicAnalyzerStrings.BorboletaM2BLabel, Index = 23, Stroke = System.Windows.Media.Colors.Brown };
		private readonly CanalVm _corteAquecimento = new CanalVm { Name = LogicAnalyzerStrings.CorteAquecimentoLabel, Index = 24, Stroke = System.Windows.Media.Colors.Gray };
		private readonly CanalVm _corteArrancada = new CanalVm { Name = LogicAnalyzerStrings.CorteArrancadaLabel, Index = 25, Stroke = System.Windows.Media.Colors.Pink };
		private readonly CanalVm _arCondicionador = new CanalVm { Name = LogicAnalyzerStrings.ArCondicionadoLabel, Index = 26, Stroke = System.Windows.Media.Colors.Orange };
		private readonly CanalVm _sinalNitro = new CanalVm { Name = LogicAnalyzerStrings.SinalNitroLabel, Index = 27, Stroke = System.Windows.Media.Colors.MidnightBlue };
		private readonly CanalVm _sinalBooster = new CanalVm { Name = LogicAnalyzerStrings.SinalBoosterLabel, Index = 28, Stroke = System.Windows.Media.Colors.Olive };
		private readonly CanalVm _velTracao = new CanalVm { Name = LogicAnalyzerStrings.VelocidadeTracaoLabel, Index = 29, Stroke = System.Windows.Media.Colors.Cyan };
		private readonly CanalVm _velLivre = new CanalVm { Name = LogicAnalyzerStrings.VelocidadeLivreLabel, Index = 30, Stroke = System.Windows.Media.Colors.RoyalBlue };
		private readonly CanalVm _extra3 = new CanalVm { Name = LogicAnalyzerStrings.Extra3Label, Index = 31, Stroke = System.Windows.Media.Colors.Orchid };
		private readonly CanalVm _extra4 = new CanalVm { Name = LogicAnalyzerStrings.Extra4Label, Index = 32, Stroke = System.Windows.Media.Colors.Lime };

		/// <summary>
		/// Entry listed first in the trigger choices to mean no trigger. ProcessarTrigger
		/// recognises it by Name, not by reference.
		/// </summary>
		private readonly CanalVm _triggerDesativado = new CanalVm { Name = LogicAnalyzerStrings.DesativadoLabel };

		/// <summary>
		/// Guards the swap of _usbDevice and the endpoint reader and writer between connection and
		/// disconnection.
		/// </summary>
		private readonly object _connSync = new object();
		#endregion Fields

		#region Properties

		/// <summary>
		/// Chart overlays that RotacaoSinalRpm adds for the current page. RefreshRotacao removes
		/// every element listed here before drawing the next page's overlays, so anything added to
		/// the plotter or HostPanel without being listed stays on screen.
		/// </summary>
		public List<VerticalLine> FalhasRFVerticalLines { get; } = new List<VerticalLine>();
		public List<TextBlock> RpmsTextBlocks { get; } = new List<TextBlock>();
		public List<VerticalLine> DentesVerticalLines { get; } = new List<VerticalLine>();
		public List<TextBlock> DentesTextBlocks { get; } = new List<TextBlock>();

		/// <summary>
		/// Synchronized wrapper because the USB reader thread and the UI thread both use it.
		/// OnRealTimeDataReceived wakes the screen state only while it holds items, and starting
		/// playback empties it.
		/// </summary>
		public Queue ScreenDataQueue { get; } = Queue.Synchronized(new Queue());

		/// <summary>
		/// Stored pages for browsing and saving; filled when a file is opened and cleared when
		/// playback starts.
		/// </summary>
		public List<Pagina> Paginas { get; } = new List<Pagina>();

		public CanalVm Rpm { get; } = new CanalVm { Name = "RPM", Index = 11, Stroke = System.Windows.Media.Colors.MidnightBlue };
		public CanalVm Fase { get; } = new CanalVm { Name = LogicAnalyzerStrings.FaseLabel, Index = 10, Stroke = System.Windows.Media.Colors.Orange };

		/// <summary>
		/// Horizontal shift added to every trace through each graph's DataTransform and to overlay
		/// positions. ProcessarTrigger sets it per page, and sets it to 0 when no trigger is
		/// chosen.
		/// </summary>
		public double Offset { get; set; }
		public VerticalLine TriggerVerticalLine { get; private set; }

		private static readonly ColorToSolidColorBrushConverter ColorToSolidColorBrushConverter = new ColorToSolidColorBrushConverter();
		public BooleanToVisibilityConverter BooleanToVisibilityConverter { get; } = new BooleanToVisibilityConverter();

		/// <summary>
		/// Drives both state machines: true sends Play to the connection and screen states, false
		/// sends Stop. The point combo box and the sampling slider are re-enabled either way,
		/// because opening a file disables them.
		/// </summary>
		public bool IsPlaying
		{
			get { return _isPlaying; }
			set
			{
				if (_isPlaying == value)
					return;

				_isPlaying = value;
				AbrirButton.IsEnabled = !_isPlaying;
				ComboBoxPontos.IsEnabled = true;
				SliderAmostragem.IsEnabled = true;

				
				// Starting playback discards the loaded pages and those still queued. Pagina -1
				// makes the counter read 0/0.
				if (_isPlaying)
				{
					PlayButton.ToolTip = "Stop";

					ProximoButton.IsEnabled = false;
					AnteriorButton.IsEnabled = false;
					SalvarButton.IsEnabled = false;

					Paginas.Clear();
					ScreenDataQueue.Clear();

					Pagina = -1;
					TotalPagina = 0;
					PaginaText.Text = (Pagina + 1) + "/" + TotalPagina;

					ConnectionStateAction(n => n.Play());
					ScreenStateAction(n => n.Play());
				}
				else
				{
					PlayButton.ToolTip = "Play";

					ProximoButton.IsEnabled = true;
					AnteriorButton.IsEnabled = true;
					if (Paginas.Count > 0)
						SalvarButton.IsEnabled = true;

					ConnectionStateAction(n => n.Stop());
					ScreenStateAction(n => n.Stop());
				}

				RaisePropertyChanged("IsPlaying");
			}
		}

		private ushort _numDados = DefaultNumDados;
		/// <summary>
		/// Samples per page; changing it rescales the chart viewport at once through
		/// AtualizarGraph.
		/// </summary>
		public ushort NumDados
		{
			get { return _numDados; }
			set
			{
				if (_numDados == value)
					return;

				_numDados = value;

				AtualizarGraph();

				RaisePropertyChanged("NumDados");
			}
		}

		private byte _amostragem = 1;
		public byte Amostragem
		{
			get { return _amostragem; }
			set
			{
				if (_amostragem == value)
					return;

				// Zero is raised to 1, so the step from GetTimeStep never becomes zero. The
				// equality check runs first, so assigning 0 while the value is already 1 still
				// redraws.
				if (value < 1)
					value = 1;

				_amostragem = value;

				AtualizarGraph();

				RaisePropertyChanged("Amostragem");
			}
		}

		private string _sourceRpmChoice = "Auto";
		/// <summary>
		/// Read by RefreshRotacao. "RPM" and "Fase" force one source; any other text, including the
		/// default "Auto", tries the RPM channel first and falls back to Fase.
		/// </summary>
		public string SourceRpmChoice
		{
			get { return _sourceRpmChoice; }
			set
			{
				if (_sourceRpmChoice == value)
					return;

				_sourceRpmChoice = value;
				RaisePropertyChanged("SourceRpmChoice");
			}
		}

		private double _sensibilidadeFalha = 2d;
		/// <summary>
		/// Gap ratio used by RotacaoSinalRpm: an interval between edges that is more than this many
		/// times the previous interval marks a gap. With 2, intervals of 1 ms then 2.5 ms count as
		/// a gap, while 1 ms then 1.9 ms do not.
		/// </summary>
		public double SensibilidadeFalha
		{
			get { return _sensibilidadeFalha; }
			set
			{
				if (_sensibilidadeFalha == value)
					return;

				_sensibilidadeFalha = value;
				RaisePropertyChanged("SensibilidadeFalha");
			}
		}

		private CanalVm _triggerCanal;
		/// <summary>
		/// Channel whose edge ProcessarTrigger centers on the page, or _triggerDesativado for none;
		/// OnLoaded selects the latter.
		/// </summary>
		public CanalVm TriggerCanal
		{
			get { return _triggerCanal; }
			set
			{
				if (_triggerCanal == value)
					return;

				_triggerCanal = value;
				RaisePropertyChanged("TriggerCanal");
			}
		}

		private TriggerEdgeOptions _triggerEdge;
		public TriggerEdgeOptions TriggerEdge
		{
			get { return _triggerEdge; }
			set
			{
				if (_triggerEdge == value)
					return;

				_triggerEdge = value;
				RaisePropertyChanged("TriggerEdge");
			}
		}

		private TriggerEdgeOptions _leituraRpmEdge;
		/// <summary>
		/// Which transition on the RPM channel RotacaoSinalRpm counts as an edge.
		/// </summary>
		public TriggerEdgeOptions LeituraRpmEdge
		{
			get { return _leituraRpmEdge; }
			set
			{
				if (_leituraRpmEdge == value)
					return;

				_leituraRpmEdge = value;
				RaisePropertyChanged("LeituraRpmEdge");
			}
		}

		private bool _visaoDetalhadaRpm;
		/// <summary>
		/// Bound to the visibility of the red gap lines and rpm labels drawn by RotacaoSinalRpm,
		/// while VisaoDetalhadaDente drives the green edge lines and interval labels. Toggling
		/// either needs no redraw.
		/// </summary>
		public bool VisaoDetalhadaRpm
		{
			get { return _visaoDetalhadaRpm; }
			set
			{
				if (_visaoDetalhadaRpm == value)
					return;
				_visaoDetalhadaRpm = value;
				RaisePropertyChanged("VisaoDetalhadaRpm");
			}
		}

		private bool _visaoDetalhadaDente;
		public bool VisaoDetalhadaDente
		{
			get { return _visaoDetalhadaDente; }
			set
			{
				if (_visaoDetalhadaDente == value)
					return;

				_visaoDetalhadaDente = value;
				RaisePropertyChanged("VisaoDetalhadaDente");
			}
		}

		private void AtualizarGraph()
		{
			AtualizarGraph(NumDados, Amostragem);
		}
		private void AtualizarGraph(Pagina p)
		{
			AtualizarGraph(p.NumDados, p.Amostragem);
		}

		/// <summary>
		/// Sets the visible chart window for a page. X runs from a small negative margin, chosen by
		/// sample count and scaled by sampling, to 10% past the last sample. Y runs from -0.59 to
		/// 34.39, which covers the 32 lanes laid out in OnLoaded. For 4096 samples at sampling 1,
		/// minX is about -0.0073 and maxX is 4096 × 0.00001 × 1.1 = 0.045056 s.
		/// </summary>
		private void AtualizarGraph(ushort numDados, byte amostragem)
		{
			double minX;
			if (numDados > 2048)
				minX = -0.00729800000000009;
			else if (numDados > 1024)
				minX = -0.0033;
			else if (numDados > 512)
				minX = -0.002;
			else
				minX = -0.001;

			minX *= amostragem;

			double maxX = numDados * GetTimeStep(amostragem) * 1.1;

			DataRect dataRect = new DataRect(new System.Windows.Point(minX, -0.59), new System.Windows.Point(maxX, 34.39));
			Chart.Viewport.Visible = dataRect;
		}

		private double GetTimeStep()
		{
			return GetTimeStep(Amostragem);
		}
		private static double GetTimeStep(Pagina p)
		{
			return GetTimeStep(p.Amostragem);
		}
		/// <summary>
		/// Seconds between samples, 10 µs per unit of sampling. Sampling 3 gives 0.00003 s, so a
		/// 4096-sample page spans 0.12288 s.
		/// </summary>
		private static double GetTimeStep(byte amostragem)
		{
			return amostragem * 0.00001;
		}

		/// <summary>
		/// Turns one page into traces. The instant advances one step at the start of each four-byte
		/// sample, so the first sample sits at one step, not at zero; a 4096-sample page at
		/// sampling 1 ends at 0.04096 s. Once all bits are added, each channel receives the last
		/// instant, the trigger shift is applied, RPM overlays are drawn at the shifted positions,
		/// and each channel's graph is notified once. The channels must be empty beforehand, as the
		/// PaginaAtual setter ensures.
		/// </summary>
		private void ProcessarPacote(Pagina p)
		{
			// Fits the viewport to the page's own size and sampling without changing the NumDados
			// and Amostragem properties.
			if (p.Amostragem != Amostragem || p.NumDados != NumDados)
				AtualizarGraph(p);

			double instante = 0;

			//Processa data of the figures trials.
			for (int i = 0; i < p.NumDados * 4; i++)
			{
				byte b = p.Dados[i];
				int index = i % 4;

				if (index == 0)
					instante += GetTimeStep(p);

				ProcessarPacote(index, instante, b);
			}

			//Register last point os figures (new figure)
			foreach (var c in CanaisVMs)
			{
				c.AddUltimoPonto(instante);
				c.ZerarPonto();
			}

			ProcessarTrigger(instante);
			RefreshRotacao();
			RaiseCollectionChanged();
		}

		/// <summary>
		/// Spreads one byte over eight consecutive channels, least significant bit first: byte
		/// index k feeds CanaisVMs[8k] through CanaisVMs[8k+7]. For example, a value of 0x05 at
		/// index 1 puts y=1 on channels 8 and 10 and y=0 on the other six.
		/// </summary>
		private void ProcessarPacote(int index, double instante, int b)
		{
			int j = 0;
			int desloc = 8 * index;
			while (j < 8)
			{
				int y = (b >> j) & 1;
				var point = new System.Windows.Point(instante, y);
				CanaisVMs[desloc].AddPonto(point);

				j++;
				desloc++;
			}
		}

		/// <summary>
		/// Aligns all traces so that the chosen-direction edge of the trigger channel nearest the
		/// middle of the page lands on the midpoint. It scans the trigger channel for matching
		/// transitions, keeps the offset of the one whose earlier point lies closest to instante/2,
		/// trims every channel to the shifted window 0..instante, and adds end points so each trace
		/// spans that window exactly. With no matching edge the offset stays 0. An
		/// InvalidOperationException leaves the points as they are.
		/// </summary>
		private void ProcessarTrigger(double instante)
		{
			try
			{
				CanalVm canal = TriggerCanal;
				if (canal.Name == _triggerDesativado.Name)
				{
					Offset = 0;
					TriggerVerticalLine.Visibility = Visibility.Hidden;
				}
				else
				{
					Point p;
					int maxLen;
					maxLen = canal.Points.Count;

					double expectedValue = instante / 2;

					TriggerVerticalLine.Visibility = Visibility.Visible;
					TriggerVerticalLine.Stroke = new SolidColorBrush(canal.Stroke)
					{
						Opacity = 0.2
					};

					TriggerVerticalLine.Value = expectedValue;

					Point ultimo = canal.Points[0];

					double erroMedio = double.PositiveInfinity;
					double menorOffset = 0;

					for (int i = 1; i < maxLen; i++)
					{
						p = canal.Points[i];
						if (((TriggerEdge == TriggerEdgeOptions.Rising && ultimo.Y < p.Y)) || ((TriggerEdge == TriggerEdgeOptions.Falling && ultimo.Y > p.Y)))
						{
							// Example: a page ending at 0.04096 s puts the target at 0.02048. An
							// edge whose earlier point is at 0.015 gives an offset of 0.00548, so
							// that edge is drawn at 0.02048.
							double currentOffset = expectedValue - ultimo.X;
							double currentError = Math.Abs(currentOffset);
							if (currentError < erroMedio)
							{
								erroMedio = currentError;
								menorOffset = currentOffset;
							}
						}

						ultimo = p;
					}

					// With the 0.00548 shift from that example, points after 0.03548 are dropped,
					// and end points are added at -0.00548 and 0.03548, which display at 0 and
					// 0.04096. Each new end point copies the Y of the current first or last point.
					foreach (var c in CanaisVMs)
					{
						while (c.Points[0].X + menorOffset < 0)
							c.Points.RemoveAt(0);

						while (c.Points[c.Points.Count - 1].X + menorOffset > instante)
							c.Points.RemoveAt(c.Points.Count - 1);

						c.Points.Insert(0, new System.Windows.Point(-menorOffset, c.Points[0].Y));
						c.Points.Add(new System.Windows.Point(instante - menorOffset, c.Points[c.Points.Count - 1].Y));
					}
					Offset = menorOffset;
				}
			}
			catch (InvalidOperationException)
			{
			}
		}

		/// <summary>
		/// Removes the previous page's overlays, then computes the RPM reading from the source
		/// named by SourceRpmChoice. RotacaoSinalRpm draws its own overlays as it scans, so they
		/// appear whenever it runs, including an Auto run that then falls back to Fase. When
		/// neither source gives a result, the label shows Desc. with an error tooltip.
		/// </summary>
		private void RefreshRotacao()
		{
			while (FalhasRFVerticalLines.Count > 0)
			{
				FalhasRFVerticalLines[0].RemoveFromPlotter();
				FalhasRFVerticalLines.RemoveAt(0);
			}

			while (RpmsTextBlocks.Count > 0)
			{
				HostPanel.Children.Remove(RpmsTextBlocks[0]);
				RpmsTextBlocks.RemoveAt(0);
			}

			while (DentesVerticalLines.Count > 0)
			{
				DentesVerticalLines[0].RemoveFromPlotter();
				DentesVerticalLines.RemoveAt(0);
			}

			while (DentesTextBlocks.Count > 0)
			{
				HostPanel.Children.Remove(DentesTextBlocks[0]);
				DentesTextBlocks.RemoveAt(0);
			}

			CalcRpmResponse rotacao;
			string canalName;
			switch (SourceRpmChoice)
			{
				case "RPM":
					rotacao = RotacaoSinalRpm();
					canalName = Rpm.Name;
					break;
				case "Fase":
					rotacao = RotacaoFase();
					canalName = Fase.Name;
					break;
				default:
					rotacao = RotacaoSinalRpm();
					canalName = Rpm.Name;
					if (rotacao == null)
					{
						rotacao = RotacaoFase();
						canalName = Fase.Name;
					}
					break;
			}

			if (rotacao != null)
			{
				RotacaoLabel.Content = "RPM: " + rotacao.GetRpm();
				RotacaoLabel.ToolTip = LogicAnalyzerStrings.CanalLabel + " " + canalName + "\nt0: " + rotacao.T0 + "\nt1: " + rotacao.T1 + "\n";
			}
			else
			{
				RotacaoLabel.Content = "Desc.";
				RotacaoLabel.ToolTip = LogicAnalyzerStrings.CalcularRotacaoErrorLabel;
			}
		}

		/// <summary>
		/// Measures one full cycle of the Fase channel. The first level change fixes the direction
		/// and T0, the X of the point before that change; the next change in the same direction
		/// gives T1. NumVoltas is 2 for that interval, and GetRpm turns the three values into the
		/// displayed figure. Returns null when the channel has fewer than two such changes.
		/// </summary>
		private CalcRpmResponse RotacaoFase()
		{
			ExplicityObservableCollection<Point> cPoints = Fase.Points;
			var calc = new CalcRpmResponse();

			double? edgeFromY = null;
			double? edgeToY = null;

			int i;
			for (i = 1; i < cPoints.Count; i++)
			{
				Point lastPoint = cPoints[i - 1];
				Point point = cPoints[i];

				double lastY = lastPoint.Y;
				double y = point.Y;

				if (Math.Abs(lastY - y) > 0.0001)
				{
					edgeFromY = lastY;
					edgeToY = y;
					calc.T0 = lastPoint.X;
					break;
				}
			}

			// Skips the pair starting at the point right after the first change; that point holds
			// the new level, so the pair cannot begin a change in the same direction.
			i++;
			for (; i < cPoints.Count; i++)
			{
				Point lastPoint = cPoints[i - 1];
				Point point = cPoints[i];

				double lastY = lastPoint.Y;
				double y = point.Y;

				if (Math.Abs(lastY - edgeFromY.GetValueOrDefault()) < 0.0001 && Math.Abs(y - edgeToY.GetValueOrDefault()) < 0.0001)
				{
					calc.T1 = lastPoint.X;
					calc.NumVoltas = 2;

					return calc;
				}
			}

			return null;
		}

		/// <summary>
		/// Scans the RPM channel for edges in the LeituraRpmEdge direction and measures the
		/// interval between consecutive edges, drawing a green line and a millisecond label for
		/// each. An interval longer than SensibilidadeFalha times the previous one marks a gap and
		/// gets a red line; once an earlier gap is known, the span between two gaps becomes one
		/// revolution, labelled with its rpm. Returns the last completed revolution, or null when
		/// none was completed.
		/// </summary>
		private CalcRpmResponse RotacaoSinalRpm()
		{
			ExplicityObservableCollection<Point> rpmPoints = Rpm.Points;

			double? lastT = null;

			double lastDt = 0;

			var calc = new CalcRpmResponse();
			CalcRpmResponse normalizado = null;

			// Starts at 2, so the pair made of the first two points is never examined.
			for (int i = 2; i < rpmPoints.Count; i++)
			{
				Point point = rpmPoints[i];
				Point lastPoint = rpmPoints[i - 1];

				double t = point.X;
				double y = point.Y;
				double lastY = lastPoint.Y;

				if (((LeituraRpmEdge == TriggerEdgeOptions.Rising && y > lastY)) || ((LeituraRpmEdge == TriggerEdgeOptions.Falling && y < lastY)))
				{
					if (lastT.HasValue)
					{
						double dt = t - lastT.Value;
						var line = new VerticalLine
						{
							StrokeThickness = 2,
							Stroke = new SolidColorBrush(Colors.DarkGreen),
							Value = t + Offset
						};
						Chart.AddToPlotter(line);
						line.SetBinding(VisibilityProperty, new Binding("VisaoDetalhadaDente")
						{
							Source = this,
							Converter = BooleanToVisibilityConverter
						});
						DentesVerticalLines.Add(line);

						var deltaTime = new TextBlock { Text = string.Format("{0:F3}ms", dt * 1000), TextAlignment = TextAlignment.Center };
						deltaTime.SetBinding(VisibilityProperty, new Binding("VisaoDetalhadaDente")
						{
							Source = this,
							Converter = BooleanToVisibilityConverter
						});
						Microsoft.Research.DynamicDataDisplay.Charts.ViewportPanel.SetViewportBounds(deltaTime, new DataRect(lastT.Value + Offset, -1, dt, 1));
						HostPanel.Children.Add(deltaTime);
						DentesTextBlocks.Add(deltaTime);
						// Example with SensibilidadeFalha 2: edges at 0, 1, 2, 5 and 6 ms give
						// intervals of 1, 1, 3 and 1 ms. Only the 3 ms interval exceeds 2 × 1 ms,
						// so a gap is marked at 5 ms. Because lastDt starts at 0, the first
						// interval can never be a gap.
						if (lastDt > 0 && dt > SensibilidadeFalha * lastDt)
						{
							// A gap found while T0 is not yet positive only records T0. Each later
							// gap closes a revolution from the previous gap to this one and copies
							// it into normalizado, so the method ends with the last revolution
							// found.
							if (calc.T0 > 0)
							{

								calc.T1 = t;
								calc.NumVoltas = 1;

								if (normalizado == null)
									normalizado = new CalcRpmResponse();

								normalizado.NumVoltas = calc.NumVoltas;
								normalizado.T0 = calc.T0;
								normalizado.T1 = calc.T1;

								double rpmAux = normalizado.GetRpm();
								double t0Aux = normalizado.T0;
								double dt01Aux = normalizado.T1 - normalizado.T0;

								var rpm = new TextBlock { Text = rpmAux + " rpm", TextAlignment = TextAlignment.Center };
								rpm.SetBinding(VisibilityProperty, new Binding("VisaoDetalhadaRpm")
								{
									Source = this,
									Converter = BooleanToVisibilityConverter
								});

								Microsoft.Research.DynamicDataDisplay.Charts.ViewportPanel.SetViewportBounds(rpm, new DataRect(t0Aux + Offset, -1, dt01Aux, 1));
								HostPanel.Children.Add(rpm);
								RpmsTextBlocks.Add(rpm);
							}

							calc.T0 = t;

							var falhaLine = new VerticalLine
							{
								StrokeThickness = 2,
								Stroke = new SolidColorBrush(Colors.Red),
								Value = t + Offset
							};
							Chart.AddToPlotter(falhaLine);
							falhaLine.SetBinding(VisibilityProperty, new Binding("VisaoDetalhadaRpm")
							{
								Source = this,
								Converter = BooleanToVisibilityConverter
							});
							FalhasRFVerticalLines.Add(falhaLine);
						}
						lastDt = dt;
					}
					lastT = t;
				}
			}

			return normalizado;
		}

		private void ZerarCanais()
		{
			foreach (CanalVm c in CanaisVMs)
			{
				c.Points.Clear();
			}
		}

		private void RaiseCollectionChanged()
		{

			foreach (var c in CanaisVMs)
			{
				c.Points.RaiseCollectionChanged();
			}
		}

		/// <summary>
		/// Drains stale data from the device by reading NumDados-byte blocks with a 1000 ms timeout
		/// until a read returns nothing. It needs an open DeviceReader; both callers hold _connSync
		/// while calling it.
		/// </summary>
		public void ZerarBuffer()
		{
			int l = -1;
			var b = new byte[NumDados];
			while (l != 0)
			{
				DeviceReader.Read(b, 1000, out l);
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// The timer is stopped while the state changes, so a tick cannot run against a
		/// half-switched state. Each new state is given the window, and its Prepare may hand over
		/// to yet another state. The loop repeats until a state keeps itself, and the timer is then
		/// re-armed with that state's period, also after a failed action. The UI thread, the
		/// timer and the USB reader thread all call it, so one call runs at a time.
		/// </summary>
		private void ConnectionStateAction(Func<ConnectionState, ConnectionState> action)
		{
			lock (_connectionStateSync)
			{
				try
				{
					_connectionStateTimer.Change(Timeout.Infinite, Timeout.Infinite);
					ConnectionState oldState = _connectionState;

					_connectionState = action(_connectionState);
					while (_connectionState != oldState)
					{
						oldState.Dispose();
						_connectionState.Context = this;

						oldState = _connectionState;
						_connectionState = _connectionState.Prepare();
					}
				}
				catch (Exception)
				{
					if (oldCulture == Settings.Default.AppCulture)
						throw;
				}
				finally
				{
					_connectionStateTimer.Change(_connectionState.TimerTick, _connectionState.TimerTick);
				}
			}
		}

		/// <summary>
		/// Only the action goes through Dispatcher.Invoke onto the UI thread, because
		/// OnRealTimeDataReceived calls this method from the USB reader's event. The Prepare loop
		/// that follows runs on the caller's thread. A state whose TimerTick is negative leaves the
		/// timer off, so that state only advances on the next explicit action.
		/// </summary>
		private void ScreenStateAction(Func<ScreenState, ScreenState> action)
		{
			_screenStateTimer.IsEnabled = false;

			ScreenState oldState = _screenState;
			Dispatcher.Invoke(() => _screenState = action(_screenState));

			while (_screenState != oldState)
			{
				oldState.Dispose();

				_screenState.Context = this;
				oldState = _screenState;
				_screenState = _screenState.Prepare();
			}

			if (_screenState.TimerTick.TotalMilliseconds >= 0)
			{
				_screenStateTimer.Interval = _screenState.TimerTick;
				_screenStateTimer.IsEnabled = true;
			}
		}

		/// <summary>
		/// Loads an .alo file into Paginas. After a length-prefixed "CAV" string and a UInt16
		/// version, version 0 holds one UInt16 sample count followed by fixed pages of count × 4
		/// bytes at sampling 1. Version 1 holds pages that each carry their own count and sampling
		/// byte, and version 2 puts 32 legend records before version 1 pages. Any other header or
		/// version shows an error.
		/// </summary>
		private void OnAbrirButtonClick(object sender, RoutedEventArgs e)
		{
			var open = new OpenFileDialog
			{
				DefaultExt = "alo",
				Filter = "Arquivo Analisador Lógico (*.alo)|*.alo|Todos Arquivos (*.*)|*.*"
			};
			if (open.ShowDialog() == true)
			{
				using (var rd = new BinaryReader(open.OpenFile()))
				{
					string header = rd.ReadString();
					if (header != "CAV")
					{
						MessageBox.Show(LogicAnalyzerStrings.ArquivosDadosInvalidosLabel, LogicAnalyzerStrings.ErroLabel, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}

					Paginas.Clear();

					var versao = rd.ReadUInt16();

					// Sample count and sampling now come from each page, so the controls that set
					// them stay locked until playback toggles.
					ComboBoxPontos.IsEnabled = false;
					SliderAmostragem.IsEnabled = false;

					switch (versao)
					{
						case 0:
							{
								ushort numDados = rd.ReadUInt16();
								// The page count divides the whole stream length, header included,
								// by the page size. With 4096 samples a page is 16384 bytes, and
								// the 8 header bytes do not add a page.
								long numPaginas = rd.BaseStream.Length/(numDados*4);

								for (int i = 0; i < numPaginas; i++)
								{
									byte[] dados = rd.ReadBytes(numDados*4);
									Paginas.Add(new Pagina
									{
										NumDados = numDados,
										Amostragem = 1,
										Dados = dados
									});
								}
							}
							break;
						case 1:
							ReadPages(rd);
							break;
						case 2:
							{
								// Legend records use the layout LoadUsuarioLegendas reads, so
								// opening a version 2 file also replaces channel names, colors and
								// visibility.
								for (int i = 0; i < CanaisVMs.Length; i++)
								{
									CanaisVMs[i].Index = rd.ReadInt32();
									CanaisVMs[i].IsVisible = rd.ReadBoolean();
									CanaisVMs[i].Name = rd.ReadString();
									byte[] col = rd.ReadBytes(4);
									var color = System.Windows.Media.Color.FromArgb(col[3], col[0], col[1], col[2]);
									CanaisVMs[i].Stroke = color;
								}
								ReadPages(rd);
							}
							break;
						default:
							MessageBox.Show(LogicAnalyzerStrings.VersaoNaoSuportadaLabel, LogicAnalyzerStrings.ErroLabel, MessageBoxButton.OK, MessageBoxImage.Error);
							return;
					}
					// Opening always shows the first page, with Previous disabled.
					Pagina = 0;
					TotalPagina = Paginas.Count;
					// Setting PaginaAtual processes and draws the first page; a file with no pages
					// leaves the chart empty.
					PaginaAtual = Paginas.Count > 0 ? Paginas[Pagina] : (Pagina?)null;
					AnteriorButton.IsEnabled = false;
					ProximoButton.IsEnabled = true;
					PaginaText.Text = (Pagina + 1) + "/" + TotalPagina;
					PaginaText.Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Restores channel index, visibility, name and color from the default legend file named
		/// for the current culture. The records use the layout that LoadUsuarioLegendas reads.
		/// </summary>
		private void OnResetLegendaClick(object sender, RoutedEventArgs e)
		{
			string pathLegendasPadao = GetDefaultLanguagePath(Settings.Default.AppCulture);

			var open = new OpenFileDialog
			{
				FileName = pathLegendasPadao,
				DefaultExt = "alo",
				Filter = "Arquivo Analisador Lógico (*.alo)|*.alo|Todos Arquivos (*.*)|*.*"
			};
		
			
			using (var rd = new BinaryReader(open.OpenFile()))
			{
				rd.ReadString();
				rd.ReadUInt16();
				for (int i = 0; i < CanaisVMs.Length; i++)
				{
					CanaisVMs[i].Index = rd.ReadInt32();
					CanaisVMs[i].IsVisible = rd.ReadBoolean();
					CanaisVMs[i].Name = rd.ReadString();
					byte[] col = rd.ReadBytes(4);
					var color = System.Windows.Media.Color.FromArgb(col[3], col[0], col[1], col[2]);
					CanaisVMs[i].Stroke = color;
				}
			}
		}

		/// <summary>
		/// Reads pages until the stream ends. Each page is a UInt16 sample count, a sampling byte,
		/// then count × 4 data bytes.
		/// </summary>
		private void ReadPages(BinaryReader rd)
		{
			while (rd.BaseStream.Position < rd.BaseStream.Length)
			{
				var numDados = rd.ReadUInt16();
				var amostragem = rd.ReadByte();
				var dados = rd.ReadBytes(numDados * 4);
				Paginas.Add(new Pagina
				{
					NumDados = numDados,
					Amostragem = amostragem,
					Dados = dados
				});
			}
		}

		/// <summary>
		/// Moves one page forward and clamps at the last page, setting the buttons to match: with 3
		/// pages, moving from index 1 to 2 disables Next and keeps Previous enabled. Setting
		/// PaginaAtual draws the page. Assigning NumDados and Amostragem afterwards makes later
		/// zoom resets use that page's size and sampling.
		/// </summary>
		private void OnProximo(object sender, RoutedEventArgs routedEventArgs)
		{
			if (Paginas.Count == 0)
				return;
			Pagina++;
			if (Pagina >= Paginas.Count - 1)
			{
				Pagina = Paginas.Count - 1;
				ProximoButton.IsEnabled = false;
				AnteriorButton.IsEnabled = Pagina > 0;
			}
			else
			{
				ProximoButton.IsEnabled = true;
				AnteriorButton.IsEnabled = true;
			}
			Pagina p = Paginas[Pagina];
			PaginaAtual = p;
			NumDados = p.NumDados;
			Amostragem = p.Amostragem;
			PaginaText.Text = (Pagina + 1) + "/" + TotalPagina;
		}

		/// <summary>
		/// Mirrors OnProximo: it clamps at index 0, where Previous is disabled and Next stays
		/// enabled only if a second page exists.
		/// </summary>
		private void OnAnterior(object sender, RoutedEventArgs routedEventArgs)
		{
			if (Paginas.Count == 0)
				return;
			Pagina--;
			if (Pagina <= 0)
			{
				Pagina = 0;
				AnteriorButton.IsEnabled = false;
				ProximoButton.IsEnabled = Paginas.Count > 1;
			}
			else
			{
				ProximoButton.IsEnabled = true;
				AnteriorButton.IsEnabled = true;
			}
			Pagina p = Paginas[Pagina];
			PaginaAtual = p;
			NumDados = p.NumDados;
			Amostragem = p.Amostragem;
			PaginaText.Text = (Pagina + 1) + "/" + TotalPagina;
		}

		/// <summary>
		/// Stops both timers first, so no state tick runs during shutdown. It then saves settings
		/// and the current legend and releases the USB device. Any exception is swallowed, so the
		/// window still closes, but the steps after the failing one are skipped.
		/// </summary>
		private void OnClosing(object sender, CancelEventArgs e)
		{
			try
			{
				_connectionStateTimer.Dispose();
				_screenStateTimer.Stop();
			
				Settings.Default.Save();
				SaveLegendaAtual();

				HandleAlmetoUsbDeviceRemove();
				
			}
			catch (Exception)
			{
			}
		}


		/// <summary>
		/// Writes the 32 current legend records as a version 2 file with no pages to the user
		/// legend path for the current culture. It does this only when the language was not
		/// switched during this session, that is when oldCulture is null or equal to AppCulture.
		/// The dialog object only carries the path and is not shown.
		/// </summary>
		private void SaveLegendaAtual()
		{
			if (oldCulture == Settings.Default.AppCulture || oldCulture == null)
			{
				string pathLegendasUsuario = GetUserLanguagePathToWrite(Settings.Default.AppCulture);

				var save = new SaveFileDialog
				{
					FileName = pathLegendasUsuario,
					DefaultExt = ".alo",
					Filter = "Arquivo Analisador Lógico (*.alo)|*.alo"
				};


				using (var wr = new BinaryWriter(File.OpenWrite(save.FileName)))
				{
					wr.Write("CAV");
					wr.Write((ushort)2);
					foreach (var c in CanaisVMs)
					{
						wr.Write(c.Index);
						wr.Write(c.IsVisible);
						wr.Write(c.Name);
						wr.Write(c.Stroke.R);
						wr.Write(c.Stroke.G);
						wr.Write(c.Stroke.B);
						wr.Write(c.Stroke.A);
					}
				}
			}
		}



		/// <summary>
		/// Saves in the version 2 layout: header, 32 legend records, then each page as sample
		/// count, sampling byte and its raw bytes, which ReadPages reads back. Each page's Dados
		/// must be exactly NumDados × 4 bytes for the file to reload page by page.
		/// </summary>
		private void OnSalvarButtonClick(object sender, RoutedEventArgs e)
		{
			var save = new SaveFileDialog
			{
				DefaultExt = ".alo",
				Filter = "Arquivo Analisador Lógico (*.alo)|*.alo"
			};
			if (save.ShowDialog() == true)
			{
				using (var wr = new BinaryWriter(File.Create(save.FileName)))
				{
					wr.Write("CAV");
					wr.Write((ushort)2);
					foreach (var c in CanaisVMs)
					{
						wr.Write(c.Index);
						wr.Write(c.IsVisible);
						wr.Write(c.Name);
						wr.Write(c.Stroke.R);
						wr.Write(c.Stroke.G);
						wr.Write(c.Stroke.B);
						wr.Write(c.Stroke.A);
					}
					foreach (Pagina p in Paginas)
					{
						wr.Write(p.NumDados);
						wr.Write(p.Amostragem);
						wr.Write(p.Dados);
					}
				}
			}
		}

		private void OnReiniciarZoom(object sender, RoutedEventArgs e)
		{
			AtualizarGraph();
		}

		/// <summary>
		/// Disconnects when both endpoints are open. Otherwise it tries AcceptedDevices in list
		/// order and stops at the first device that opens; the do-while needs at least one entry in
		/// the list.
		/// </summary>
		private void OnToggleConnection(object sender, RoutedEventArgs e)
		{
			if (DeviceReader != null && DeviceWriter != null)
			{
				HandleAlmetoUsbDeviceRemove();
			}
			else
			{
				bool arrived;
				int i = 0;
				do
				{
					DeviceArgs deviceArgs = AcceptedDevices[i++];
					arrived = HandleAlmetoUsbDeviceArrival(deviceArgs);
				} while (!arrived && i < AcceptedDevices.Count);
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread; the lock in ConnectionStateAction keeps it from
		/// overlapping calls from the UI or the USB reader.
		/// </summary>
		private void OnConnectionStateTimerTick(object state)
		{
			
			ConnectionStateAction(n => n.Tick());
		}

		/// <summary>
		/// DispatcherTimer ticks arrive on the UI thread.
		/// </summary>
		private void OnScreenStateTimerTick(object sender, EventArgs e)
		{
			ScreenStateAction(n => n.Tick());
		}

		#endregion Methods

		#region Events event Handlers

		/// <summary>
		/// Builds the chart once the window has loaded. It adds a line graph and a name label for
		/// each channel, the cursor and trigger lines, the legend list and the trigger choices,
		/// then sets the initial viewport.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// handledEventsToo is true, so the flag is set even when the chart's own navigation
			// marks the mouse event handled.
			Chart.MainHorizontalAxis.AddHandler(UIElement.MouseDownEvent, new RoutedEventHandler(OnChartMouseDown), true);
			Chart.MainHorizontalAxis.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(OnChartMouseUp), true);
			Chart.MainVerticalAxis.AddHandler(UIElement.MouseDownEvent, new RoutedEventHandler(OnChartMouseDown), true);
			Chart.MainVerticalAxis.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(OnChartMouseUp), true);
			Chart.MainGrid.AddHandler(UIElement.MouseDownEvent, new RoutedEventHandler(OnChartMouseDown), true);
			Chart.MainGrid.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(OnChartMouseUp), true);

			Chart.MainHorizontalAxis.Background = new SolidColorBrush(Colors.Transparent);
			Chart.MainVerticalAxis.Background = new SolidColorBrush(Colors.Transparent);

			Chart.Viewport.UseApproximateContentBoundsComparison = false;

			// HostPanel places the channel labels and the text blocks from RotacaoSinalRpm in data
			// coordinates.
			HostPanel = new ViewportHostPanel { Focusable = false };
			HostPanel.AddToPlotter(Chart);

			for (int i = 0; i < NumCanais; i++)
			{
				var ds = CanaisVMs[i].Points.AsDataSource();
				var graph = Chart.AddLineGraph(ds, 2);
				// Per-iteration copy for the transform lambda. The for-loop variable i is shared
				// across iterations, so capturing it directly would place every trace in lane 33.
				int i1 = i;

				Viewport2D.SetUsesApproximateContentBoundsComparison(graph, false);

				// Channel i is drawn in lane i+1: low at i+1 and high at i+1.8, so channel 0 steps
				// between 1 and 1.8 and channel 31 between 32 and 32.8. Offset is read each time
				// the transform runs.
				graph.DataTransform = new LambdaDataTransform(point => new System.Windows.Point(point.X + Offset, point.Y * 0.8 + i1 + 1), point => point);

				graph.DataContext = CanaisVMs[i];
				graph.SetBinding(LineGraphExtensions.AttachedStrokeProperty, new Binding
				{
					Path = new PropertyPath("Stroke"),
					Converter = ColorToSolidColorBrushConverter
				});
				graph.SetBinding(VisibilityProperty, new Binding
				{
					Path = new PropertyPath("IsVisible"),
					Converter = BooleanToVisibilityConverter
				});

				var textBlock = new TextBlock
				{
					DataContext = graph.DataContext,
					HorizontalAlignment = HorizontalAlignment.Right,
					VerticalAlignment = VerticalAlignment.Bottom,
					Margin = new Thickness(0, 0, 5, 0)
				};


				textBlock.SetBinding(TextBlock.TextProperty, new Binding
				{
					Path = new PropertyPath("Name")
				});
				textBlock.SetBinding(VisibilityProperty, new Binding
				{
					Path = new PropertyPath("IsVisible"),
					Converter = BooleanToVisibilityConverter
				});

				// The label occupies x from -2 to 0 in the channel's lane, to the left of the
				// trace.
				ViewportPanel.SetViewportBounds(textBlock, new DataRect(-2, i + 1, 2, 1));
				HostPanel.Children.Add(textBlock);
			}


			var windowCenter = new CursorCoordinateGraph
			{
				ShowHorizontalLine = false
			};
			windowCenter.AddToPlotter(Chart);

			TriggerVerticalLine = new VerticalLine { Visibility = Visibility.Hidden };
			Chart.AddToPlotter(TriggerVerticalLine);

		
			ContentPresenter content = null;
			// Legends are added from channel 31 down to 0, matching the chart's top-to-bottom lane
			// order. After the loop, content holds channel 0's entry, which is scrolled into view.
			for (int i = NumCanais - 1; i >= 0; i--)
			{
				content = new ContentPresenter
				{
					Content = CanaisVMs[i],
					ContentTemplate = (DataTemplate)FindResource("LegendTemplate")
				};
				Legends.Items.Add(content);
			}

			if (content != null)
				content.BringIntoView();

			// The disabled entry comes first and is selected, so no trigger applies until the user
			// picks a channel.
			TriggerCanalField.Items.Add(_triggerDesativado);
			foreach (CanalVm canal in CanaisVMs)
			{
				TriggerCanalField.Items.Add(canal);
			}
			TriggerCanal = _triggerDesativado;
			AtualizarGraph();
		}

		private void OnChartMouseDown(object sender, RoutedEventArgs args)
		{
			IsPanningOrZooming = true;
		}

		private void OnChartMouseUp(object sender, RoutedEventArgs args)
		{
			IsPanningOrZooming = false;
		}

		#endregion Events Handlers

		/// <summary>
		/// Looks up the notified device by VID and PID only, since DeviceArgs equality ignores its
		/// other fields. It connects on arrival and disconnects on removal; devices not in
		/// AcceptedDevices and other event types are ignored.
		/// </summary>
		private void OnUsbDeviceNotify(object sender, DeviceNotifyEventArgs e)
		{
			 App.DebugLog("USB", $"Evento USB: {e.EventType}");

			if (e.Device == null) return;

			int vid = e.Device.IdVendor;
			int pid = e.Device.IdProduct;

			App.DebugLog("USB", $"VID={vid} PID={pid}");

			int index = AcceptedDevices.IndexOf(new DeviceArgs { Vid = vid, Pid = pid });
			DeviceArgs? args = index >= 0 ? AcceptedDevices[index] : (DeviceArgs?)null;

			App.DebugLog("USB", $"DeviceArgs[{index}]= {args}");
			if (!args.HasValue) return;

			switch (e.EventType)
			{
				case EventType.DeviceArrival:
					HandleAlmetoUsbDeviceArrival(args.Value);
					break;
				case EventType.DeviceRemoveComplete:
					HandleAlmetoUsbDeviceRemove();
					break;
			}
		}

		/// <summary>
		/// Opens the first USB device that matches args. It returns false if none is found, or if
		/// the device is neither a libusb nor a WinUSB device, which lets OnToggleConnection try
		/// the next entry. For libusb it selects the configuration and claims the interface. For
		/// WinUSB it keeps the device in _mainUsbDevice and reads through associated interface
		/// Interf − 1 (0 for Interf 1), or through the device itself when that interface is absent.
		/// </summary>
		private bool HandleAlmetoUsbDeviceArrival(DeviceArgs args)
		{
			var finder = new UsbDeviceFinder(args.Vid, args.Pid);

			UsbDevice usbDevice = UsbDevice.OpenUsbDevice(n => finder.Check(n) && n.Device != null);

			App.DebugLog("USB", $"usbDevice= {usbDevice}");


			if (usbDevice == null)
				return false;

			if (usbDevice.IsOpen == false)
				usbDevice.Open();

			if (usbDevice is IUsbDevice libDevice)
			{
				App.DebugLog("USB", LogicAnalyzerStrings.DispositivoLibUSBLabel);
				libDevice.SetConfiguration(args.Configuration);
				libDevice.ClaimInterface(args.Interf);
			}
			else
			{
				App.DebugLog("USB", LogicAnalyzerStrings.DispositivoWinUSBLabel);
				var winUsbDevice = usbDevice as WinUsbDevice;
				if (winUsbDevice == null)
					return false;
				_mainUsbDevice = winUsbDevice;
				
				if (!winUsbDevice.GetAssociatedInterface((byte)(args.Interf - 1), out WinUsbDevice associatedInterfaceDevice))
					associatedInterfaceDevice = winUsbDevice;

				usbDevice = associatedInterfaceDevice;
			}

			// Endpoints are opened, flushed and drained before DataReceived is subscribed, so
			// leftover device data is not taken as a capture.
			lock (_connSync)
			{
				_usbDevice = usbDevice;
				App.DebugLog("USB", LogicAnalyzerStrings.AbrindoEPsLabel);
				DeviceReader = usbDevice.OpenEndpointReader(args.ReadEndpoint);
				DeviceWriter = usbDevice.OpenEndpointWriter(args.WriteEndpoint);
				App.DebugLog("USB", LogicAnalyzerStrings.LimpandoBufferLabel);
				DeviceReader.Flush();
				DeviceWriter.Flush();
				ZerarBuffer();
				DeviceReader.ReadFlush();

				DeviceReader.DataReceived += OnRealTimeDataReceived;
				DeviceReader.DataReceivedEnabled = true;
			}
			App.DebugLog("USB", LogicAnalyzerStrings.AtualizandoIndicadorTelaLabel);
			ConexaoIndicator.Fill = Brushes.Green;
			ConexaoIndicator.ToolTip = LogicAnalyzerStrings.ModuloConectadoLabel;

			PlayButton.IsEnabled = true;
			App.DebugLog("USB", LogicAnalyzerStrings.ConectadoLabel);
			// The connection state learns of the device only after the endpoints are live.
			ConnectionStateAction(n => n.DeviceConnected());

			return true;
		}

		/// <summary>
		/// Releases resources in the order writer, reader, interface device, main device. Reader
		/// events are disabled and unsubscribed before draining, so the drained bytes never reach
		/// OnRealTimeDataReceived. Each step checks for null, so calling this while already
		/// disconnected only updates the UI and the states.
		/// </summary>
		private void HandleAlmetoUsbDeviceRemove()
		{
			lock (_connSync)
			{
				if (DeviceWriter != null)
				{
					DeviceWriter.Flush();
					DeviceWriter.Dispose();
					DeviceWriter = null;
				}

				if (DeviceReader != null)
				{
					DeviceReader.DataReceivedEnabled = false;
					DeviceReader.DataReceived -= OnRealTimeDataReceived;
					ZerarBuffer();
					DeviceReader.Dispose();
					DeviceReader = null;
				}

				if (_usbDevice != null)
				{
					if (_usbDevice.IsOpen)
						_usbDevice.Close();
					_usbDevice = null;
				}

				if (_mainUsbDevice != null && _mainUsbDevice.IsOpen)
					_mainUsbDevice.Close();
				_mainUsbDevice = null;
			}
			ConexaoIndicator.Fill = Brushes.Red;
			ConexaoIndicator.ToolTip = LogicAnalyzerStrings.ModuloDesconectadoLabel;

			// Stops a running capture, which sends Stop to both state machines before
			// DeviceDisconnected is sent.
			IsPlaying = false;
			PlayButton.IsEnabled = false;

			ConnectionStateAction(n => n.DeviceDisconnected());
		}

		/// <summary>
		/// Raised by the endpoint reader. The connection state receives the bytes first, and the
		/// screen state is woken only while ScreenDataQueue holds items.
		/// </summary>
		private void OnRealTimeDataReceived(object sender, EndpointDataEventArgs e)
		{
			ConnectionStateAction(n => n.DataReceived(e));
			if (ScreenDataQueue.Count > 0)
				ScreenStateAction(n => n.DataReady());
		}

		private readonly IDeviceNotifier _usbDeviceNotifier;
		private UsbDevice _mainUsbDevice;
		private UsbDevice _usbDevice;

		public UsbEndpointWriter DeviceWriter { get; private set; }
		public UsbEndpointReader DeviceReader { get; private set; }

		public int TentativasRequestAmostragem { get; set; }

		public bool IsPanningOrZooming { get; set; }

		#region Device Args Struct

		/// <summary>
		/// Describes how to open one accepted device. Equality and hashing use only Vid and Pid, so
		/// a probe holding just those two values finds the full entry through IndexOf.
		/// </summary>
		private struct DeviceArgs
		{
			public int Vid { get; set; }
			public int Pid { get; set; }
			public byte Configuration { get; set; }
			public int Interf { get; set; }
			public ReadEndpointID ReadEndpoint { get; set; }
			public WriteEndpointID WriteEndpoint { get; set; }
			public bool HasDownload { get; set; }

			public bool Equals(DeviceArgs other)
			{
				return Vid == other.Vid && Pid == other.Pid;
			}
			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj)) return false;
				return obj is DeviceArgs && Equals((DeviceArgs)obj);
			}
			public override int GetHashCode()
			{
				return (Vid * 397) ^ Pid;
			}
			public override string ToString()
			{
				return $"VID={Vid} Pid={Pid} Configuration={Configuration} Interf={Interf} ReadEP={ReadEndpoint} WriteEP={WriteEndpoint}";
			}
		}

		private const int AlmetoVid = 0x4D8; //1240

		private const int SfiPid = 0x1A;
		private const int T8000Pid = 0x14A;
		private const int S8000Pid = 0x8A;
		private const int S4000Pid = 0x4A;
		private const int S3000Pid = 0x3A;

		private const int S4500Pid = 0x5A;
		private const int S2000Pid = 0x7A;

		private const int EfiPid = 0x2A;	
		private const int BecPid = 0x7F1A;
		private const int Bec2Pid = 0x7F2B;
		

		/// <summary>
		/// OnToggleConnection tries these entries in this order. Every entry uses configuration 1
		/// and interface 1; the S8000 and T8000 entries read and write on endpoint 1, and the rest
		/// use endpoint 3.
		/// </summary>
		private static readonly List<DeviceArgs> AcceptedDevices = new List<DeviceArgs>
		                                                           {
			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = SfiPid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep03,
				                                                           WriteEndpoint = WriteEndpointID.Ep03,
				                                                           HasDownload = false
			                                                           },

			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = S4000Pid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep03,
				                                                           WriteEndpoint = WriteEndpointID.Ep03,
				                                                           HasDownload = false
			                                                           },
			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = S3000Pid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep03,
				                                                           WriteEndpoint = WriteEndpointID.Ep03,
				                                                           HasDownload = false
			                                                           },
			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = S4500Pid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep03,
				                                                           WriteEndpoint = WriteEndpointID.Ep03,
				                                                           HasDownload = false
			                                                           },
			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = S2000Pid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep03,
				                                                           WriteEndpoint = WriteEndpointID.Ep03,
				                                                           HasDownload = false
			                                                           },


			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = EfiPid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep03,
				                                                           WriteEndpoint = WriteEndpointID.Ep03,
				                                                           HasDownload = false
			                                                           },

			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = S8000Pid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep01,
				                                                           WriteEndpoint = WriteEndpointID.Ep01,
				                                                           HasDownload = true
			                                                           },
			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = T8000Pid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep01,
				                                                           WriteEndpoint = WriteEndpointID.Ep01,
				                                                           HasDownload = true
			                                                           },


			                                                           new DeviceArgs
			                                                           {
				                                                           Vid = AlmetoVid,
				                                                           Pid = BecPid,
				                                                           Configuration = 1,
				                                                           Interf = 1,
				                                                           ReadEndpoint = ReadEndpointID.Ep03,
				                                                           WriteEndpoint = WriteEndpointID.Ep03,
				                                                           HasDownload = false
			                                                           }
		                                                           };

		#endregion Device Args Struct

		/// <summary>
		/// Every assignment, even of the same page, clears all channels and redraws; null leaves
		/// the chart empty.
		/// </summary>
		public Pagina? PaginaAtual
		{
			get { return _paginaAtual; }
			set
			{
				_paginaAtual = value;
				ZerarCanais();
				if (_paginaAtual.HasValue)
					ProcessarPacote(_paginaAtual.Value);
				RaisePropertyChanged("PaginaAtual");
			}
		}

		/// <summary>
		/// Zero-based index into Paginas, -1 while live capture runs; the counter text shows Pagina
		/// + 1 of TotalPagina.
		/// </summary>
		public int Pagina { get; set; }
		public int TotalPagina { get; set; }

		private bool _isPlaying;
		public ViewportHostPanel HostPanel { get; private set; }
		private Pagina? _paginaAtual;

		#region UseCulture

		public CanalVm[] CanaisVMs { get; }

		private ScreenState _screenState;
		private ConnectionState _connectionState;
		private readonly object _connectionStateSync = new object();
		private Timer _connectionStateTimer;
		private System.Windows.Threading.DispatcherTimer _screenStateTimer;

		private CultureInfo _language;

		public PropertyNotifier PropertyNotifier { get; }

		/// <summary>
		/// Setting a different culture calls OnLanguageChanged, which writes AppCulture; the
		/// settings observer then reads that same culture back into Language.
		/// </summary>
		public CultureInfo Language
		{
			get { return _language; }
			set
			{
                
				PropertyNotifier.SetAndRaiseIfNecessary(ref _language, value, OnLanguageChanged);
			}
		}

		/// <summary>
		/// Holds AppCulture as it was before the last language change in this session, and stays
		/// null until one happens. SaveLegendaAtual writes the legend file only while it is null or
		/// equal to the current culture.
		/// </summary>
		public string oldCulture;
		private PropertyObserver<Settings> _settingsObserver;

		private void OnLanguageChanged(CultureInfo oldValue, CultureInfo newValue)
		{
			var config = Settings.Default;
			oldCulture = config.AppCulture;
			config.AppCulture = newValue.Name;
		}

		private void OnSettingsLanguageChanged(Settings obj)
		{
			Language = CultureInfo.GetCultureInfo(Settings.Default.AppCulture);
		}

		private void Espanhol_Click(object sender, RoutedEventArgs e)
		{
			Language = CultureInfo.GetCultureInfo("es");
			

			ShowMessageBoxConfirmOperation();
		}

		private void Ingles_Click(object sender, RoutedEventArgs e)
		{
			Language = CultureInfo.GetCultureInfo("en");
			

			ShowMessageBoxConfirmOperation();
		}

		private void Portugues_Click(object sender, RoutedEventArgs e)
		{
			Language = CultureInfo.GetCultureInfo("pt-BR");
			

			ShowMessageBoxConfirmOperation();
		}

		/// <summary>
		/// Only pt-BR, en and es have a message; any other culture shows nothing.
		/// </summary>
		public void ShowMessageBoxConfirmOperation()
		{
			if (Language.ToString().Equals("pt-BR"))
			{
				System.Windows.MessageBox.Show(LogicAnalyzerStrings.InfoPtLabel, LogicAnalyzerStrings.InfoPtTitle, System.Windows.MessageBoxButton.OK, MessageBoxImage.Information);
			}
			else if(Language.ToString().Equals("en"))
			{
				System.Windows.MessageBox.Show(LogicAnalyzerStrings.InfoEnLabel, LogicAnalyzerStrings.InfoEnTitle, System.Windows.MessageBoxButton.OK,MessageBoxImage.Information);
			}
			else if(Language.ToString().Equals("es"))
			{
				System.Windows.MessageBox.Show(LogicAnalyzerStrings.InfoEsLabel, LogicAnalyzerStrings.InfoEsTitle, System.Windows.MessageBoxButton.OK,MessageBoxImage.Information);
			}
		}



		/// <summary>
		/// Maps the three supported cultures to user legend files under
		/// Resources\Release_analisador in the current working directory, which may differ from the
		/// program folder. Any other culture yields an empty string, and opening that path fails.
		/// </summary>
		private string GetUserLanguagePathToWrite(string appCulture)
		{
			string result=string.Empty;
			if (appCulture.Equals("pt-BR"))
			{
				result = Environment.CurrentDirectory + "\\Resources\\Release_analisador\\legendas_usuario.alo";
			}
			else if (appCulture.Equals("en"))
			{
				result= Environment.CurrentDirectory + "\\Resources\\Release_analisador\\legendas_usuario_en.alo";
			}
			else if (appCulture.Equals("es"))
			{
				result= Environment.CurrentDirectory + "\\Resources\\Release_analisador\\legendas_usuario_es.alo";
			}

			return result;
		}
		
		/// <summary>
		/// Uses the same mapping as GetUserLanguagePathToWrite, so reading and writing always hit
		/// the same file for a culture.
		/// </summary>
		private string GetUserLanguagePathToReader(string appCulture)
		{
			string result=string.Empty;
			if (appCulture.Equals("pt-BR"))
			{
				result = Environment.CurrentDirectory + "\\Resources\\Release_analisador\\legendas_usuario.alo";
			}
			else if (appCulture.Equals("en"))
			{
				result= Environment.CurrentDirectory + "\\Resources\\Release_analisador\\legendas_usuario_en.alo";
			}
			else if (appCulture.Equals("es"))
			{
				result= Environment.CurrentDirectory + "\\Resources\\Release_analisador\\legendas_usuario_es.alo";
			}

			return result;
		}

		/// <summary>
		/// Returns the default legend file that OnResetLegendaClick reads, one per supported
		/// culture; any other culture gives an empty string.
		/// </summary>
		private string GetDefaultLanguagePath(string appCulture)
		{
			string result = string.Empty;
			if (appCulture.Equals("pt-BR"))
			{
				result = Environment.CurrentDirectory + @"\Resources\Release_analisador\legendas_padrao.alo";
			}
			else if (appCulture.Equals("en"))
			{
				result = Environment.CurrentDirectory + @"\Resources\Release_analisador\legendas_padrao_en.alo";
			}
			else if (appCulture.Equals("es"))
			{
				result = Environment.CurrentDirectory + @"\Resources\Release_analisador\legendas_padrao_es.alo";
			}

			return result;
		}




		#endregion UseCulture
	}
}
