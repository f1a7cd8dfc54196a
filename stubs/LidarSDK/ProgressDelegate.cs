// Stand-in for the closed point-cloud SDK's progress callback, written from MG4Decode's calls to it.

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// Told the fraction done while points are written, and asked whether to stop.
    /// </summary>
    public abstract class ProgressDelegate : Object
    {
        public abstract void reportProgress(double progress);

        public abstract bool getCancelled();
    }
}
