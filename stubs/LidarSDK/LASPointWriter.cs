// Stand-in for the closed point-cloud SDK's LAS writer, written from MG4Decode's calls to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// Writes a LAS 1.2 file: the public header block, no variable-length records, then point
    /// data record format 0, 1 (GPS time), 2 (colour) or 3 (both). A field whose channel is not
    /// written stays 0.
    /// </summary>
    public class LASPointWriter : PointWriter
    {
        public enum FileVersion
        {
            /// <summary>LAS 1.2</summary>
            DEFAULT
        }

        private const ushort HeaderSize = 227;
        private const double Scale = 0.01;

        /// <summary>
        /// The channels of the LAS point fields, in record order.
        /// </summary>
        private static readonly string[] Fields =
        {
            LidarDSDK.CHANNEL_NAME_X, LidarDSDK.CHANNEL_NAME_Y, LidarDSDK.CHANNEL_NAME_Z,
            LidarDSDK.CHANNEL_NAME_Intensity, LidarDSDK.CHANNEL_NAME_ReturnNum, LidarDSDK.CHANNEL_NAME_NumReturns,
            LidarDSDK.CHANNEL_NAME_ScanDir, LidarDSDK.CHANNEL_NAME_EdgeFlightLine, LidarDSDK.CHANNEL_NAME_ClassId,
            LidarDSDK.CHANNEL_NAME_ScanAngle, LidarDSDK.CHANNEL_NAME_UserData, LidarDSDK.CHANNEL_NAME_SourceId,
            LidarDSDK.CHANNEL_NAME_GPSTime, LidarDSDK.CHANNEL_NAME_Red, LidarDSDK.CHANNEL_NAME_Green,
            LidarDSDK.CHANNEL_NAME_Blue
        };

        private FileIO file;
        private BinaryWriter output;
        private int[] columns;
        private bool hasTime;
        private bool hasColor;
        private double[] offsets;

        public void init(MG4PointReader reader, string path, FileVersion version)
        {
            base.init(reader);
            this.file = new FileIO();
            this.file.init(path, "w");
            this.output = new BinaryWriter(this.file.Stream);
        }

        protected override void writeHeader(PointInfo pointInfo, List<double[]> points)
        {
            this.columns = new int[Fields.Length];
            for (int f = 0; f < Fields.Length; f++)
            {
                this.columns[f] = -1;
                for (uint c = 0; c < pointInfo.getNumChannels(); c++)
                {
                    if (pointInfo.getChannel(c).getName() == Fields[f])
                    {
                        this.columns[f] = (int)c;
                    }
                }
            }
            this.hasTime = this.columns[12] >= 0;
            this.hasColor = this.columns[13] >= 0 || this.columns[14] >= 0 || this.columns[15] >= 0;

            double[] min = new double[3];
            double[] max = new double[3];
            uint[] byReturn = new uint[5];
            for (int i = 0; i < points.Count; i++)
            {
                for (int a = 0; a < 3; a++)
                {
                    double v = this.Value(points[i], a);
                    min[a] = i == 0 ? v : Math.Min(min[a], v);
                    max[a] = i == 0 ? v : Math.Max(max[a], v);
                }
                int returnNum = (int)this.Value(points[i], 4);
                if (returnNum >= 1 && returnNum <= 5)
                {
                    byReturn[returnNum - 1]++;
                }
            }
            this.offsets = new double[] { Math.Floor(min[0]), Math.Floor(min[1]), Math.Floor(min[2]) };

            this.output.Write(Encoding.ASCII.GetBytes("LASF"));
            this.output.Write((ushort)0); // file source ID
            this.output.Write((ushort)0); // global encoding
            this.output.Write(new byte[16]); // project ID
            this.output.Write((byte)1);
            this.output.Write((byte)2);
            this.output.Write(LASPointWriter.Text("OTHER"));
            this.output.Write(LASPointWriter.Text("LidarSDK stand-in"));
            this.output.Write((ushort)DateTime.UtcNow.DayOfYear);
            this.output.Write((ushort)DateTime.UtcNow.Year);
            this.output.Write(HeaderSize);
            this.output.Write((uint)HeaderSize); // offset to point data
            this.output.Write((uint)0); // variable-length records
            this.output.Write((byte)((this.hasTime ? 1 : 0) + (this.hasColor ? 2 : 0)));
            this.output.Write((ushort)(20 + (this.hasTime ? 8 : 0) + (this.hasColor ? 6 : 0)));
            this.output.Write((uint)points.Count);
            foreach (uint count in byReturn)
            {
                this.output.Write(count);
            }
            for (int a = 0; a < 3; a++)
            {
                this.output.Write(Scale);
            }
            foreach (double offset in this.offsets)
            {
                this.output.Write(offset);
            }
            for (int a = 0; a < 3; a++)
            {
                this.output.Write(max[a]);
                this.output.Write(min[a]);
            }
        }

        protected override void writePoint(double[] values)
        {
            for (int a = 0; a < 3; a++)
            {
                this.output.Write((int)Math.Round((this.Value(values, a) - this.offsets[a]) / Scale));
            }
            this.output.Write((ushort)this.Value(values, 3));
            this.output.Write((byte)(((int)this.Value(values, 4) & 7)
                | (((int)this.Value(values, 5) & 7) << 3)
                | (((int)this.Value(values, 6) & 1) << 6)
                | (((int)this.Value(values, 7) & 1) << 7)));
            this.output.Write((byte)this.Value(values, 8));
            this.output.Write((sbyte)this.Value(values, 9));
            this.output.Write((byte)this.Value(values, 10));
            this.output.Write((ushort)this.Value(values, 11));
            if (this.hasTime)
            {
                this.output.Write(this.Value(values, 12));
            }
            if (this.hasColor)
            {
                for (int f = 13; f < 16; f++)
                {
                    this.output.Write((ushort)this.Value(values, f));
                }
            }
        }

        protected override void flush()
        {
            this.output.Flush();
        }

        public override void Dispose()
        {
            if (this.file != null)
            {
                this.file.Dispose();
                this.file = null;
            }
        }

        /// <summary>
        /// The value of a LAS field in a point, 0 when its channel is not written.
        /// </summary>
        private double Value(double[] values, int field)
        {
            return this.columns[field] < 0 ? 0.0 : values[this.columns[field]];
        }

        private static byte[] Text(string text)
        {
            byte[] bytes = new byte[32];
            Encoding.ASCII.GetBytes(text, 0, text.Length, bytes, 0);
            return bytes;
        }
    }
}
