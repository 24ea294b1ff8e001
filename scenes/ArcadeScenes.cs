// The difficulty select, the arcade run and its result screens, and the stage-object and effect prefabs, as their scene files would hold them.
using UnityEngine;

static class ArcadeScenes
{
	public static void Register()
	{
	}
}
