/*
 * Creating a SaveData loads the text, comment, arcade level and ring part tables. The test then
 * checks that every part name they list, plus three named in code, is among the parts
 * StageSeqDynamic loads. The loaded parts live in a private dictionary, so they are read by
 * reflection through the _partData field, and renaming that field breaks the test. Every part must
 * have a positive length, and each of its commands must have a type and a grid inside that length.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Issue 4: the tables load through their masters as SaveData loads them, and every part they or
// the code name loads through StageSeqSerializer as StageSeqDynamic loads the parts.
public class DataTests : GameTest
{
	[Fact]
	public void TablesLoadAndEveryNamedPartLoads()
	{
		new GameObject("SaveData").AddComponent<SaveData>();
		Assert.Equal("Rider", TextMaster.GetText(1));
		Assert.NotEmpty(CommentMaster.GetCommentText(9001));

		List<string> names = new List<string> { "ring4_4", "part_landing1", "part_ring_test" };
		for (int i = 0; i < ArcadeLevelMaster.instance.count; i++) names.Add(ArcadeLevelMaster.instance.GetNameFromIndex(i));
		for (int i = 0; i < RingPartsMaster.instance.count; i++) names.Add(RingPartsMaster.instance.GetNameFromIndex(i));
		Assert.True(ArcadeLevelMaster.instance.count > 0 && RingPartsMaster.instance.count > 0);
		// For each level from 0 to 9, a style part can be picked and the dragon pick has the
		// Dragon type.
		for (int level = 0; level < 10; level++) {
			Assert.True(RingPartsMaster.instance.SelectRandomlyStyle(level, null) >= 0);
			int dragon = RingPartsMaster.instance.SelectRandomlyDragon(level);
			Assert.Equal((int)RingPartsMaster.TypeParam.Dragon, RingPartsMaster.instance.GetTypeFromIndex(dragon));
		}

		StageSeqDynamic seq = new StageSeqDynamic();
		seq.LoadAllParts();
		// GetField returns null if the field is renamed, and the chained GetValue then throws.
		var parts = (Dictionary<string, StageSeqData>)typeof(StageSeqDynamic)
			.GetField("_partData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(seq);
		foreach (string name in names) {
			Assert.True(parts.ContainsKey(name), name);
			StageSeqData part = parts[name];
			Assert.True(part.dataLength > 0, name);
			foreach (StageObjectCommand command in part.objectCommandList.Values)
				Assert.True(command.type != (int)StageObjectType.None && command.grid < part.dataLength, name);
		}
	}
}
