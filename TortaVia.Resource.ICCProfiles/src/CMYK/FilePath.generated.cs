/*
 * Exposes each bundled CMYK ICC profile as a static property whose getter hands the profile's file
 * name to Util.SaveFile and returns the resulting path on disk. The first read of a property
 * extracts the embedded resource to a file, and later reads in the same process return the path
 * cached by Util.
 */
namespace TortaVia.Resource.ICCProfiles.CMYK
{
    public static class FilePath
    {
        /// <summary>
        /// Reading a property can touch the file system and throw, for instance when no embedded
        /// resource name contains the file name.
        /// </summary>
        public static string CoatedFOGRA27 { get { return Util.SaveFile("CoatedFOGRA27.icc"); }}
		public static string CoatedFOGRA39 { get { return Util.SaveFile("CoatedFOGRA39.icc"); }}
		public static string CoatedGRACoL2006 { get { return Util.SaveFile("CoatedGRACoL2006.icc"); }}
		public static string JapanColor2001Coated { get { return Util.SaveFile("JapanColor2001Coated.icc"); }}
		public static string JapanColor2001Uncoated { get { return Util.SaveFile("JapanColor2001Uncoated.icc"); }}
		public static string JapanColor2002Newspaper { get { return Util.SaveFile("JapanColor2002Newspaper.icc"); }}
		public static string JapanColor2003WebCoated { get { return Util.SaveFile("JapanColor2003WebCoated.icc"); }}
		public static string JapanWebCoated { get { return Util.SaveFile("JapanWebCoated.icc"); }}
		public static string UncoatedFOGRA29 { get { return Util.SaveFile("UncoatedFOGRA29.icc"); }}
		public static string USWebCoatedSWOP { get { return Util.SaveFile("USWebCoatedSWOP.icc"); }}
		public static string USWebUncoated { get { return Util.SaveFile("USWebUncoated.icc"); }}
		public static string WebCoatedFOGRA28 { get { return Util.SaveFile("WebCoatedFOGRA28.icc"); }}
		public static string WebCoatedSWOP2006Grade3 { get { return Util.SaveFile("WebCoatedSWOP2006Grade3.icc"); }}
		public static string WebCoatedSWOP2006Grade5 { get { return Util.SaveFile("WebCoatedSWOP2006Grade5.icc"); }}
    }
}
