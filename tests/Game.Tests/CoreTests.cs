using JsonFx.Json;
using Sysanex;
using Xunit;

// The rules the jobs rest on, through the game's own classes in this process.
public class CoreTests
{
	[Fact]
	public void TheWireFormatAndJsonKeepWhatTheServerAndTheScreensRead()
	{
		// a request as WWWManager posts it and the server stand-in reads it back
		string zipped = new RequestCouponClass { userID = "device-1", couponNo = "GIFT01" }.ToJson().ToZip();
		// The zipped form does not carry the coupon text in plain form.
		Assert.DoesNotContain("GIFT01", zipped);
		RequestCouponClass request = JsonReader.Deserialize<RequestCouponClass>(zipped.ToUnZip());
		Assert.Equal("GIFT01", request.couponNo);
		Assert.Equal("device-1", request.userID);

		// the saved user data: obscured values go out plain and come back into the server's plain class
		UserSaveDataClass save = new UserSaveDataClass();
		save.nickName = "Alice";
		save.maxStageLevel = 42;
		save.asset[(int)eAssetType.Gold] = 1234;
		string json = JsonWriter.Serialize(save);
		Assert.Contains("\"nickName\":\"Alice\"", json);
		// The client's obscured fields come out as plain JSON values, which the server's plain
		// class reads back.
		UserSaveDataOrgClass stored = JsonReader.Deserialize<UserSaveDataOrgClass>(json);
		Assert.Equal(42, stored.maxStageLevel);
		Assert.Equal(1234, stored.asset[(int)eAssetType.Gold]);

		// [JsonIgnore] members stay out of the save
		WorldMapNPCInfo npc = new WorldMapNPCInfo();
		npc.spotID = eNPCSpotID.Smithy;
		npc.level = 3;
		json = JsonWriter.Serialize(npc);
		Assert.DoesNotContain("spotID", json);
		// Only the ignored spotID is dropped; level still round-trips.
		Assert.Equal(3, JsonReader.Deserialize<WorldMapNPCInfoClass>(json).level);
	}

	[Fact]
	public void AssetsNeverGoBelowZeroAndTicketsStopAtTwiceTheirMaximum()
	{
		DataManager data = DataManager.Instance;
		// DataManager is a single shared instance. A fresh UserData keeps earlier tests' assets
		// out.
		data.userData = new UserData();
		data.userData.UpdateAsset(eAssetType.Gold, 500);
		Assert.True(data.IsEnoughAsset(eAssetType.Gold, 500));
		Assert.False(data.IsEnoughAsset(eAssetType.Gold, 501));
		// 500 less 800 stops at 0, not -300.
		data.userData.UpdateAsset(eAssetType.Gold, -800);
		Assert.Equal(0, data.GetAssetAmount(eAssetType.Gold));

		int max = data.userData.userSaveData.GetMaxTicketCount(eAssetType.PvPTicket);
		data.userData.UpdateAsset(eAssetType.PvPTicket, 100);
		// Adding 100 tickets is cut to twice the maximum.
		Assert.Equal(max * 2, data.GetAssetAmount(eAssetType.PvPTicket));
	}

	[Fact]
	public void TheServerAddressComesFromTheSettingUntilTheServerNamesAnother()
	{
		string setting = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/Setting/ServerURL.txt")).Trim();
		Assert.Equal(setting, DataManager.GetLoadServerURL());
		Assert.Equal(setting.TrimEnd('/'), DataManager.DEFAULT_SERVER_URL);
		// Spaces are trimmed but the trailing slash is kept. The setting read at load does not
		// change.
		DataManager.SetServerURL(" http://127.0.0.1:9000/4/ ", false);
		Assert.Equal("http://127.0.0.1:9000/4/", DataManager.URL);
		Assert.Equal(setting, DataManager.GetLoadServerURL());
	}
}
