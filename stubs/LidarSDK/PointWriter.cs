// Stand-in for the closed point-cloud SDK's point writer, written from MG4Decode's calls to it.
using System;
using System.Collections.Generic;
using System.IO;

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// Writes the points of a reader; each kind of writer gives the output's form.
    /// </summary>
    public abstract class PointWriter : Object
    {
        private MG4PointReader reader;

        protected void init(MG4PointReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Writes every point with the channels of pointInfo. The program passes only Bounds.Huge
        /// and fraction 1.0, which take every point. Progress goes from 0 to 1; a cancel throws an
        /// exception whose message holds "operation cancelled", a failed write one that holds
        /// "Unable to write point".
        /// </summary>
        public void write(Bounds bounds, double fraction, PointInfo pointInfo, ProgressDelegate progress)
        {
            List<double[]> points = this.reader.getPoints(pointInfo);
            try
            {
                this.writeHeader(pointInfo, points);
                for (int i = 0; i < points.Count; i++)
                {
                    if (i % 1000 == 0)
                    {
                        if (progress.getCancelled())
                        {
                            throw new OperationCanceledException("Decoding stopped: operation cancelled.");
                        }
                        progress.reportProgress((double)i / points.Count);
                    }
                    this.writePoint(points[i]);
                }
                this.flush();
            }
            catch (IOException e)
            {
                throw new IOException("Unable to write point: " + e.Message, e);
            }
            progress.reportProgress(1.0);
        }

        protected abstract void writeHeader(PointInfo pointInfo, List<double[]> points);

        protected abstract void writePoint(double[] values);

        protected abstract void flush();
    }
}
