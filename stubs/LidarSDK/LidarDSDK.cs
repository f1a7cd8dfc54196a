// Stand-in for the closed point-cloud SDK's constants, written from MG4Decode's calls to it.

namespace LizardTech.LidarSDK
{
    /// <summary>
    /// The names of the channels that a LAS file can hold.
    /// </summary>
    public static class LidarDSDK
    {
        public const string CHANNEL_NAME_X = "X";
        public const string CHANNEL_NAME_Y = "Y";
        public const string CHANNEL_NAME_Z = "Z";
        public const string CHANNEL_NAME_Intensity = "Intensity";
        public const string CHANNEL_NAME_ReturnNum = "ReturnNum";
        public const string CHANNEL_NAME_NumReturns = "NumReturns";
        public const string CHANNEL_NAME_ScanDir = "ScanDir";
        public const string CHANNEL_NAME_EdgeFlightLine = "EdgeFlightLine";
        public const string CHANNEL_NAME_ClassId = "ClassId";
        public const string CHANNEL_NAME_ScanAngle = "ScanAngle";
        public const string CHANNEL_NAME_UserData = "UserData";
        public const string CHANNEL_NAME_SourceId = "SourceId";
        public const string CHANNEL_NAME_GPSTime = "GPSTime";
        public const string CHANNEL_NAME_Red = "Red";
        public const string CHANNEL_NAME_Green = "Green";
        public const string CHANNEL_NAME_Blue = "Blue";
    }
}
