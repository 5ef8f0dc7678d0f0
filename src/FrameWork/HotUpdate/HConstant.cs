/*
 * Holds the names, relative folders and list-file names that the hot-update code builds local
 * paths and server URLs from. SERVIER_GAME_VERSION is the one mutable value here: it starts empty,
 * is filled by the version download, and is part of every update URL.
 */
namespace FrameWork.HotUpdate
{
	public static class HConstant
	{
		public const string GAME_NAME = "Sniper";

		public const string Game_Version = "gameVersion";

		public const string Game_Default_Version = "0.0.1";

		/// <summary>
		/// Read from the GAME_DOWNLOAD_URL environment variable on every access, with a built-in
		/// fallback when it is unset; callers append names directly, so it must end with '/'.
		/// </summary>
		public static string WEB_ASSETS_BUNDLE_URL { get { return System.Environment.GetEnvironmentVariable("GAME_DOWNLOAD_URL") ?? "http://127.0.0.1:8080/"; } }

		public const string VERSION_TXT = "version.txt";

		public static string SERVIER_GAME_VERSION = string.Empty;

		/// <summary>
		/// Computed once when the class is first initialized, so later changes to the environment
		/// variable do not reach this URL.
		/// </summary>
		public static string SERVICE_GAME_VERSION_URL = WEB_ASSETS_BUNDLE_URL + VERSION_TXT;

		public static string FIRST_PACKAGE_FILE_LIST = "files.txt";

		public static string UPDATE_RESOURCE_FILE_LIST = "hotFiles.txt";

		public static string CHAPTER_DOWNLOAD_LIST_FILE = "chapter_download_list.txt";

		public static string WEAPON_DOWNLOAD_LIST_FILE = "weapon_download_list.txt";

		public static string PATH_AI = "ai/";

		public static string PATH_SCENE = "scene/";

		public static string PATH_Weapon = "weapon/";
	}
}
