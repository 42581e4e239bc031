/*
 * Holds one static instance that links rewarded videos to the items they reward. Through
 * SetLockItem and SetTimeBasedItem, it keeps at most one lock item and one time-based item
 * subscribed to AdMob.OnRewardedVideoShown, moving the subscription when another item registers.
 * It also shows and hides the confirmation dialog and the lock overlay, and the dialog's yes
 * action closes the dialog and asks AdMob for a video.
 */
using UnityEngine;

public class RewardedVideoController : MonoBehaviour {

    public static RewardedVideoController Instance;
    public bool clearPrefsOnStart;
    public LockItem currentLockItem;
    public TimeBasedItem currentTimeBasedItem;
    public GameObject dialogUI;
    public GameObject lockUI;

    void Awake () {
        Instance = this;

        // This also wipes every saved shop unlock and item timestamp.
        if(clearPrefsOnStart)
            PlayerPrefs.DeleteAll();
    }

    void Start () {

    }

    void Update () {

    }

    public void UpdateLockUI (bool flag) {
        // The overlay is shown when flag is false, meaning the item is locked.
        lockUI.SetActive(!flag);
    }

    public void CloseLockUI () {
        lockUI.SetActive(false);
    }

    public void SetLockItem (LockItem item) {
        if (currentLockItem != item) {
            if (currentLockItem != null)
                AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
            currentLockItem = item;
            // The handler is removed before it is added so it is never subscribed twice; removing
            // a handler that is not subscribed does nothing.
            AdMob.OnRewardedVideoShown -= item.Unlock;
            AdMob.OnRewardedVideoShown += item.Unlock;
        }
    }

    public void SetTimeBasedItem (TimeBasedItem item) {
        if (currentTimeBasedItem != item) {
            if (currentTimeBasedItem != null)
                AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
            currentTimeBasedItem = item;
        }
        // Same single-subscription rule as for lock items. The same item subscribes again too,
        // as its handler removes itself after each reward.
        AdMob.OnRewardedVideoShown -= item.OnVideoShown;
        AdMob.OnRewardedVideoShown += item.OnVideoShown;
    }

    public void ShowDialog () {
        dialogUI.SetActive(true);
    }

    public void CloseDialog () {
        dialogUI.SetActive(false);
    }

    public void DialogYes ()
    {
        CloseDialog();
        ShowVideoBanner();
    }



    public void ShowVideoBanner()
    {
        if( AdMob.Instance )
            AdMob.Instance.ShowVideoBanner();
    }




}
