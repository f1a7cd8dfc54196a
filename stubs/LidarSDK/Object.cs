// Stand-in for the closed point-cloud SDK's base object, written from MG4Decode's calls to it.

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// Base of the SDK's objects; Dispose releases what the object holds.
    /// </summary>
    public abstract class Object
    {
        public virtual void Dispose()
        {
        }
    }
}
