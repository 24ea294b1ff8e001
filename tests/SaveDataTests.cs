using System.IO;
using UnityEngine;
using Xunit;

// Job 13: the save file is read back by a new SaveData, and a foreign or short file is reset.
public class SaveDataTests : GameTest
{
	static SaveData NewSaveData()
	{
		return new GameObject("SaveData").AddComponent<SaveData>();
	}

	[Fact]
	public void SavedValuesAreReadBackByANewSaveData()
	{
		SaveData save = NewSaveData();
		save.playerName = "Kaz";
		save.volumeBgm = 3;
		save.arcadeRecordHard[0] = 4321;
		save.extraIntData[(int)ExtraDataItem.TotalMileage] = 777;
		save.Save();
		Engine.Reset();

		SaveData loaded = NewSaveData();
		Assert.Equal("Kaz", loaded.playerName);
		Assert.Equal(3, loaded.volumeBgm);
		Assert.Equal(4321, loaded.arcadeRecordHard[0]);
		Assert.Equal(777, loaded.extraIntData[(int)ExtraDataItem.TotalMileage]);
		Assert.False(string.IsNullOrEmpty(loaded.rankingUid));
	}

	[Fact]
	public void ANameLongerThanItsFieldIsCutAndTheFieldsAfterItAreKept()
	{
		SaveData save = NewSaveData();
		save.playerName = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		save.volumeBgm = 3;
		save.Save();
		Engine.Reset();

		SaveData loaded = NewSaveData();
		Assert.Equal("ABCDEFGHIJKLMNOP", loaded.playerName);
		Assert.Equal(3, loaded.volumeBgm);
	}

	[Theory]
	[InlineData(new byte[] { 2, 0, 0, 0, 1, 2, 3 })]
	[InlineData(new byte[] { 1, 0, 0, 0, 1, 2, 3 })]
	public void AnotherVersionOrAShortFileIsReset(byte[] file)
	{
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, SaveData.dataPath), file);
		SaveData save = NewSaveData();
		Assert.Equal(TextMaster.GetText(1), save.playerName);
		Assert.Equal(10, save.volumeBgm);
		Assert.True(save.difficultyUnlock[1]);
		Assert.False(save.difficultyUnlock[2]);
		Assert.True(new FileInfo(Path.Combine(Application.persistentDataPath, SaveData.dataPath)).Length > 100);
	}
}
