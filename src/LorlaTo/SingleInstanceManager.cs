/*
 * Starts the program through the Visual Basic single-instance host: Main runs Default, which keeps
 * a later launch from running a second copy, and OnStartup hands control to App.Main, returning
 * false so no Windows Forms form starts.
 */
using Microsoft.VisualBasic.ApplicationServices;

using System;


namespace LorlaTo
{
    public class SingleInstanceManager : WindowsFormsApplicationBase
    {
        public static readonly SingleInstanceManager Default = new();

        private SingleInstanceManager()
        {
            IsSingleInstance = true;
        }


        protected override Boolean OnStartup(StartupEventArgs args)
        {
            App.Main();
            return false;
        }


        [STAThread]
        public static void Main(String[] args)
        {
            Default.Run(args);
        }
    }
}
