/// <summary>
/// Settings of one build, picked by buildName: service keys, store and sync settings.
/// </summary>
[System.Serializable]
public class BuildSetting
{
	public string buildName;
	public string bundleIdentifier;
	public string bundleVersion;
	public int AndroidBundleVersionCode;
	public bool amazonIAP;
	public string remoteSyncURL;
	public string AndroidPublicKey;
	public string FacebookAppID;
	public string applifierId;
	public string localyticsID;
	public string debugLocalyticsID;
	public string flurryID;
	public string debugFlurryID;
	public string googleID;
	public string googleDomainName;
	public string apsalarKey;
	public string apsalarSecret;
	public string urbanAirShipAppKey;
	public string urbanAirShipAppSecret;
}
