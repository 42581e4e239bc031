/*
 * Tracks whether a shop item is unlocked, saved in PlayerPrefs as 1 or 0 under "shopitem_" plus
 * its index. Each time it is enabled it registers with the rewarded video controller, which
 * subscribes its Unlock to the video-shown event. It then locks or unlocks itself according to
 * lockOnStart and the saved flag.
 */
using UnityEngine;

public class LockItem : MonoBehaviour {

    public bool lockOnStart;
    public bool available;
    public int itemIndex;

    private RewardedVideoController vc;

    void OnEnable () {
        vc = RewardedVideoController.Instance;

        if (vc != null)
            vc.SetLockItem(this);
        else
            Debug.LogError("RewardedVideoController not found!");

        if (PlayerPrefs.GetInt("shopitem_" + itemIndex, 0) == 1)
            available = true;
        else
            available = false;

        if (lockOnStart && !available)
            Lock();
        else if (!lockOnStart)
            Unlock();
    }

    void Start () {

    }

    void Update () {

    }

    void UpdateLockUI (bool flag) {
        if (vc != null)
            vc.UpdateLockUI(flag);
    }

    public void Unlock () {
        available = true;
        PlayerPrefs.SetInt("shopitem_" + itemIndex, 1);
        UpdateLockUI(available);
        // Unlock unsubscribes itself, so a later video does not unlock this item again.
        AdMob.OnRewardedVideoShown -= Unlock;
    }

    public void Lock () {
        available = false;
        PlayerPrefs.SetInt("shopitem_" + itemIndex, 0);
        UpdateLockUI(available);
    }

}
