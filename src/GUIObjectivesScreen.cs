/// <summary>
/// Objectives screen. Each time it is shown, it asks the challenge manager for the total and
/// completed counts and writes "&lt;label&gt;: progress / total", for example "…: 3 / 10". Back
/// returns to the main menu.
/// </summary>
public class GUIObjectivesScreen : GUIScreenBase
{
	public BitmapTextRenderer objectiveCountText;

	public static GUIObjectivesScreen instance {
		get {
			return DisabledSingleton<GUIObjectivesScreen>.instance;
		}
	}

	protected void Start()
	{
		if(!initialized)
			MUIEnable();

		this["BtnBack"].AddClickCallback(OnBtnBackClicked);
	}

	public void OnBtnBackClicked(MUIElement elem)
	{
		SetEnabled(false);
		GUIMainScreen.instance.SetEnabled(true);
	}

	public override void OnScreenEnabled (bool on)
	{
		if(on)
		{
			if(objectiveCountText != null)
			{
				int total = 0;
				int progress = 0;
				ChallengeManager.instance.GetStatus(out total, out progress);
				objectiveCountText.text = Util.GetLocalizedString((ManagedEntryRef)182329179) + ": "+ progress + " / " + total;
			}

			Analytics.Screen("Objectives");
		}
	}
}
