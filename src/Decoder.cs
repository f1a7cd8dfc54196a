/*
 * Decodes one MG4 point-cloud file into either a LAS file or a text file through the LiDAR SDK.
 * doDecode opens the input with FileIO and MG4PointReader, picks a LAS or text point writer, and
 * writes the points with the reader's channel set. For LAS output, SanitizedLASPointInfo first
 * narrows that set to the channels LAS can hold and queues a warning on the UI thread about the
 * rest. The SDK objects are disposed in a finally block, whether the write succeeds or throws.
 */
using System;
using System.Linq;
using System.Text;
using LT = LizardTech;
using LizardTech.LidarSDK;
using System.Windows.Threading;
using System.Collections;
using System.Windows;

namespace MG4Decode
{
    /// <summary>
    /// Uses the LSDK to decode MG4 files to LAS or text.
    /// </summary>
    [CLSCompliant(false)]
    public static class Decoder
    {
        /// <summary>
        /// doLAS chooses the writer, and progress is handed unchanged to the SDK write call.
        /// </summary>
        public static void doDecode(string inname, string outname, LizardTech.LidarSDK.ProgressDelegate progress, bool doLAS)
        {
            FileIO fileIO = null;
            MG4PointReader reader = null;
            FileIO fileOut = null;
            PointWriter pw = null;

            try
            {
                // Open the MG4 file.
                fileIO = new FileIO();
                fileIO.init(inname, "r");
                reader = new MG4PointReader();
                reader.init(fileIO);

                // Create a point writer.
                if (doLAS)
                {
                    LASPointWriter lpw = new LASPointWriter();
                    // The LAS writer opens the output path itself, so fileOut stays null on this
                    // branch; the text writer needs its own FileIO opened for writing.
                    lpw.init(reader, outname, LASPointWriter.FileVersion.DEFAULT);
                    pw = lpw;
                }
                else
                {
                    fileOut = new FileIO();
                    fileOut.init(outname, "w");
                    TXTPointWriter tpw = new TXTPointWriter();
                    tpw.init(reader, fileOut, reader.getPointInfo());
                    pw = tpw;
                }

                // Write the decoded MG4 file.
                PointInfo desiredpi = null;
                // Compares the writer's runtime type name; with the writers built above, this is
                // true exactly when doLAS is true.
                if (pw.GetType().ToString() == "LizardTech.LidarSDK.LASPointWriter")
                {
                    // Special case [LAS point writer]: Some channels, such as channels with only two
                    // bytes, cannot be written to a LAS point file.
                    desiredpi = Decoder.SanitizedLASPointInfo(reader.getPointInfo());
                }
                else
                {
                    desiredpi = reader.getPointInfo();
                }
                // Bounds.Huge is the region and 1.0 the fraction argument; desiredpi decides which
                // channels reach the output.
                pw.write(Bounds.Huge, 1.0, desiredpi, progress);
            }
            catch(Exception e)
            {
                // Check for common exception
                if (e.Message.Contains("Unable to write point"))
                {
                    // A write failure is recognized only by its message text and replaced with a
                    // friendlier message; the original exception is not kept as an inner
                    // exception.
                    throw new ApplicationException("Failed to write output.  Perhaps the disk is full");
                }
                else
                {
                    // A bare throw rethrows with the original stack trace.
                    throw;
                }
            }
            finally
            {
                // Writer and reader are disposed before the FileIO objects they were built on; the
                // null checks cover a failure part-way through setup.
                if (pw != null)
                {
                    pw.Dispose();
                    pw = null;
                }
                if (fileOut != null)
                {
                    fileOut.Dispose();
                    fileOut = null;
                }
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
                if (fileIO != null)
                {
                    fileIO.Dispose();
                    fileIO = null;
                }
            }
        }

        /// <summary>
        /// Keeps only channels whose names match one of the sixteen listed LAS channel names, in
        /// their original order. For example, channels X, Y, Z, Intensity and a channel named Foo
        /// give a four-channel PointInfo, with Foo dropped and reported.
        /// </summary>
        private static PointInfo SanitizedLASPointInfo(PointInfo pointinfo)
        {
            ArrayList includedChannelNames = new ArrayList();
            ArrayList droppedChannelNames = new ArrayList();
            for (uint i = 0; i < pointinfo.getNumChannels(); i++)
            {
                // Disallowed channels, such as channels with only two bytes, cannot be written
                // to a LAS point file.
                if (
                    LidarDSDK.CHANNEL_NAME_X == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_Y == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_Z == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_Intensity == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_ReturnNum == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_NumReturns == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_ScanDir == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_EdgeFlightLine == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_ClassId == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_ScanAngle == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_UserData == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_SourceId == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_GPSTime == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_Red == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_Green == pointinfo.getChannel(i).getName()
                    || LidarDSDK.CHANNEL_NAME_Blue == pointinfo.getChannel(i).getName()
                )
                {
                    includedChannelNames.Add(pointinfo.getChannel(i).getName());
                }
                else
                {
                    droppedChannelNames.Add(pointinfo.getChannel(i).getName());
                }
            }

            PointInfo sanitized_pi = new PointInfo();
            // The channel count is fixed first; each slot is then filled by copying the source
            // channel found by name.
            sanitized_pi.init((uint)includedChannelNames.Count);
            for (int ic = 0; ic < includedChannelNames.Count; ic++)
            {
                sanitized_pi.getChannel((uint)ic).init(pointinfo.getChannel((string)includedChannelNames[ic]));
            }

            // No warning is queued when every channel was kept.
            if (droppedChannelNames.Count > 0)
            {
                // Notify the user that some fields were dropped.
                string msg = string.Format(
                    "The following fields are not supported by the LAS format.  {0}Decoding will proceed but these fields will be dropped:",
                    Environment.NewLine);
                foreach (string name in droppedChannelNames)
                {
                    msg += string.Format("{0}\t{1}", Environment.NewLine, name);
                }

                // Notify the user.  Must be called on the GUI Thread.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new Action(delegate()
                    {
                        // BeginInvoke returns at once, so this dialog shows on the UI thread later
                        // while the decode keeps running on the worker thread.
                        MainForm.ShowMessageDialog(msg, "Warning:  Dropping unsupported fields");
                    })
                );
            }

            return sanitized_pi;
        }

    }
}
