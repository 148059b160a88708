/*
 * RGB profiles follow the same scheme as the CMYK class: each getter returns a disk path produced
 * and cached by Util.SaveFile.
 */
namespace TortaVia.Resource.ICCProfiles.RGB
{
    public static class FilePath
    {
        public static string AdobeRGB1998 { get { return Util.SaveFile("AdobeRGB1998.icc"); }}
		public static string AppleRGB { get { return Util.SaveFile("AppleRGB.icc"); }}
		public static string ColorMatchRGB { get { return Util.SaveFile("ColorMatchRGB.icc"); }}
		public static string PAL_SECAM { get { return Util.SaveFile("PAL_SECAM.icc"); }}
		/// <summary>
		/// The property name drops the hyphen, but the resource is looked up as "SMPTE-C.icc".
		/// </summary>
		public static string SMPTEC { get { return Util.SaveFile("SMPTE-C.icc"); }}
		public static string VideoHD { get { return Util.SaveFile("VideoHD.icc"); }}
		public static string VideoNTSC { get { return Util.SaveFile("VideoNTSC.icc"); }}
		public static string VideoPAL { get { return Util.SaveFile("VideoPAL.icc"); }}    
    }
}
