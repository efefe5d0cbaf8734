using System;
using System.Threading;
using System.Windows;
using AnalisadorLogico2.Resources.Strings;
using LibUsbDotNet.Main;

namespace AnalisadorLogico2
{
	/// <summary>
	/// The two state machines MainWindow drives. Each call returns the state to go on with, itself
	/// or another; MainWindow disposes a state it leaves and prepares the next.
	/// Module exchange (little-endian): 'V' is answered with the ushort analyzer protocol version;
	/// 'A', NumDados (ushort) and Amostragem (byte) are answered with NumDados * 4 sample bytes.
	/// </summary>
	public partial class MainWindow
	{
		private const int TimeoutEscritaMs = 1000;
		private const int MaxTentativasRequestAmostragem = 3;

		/// <summary>
		/// The USB module's side: what is asked of it and what its replies mean.
		/// </summary>
		private abstract class ConnectionState : IDisposable
		{
			public MainWindow Context { get; set; }

			/// <summary>
			/// The period of the connection timer, Timeout.Infinite where nothing is awaited.
			/// </summary>
			public virtual int TimerTick => Timeout.Infinite;

			public virtual ConnectionState Prepare() => this;

			public virtual ConnectionState Play() => this;

			public virtual ConnectionState Stop() => this;

			public virtual ConnectionState Tick() => this;

			public virtual ConnectionState DeviceConnected() => this;

			public virtual ConnectionState DeviceDisconnected() => new IdleConnectionState();

			/// <summary>
			/// Bytes that no request waits for are dropped.
			/// </summary>
			public virtual ConnectionState DataReceived(EndpointDataEventArgs e) => this;

			public virtual void Dispose()
			{
			}

			protected void Escrever(params byte[] dados)
			{
				Context.DeviceWriter.Write(dados, TimeoutEscritaMs, out _);
			}
		}

		/// <summary>
		/// No module, or one whose version this program does not support: Play captures nothing.
		/// </summary>
		private class IdleConnectionState : ConnectionState
		{
			public override ConnectionState DeviceConnected() => new VersaoConnectionState();
		}

		/// <summary>
		/// Asks the module for its analyzer protocol version, again on each tick until it answers.
		/// </summary>
		private class VersaoConnectionState : ConnectionState
		{
			private readonly byte[] _resposta = new byte[2];
			private int _recebidos;

			public override int TimerTick => 1000;

			public override ConnectionState Prepare()
			{
				Context.DeviceReader.ReadFlush();
				return Tick();
			}

			public override ConnectionState Tick()
			{
				_recebidos = 0;
				Escrever((byte)'V');
				return this;
			}

			public override ConnectionState DataReceived(EndpointDataEventArgs e)
			{
				for (int i = 0; i < e.Count && _recebidos < _resposta.Length; i++)
					_resposta[_recebidos++] = e.Buffer[i];

				if (_recebidos < _resposta.Length)
					return this;

				ushort versao = BitConverter.ToUInt16(_resposta, 0);
				if (versao > _versaoAnalisadorLogico)
				{
					var erro = new VersionIncorrectException();
					Context.Dispatcher.BeginInvoke(new Action(() =>
						MessageBox.Show(erro.Message, LogicAnalyzerStrings.ErroLabel, MessageBoxButton.OK, MessageBoxImage.Error)));
					return new IdleConnectionState();
				}

				// A Play pressed while the version was being asked starts the capture now.
				return Context.IsPlaying ? (ConnectionState)new AmostragemConnectionState() : new ConectadoConnectionState();
			}
		}

		/// <summary>
		/// A module of a supported version, waiting for Play.
		/// </summary>
		private class ConectadoConnectionState : ConnectionState
		{
			public override ConnectionState Play() => new AmostragemConnectionState();
		}

		/// <summary>
		/// Asks for one page at a time and queues each whole page for the screen, until Stop. A page
		/// that does not come whole within TimerTick is asked for again; after
		/// MaxTentativasRequestAmostragem attempts the capture stops. A reply or tick that runs on
		/// the reader thread while Stop is told hands over too, so no page is asked for after Stop.
		/// </summary>
		private class AmostragemConnectionState : ConnectionState
		{
			private readonly object _sync = new object();
			private ushort _numDados;
			private byte _amostragem;
			private byte[] _dados;
			private int _recebidos;

			public override int TimerTick => 1000 + _numDados * _amostragem / 100;

			public override ConnectionState Prepare()
			{
				Context.TentativasRequestAmostragem = 0;
				PedirPagina();
				return this;
			}

			public override ConnectionState Stop() => new ConectadoConnectionState();

			public override ConnectionState Tick()
			{
				lock (_sync)
				{
					if (!Context.IsPlaying)
						return new ConectadoConnectionState();

					if (++Context.TentativasRequestAmostragem >= MaxTentativasRequestAmostragem)
					{
						MainWindow context = Context;
						context.Dispatcher.BeginInvoke(new Action(() => context.IsPlaying = false));
					}
					else
					{
						PedirPagina();
					}

					return this;
				}
			}

			public override ConnectionState DataReceived(EndpointDataEventArgs e)
			{
				lock (_sync)
				{
					if (!Context.IsPlaying)
						return new ConectadoConnectionState();

					int count = Math.Min(e.Count, _dados.Length - _recebidos);
					Array.Copy(e.Buffer, 0, _dados, _recebidos, count);
					_recebidos += count;

					if (_recebidos == _dados.Length)
					{
						Context.ScreenDataQueue.Enqueue(new Pagina { NumDados = _numDados, Amostragem = _amostragem, Dados = _dados });
						Context.TentativasRequestAmostragem = 0;
						PedirPagina();
					}

					return this;
				}
			}

			/// <summary>
			/// Each request takes the settings of that moment and drops what came of the last one.
			/// </summary>
			private void PedirPagina()
			{
				_numDados = Context.NumDados;
				_amostragem = Context.Amostragem;
				_dados = new byte[_numDados * 4];
				_recebidos = 0;

				byte[] numDados = BitConverter.GetBytes(_numDados);
				Escrever((byte)'A', numDados[0], numDados[1], _amostragem);
			}
		}

		/// <summary>
		/// What the window shows while live. Actions run on the UI thread.
		/// </summary>
		private abstract class ScreenState : IDisposable
		{
			public MainWindow Context { get; set; }

			/// <summary>
			/// The period of the screen timer, negative for no timer.
			/// </summary>
			public virtual TimeSpan TimerTick => TimeSpan.FromMilliseconds(-1);

			public virtual ScreenState Prepare() => this;

			public virtual ScreenState Play() => this;

			public virtual ScreenState Stop() => this;

			public virtual ScreenState Tick() => this;

			public virtual ScreenState DataReady() => this;

			public virtual void Dispose()
			{
			}
		}

		private class IdleScreenState : ScreenState
		{
			public override ScreenState Play() => new AoVivoScreenState();
		}

		/// <summary>
		/// Takes every queued page into Paginas and shows the last one, unless the user is panning or
		/// zooming; then it is shown on a later tick, so the pan or zoom is not undone.
		/// </summary>
		private class AoVivoScreenState : ScreenState
		{
			private bool _paginaPendente;

			public override TimeSpan TimerTick => TimeSpan.FromMilliseconds(200);

			public override ScreenState Stop() => new IdleScreenState();

			public override ScreenState Tick() => DataReady();

			public override ScreenState DataReady()
			{
				MainWindow c = Context;
				while (c.ScreenDataQueue.Count > 0)
				{
					c.Paginas.Add((Pagina)c.ScreenDataQueue.Dequeue());
					c.Pagina = c.Paginas.Count - 1;
					c.TotalPagina = c.Paginas.Count;
					_paginaPendente = true;
				}

				if (_paginaPendente && !c.IsPanningOrZooming)
				{
					c.PaginaAtual = c.Paginas[c.Pagina];
					c.PaginaText.Text = (c.Pagina + 1) + "/" + c.TotalPagina;
					c.PaginaText.Visibility = Visibility.Visible;
					_paginaPendente = false;
				}

				return this;
			}
		}
	}
}
