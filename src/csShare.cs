/*
 * Shares a screenshot with a fixed message that ends in the store link returned by GetMarketLink,
 * which is the Google Play link; each share method does nothing while _nativeShare is unset.
 */
using UnityEngine;

public class csShare : csComponent
{
	public NativeShare _nativeShare;

	public string _linkAppStore = string.Empty;
	public string _linkGooglePlay = string.Empty;

	public string GetMarketLink()
	{
		return _linkGooglePlay;
	}

	public void ShareSimple()
	{
		if (_nativeShare)
			_nativeShare.ShareScreenshotWithText("I'd recommend you to play this game. What's your Patronus? Find out now: " + GetMarketLink());
	}

	public void ShareLetter()
	{
		if (_nativeShare)
			_nativeShare.ShareScreenshotWithText("I've been accepted to Hogwarts! Do you want this letter? Download now: " + GetMarketLink());
	}

	public void ShareResult()
	{
		if (_nativeShare)
			_nativeShare.ShareScreenshotWithText("I'd like to show you my results. Download now: " + GetMarketLink());
	}
};
