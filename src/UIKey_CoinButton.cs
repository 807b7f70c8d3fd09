/*
 * Shows a cost as plain digits in costLabel, which must be assigned.
 */
using UnityEngine.UI;

public class UIKey_CoinButton : UIKey {

	public Text costLabel;

	public void SetCost(int cost) {
		costLabel.text = cost.ToString();
	}
}
