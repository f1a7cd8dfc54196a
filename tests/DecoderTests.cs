/*
 * Each test writes a two-point input into its own temporary directory, runs Decoder.doDecode on it
 * and records every progress fraction through RecordingProgress, whose fixed flag decides whether
 * the decode is cancelled. xUnit builds a new instance for each test, so the constructor and
 * Dispose create and delete that directory once per test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LizardTech.LidarSDK;
using Xunit;

namespace MG4Decode.Tests
{
    /// <summary>
    /// Decoder.doDecode's text branch and error paths, through the SDK stand-in. The LAS branch
    /// names System.Windows.Application, which Mono cannot load.
    /// </summary>
    public class DecoderTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path keeps the files of one test apart from those of any
        /// other test.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DecoderTests()
        {
            Directory.CreateDirectory(this.directory);
        }

        public void Dispose()
        {
            // The recursive delete also removes the input and any output file the test left
            // behind.
            Directory.Delete(this.directory, true);
        }

        [Fact]
        public void DecodesEveryPointToText()
        {
            string input = this.WriteInput();
            string output = Path.Combine(this.directory, "points.txt");
            RecordingProgress progress = new RecordingProgress(false);

            Decoder.doDecode(input, output, progress, false);

            // Both points keep all five channels in file order, Extra included, and the values are
            // printed in round-trip invariant form, so -3.0 comes out as "-3".
            Assert.Equal(new[] { "1.5 2.25 -3 10 7", "4 5 6.5 20 8" }, File.ReadAllLines(output));
            // The last report must be exactly 1.0, the one sent after the flush; with two points
            // the loop reports only 0, at i = 0.
            Assert.Equal(1.0, progress.Reported[progress.Reported.Count - 1]);
        }

        [Fact]
        public void TurnsOnlyWriteFailuresIntoTheDiskFullMessage()
        {
            string input = this.WriteInput();

            // Writes to /dev/full fail with no space left, so the failure comes from writing, not
            // from opening, and it must reach the caller as this exact message.
            ApplicationException full = Assert.Throws<ApplicationException>(
                () => Decoder.doDecode(input, "/dev/full", new RecordingProgress(false), false));
            Assert.Equal("Failed to write output.  Perhaps the disk is full", full.Message);

            // A missing input fails while opening, so it keeps its own FileNotFoundException
            // instead of the disk-full message.
            Assert.Throws<FileNotFoundException>(
                () => Decoder.doDecode(Path.Combine(this.directory, "missing.mg4"), "/dev/null", new RecordingProgress(false), false));

            // MainForm tells a cancel from a failure by this text.
            Exception cancel = Assert.ThrowsAny<Exception>(
                () => Decoder.doDecode(input, Path.Combine(this.directory, "cancelled.txt"), new RecordingProgress(true), false));
            // With the flag set, the cancel happens at the first check (i = 0) before any point is
            // written; only the message text is checked, and the exception type is left open.
            Assert.Contains("operation cancelled", cancel.Message);
        }

        private string WriteInput()
        {
            string input = Path.Combine(this.directory, "points.mg4");
            // A line of channel names, then one line of numbers per point; Extra has no LAS field
            // of its own.
            File.WriteAllLines(input, new[] { "X Y Z Intensity Extra", "1.5 2.25 -3 10 7", "4 5 6.5 20 8" });
            return input;
        }

        /// <summary>
        /// getCancelled returns the fixed constructor flag, so a true flag stops the decode at its
        /// first check.
        /// </summary>
        private class RecordingProgress : ProgressDelegate
        {
            private readonly bool cancelled;

            public RecordingProgress(bool cancelled)
            {
                this.cancelled = cancelled;
            }

            public List<double> Reported { get; } = new List<double>();

            public override void reportProgress(double progress)
            {
                this.Reported.Add(progress);
            }

            public override bool getCancelled()
            {
                return this.cancelled;
            }
        }
    }
}
