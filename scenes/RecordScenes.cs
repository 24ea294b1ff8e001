// The record screens, as their scene files would hold them.
using UnityEngine;

static class RecordScenes
{
	public static void Register()
	{
	}
}
