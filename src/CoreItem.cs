/*
 * On click, parses the shown price and count labels and starts a core-type purchase through the
 * GUI controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreItem : MonoBehaviour {

	public Text priceLabel;
	public Text countLabel;

	public void OnClick(){
		int price = int.Parse(priceLabel.text);
		int count = int.Parse(countLabel.text);
		GameLoader.guiController.currentPurchaseType = "core";
		GameLoader.guiController.Purchase(price, count);
	}

}
