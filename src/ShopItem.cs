using UnityEngine;

/// <summary>
/// Shop entry data, read by Shop through listConsumedItems.
/// </summary>
public class ShopItem : MonoBehaviour {

	public string name;
	public UI2DSprite itemSprite;
	public UI2DSprite maxSprite;
	public Sprite itemOpen;
	public Sprite itemClose;
	public UILabel priceLabel;
	public UILabel countLabel;
	public int itemPrice;
	public int itemCountMax;
	public bool isMax;
	public bool isConsumed;

	// Use this for initialization
	void Start () {
		// The price label is set once. Later changes to itemPrice do not update it.
		priceLabel.text = itemPrice.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
