// How-to, settings and wallpaper screens, as their scene files would hold them.
using UnityEngine;

static class MenuScenes
{
	public static void Register()
	{
	}
}
