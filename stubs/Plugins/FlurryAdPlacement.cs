// Stand-in for the Flurry Android plugin's ad placement kinds.
public enum FlurryAdPlacement
{
	INTERSTITIAL_RESUME
}
