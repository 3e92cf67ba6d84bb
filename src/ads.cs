/*
 * ShowRewardVideo plays an ad only when one is ready. It credits rewardCoins only when the view is
 * finished, so skipped or failed views give nothing.
 */
using UnityEngine.Advertisements;

// Реклама: счётчик игр между показами и видео за награду
public static class ads
{
	public static int counter = 0;
	public static int rewardCoins = 50;

	public static bool isVideoCached
	{
		get { return Advertisement.IsReady(); }
	}

	public static void ShowRewardVideo()
	{
		if (!Advertisement.IsReady())
			return;
		ShowOptions options = new ShowOptions();
		options.resultCallback = result =>
		{
			if (result == ShowResult.Finished)
				mt.AddMoney(rewardCoins);
		};
		Advertisement.Show(options);
	}
}
