using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using AnalisadorLogico2.Properties;

namespace AnalisadorLogico2
{
	public partial class App
	{
		/// <summary>
		/// The UI culture is set before MainWindow is made, for this thread and as every other
		/// thread's default (the USB reader's messages), so its strings and legend files follow
		/// the language chosen in the Idioma menu at the last run.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(Settings.Default.AppCulture);
			CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;

			base.OnStartup(e);
		}

		public static void DebugLog(string area, string message)
		{
			Debug.WriteLine(message, area);
		}
	}
}
