// Stand-in for the closed point-cloud SDK's text writer, written from MG4Decode's calls to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// Writes one line per point: the values of the written channels in their order, separated by
    /// spaces.
    /// </summary>
    public class TXTPointWriter : PointWriter
    {
        private StreamWriter text;

        /// <summary>
        /// The channels that are written are the ones given to write.
        /// </summary>
        public void init(MG4PointReader reader, FileIO file, PointInfo pointInfo)
        {
            base.init(reader);
            this.text = new StreamWriter(file.Stream);
        }

        protected override void writeHeader(PointInfo pointInfo, List<double[]> points)
        {
        }

        protected override void writePoint(double[] values)
        {
            this.text.WriteLine(string.Join(" ", Array.ConvertAll(values, v => v.ToString("R", CultureInfo.InvariantCulture))));
        }

        protected override void flush()
        {
            this.text.Flush();
        }
    }
}
