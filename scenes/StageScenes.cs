// The stage test, the stage run, the stage difficulty screen and the belt tester, as their scene files would hold them.
using UnityEngine;

static class StageScenes
{
	public static void Register()
	{
	}
}
