// Stand-in for the closed point-cloud SDK's channel description, written from MG4Decode's calls to it.

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// One channel (field) of the points, known by its name.
    /// </summary>
    public class ChannelInfo : Object
    {
        private string name;

        public string getName()
        {
            return this.name;
        }

        /// <summary>
        /// Makes this channel a copy of other.
        /// </summary>
        public void init(ChannelInfo other)
        {
            this.name = other.name;
        }

        internal void init(string name)
        {
            this.name = name;
        }
    }
}
