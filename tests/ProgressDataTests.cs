/*
 * Checks the fallbacks of ProgressData's job and file labels, the reset of its progress and cancel
 * state, and the change notice for AllowDrop that setting DecodingFiles raises. Each test works on
 * a new instance built with the same constructor arguments.
 */
using System.Collections.Generic;
using Xunit;

namespace MG4Decode.Tests
{
    public class ProgressDataTests
    {
        [Fact]
        public void JobLabelCountsFromOneAndFallsBackToTheCompletedMessage()
        {
            ProgressData data = new ProgressData(true, false, string.Empty);
            Assert.Equal("Decoding 0 of 0", data.JobProgressLabel);

            data.SetJobProgressLabel(2, 5, null);
            // The first argument counts from zero, so index 2 of 5 shows as "Decoding 3 of 5".
            Assert.Equal("Decoding 3 of 5", data.JobProgressLabel);

            // A non-null message replaces the counting text, here with both counts at zero.
            data.SetJobProgressLabel(0, 0, "Successfully decoded 5 file(s).");
            Assert.Equal("Successfully decoded 5 file(s).", data.JobProgressLabel);
        }

        [Fact]
        public void FileLabelFallsBackToTheDropPrompt()
        {
            ProgressData data = new ProgressData(true, false, string.Empty);
            data.SetFileProgressLabel("a.mg4");
            Assert.Equal("a.mg4", data.FileProgressLabel);

            data.SetFileProgressLabel(string.Empty);
            // An empty file name gives the drop prompt, not a blank label.
            Assert.Equal("Drop files to start decoding.", data.FileProgressLabel);
        }

        [Fact]
        public void ResetClearsProgressAndCancel()
        {
            ProgressData data = new ProgressData(true, false, string.Empty);
            data.JobProgress = 0.5;
            data.FileProgress = 0.25;
            data.CancelDecodes = true;

            // The reset clears both fractions and the cancel flag together.
            data.ResetJobAndFileProgress();

            Assert.Equal(0.0, data.JobProgress);
            Assert.Equal(0.0, data.FileProgress);
            Assert.False(data.CancelDecodes);
        }

        [Fact]
        public void DecodingFilesChangesAllowDrop()
        {
            ProgressData data = new ProgressData(true, false, string.Empty);
            List<string> changed = new List<string>();
            data.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            data.DecodingFiles = true;

            // Setting DecodingFiles also raises PropertyChanged for AllowDrop, which is false
            // while files decode.
            Assert.Contains("AllowDrop", changed);
            Assert.False(data.AllowDrop);
        }
    }
}
