// Stand-in for the closed point-cloud SDK's MG4 reader, written from MG4Decode's calls to it.
// Real MG4 cannot be decoded here: it reads a plain-text stand-in of an .mg4 file, a first line of
// channel names separated by white space, then one line per point with one number per channel
// (invariant culture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// Reads the points of a file.
    /// </summary>
    public class MG4PointReader : Object
    {
        private string[] names;
        private PointInfo pointInfo;
        private List<double[]> points;

        public void init(FileIO file)
        {
            StreamReader text = new StreamReader(file.Stream);
            this.names = MG4PointReader.Split(text.ReadLine() ?? string.Empty);
            this.pointInfo = new PointInfo();
            this.pointInfo.init((uint)this.names.Length);
            for (uint i = 0; i < this.names.Length; i++)
            {
                this.pointInfo.getChannel(i).init(this.names[i]);
            }

            this.points = new List<double[]>();
            string line;
            while ((line = text.ReadLine()) != null)
            {
                string[] values = MG4PointReader.Split(line);
                if (values.Length == 0)
                {
                    continue;
                }
                if (values.Length != this.names.Length)
                {
                    throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                        "Point {0} has {1} values for {2} channels.", this.points.Count + 1, values.Length, this.names.Length));
                }
                this.points.Add(Array.ConvertAll(values, v => double.Parse(v, CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// The file's channels, in file order.
        /// </summary>
        public PointInfo getPointInfo()
        {
            return this.pointInfo;
        }

        /// <summary>
        /// Every point, with the values of the given channels in their order.
        /// </summary>
        internal List<double[]> getPoints(PointInfo channels)
        {
            int[] columns = new int[channels.getNumChannels()];
            for (uint c = 0; c < columns.Length; c++)
            {
                columns[c] = Array.IndexOf(this.names, channels.getChannel(c).getName());
                if (columns[c] < 0)
                {
                    throw new ArgumentException("The file has no channel " + channels.getChannel(c).getName());
                }
            }
            return this.points.ConvertAll(p => Array.ConvertAll(columns, c => p[c]));
        }

        private static string[] Split(string line)
        {
            return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
