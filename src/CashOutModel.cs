using System.Collections;

/// <summary>
/// A prize of the cash-out list: its name, picture and price in game money.
/// </summary>
public class CashOutModel {
	public int Id;
	public string Name = string.Empty;
	public string Url = string.Empty;
	public long Price;

	public void PasterData (IDictionary data)
	{
		Id = int.Parse (data ["id"].ToString ());
		Name = data ["name"].ToString ();
		Url = data ["url"] == null ? string.Empty : data ["url"].ToString ();
		Price = long.Parse (data ["price"].ToString ());
	}
}
