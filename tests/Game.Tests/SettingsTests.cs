/*
 * Drives the settings screen and its sub-screens through PlayRun scripts and checks labels, server
 * records and what the game writes to Err, such as opened URLs and Quit. Several tests run twice
 * on one data path to prove a choice outlives a restart, or that a language choice only takes
 * effect after one. English and Device supply run settings that name the device language and, for
 * Device, the device id used to pick the account.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GameServer;
using Sysanex;
using Xunit;

// The settings screen and its options, each run from the start in Play.
public class SettingsTests
{
	const string Open = "call UIManager.OnClick_Setting\nwait 1\n";
	const string Close = "call MessageBoxManager.OnClick_Close\nwait 1\n";
	/// <summary>
	/// This only sets the device language; the language the game actually uses is checked
	/// separately, as the language test shows.
	/// </summary>
	static readonly Dictionary<string, string> English = new Dictionary<string, string> { { "GAME_LANGUAGE", "English" } };

	/// <summary>
	/// Each call builds a new dictionary, so two runs never share or change one instance.
	/// </summary>
	static Dictionary<string, string> Device(string id)
	{
		return new Dictionary<string, string> { { "GAME_LANGUAGE", "English" }, { "GAME_DEVICE_ID", id } };
	}

	[Fact]
	public void SettingsMenuOpensTheNoticeReviewAchievementsRankingAndCredit()
	{
		// Archivement, Ranking and Review are called back to back without waits, and then the
		// notice and credit screens open.
		PlayRun run = PlayRun.Run(PlayRun.Boot + Open + "show Setting\ncall Setting.OnClick_Archivement\ncall Setting.OnClick_Ranking\ncall Setting.OnClick_Review\n"
			+ "call Setting.OnClick_Notice\nwait 1\nshow Notice\ncall Notice.OnClick_Close\nwait 1\ncall MessageBoxManager.GetCurrentMessageBoxType\n"
			+ "call Setting.OnClick_Credit\nwait 1\ncall Credit.OnClick_URL\n", null, 0, English);

		Assert.Contains("buttonLabel: 공지사항", run.Out);          // not Korean: the notice board, not the cafe
		Assert.Contains("buttonLabel (10): 랭킹", run.Out);
		Assert.Contains("title: 공지 사항", run.Out);
		// Echoed commands are followed by their printed results, so this checks that closing the
		// notice returns to the Setting box.
		Assert.Contains("OnClick_Close\n> wait 1\n> call MessageBoxManager.GetCurrentMessageBoxType\nSetting\n", run.Out);
		Assert.Contains("/PatchInfo/?Language=English&OS=Android", run.Err);  // loaded in the notice's web view
		Assert.Contains("OpenURL: market://details?id=", run.Err);
		Assert.Contains("OpenURL: https://www.wesnoth.org/", run.Err);
		Assert.DoesNotContain("구글 플레이 로그인이 필요합니다.", run.Out);   // signed in at the start
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void SoundPerformancePushAndGameOptionsAreAppliedAndKeptAfterARestart()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			// each option item holds 15 buttons: option k's button j is OptionButton[15k + j]
			PlayRun first = PlayRun.Run(PlayRun.Boot + Open + "call Setting.OnClick_Sound\nwait 1\nshow SettingSound\ncall OptionButton[0].OnClick_Item\ncall OptionButton[30].OnClick_Item\n"
				+ "call SettingSound.OnClick_Apply\nwait 1\ncall Setting.OnClick_Performance\nwait 1\ncall OptionButton[2].OnClick_Item\ncall SettingPerformance.OnClick_Apply\nwait 1\n"
				+ "call Setting.OnClick_Push\nwait 1\ncall OptionButton[1].OnClick_Item\ncall SettingPush.OnClick_Apply\n" + Close
				+ "call Setting.OnClick_SettingGame\nwait 1\ncall OptionButton[1].OnClick_Item\ncall OptionButton[16].OnClick_Item\ncall SettingGame.OnClick_Apply\nwait 1\n"
				+ "call Setting.OnClick_Performance\nwait 1\ncall OptionButton[0].OnClick_Item\n" + Close, data, port);
			Assert.Contains("option (2)/title: 배경음", first.Out);
			Assert.Empty(first.Exceptions);

			// Only IsSelected results are printed, so any unsaved option shows up as False.
			PlayRun second = PlayRun.Run(PlayRun.Boot + Open + "call Setting.OnClick_Sound\nwait 1\ncall OptionButton[0].IsSelected\ncall OptionButton[30].IsSelected\n" + Close
				+ "call Setting.OnClick_Performance\nwait 1\ncall OptionButton[2].IsSelected\n" + Close + "call Setting.OnClick_Push\nwait 1\ncall OptionButton[1].IsSelected\n" + Close
				+ "call Setting.OnClick_SettingGame\nwait 1\ncall OptionButton[1].IsSelected\ncall OptionButton[16].IsSelected\ncall OptionButton[30].IsSelected\n", data, port);
			// effect and music off, high performance (the closed box's choice not applied), push off, save every minute, only my damage shown, normal text size
			Assert.DoesNotContain("False", second.Out);
			// Seven checks: two in sound, one in performance, one in push and three in game; all
			// must print True.
			Assert.Equal(7, Regex.Matches(second.Out, "IsSelected\nTrue\n").Count);
			Assert.Empty(second.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LanguageIsAppliedAfterTheRestartTheGameAsksFor()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			// OptionButton[1] is the new language; the first Apply is cancelled, and the second is
			// confirmed, which quits the game.
			string language = "call Setting.OnClick_Language\nwait 1\nshow SettingLanguage\ncall OptionButton[1].OnClick_Item\ncall SettingLanguage.OnClick_Apply\nwait 1\n";
			PlayRun first = PlayRun.Run(PlayRun.Boot + Open + "show Setting\n" + language + "show SimpleConfirm\ncall MessageBoxManager.OnClick_Cancel\nwait 1\n"
				+ "call SettingLanguage.OnClick_Apply\nwait 1\ncall MessageBoxManager.OnClick_Confirm\nwait 3\nshow Setting\n", data, port, English);
			Assert.Contains("option/optionButton (14)/label: 덴마크어", first.Out);
			Assert.Contains("message: 선택한 언어를 적용하기 위해 게임을 다시 실행해야합니다.", first.Out);
			// After confirming, the settings still show the original labels, because the language
			// changes only on the next start.
			Assert.Contains("buttonLabel: 공지사항", first.Out);
			Assert.Contains("\nQuit\n", first.Err);                       // confirmed: the game quits
			Assert.Empty(first.Exceptions);

			// The same data path on a device still set to English now loads the language chosen in
			// the first run.
			PlayRun second = PlayRun.Run(PlayRun.Boot + Open + "show Setting\ncall Setting.OnClick_Notice\n", data, port, English);
			Assert.Contains("buttonLabel: 공식 카페", second.Out);          // Korean now, though the device is English
			Assert.Contains("/PatchInfo/?Language=Korean", second.Err);
			Assert.Empty(second.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AccountShowsTheUserIdSignsOutAndListsTheAccountsOfTheSamePlayer()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// A first run on phone-1, with no data path, makes the account that the later device
			// change finds; the nickname and jewels let the third run identify it.
			PlayRun.Run(PlayRun.Boot, null, port, Device("phone-1"));
			server.State.accounts[0].save.userSaveData.nickName = "Otono";
			server.State.accounts[0].save.userSaveData.asset[(int)eAssetType.Jewel] = 777;
			string data = PlayRun.NewDataPath();
			// On phone-2 with a new data path, this run has its own account; Login is pressed
			// twice to sign out and back in, with an achievement call in between while signed out.
			PlayRun run = PlayRun.Run(PlayRun.Boot + Open + "call Setting.OnClick_Account\nwait 1\nshow SettingAccount\ncall SettingAccount.OnClick_CopyUserID\n"
				+ "call SettingAccount.OnClick_Login\nwait 1\nshow SettingAccount\ncall Setting.OnClick_Archivement\nshow Toast\ncall SettingAccount.OnClick_Login\nwait 1\n"
				+ "call SettingAccount.OnClick_DeviceChange\nwait 1\nshow SettingDeviceChange\ncall SettingDeviceChange.OnClick_Button\nwait 2\nshow AccountList\n"
				+ "call AccountList.OnClick_Select UIButton[19]\nwait 1\nshow SimpleOK\ncall MessageBoxManager.OnClick_Confirm\nwait 3\n", data, port, Device("phone-2"));
			// the game ends after the change; the next start on this device loads the chosen account
			PlayRun next = PlayRun.Run(PlayRun.Boot + "show AssetUI\ncall MainMenu.OnClick_PvP\ncall PvPUI.OnClick_UserInfo\nwait 2\nshow ShowUserInfo\n", data, port, Device("phone-2"));

			Assert.Contains("optionLabel: phone-2", run.Out);
			Assert.Contains("optionLabel (2): 구글 플레이 로그아웃", run.Out);
			// The button label flips after the first Login press, and both states are checked.
			Assert.Contains("optionLabel (2): 구글 플레이 로그인", run.Out);      // signed out
			Assert.Contains("normalLabel: 구글 플레이에 로그아웃 됐습니다.", run.Out);
			Assert.Contains("centerLabel: 구글 플레이 로그인이 필요합니다.", run.Out);
			Assert.Contains("buttonLabel: 디바이스 변경", run.Out);
			Assert.Contains("info: 변경할 계정을 선택하세요.", run.Out);       // the account made on the first phone
			Assert.Contains("accountLabel: 일반 서버 - Otono", run.Out);
			Assert.Contains("message: 디바이스 변경이 완료되었습니다.", run.Out);
			Assert.Contains("\nQuit\n", run.Err);
			Assert.Empty(run.Exceptions);
			Assert.Contains("defaultAsset/amount: 777", next.Out);
			Assert.Contains("userNickname: [토니 서버] Otono", next.Out);
			Assert.Empty(next.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void UserInfoAndNicknamesAreCheckedAndTheNicknameChangeIsPaid()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			string data = PlayRun.NewDataPath();
			string userInfo = "call MainMenu.OnClick_PvP\ncall PvPUI.OnClick_UserInfo\nwait 2\n";
			string nickname = "call ShowUserInfo.OnClick_UserNicknameChange\nwait 1\ninput SettingNicknamePay.nickname Omega\ncall SettingNicknamePay.OnClick_Ok\nwait 1\n";
			// The nickname is first too short and then contains a space, each refused with a
			// toast; after an icon is picked, the third Ok succeeds.
			PlayRun first = PlayRun.Run(PlayRun.Boot + "call MainMenu.OnClick_PvP\ncall PvPUI.OnClick_Tab2\nwait 1\ncall PvPItem[1].OnClick_SearchPvP\nwait 1\nshow SettingUserInfo\n"
				+ "input SettingUserInfo.nickname A\ncall SettingUserInfo.OnClick_Ok\nshow Toast\ninput SettingUserInfo.nickname Al pha\ncall SettingUserInfo.OnClick_Ok\nshow Toast\n"
				+ "call UserIconItem[4].OnClick_Select\ncall SettingUserInfo.OnClick_Ok\nwait 1\nshow Toast\n" + userInfo + "show ShowUserInfo\n"
				+ "call ShowUserInfo.OnClick_UserPortraitChange\nwait 1\nshow SettingUserIcon\ncall UserIconItem[7].OnClick_Select\ncall UserIconItem[4].IsSelected\ncall SettingUserIcon.OnClick_Ok\nwait 1\n"
				+ nickname + "show NotEnoughAssetConfirm\n" + Close + Close + Close
				+ "call PvPUI.OnClick_PvPRanking\nwait 2\ncall Ranking.OnClick_SelecePvPType\nwait 1\nshow SelectUI[0]\ncall SelectUIItem[1].OnClick_Item\nwait 2\nshow Ranking\n", data, port);
			Assert.Contains("title: 유저 정보 설정", first.Out);
			Assert.Contains("centerLabel: 닉네임이 너무 짧습니다.", first.Out);
			Assert.Contains("centerLabel: 공백은 포함될 수 없습니다.", first.Out);
			Assert.Contains("normalLabel: PvP 참여가 가능합니다.", first.Out);
			Assert.Contains("userNickname: [토니 서버] Alpha", first.Out);
			Assert.Contains("title: 유저 아이콘 변경", first.Out);
			Assert.Contains("IsSelected\nFalse\n", first.Out);                 // the new icon replaces the first choice
			Assert.Contains("needAmountLabel: 500", first.Out);               // 500 jewels for a new nickname, none held
			Assert.Contains("grid/SelectUIItem(Clone)/title: 통합 서버 PvP", first.Out);   // the ranking's PvP type list
			Assert.Contains("pvpTypeLabel: 시즌 PvP", first.Out);
			Assert.Equal("Alpha", server.State.accounts[0].Nickname);
			Assert.Empty(first.Exceptions);

			// Taking the lock on State keeps this edit from interleaving with server code that
			// locks the same object.
			lock (server.State)
			{
				server.State.accounts[0].save.userSaveData.asset[(int)eAssetType.Jewel] = 600;
			}
			// The paid change runs again with 600 jewels: 600 − 500 = 100 left, as the asset check
			// below expects.
			PlayRun second = PlayRun.Run(PlayRun.Boot + userInfo + nickname + "show ShowUserInfo\nshow AssetUI\n", data, port);
			Assert.Contains("userNickname: Omega\n", second.Out);             // the label takes the new nickname alone
			Assert.Contains("defaultAsset/amount: 100\n", second.Out);
			Assert.Empty(second.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void CouponGivenToTheServerIsAcceptedOnceAndOthersAreRefused()
	{
		string coupon = "input SettingCoupon.coupon {0}\ncall SettingCoupon.OnClick_Ok\nwait 2\n";
		string ok = "show SimpleOK\ncall MessageBoxManager.OnClick_Confirm\nwait 1\n";
		// Order is: code with a space, too-short code, unknown code, the valid code, then the
		// valid code again; the last lines take the mailed reward.
		PlayRun run = PlayRun.Run(PlayRun.Boot + Open + "call Setting.OnClick_Coupon\nwait 1\nshow SettingCoupon\n" + string.Format(coupon, "GIFT 1") + "show Toast\n"
			+ string.Format(coupon, "GIFT") + "show Toast\n" + string.Format(coupon, "ABCDEF") + ok + string.Format(coupon, "GIFT01") + ok + string.Format(coupon, "GIFT01") + ok
			+ "call MessageBoxManager.OnClick_Close\nwait 1\ncall MessageBoxManager.OnClick_Close\nwait 12\ncall AlramIcon[0].OnClick_Icon\nwait 1\ncall MailBoxItem[0].OnClick_Get\nwait 1\nshow AssetUI\n",
			null, 0, new Dictionary<string, string> { { "GAME_SERVER_COUPONS", "GIFT01:2:Jewel:300" } });

		Assert.Contains("info: 6자리 쿠폰 번호를 입력해주세요.", run.Out);
		Assert.Contains("centerLabel: 공백은 포함될 수 없습니다.", run.Out);
		Assert.Contains("centerLabel: 쿠폰 번호를 입력하세요.", run.Out);
		Assert.Contains("message: 쿠폰 번호가 올바르지 않습니다.", run.Out);
		Assert.Contains("message: 아이템이 우편함으로 발송되었습니다.", run.Out);
		Assert.Contains("message: 이미 사용된 쿠폰입니다.", run.Out);
		Assert.Contains("defaultAsset/amount: 300", run.Out);          // the reward the server mailed, taken
		// Three requests are expected: the unknown code and the valid code twice.
		Assert.Equal(3, Regex.Matches(run.Err, "RequestCoupon main").Count);   // the space and the short number never reach the server
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ContactIsSentToTheServerOrByMail()
	{
		int port = PlayRun.FreePort();
		Server server = Server.Start(port);
		try
		{
			// Tab 2 is dumped and its email button pressed; back on tab 1, an address without an
			// at sign must be refused before anything is sent, and then a valid address is sent.
			PlayRun run = PlayRun.Run(PlayRun.Boot + Open + "call Setting.OnClick_Contact\nwait 1\nshow SettingContact\ncall SettingContact.OnClick_Tab2\nshow SettingContact\ncall SettingContact.OnClick_SendEmail\n"
				+ "call SettingContact.OnClick_Tab1\ninput SettingContact.emailText me.mail.example\ninput SettingContact.contentText Where is my sword?\ncall SettingContact.OnClick_Send\nshow Toast\n"
				+ "input SettingContact.emailText me@mail.example\ncall SettingContact.OnClick_Send\nwait 2\nshow Toast\ncall MessageBoxManager.GetCurrentMessageBoxType\n", null, port);

			Assert.Contains("tabLabel (1): 이메일 발송", run.Out);
			// shown[1] is tab 1's dump and shown[2] is tab 2's.
			string[] shown = run.Out.Split("> show SettingContact");
			Assert.DoesNotContain("sendEmailLabel", shown[1]);                // each tab shows only its own
			Assert.DoesNotContain("email: 이메일 주소", shown[2]);
			// The email button opens a mailto link with a subject instead of sending to the
			// server.
			Assert.Contains("OpenURL: mailto:support@mail.example?subject=", run.Err);
			Assert.Contains("centerLabel: 이메일 주소를 입력해주세요.", run.Out);
			Assert.Contains("centerLabel: 문의가 발송되었습니다.", run.Out);
			Assert.Contains("GetCurrentMessageBoxType\nSetting\n", run.Out);   // sent: the contact box closed
			// Assert.Single fails on zero or several records, so the refused address must not have
			// reached the server.
			RequestContactClass contact = Assert.Single(server.State.contacts);
			Assert.Equal("me@mail.example", contact.email);
			// The content typed before the refused attempt is still in the field for the second
			// send.
			Assert.Equal("Where is my sword?", contact.contact);
			Assert.Empty(run.Exceptions);
		}
		finally
		{
			server.Stop();
		}
	}
}
