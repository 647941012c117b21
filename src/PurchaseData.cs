/// <summary>
/// Holds a purchasable item's id, name, coin amount and price, all as strings.
/// </summary>
[System.Serializable]
public class PurchaseData  {
	public string id;
	public string name;
	public string coin;
	public string price;
	
	public PurchaseData(string _id, string _name, string _coin, string _price) {
		id = _id;
		name = _name;
		coin = _coin;
		price = _price;
	}
}
