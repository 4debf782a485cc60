/*
 * Runs the game twice against one Server with one data path. The first run picks a server, takes
 * the new-account entry, starts and idles. The second run finds the saved account and goes
 * straight to the main menu. It checks that the gold shown at the end of the first run is what the
 * server saved, and that the second run creates no second account.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootGoesFromStartToTheMainMenuAndASecondRunResumesTheAccount()
	{
		int port = PlayRun.FreePort();
		GameServer.Server server = GameServer.Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			// The start and server-pick steps shared by both runs.
			string pick = "wait 3\ncall StartManager.OnClick_Start\nwait 3\ncall MainServerListItem[0].OnClick_Select\nwait 3\n";
			PlayRun first = PlayRun.Run(pick + "call GameManager.OnClick_SelectServer\ncall GameManager.OnClick_SelectServer1\nwait 1\nshow ServerAccountList\n"
				+ "call ServerAccountItem[0].OnClick_Select\nwait 1\ncall ConfirmSelectServer.OnClick_SetServer\nwait 1\ncall GameManager.OnClick_TouchToStart\nwait 21\nshow MainMenu\nshow AssetUI\n", data, port);
			Assert.Contains("label: 새 계정 생성", first.Out);
			Assert.Contains("menuButtonLabel: 월드맵", first.Out);
			Assert.Empty(first.Exceptions);
			Assert.Single(server.State.accounts);
			// the end of the input quits the game, whose last save keeps the gold gained since the timed one
			string gold = Regex.Match(first.Out, @"defaultAsset \(1\)/amount: (\d+)").Groups[1].Value;
			Assert.NotEqual("0", gold);
			Assert.Equal(long.Parse(gold), server.State.accounts[0].save.userSaveData.asset[(int)Sysanex.eAssetType.Gold]);

			PlayRun second = PlayRun.Run(pick + "call GameManager.OnClick_TouchToStart\nwait 10\nshow MainMenu\n", data, port);
			Assert.Contains("menuButtonLabel (6): 상점", second.Out);
			// Still one account: the second run resumed the existing one.
			Assert.Single(server.State.accounts);
		}
		finally
		{
			server.Stop();
		}
	}
}
