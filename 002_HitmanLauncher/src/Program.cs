/*
 * Starts a WPF Application and shows LauncherWindow, blocking in Run until the application shuts
 * down.
 */
using System;
using System.Windows;

namespace HitmanLauncher
{
    public class Program
    {
        /// <summary>
        /// WPF windows must be created on a single-threaded apartment thread, or construction
        /// throws.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var win = new LauncherWindow();
            app.Run(win);
        }
    }
}
