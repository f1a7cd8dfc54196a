// Stand-in for the closed point-cloud SDK's file object, written from MG4Decode's calls to it.
using System.IO;

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// A file opened for reading ("r") or writing ("w").
    /// </summary>
    public class FileIO : Object
    {
        internal Stream Stream { get; private set; }

        public void init(string path, string mode)
        {
            this.Stream = mode == "w" ? (Stream)File.Create(path) : File.OpenRead(path);
        }

        /// <summary>
        /// Closes the file. Like a native close it does not throw: what a full disk would not take
        /// has already failed the write.
        /// </summary>
        public override void Dispose()
        {
            if (this.Stream != null)
            {
                try
                {
                    this.Stream.Dispose();
                }
                catch (IOException)
                {
                }
                this.Stream = null;
            }
        }
    }
}
