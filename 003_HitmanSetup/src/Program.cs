/*
 * Starts a WPF application and runs its message loop with a SetupWindow shown.
 */
using System;
using System.Windows;

namespace HitmanSetup
{
    public class Program
    {
        /// <summary>
        /// WPF windows require a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var window = new SetupWindow();
            app.Run(window);
        }
    }
}
