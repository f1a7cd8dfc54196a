/*
 * Holds the decoding state a view binds to: job and file progress values, their two text labels,
 * the output options, a decoding flag and a cancel flag. Every property setter stores its value
 * and raises PropertyChanged with the property's name, whether or not the value changed. The
 * labels are read-only from outside and are only built by SetJobProgressLabel and
 * SetFileProgressLabel. ResetJobAndFileProgress returns progress, labels and the cancel flag to
 * their idle values, and the constructor runs it before storing the options.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.ComponentModel;

namespace MG4Decode
{
    public class ProgressData : INotifyPropertyChanged
    {
        private double _jobProgress;
        private double _fileProgress;
        private string _jobProgressLabel;
        private string _fileProgressLabel;
        private bool _decodingFiles;
        private bool _decodingToLAS;
        private bool _useSpecifiedDirectory;
        private string _specifiedDirectory;
        private bool _cancelDecodes;

        public double JobProgress
        {
            get { return _jobProgress; }
            set
            {
                _jobProgress = value;
                Notify("JobProgress");
            }
        }

        public double FileProgress
        {
            get { return _fileProgress; }
            set
            {
                _fileProgress = value;
                Notify("FileProgress");
            }
        }

        public string JobProgressLabel
        {
            get { return _jobProgressLabel; }
            // Private, so the label text can only be set through SetJobProgressLabel.
            private set
            {
                _jobProgressLabel = value;
                Notify("JobProgressLabel");
            }
        }

        public string FileProgressLabel
        {
            get { return _fileProgressLabel; }
            private set
            {
                _fileProgressLabel = value;
                Notify("FileProgressLabel");
            }
        }

        public bool DecodingFiles
        {
            get { return _decodingFiles; }
            set
            {
                _decodingFiles = value;
                Notify("DecodingFiles");
                
                // Only allow drop when we're not decoding
                Notify("AllowDrop");
            }
        }

        /// <summary>
        /// Has no backing field or setter; it is the inverse of DecodingFiles, so its change notice
        /// is raised by the DecodingFiles setter.
        /// </summary>
        public bool AllowDrop
        {
            get { return !_decodingFiles; }
        }

        public bool DecodingToLAS
        {
            get { return _decodingToLAS; }
            set
            {
                _decodingToLAS = value;
                Notify("DecodingToLAS");
            }
        }

        public bool UseSpecifiedDirectory
        {
            get { return _useSpecifiedDirectory; }
            set
            {
                _useSpecifiedDirectory = value;
                Notify("UseSpecifiedDirectory");
            }
        }

        public string SpecifiedDirectory
        {
            get { return _specifiedDirectory; }
            set
            {
                _specifiedDirectory = value;
                Notify("SpecifiedDirectory");
            }
        }

        public bool CancelDecodes
        {
            get { return _cancelDecodes; }
            set
            {
                _cancelDecodes = value;
                Notify("CancelDecodes");
            }
        }

        public ProgressData(bool decodingToLas, bool useSpecifiedDirectory, string specifiedDirectory)
        {
            // No handler can be attached before construction finishes, so these setters raise no
            // events here.
            DecodingFiles = false;
            ResetJobAndFileProgress();
            DecodingToLAS = decodingToLas;
            UseSpecifiedDirectory = useSpecifiedDirectory;
            SpecifiedDirectory = specifiedDirectory;
        }

        // Preparation to decode a new batch
        public void ResetJobAndFileProgress()
        {
            JobProgress = 0.0;
            FileProgress = 0.0;
            // A zero job count and no completed message yield "Decoding 0 of 0".
            SetJobProgressLabel(0, 0, null);
            // A null name selects the drop prompt.
            SetFileProgressLabel(null);
            // Clears any cancel request set during an earlier batch.
            CancelDecodes = false;
        }

        // Show "Decoding i of #"; the completed message instead if one is specified
        public void SetJobProgressLabel(int jobIndex, int jobCount, string completedMessage)
        {
            // jobIndex is treated as zero-based: index 2 with a count of 5 shows "Decoding 3 of
            // 5", while a count of 0 shows "Decoding 0 of 0" whatever the index.
            if (String.IsNullOrEmpty(completedMessage))
            {
                JobProgressLabel =
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "Decoding {0} of {1}",
                        jobCount == 0 ? 0 : jobIndex + 1,
                        jobCount);
            }
            else
            {
                JobProgressLabel = completedMessage;
            }
        }

        // "Drop files to start decoding." if null or empty
        public void SetFileProgressLabel(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                FileProgressLabel = "Drop files to start decoding.";
            }
            else
            {
                FileProgressLabel = fileName;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Protected so derived classes can raise change notices for their own properties.
        /// </summary>
        protected void Notify(string propName)
        {
            // Checks for subscribers first, since invoking a null event would throw a
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

    }
}
