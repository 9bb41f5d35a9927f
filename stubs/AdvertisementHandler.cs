// Stand-in for AdvertisementHandler, the ad service's component: no ad service here, so no ad shows.
public class AdvertisementHandler : UnityEngine.MonoBehaviour
{
	public static void ShowAds() { }
	public static void HideAds() { }
}
