/*
 * Starts the WPF application and shows a dialog for any exception that reaches the UI dispatcher
 * unhandled. Main builds the App, InitializeComponent attaches the exception handler and names the
 * start window, and Run then starts the message loop, so InitializeComponent must come before Run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;
using System.Globalization;

namespace MG4Decode
{
    public class App : Application
    {
        // Application-level events, such as Startup, Exit, and DispatcherUnhandledException
        // can be handled in this file.

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string msg = string.Empty;
            // If building the text itself throws, the dialog still opens, with a fixed fallback
            // message instead.
            try
            {
                msg = string.Format(CultureInfo.InvariantCulture,
                        "Exception Message:{0}{1}{0}{0}Exception Stack Trace:{0}{2}",
                        Environment.NewLine, e.Exception.Message, e.Exception.StackTrace);
                // Only the first inner exception is added; deeper nested exceptions are not
                // walked.
                if (e.Exception.InnerException != null)
                {
                    Exception ie = e.Exception.InnerException;
                    msg += string.Format(CultureInfo.InvariantCulture,
                        "{0}{0}InnerException Message:{0}{1}{0}",
                        Environment.NewLine, ie.Message);
                    msg += string.Format(CultureInfo.InvariantCulture,
                        "InnerException Stack Trace:{0}{1}", 
                        Environment.NewLine, ie.StackTrace);
                }
            }
            catch(Exception)
            {
                msg = "Sorry, no error information is available.";
            }
            // The nested initializer sets Text on the dialog's existing text box rather than
            // creating a new one; ShowDialog blocks until the user closes it.
            UnhandledExceptionDialog exceptionDialog = new UnhandledExceptionDialog() { textBoxError = { Text = msg } };
            exceptionDialog.ShowDialog();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(this.Application_DispatcherUnhandledException);
            this.StartupUri = new System.Uri("MG4DecodeMainForm.xaml", System.UriKind.Relative);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
