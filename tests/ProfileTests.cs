using System.IO;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	[Fact]
	public void NewGameGivesTheStartingOutfitAndSavesIt()
	{
		MakeHUD();
		PlayerModule.Instance().CreatePlayer(0, Language.Get("NEW_PLAYER_NAME"), true);

		Assert.Equal(50, PlayerModule.Instance().coins);
		Assert.Equal(16, PlayerModule.Instance().diamonds);
		Item top = WorldModule.Instance().gamePackages[0].shops[2].items[12];
		Assert.True(top.isWorn);
		Assert.NotEqual(Item.BoughtState.Unowned, top.boughtState);
		Assert.NotEmpty(Directory.GetFileSystemEntries(saveFolder));
	}
}
