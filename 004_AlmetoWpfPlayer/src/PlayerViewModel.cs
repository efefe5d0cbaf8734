/*
 * Drives a playback position between MinimumInstant and MaximumInstant for WPF binding, with play,
 * pause, stop, step and speed commands. While IsPlaying is true, a DispatcherTimer fires every
 * TimerTickInterval. On each tick, OnPlayerTimerTick advances CurrentInstant by the real time the
 * Stopwatch measured since the previous tick, multiplied by PlayerRatio. Setting IsPlaying starts
 * or stops both the timer and the stopwatch. Setting IsStoped to true rewinds to MinimumInstant
 * and clears the elapsed-time bookkeeping, and the tick does this once the end is reached. Step
 * commands move the position only while paused, clamped to the range.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;
using Almeto.Mvvm;

namespace Almeto.Wpf.Player
{
	public class PlayerViewModel : PropertyNotificationObject
	{
		#region Fields

		public static readonly TimeSpan DefaultPlayerStepTimeSpan = TimeSpan.FromMilliseconds(100);

		private bool _isPlaying;
		private bool _followMouse = true;
		private TimeSpan _currentInstant = TimeSpan.Zero;
		private TimeSpan _minimumInstant = TimeSpan.Zero;
		private TimeSpan _maximumInstant = TimeSpan.Zero;
		/// <summary>
		/// Backing flag used only by the IsStoped setter's change check; the getter ignores it and
		/// derives the state from IsPlaying and the position.
		/// </summary>
		private bool _isStoped = true;
		private double _playerRatio = 1d;

		private DispatcherTimer _playerTimer;
		/// <summary>
		/// Measures real playing time, keeps its total across pauses, and is zeroed only when the
		/// player stops.
		/// </summary>
		private Stopwatch _stopwatch;
		/// <summary>
		/// Stopwatch reading at the previous tick, so each tick adds only the time since then.
		/// </summary>
		private TimeSpan _lastElapsed = TimeSpan.Zero;

		#endregion

		#region Contructors

		public PlayerViewModel(TimeSpan minimumInstant, TimeSpan maximumInstant, TimeSpan defaultStepForwardStep, TimeSpan defaultStepBackwardStep, double defaultIncreasePlayerRatioAmount, double defaultDecreasePlayerRatioAmount, TimeSpan defaultTimerTickInterval)
		{
			// The first lambda decides whether the command can run; the lambdas after it pick out
			// the properties that lambda reads.
			this.PlayCommand = new PropertyWatcherCommand<PlayerViewModel>(this.Play, this, n => !n.IsPlaying && n.CurrentInstant < n.MaximumInstant, n => n.IsPlaying, n => n.CurrentInstant, n => n.MaximumInstant);
			this.PauseCommand = new PropertyWatcherCommand<PlayerViewModel>(this.Pause, this, n => n.IsPlaying);
			this.StopCommand = new PropertyWatcherCommand<PlayerViewModel>(this.Stop, this, n => !n.IsStoped, n => n.IsPlaying, n => n.CurrentInstant, n => n.MinimumInstant);

			this.TogglePlayPauseCommand = new DelegateCommand(this.TogglePlayPause);

			this.StepForwardCommand = new PropertyWatcherCommand<PlayerViewModel, TimeSpan?>(this.StepForward, this, n => !n.IsPlaying && n.CurrentInstant < n.MaximumInstant, n => n.IsPlaying, n => n.CurrentInstant, n => n.MaximumInstant);
			this.StepBackwardCommand = new PropertyWatcherCommand<PlayerViewModel, TimeSpan?>(this.StepBackward, this, n => !n.IsPlaying && n.CurrentInstant > n.MinimumInstant, n => n.IsPlaying, n => n.CurrentInstant, n => n.MinimumInstant);

			// Unlike the step commands, the ratio commands work both while playing and while
			// paused, as long as the end has not been reached.
			this.IncreasePlayerRatioCommand = new PropertyWatcherCommand<PlayerViewModel, double?>(this.IncreasePlayerRatio, this, n => n.CurrentInstant < n.MaximumInstant, n => n.IsPlaying, n => n.CurrentInstant, n => n.MaximumInstant);
			this.DecreasePlayerRatioCommand = new PropertyWatcherCommand<PlayerViewModel, double?>(this.DecreasePlayerRatio, this, n => n.CurrentInstant < n.MaximumInstant, n => n.IsPlaying, n => n.CurrentInstant, n => n.MaximumInstant);

			// The timer must exist before TimerTickInterval is assigned below, because that
			// property writes straight to the timer; it stays off until playback starts.
			this._playerTimer = new DispatcherTimer();
			this._playerTimer.IsEnabled = false;
			this._playerTimer.Tick += OnPlayerTimerTick;
			this._stopwatch = new Stopwatch();

			// CurrentInstant is not moved here, so it stays at zero even when minimumInstant
			// differs.
			this.MinimumInstant = minimumInstant;
			this.MaximumInstant = maximumInstant;
			this.DefaultStepForwardStep = defaultStepForwardStep;
			this.DefaultStepBackwardStep = defaultStepBackwardStep;
			this.DefaultIncreasePlayerRatioAmount = defaultIncreasePlayerRatioAmount;
			this.DefaultDecreasePlayerRatioAmount = defaultDecreasePlayerRatioAmount;
			this.TimerTickInterval = defaultTimerTickInterval;
		}

		public PlayerViewModel(TimeSpan minimumInstant, TimeSpan maximumInstant)
			: this(minimumInstant, maximumInstant, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1), 0.1, 0.1, TimeSpan.FromMilliseconds(50))
		{

		}

		/// <summary>
		/// With an empty zero-to-zero range, Play and StepForward stay disabled because
		/// CurrentInstant is never below MaximumInstant.
		/// </summary>
		public PlayerViewModel()
			: this(TimeSpan.Zero, TimeSpan.Zero)
		{

		}

		#endregion

		#region Properties

		#region FollowMouse Notification Property

		public bool FollowMouse
		{
			get { return _followMouse; }
			set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _followMouse, value); }
		}

		#endregion

		#region CurrentInstant Notification Property

		public TimeSpan CurrentInstant
		{
			get { return _currentInstant; }
			set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _currentInstant, value); }
		}

		#endregion

		#region MinimumInstant Notification Property

		public TimeSpan MinimumInstant
		{
			get { return _minimumInstant; }
			set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _minimumInstant, value); }
		}

		#endregion

		#region MaximumInstant Notification Property

		public TimeSpan MaximumInstant
		{
			get { return _maximumInstant; }
			set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _maximumInstant, value); }
		}

		#endregion

		#region IsPlaying Notification Property

		public bool IsPlaying
		{
			get { return _isPlaying; }
			set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _isPlaying, value, this.OnIsPlayingChanged); }
		}

		protected void OnIsPlayingChanged(bool oldValue, bool newValue)
		{
			// Clears the stored flag, so a later IsStoped = true from Stop or the tick counts as a
			// change and rewinds.
			this.IsStoped = false;
			this.FollowMouse = !newValue;
			// Pausing stops the stopwatch without resetting it, so on resume the next delta
			// continues from the paused reading and the position does not jump.
			this._playerTimer.IsEnabled = newValue;
			if (newValue)
			{
				this._stopwatch.Start();
			}
			else
			{
				this._stopwatch.Stop();
			}
		}

		#endregion

		#region IsStoped Notification Property

		public bool IsStoped
		{
			// Example: paused at 0 with minimum 0 gives true; playing, or paused at 2 s, gives
			// false.
			get { return !this.IsPlaying && this.CurrentInstant <= this.MinimumInstant; }
			set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _isStoped, value, this.OnIsStopedChanged); }
		}

		protected void OnIsStopedChanged(bool oldValue, bool newValue)
		{
			if (newValue)
			{
				// _lastElapsed and the stopwatch are zeroed together so the first tick after the
				// next Play measures from zero.
				this._lastElapsed = TimeSpan.Zero;
				this.IsPlaying = false;
				// This is how reaching the end rewinds the position to MinimumInstant.
				this.CurrentInstant = this.MinimumInstant;
				this._stopwatch.Reset();
			}
		}

		#endregion

		#region PlayCommand Property 

		public PropertyWatcherCommand<PlayerViewModel> PlayCommand { get; private set; }

		private void Play()
		{
			this.IsPlaying = true;
		}

		#endregion

		#region PauseCommand Property 

		public PropertyWatcherCommand<PlayerViewModel> PauseCommand { get; private set; }

		private void Pause()
		{
			this.IsPlaying = false;
		}

		#endregion

		#region StopCommand Property 

		public PropertyWatcherCommand<PlayerViewModel> StopCommand { get; private set; }

		private void Stop()
		{
			// The stored flag can still be true from the start or an earlier Stop after steps
			// moved the position, so it is cleared first and OnIsStopedChanged always runs.
			this._isStoped = false;
			this.IsStoped = true;
		}

		#endregion

		#region TogglePlayPauseCommand Property 

		public DelegateCommand TogglePlayPauseCommand { get; private set; }

		/// <summary>
		/// The toggle has no enable check, so it can start playback at the end; the first tick then
		/// finds CurrentInstant at or past MaximumInstant and stops again.
		/// </summary>
		private void TogglePlayPause()
		{
			if (this.IsPlaying)
			{
				this.Pause();
			}
			else
			{
				this.Play();
			}
		}

		#endregion

		#region DefaultStepForwardStep Property 

		public TimeSpan DefaultStepForwardStep { get; set; }

		#endregion

		#region StepForwardCommand Property 

		public PropertyWatcherCommand<PlayerViewModel, TimeSpan?> StepForwardCommand { get; private set; }

		private void StepForward(TimeSpan? step)
		{
			// A null argument falls back to the default step; the position stops at MaximumInstant.
			this.CurrentInstant = TimeSpan.FromTicks(Math.Min(this.MaximumInstant.Ticks, (this.CurrentInstant + (step ?? this.DefaultStepForwardStep)).Ticks));
		}

		#endregion

		#region DefaultStepBackwardStep Property 

		public TimeSpan DefaultStepBackwardStep { get; set; }

		#endregion

		#region StepBackwardCommand Property 

		public PropertyWatcherCommand<PlayerViewModel, TimeSpan?> StepBackwardCommand { get; private set; }

		private void StepBackward(TimeSpan? step)
		{
			// Mirror of StepForward clamped at MinimumInstant: with minimum 0, position 0.5 s and
			// the default 1 s step, the result is -0.5 s, which is raised to 0.
			this.CurrentInstant = TimeSpan.FromTicks(Math.Max(this.MinimumInstant.Ticks, (this.CurrentInstant - (step ?? this.DefaultStepBackwardStep)).Ticks));
		}

		#endregion

		#region DefaultIncreasePlayerRatioAmount Property 

		public double DefaultIncreasePlayerRatioAmount { get; set; }

		#endregion

		#region IncreasePlayerRatioCommand Property 

		public PropertyWatcherCommand<PlayerViewModel, double?> IncreasePlayerRatioCommand { get; private set; }

		private void IncreasePlayerRatio(double? amount)
		{
			// There is no upper bound; with the defaults, a null amount turns a ratio of 1.0 into
			// 1.1.
			this.PlayerRatio += amount ?? this.DefaultIncreasePlayerRatioAmount;
		}

		#endregion

		#region DefaultDecreasePlayerRatioAmount Property 

		public double DefaultDecreasePlayerRatioAmount { get; set; }

		#endregion

		#region DecreasePlayerRatioCommand Property 

		public PropertyWatcherCommand<PlayerViewModel, double?> DecreasePlayerRatioCommand { get; private set; }

		private void DecreasePlayerRatio(double? amount)
		{
			// The ratio stays above zero, so playback never freezes or runs backward.
			var decrease = amount ?? this.DefaultDecreasePlayerRatioAmount;
			// Example: a ratio of 0.15 with the default 0.1 becomes 0.05; at 0.05 a further 0.1
			// decrease is skipped and the ratio stays unchanged.
			if (this.PlayerRatio > decrease)
				this.PlayerRatio -= decrease;
		}

		#endregion

		#region PlayerRatio Notification Property

		public double PlayerRatio
		{
			get { return _playerRatio; }
			set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _playerRatio, value); }
		}

		#endregion

		#region TimerTickInterval Property 

		/// <summary>
		/// Changing the interval only changes how often the position updates, not the playback
		/// speed, because each tick adds measured real time rather than a fixed step.
		/// </summary>
		public TimeSpan TimerTickInterval
		{
			get { return this._playerTimer.Interval; }
			set { this._playerTimer.Interval = value; }
		}

		#endregion 

		#endregion

		#region Private Methods

		private void OnPlayerTimerTick(object sender, EventArgs e)
		{
			var elapsed = this._stopwatch.Elapsed;
			var delta = elapsed - this._lastElapsed;
			this._lastElapsed = elapsed;
			// Example: a reading of 150 ms after a previous reading of 100 ms gives a 50 ms delta,
			// and at ratio 2 the position advances by 100 ms.
			this.CurrentInstant += TimeSpan.FromMilliseconds(delta.TotalMilliseconds * this.PlayerRatio);

			// The position may briefly pass MaximumInstant on this tick before stopping rewinds it
			// to MinimumInstant; an exact hit also stops.
			if (this.CurrentInstant >= this.MaximumInstant)
			{
				this.IsStoped = true;	
			}
		}

		#endregion
	}
}
