/*
 * Compile-time constants: a store version string, three integer version parts, and three feature
 * flags, all set to false.
 */
namespace StateMachineDataLib
{
	public static class GlobalConstant
	{
		public const string VersionGooglePlay = "1.0.0";
		public const int VersionSuperMajor = 1;
		public const int VersionMajor = 0;
		public const int VersionMinor = 0;
		public const bool ShowFps = false;
		public const bool EnableMusic = false;
		public const bool CheckSymbol = false;
	}
}
