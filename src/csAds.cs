/*
 * Shows Unity Ads interstitials and rewarded videos. A rewarded request starts a coroutine that
 * waits for the "rewardedVideo" placement and then shows it. The callback it attaches is chosen by
 * a type string. When a rewarded ad finishes, the callback clears stored progress in PlayerPrefs
 * and sends the GUI back to "activityMenu". The GUI and quiz objects are fetched through
 * csClassFetcher on first use and cached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class csAds : csComponent
{
    private Coroutine _rewardedAdCoroutine;
    
    private csGUI _gui;
    
    /// <summary>
    /// Gets the _gui.
    /// </summary>
    /// <value>The _gui._gui.</value>
    private csGUI _GUI
    {
        get
        {
            return this._gui ?? (this._gui = csClassFetcher<csGUI>.GetInstance());
        }
    }
    
    private csQuizzes _quizzes;
    
    /// <summary>
    /// Gets the _quizzes.
    /// </summary>
    /// <value>The _quizzes._quizzes.</value>
    public csQuizzes _Quizzes
    {
        get
        {
            return this._quizzes ?? (this._quizzes = csClassFetcher<csQuizzes>.GetInstance());
        }
    }
    
    /// <summary>
    /// Shows the ad.
    /// </summary>
    public void ShowAd()
    {
        // If the default placement is not ready, nothing is shown and nothing is retried.
        if(Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
    
    /// <summary>
    /// Shows the _rewarded ad.
    /// </summary>
    /// <param name="_type">_type.</param>
    public void ShowRewardedAd(string _type)
    {
        // Only one rewarded request waits at a time. A new call stops the earlier coroutine, so
        // only the latest type is ever shown.
        if(this._rewardedAdCoroutine != null)
        {
            StopCoroutine(this._rewardedAdCoroutine);
        }
        
        this._rewardedAdCoroutine = StartCoroutine(this.ShowRewardedAdHelper(_type));
    }
    
    /// <summary>
    /// Shows the _rewarded ad helper.
    /// </summary>
    /// <returns>The _rewarded ad helper.</returns>
    /// <param name="_type">_type.</param>
    protected IEnumerator ShowRewardedAdHelper(string _type)
    {
        // Polls once per frame with no timeout, so the coroutine can wait indefinitely for the
        // placement.
        while(!Advertisement.IsReady("rewardedVideo"))
        {
            yield return null;
        }
        
        if(Advertisement.IsReady("rewardedVideo"))
        {
            // A type other than "quiz" or "lastquiz" ends the coroutine after the wait without
            // showing an ad.
            if(_type.Equals("quiz"))
            {
                var _options = new ShowOptions { resultCallback = HandleShowResultForQuiz };
                
                Advertisement.Show("rewardedVideo", _options);
            }
            
            else if(_type.Equals("lastquiz"))
            {   
                var _options = new ShowOptions { resultCallback = HandleShowResultForLastQuiz };
                
                Advertisement.Show("rewardedVideo", _options);
            }
        }
    }
    
    /// <summary>
    /// Handles the show _result for _quiz.
    /// </summary>
    /// <param name="_result">_result.</param>
    private void HandleShowResultForQuiz(ShowResult _result)
    {
        switch (_result)
        {
            case ShowResult.Finished:
                
                Debug.Log("The ad was successfully shown.");
                
                // Only a finished ad clears the saved faculty and patronus. Skipped or failed ads
                // only log and leave stored data and the GUI untouched.
                PlayerPrefs.SetString("faculty", string.Empty);
                PlayerPrefs.SetString("patronus", string.Empty);
                PlayerPrefs.Save();
                
                // Flash, close everything, then open the menu, so the menu is the only activity
                // left open.
                if(this._GUI)
                {
                    this._GUI.Flash();
                    this._GUI.CloseAllActivities();
                    this._GUI.OpenActivity("activityMenu");
                }
                
                break;
            
            case ShowResult.Skipped:
                
                Debug.Log("The ad was skipped before reaching the end.");
                
                break;
            
            case ShowResult.Failed:
                
                Debug.LogError("The ad failed to be shown.");
                
                break;
        }
    }
    
    /// <summary>
    /// Handles the show _result for last _quiz.
    /// </summary>
    /// <param name="_result">_result.</param>
    private void HandleShowResultForLastQuiz(ShowResult _result)
    {
        switch (_result)
        {
            case ShowResult.Finished:
                
                Debug.Log("The ad was successfully shown.");
                
                // Without a last quiz, nothing is cleared and the GUI is not reset, even though
                // the ad finished.
                if(this._Quizzes && this._Quizzes._LastQuiz)
                {
                    // Clears only the stored result of the last quiz, under its own key, unlike
                    // the quiz handler, which clears two fixed keys.
                    PlayerPrefs.SetString(this._Quizzes._LastQuiz._resultKey, string.Empty);
                    PlayerPrefs.Save();
                    
                    if(this._GUI)
                    {
                        this._GUI.Flash();
                        this._GUI.CloseAllActivities();
                        this._GUI.OpenActivity("activityMenu");
                    }
                }
                
                break;
            
            case ShowResult.Skipped:
                
                Debug.Log("The ad was skipped before reaching the end.");
                
                break;
            
            case ShowResult.Failed:
                
                Debug.LogError("The ad failed to be shown.");
                
                break;
        }
    }
    
    /// <summary>
    /// Determines whether this instance is ready.
    /// </summary>
    /// <returns><c>true</c> if this instance is ready; otherwise, <c>false</c>.</returns>
    public bool IsReady()
    {
        // Checks the default placement, not "rewardedVideo", so it says nothing about whether
        // ShowRewardedAd would show at once.
        return Advertisement.IsReady();
    }
}
