/*
 * Makes an item available again timeBetweenOperations seconds (one hour by default) after its last
 * rewarded video, with that time saved in PlayerPrefs as DateTime binary text. Start loads the
 * saved time and sets availability. Each frame while the item is unavailable, the indicator fills
 * with the elapsed fraction until it reaches 1. When the item is available, ShowUserDialog opens
 * the dialog and subscribes OnVideoShown, which grants the reward, records the time and
 * unsubscribes.
 */
using UnityEngine;
using System;

public class TimeBasedItem : MonoBehaviour {

    public int itemIndex;
    public bool available;
    public float timeBetweenOperations = 60 * 60;
    public UI2DSprite timeIndicator;

    private DateTime currentDate;
    private DateTime oldDate;
    private TimeSpan difference;
    private RewardedVideoController vc;

    void Awake () {

    }

    void Start () {
        vc = RewardedVideoController.Instance;

        if (vc == null)
            Debug.LogError("RewardedVideoController not found!");

        CheckLastTimeOnStart();
    }

    void Update () {
        UpdateExpIndicator();
    }

    void UpdateExpIndicator () {
        currentDate = DateTime.Now;

        if (!available) {
            difference = currentDate.Subtract(oldDate);
            // For example, 1800 seconds elapsed out of 3600 gives a fill of 0.5.
            timeIndicator.fillAmount = (float)difference.TotalSeconds / timeBetweenOperations;
            if (timeIndicator.fillAmount >= 1) {
                available = true;
            }
        }
    }

    public void ShowUserDialog () {
        if (available) {
            vc.ShowDialog();
            vc.SetTimeBasedItem(this);
        }
    }

    public void OnVideoShown () {
		if(GameScript2.Instance)
			GameScript2.Instance.VideoReward ();

        // The recorded time is currentDate from the latest Update, not a fresh reading.
        UpdateLastTime();
        available = false;
        AdMob.OnRewardedVideoShown -= this.OnVideoShown;
    }

    void UpdateLastTime () {
        PlayerPrefs.SetString("timebaseditem_" + itemIndex, currentDate.ToBinary().ToString());
        oldDate = currentDate;
    }

    void CheckLastTimeOnStart () {
        currentDate = DateTime.Now;

        // With no saved value the default is now, so oldDate equals currentDate and the block
        // below is skipped. available and the indicator then keep the values they already had.
        oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("timebaseditem_" + itemIndex, currentDate.ToBinary().ToString())));

        if (oldDate != currentDate) {
            difference = currentDate.Subtract(oldDate);

            if (difference.TotalSeconds >= timeBetweenOperations) {
                available = true;
                timeIndicator.fillAmount = 1;
            }
            else {
                available = false;
                timeIndicator.fillAmount = 0;
            }
        }
    }
}
