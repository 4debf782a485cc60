
/// <summary>
/// Plain data holder pairing an asset type and amount with four strings.
/// </summary>
public class NeedAssetQuestionInfo {
    public string title;
    public Sysanex.eAssetType assetType;
    public long amount;
    public string content;
    public string cancel;
    public string ok;
}
