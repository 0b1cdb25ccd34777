/// <summary>
/// Button that sets its label at start and, when clicked, shows a rewarded video through the ads
/// manager instance, printing the boolean result passed to its callback.
/// </summary>
public class ButtonShowRewardedVideo : ButtonBase
{

    private static System.Action<bool> OnEnd;


    // Use this for initialization
    void Start()
    {
        this.SetText("Show Rewarded Video");
    }

    public override void OnClicked()
    {
        TalroDor.Ads.AdsManager.instance.ShowRewardedVideo((rewarded) =>
        {
            print("rewarded video success ? ===> " + rewarded);
        });
    }

}
