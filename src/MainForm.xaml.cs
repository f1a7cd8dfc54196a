/*
 * Runs the main window where the user picks LAS or text output and an output folder, and drops MG4
 * files to decode. Choices are saved to application settings at once and mirrored into a
 * ProgressData object, which is also what the worker reads. A drop starts a BackgroundWorker that
 * decodes each file in turn through Decoder.doDecode; MyProgress carries the SDK's progress
 * reports into ProgressData and carries the cancel flag back. DecodingFiles blocks new drops until
 * the completion handler, on the UI thread, reports errors and releases the worker.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Security;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Specialized;
using System.IO;
using System.Diagnostics;
using Forms = System.Windows.Forms;
using WMedia = System.Windows.Media;
using LT = LizardTech;
using LizardTech.LidarSDK;
using System.Globalization;

namespace MG4Decode
{
    /// <summary>
    /// Interaction logic for MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Set by each accepted drop, read by the worker thread, and cleared when the job
        /// completes.
        /// </summary>
        public StringCollection InputFiles { get; private set; }
        public BackgroundWorker BW { get; private set; }
        public ProgressData DecodeProgress { get; set; }

        /// <summary>
        /// Any Checked or Unchecked handler raised by these assignments finds DecodeProgress still
        /// null and does nothing, so the settings are not saved again during construction.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            radioButtonDecodeLAS.IsChecked = Properties.Settings.Default.DecodesToLAS;
            radioButtonDecodeText.IsChecked = !radioButtonDecodeLAS.IsChecked;

            radioButtonDirectorySpecified.IsChecked = Properties.Settings.Default.UseSpecifiedDirectory;
            radioButtonDirectoryInput.IsChecked = !radioButtonDirectorySpecified.IsChecked;

            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            string arch = Assembly.GetExecutingAssembly().GetName().ProcessorArchitecture.ToString();
            labelVersion.Content = string.Format(CultureInfo.InvariantCulture, "MG4Decode version {0} ({1})", ver.ToString(), arch);

            string defaultDir = Properties.Settings.Default.LastSpecifiedDirectory;
            // A remembered folder that no longer exists is treated as unset, so a drop then asks
            // the user to browse first.
            if (string.IsNullOrEmpty(defaultDir) || !Directory.Exists(defaultDir))
            {
                defaultDir = string.Empty;
            }

            DecodeProgress = new ProgressData((bool)radioButtonDecodeLAS.IsChecked, (bool)radioButtonDirectorySpecified.IsChecked, defaultDir);
            this.InputFiles = null;
            this.BW = null;
            // Bindings in the window resolve against its own properties, such as DecodeProgress.
            this.DataContext = this;
        }

        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            Forms.FolderBrowserDialog folderDialog = new Forms.FolderBrowserDialog();

            string lastSpecifiedDirectory = Properties.Settings.Default.LastSpecifiedDirectory;
            // The dialog opens at the last chosen folder only when that folder still exists.
            if (!string.IsNullOrEmpty(lastSpecifiedDirectory) && Directory.Exists(lastSpecifiedDirectory))
            {
                folderDialog.SelectedPath = lastSpecifiedDirectory;
            }

            if (folderDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                // Updating ProgressData changes the folder used by the next job; saving settings
                // keeps it for the next session.
                this.DecodeProgress.SpecifiedDirectory = folderDialog.SelectedPath;
                Properties.Settings.Default.LastSpecifiedDirectory = folderDialog.SelectedPath;
                Properties.Settings.Default.Save();
            }
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            // Drops while a job runs are ignored.
            if (this.DecodeProgress.DecodingFiles == false)
            {
                if (this.DecodeProgress.UseSpecifiedDirectory && string.IsNullOrEmpty(this.DecodeProgress.SpecifiedDirectory))
                {
                    MainForm.ShowMessageDialog("Click \"Browse...\" to select a valid output directory.", 
                        "Output Directory Not Specified");
                    return;
                }
                if(this.DecodeProgress.UseSpecifiedDirectory && !Directory.Exists(this.DecodeProgress.SpecifiedDirectory))
                {
                    MainForm.ShowMessageDialog("Click \"Browse...\" to select a valid output directory.",
                        "Specified Output Directory Does Not Exist");
                    return;
                }

                DataObject dataObject = (DataObject)e.Data;
                this.InputFiles = dataObject.GetFileDropList();
                // A drop with no files starts nothing and leaves the event unhandled.
                if (this.InputFiles.Count > 0)
                {
                    e.Handled = true;
                    this.DecodeProgress.ResetJobAndFileProgress();
                    // The flag is set before the worker starts, so a second drop arriving
                    // meanwhile is already refused.
                    this.DecodeProgress.DecodingFiles = true;
                    this.BW = new BackgroundWorker();
                    this.BW.WorkerReportsProgress = true;
                    this.BW.WorkerSupportsCancellation = true;
                    this.BW.DoWork += new DoWorkEventHandler(BW_DoWork);
                    this.BW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BW_RunWorkerCompleted);
                    // DecodeProgress goes to the worker as its argument; the worker reads
                    // InputFiles through this window.
                    this.BW.RunWorkerAsync(this.DecodeProgress);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. On success BW_DoWork has already reset the progress, so only the
        /// error path resets it here; both paths end the job here, so no drop starts before then.
        /// </summary>
        private void BW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error holds whatever BW_DoWork threw, such as the ApplicationException that Decoder
            // raises on a failed write.
            if (e.Error != null)
            {
                string msg = e.Error.Message;
                if (e.Error.InnerException != null && !string.IsNullOrEmpty(e.Error.InnerException.Message))
                {
                    msg += Environment.NewLine + "Inner Exception:" + Environment.NewLine + e.Error.InnerException.Message;
                }
                // Cancellation is recognized only by this text in the message; any other error is
                // shown in full.
                if (e.Error.Message.Contains("operation cancelled") == false)
                {
                    MainForm.ShowMessageDialog(msg, "Decoding Failed");
                }
                else
                {
                    MainForm.ShowMessageDialog("User requested 'Cancel decode(s)'", "Operation Cancelled");
                }
                DecodeProgress.ResetJobAndFileProgress();
            }

            // Detaching the handlers and disposing the worker leaves nothing from this job behind;
            // the next drop builds a new worker.
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw != null)
            {
                bw.DoWork -= new DoWorkEventHandler(BW_DoWork);
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BW_RunWorkerCompleted);
                bw.Dispose();
            }
            this.InputFiles.Clear();
            DecodeProgress.DecodingFiles = false;
        }

        /// <summary>
        /// Blocks until closed and is owned by the main window, so it must run on the UI thread;
        /// Decoder reaches it through the dispatcher.
        /// </summary>
        public static void ShowMessageDialog(string message, string title)
        {
            MessageDialog messageDialog = new MessageDialog() { Title = title, textBoxMessage = { Text = message }, Owner = System.Windows.Application.Current.MainWindow };
            messageDialog.ShowDialog();
        }

        /// <summary>
        /// Never overwrites: for input C:\data\tile.mg4, extension las and folder D:\out, it tries
        /// D:\out\tile.las, then tile(2).las, then tile(3).las, and so on until a name is free.
        /// </summary>
        private static string GetOutputFileName(string inputName, string extension, string outputDirectory)
        {
            string outName;
            string basename = System.IO.Path.GetFileNameWithoutExtension(inputName);

            // Append file index in case name already exists.
            outName = System.IO.Path.Combine(outputDirectory, string.Format(CultureInfo.InvariantCulture, "{0}.{1}", basename, extension));
            int i = 2;
            while (File.Exists(outName))
            {
                outName = System.IO.Path.Combine(outputDirectory, string.Format(CultureInfo.InvariantCulture, "{0}({1}).{2}", basename, i++, extension));
            }

            return outName;
        }

        /// <summary>
        /// Adapter the SDK calls during a write: it pushes each progress value into the shared
        /// ProgressData and answers cancellation queries from the flag the Cancel button sets.
        /// </summary>
        private class MyProgress : LizardTech.LidarSDK.ProgressDelegate
        {
            public ProgressData GuiProgress { get; private set; }

            public MyProgress(ProgressData guiProgress)
            {
                this.GuiProgress = guiProgress;
            }

            public override void reportProgress(double progress)
            {
                this.GuiProgress.FileProgress = progress;
            }

            public override bool getCancelled()
            {
                return this.GuiProgress.CancelDecodes;
            }
        }

        /// <summary>
        /// Runs on the worker thread; any exception thrown here ends the job and reaches
        /// BW_RunWorkerCompleted as e.Error, skipping the remaining files.
        /// </summary>
        private void BW_DoWork(object sender, DoWorkEventArgs e)
        {
            ProgressData progressData = e.Argument as ProgressData;
            if (progressData == null)
            {
                throw new ApplicationException("No ProgressData available.");
            }

            string outputDirectory;
            if (progressData.UseSpecifiedDirectory)
            {
                outputDirectory = progressData.SpecifiedDirectory;
            }
            else
            {
                // Extract the input file's directory name to use as the output directory name.
                outputDirectory = System.IO.Path.GetDirectoryName(this.InputFiles[0]);
            }

            // Decode each file
            for (int i = 0; i < this.InputFiles.Count; i++)
            {
                string inname = this.InputFiles[i];

                progressData.FileProgress = 0.0;
                progressData.SetFileProgressLabel(inname);
                // Job progress is the share of files already done: with four files, the third (i =
                // 2) starts at 0.5.
                progressData.JobProgress = (double)i / this.InputFiles.Count;
                progressData.SetJobProgressLabel(i, this.InputFiles.Count, null);
                // A fresh adapter is made for each file, all sharing the same ProgressData.
                MyProgress progress = new MyProgress(progressData);
                if (progressData.DecodingToLAS)
                {
                    // Decoding to LAS
                    string outname = GetOutputFileName(inname, "las", outputDirectory);
                    Decoder.doDecode(inname, outname, progress, true);
                }
                else
                {
                    // Decoding to Text
                    string outname = GetOutputFileName(inname, "txt", outputDirectory);
                    Decoder.doDecode(inname, outname, progress, false);
                }
            }

            // Reached only when every file decoded; the bars are cleared and the label shows the
            // success count.
            progressData.JobProgress = 0.0;
            progressData.FileProgress = 0.0;
            progressData.SetJobProgressLabel(0, 0, string.Format(CultureInfo.InvariantCulture, 
                "Successfully decoded {0} file(s).", 
                this.InputFiles.Count));
            progressData.SetFileProgressLabel(null);
        }

        /// <summary>
        /// The four radio handlers copy each choice into ProgressData and save it to settings at
        /// once; the null check skips them while the constructor is still running.
        /// </summary>
        private void radioButtonDecodeLAS_Checked(object sender, RoutedEventArgs e)
        {
            if(this.DecodeProgress != null)
            {
                this.DecodeProgress.DecodingToLAS = true;
                Properties.Settings.Default.DecodesToLAS = true;
                Properties.Settings.Default.Save();
            }
        }

        private void radioButtonDecodeLAS_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.DecodeProgress != null)
            {
                this.DecodeProgress.DecodingToLAS = false;
                Properties.Settings.Default.DecodesToLAS = false;
                Properties.Settings.Default.Save();
            }
        }

        private void radioButtonDirectorySpecified_Checked(object sender, RoutedEventArgs e)
        {
            if (this.DecodeProgress != null)
            {
                this.DecodeProgress.UseSpecifiedDirectory = true;
                Properties.Settings.Default.UseSpecifiedDirectory = true;
                Properties.Settings.Default.Save();
            }
        }

        private void radioButtonDirectorySpecified_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.DecodeProgress != null)
            {
                this.DecodeProgress.UseSpecifiedDirectory = false;
                Properties.Settings.Default.UseSpecifiedDirectory = false;
                Properties.Settings.Default.Save();
            }
        }

        private void buttonCancelDecodes_Click(object sender, RoutedEventArgs e)
        {
            if (this.DecodeProgress != null)
            {
                // Only sets the flag; the decode stops when the SDK next calls getCancelled.
                this.DecodeProgress.CancelDecodes = true;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Hands the link's address to the shell to open.
            System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

    }
}
