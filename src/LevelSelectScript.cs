/*
 * Starts Heyzap ads, hides the lock icon of each level whose saved flag is 1, and on selection
 * shows a video or interstitial ad before loading that level's scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Heyzap;

public class LevelSelectScript : MonoBehaviour
{
    int worldIndex;
    int levelIndex;
    // Use this for initialization
    void Start()
    {
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZVideoAd.Fetch();
        worldIndex = 1;
        CheckLockedLevels();
    }

    public void Selectlevel(string worldLevel)
    {
        if (HZVideoAd.IsAvailable())
        {
            HZVideoAd.Show();
        }
        else
        {
            HZInterstitialAd.Show();
        }
        // A worldLevel of "1:3" loads the scene named "scene1:3".
        SceneManager.LoadScene("scene" + worldLevel);
    }

    void CheckLockedLevels()
    {
        // Checks levels 2 through LockLevel.levels; level 1 is never looked up.
        for (int i = 1; i < LockLevel.levels; i++)
        {
            levelIndex = i + 1;
            if (PlayerPrefs.GetInt("scene" + worldIndex.ToString() + ":" + levelIndex.ToString()) == 1)
            {
                GameObject.Find("lock" + (i + 1)).SetActive(false);
                Debug.Log("Unlocked");
            }
        }
    }


}
