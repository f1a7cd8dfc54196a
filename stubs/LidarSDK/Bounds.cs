// Stand-in for the closed point-cloud SDK's bounding box, written from MG4Decode's calls to it.

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// An area of points; Huge holds every point.
    /// </summary>
    public class Bounds : Object
    {
        public static readonly Bounds Huge = new Bounds();
    }
}
