// Stand-in for the closed point-cloud SDK's point description, written from MG4Decode's calls to it.
using System;

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// The channels of a point, in order.
    /// </summary>
    public class PointInfo : Object
    {
        private ChannelInfo[] channels = new ChannelInfo[0];

        /// <summary>
        /// Makes numChannels empty channels, to be filled with getChannel(i).init.
        /// </summary>
        public void init(uint numChannels)
        {
            this.channels = new ChannelInfo[numChannels];
            for (uint i = 0; i < numChannels; i++)
            {
                this.channels[i] = new ChannelInfo();
            }
        }

        public uint getNumChannels()
        {
            return (uint)this.channels.Length;
        }

        public ChannelInfo getChannel(uint index)
        {
            return this.channels[index];
        }

        /// <summary>
        /// The channel with that name, or null when there is none.
        /// </summary>
        public ChannelInfo getChannel(string name)
        {
            return Array.Find(this.channels, c => c.getName() == name);
        }
    }
}
