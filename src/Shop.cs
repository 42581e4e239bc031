/*
 * Shows and hides the shop panel and pauses the game through Time.timeScale while it is open. It
 * keeps each consumable entry's sprite, collider, max marker and count label in step with the gold
 * and counts that PlayerModes passes in; the shop holds no gold of its own.
 */
using UnityEngine;

public class Shop : MonoBehaviour {

	public static Shop Instance;

	public GameObject shopContainer;
	public UILabel goldLabel;
	public ShopItem[] listConsumedItems;
	public ShopItem[] listOneTimeBuyItems;

	void Awake () {
		Instance = this;
		shopContainer.SetActive (false);
	}

	public void CheckAvailabilityAllItems (int gold) {
		foreach (ShopItem item in listConsumedItems) {
			if (item.isConsumed) {
				// Example: an item with price 50 and 30 gold shows the closed sprite and cannot be
				// tapped; a maxed item stays disabled even when the player can afford it.
				if (item.itemPrice > gold) {
					if(item.itemClose != null) {
						item.itemSprite.sprite2D = item.itemClose;
					}
					item.itemSprite.GetComponent<Collider>().enabled = false;
				}
				else {
					if (item.itemOpen != null) {
						item.itemSprite.sprite2D = item.itemOpen;
					}
					item.itemSprite.GetComponent<Collider>().enabled = true;
				}

				if (item.isMax == true) {
					item.itemSprite.GetComponent<Collider>().enabled = false;
				}
			}
			else {
				Debug.Log ("Wrong Item In List Consumed Items - " + item.name);
			}
		}
	}

	public void CheckItemMax (int indexItem, int currentCountItem) {
		// Only exact equality counts as max: count 5 with a max of 5 marks the item.
		if (currentCountItem == listConsumedItems[indexItem].itemCountMax) {
			listConsumedItems[indexItem].maxSprite.enabled = true;
			listConsumedItems[indexItem].isMax = true;
		}
		else {
			listConsumedItems[indexItem].maxSprite.enabled = false;
			listConsumedItems[indexItem].isMax = false;
		}
	}

	public void BuyItem (int indexItem, ref int gold, ref int currentCountItem) {
		// Gold is not compared with the price here; purchases are gated by the colliders that
		// CheckAvailabilityAllItems disables.
		if (listConsumedItems[indexItem].isConsumed) {
			currentCountItem = currentCountItem + 1;
			gold = gold - listConsumedItems[indexItem].itemPrice;
			CheckItemMax(indexItem, currentCountItem);
			CheckAvailabilityAllItems(gold);
		}
	}

	public void UpdateCountLabels (int indexItem, int count) {
		if (listConsumedItems[indexItem].isConsumed) {
			listConsumedItems[indexItem].countLabel.text = count.ToString() + " x";
		}
	}

	public void UpdateShopUI (int gold) {
		goldLabel.text = gold.ToString ();
	}

	public void OpenShop () {
		Time.timeScale = 0;
		shopContainer.SetActive (true);
	}

	public void CloseShop() {
		shopContainer.SetActive (false);
		Time.timeScale = 1;
	}
}
