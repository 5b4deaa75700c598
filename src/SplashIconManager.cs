/*
 * Holds splash icon path constants: a folder, a default icon name and a file extension.
 */
using UnityEngine;

public static class SplashIconManager
{
	private static readonly string SPLASH_ICON_PATH = "Assets/UI/Splash/";
	public static readonly string SPLASH_DEFAULT_ICON_PATH = "Default_Icon_Current_Product";
	private static readonly string ICON_EXT = ".png";
}
