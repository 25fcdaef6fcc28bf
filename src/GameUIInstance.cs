/*
 * Loads UI prefabs and chip sprites from Resources once and hands out the cached references
 * through static getters. InitInstance does the loading and uses s_instance as its done flag, so
 * repeated calls return false and load nothing. Every getter except GetImgBetType returns its
 * field as it stands, which is null until InitInstance has run. GetImgBetType triggers the load
 * itself when needed.
 */
using UnityEngine;

public class GameUIInstance {
	/// <summary>
	/// Resources.Load returns null for a path with no asset, and the as cast gives null for an
	/// asset of another type, so any of these fields can hold null after loading.
	/// </summary>
	private static GameObject NotificationOutGame;
	private static GameObject PopUp;
	private static GameObject ImgBetType;
	private static GameObject ImgEndGameWin;
	private static GameObject ImgEndGameLose;
	private static GameObject ImgEndGameHoa;
	private static GameObject ImgEndGameNhat;
	private static GameObject ImgEndGameNhi;
	private static GameObject ImgEndGameBa;
    private static GameObject ImgEndGameBet;
	private static GameObject ChipMove;
	private static GameObject PopUpMoney;
	private static GameObject PopupChangePassword;
	private static GameObject PopupEditProfile;
	private static GameObject PopupSetting;
	private static GameObject PopupUserProfile;
	private static GameObject PopupCard;
	private static Sprite chip1;
	private static Sprite chip2;
	private static Sprite chip3;
	private static Sprite chip4;
	private static GameObject ImgEndGameCong;
	private static GameObject ImgEndGameToiTrang;
	public GameUIInstance ()
	{

	}
	/// <summary>
	/// Set by InitInstance; a non-null value means the loading below has already run.
	/// </summary>
	private static GameUIInstance s_instance = null;
	public static GameUIInstance Instance
	{
		get
		{ 
			return s_instance; 
		}
	}


	/// <summary>
	/// Returns true only on the call that performs the load. The instance itself holds no data; all
	/// state lives in the static fields.
	/// </summary>
	public static bool InitInstance()
	{
		if( s_instance != null)
			return false;
		
		s_instance = new GameUIInstance();
		NotificationOutGame = Resources.Load ("UI/Notification") as GameObject;
		PopUp = Resources.Load ("UI/PopUp") as GameObject;
		ImgBetType = Resources.Load ("UI/ImgBetType") as GameObject;
		ImgEndGameWin = Resources.Load ("UI/Win") as GameObject;
		ImgEndGameHoa = Resources.Load ("UI/Hoa") as GameObject;
		ImgEndGameLose = Resources.Load ("UI/Lose") as GameObject;
		ImgEndGameNhat = Resources.Load ("UI/Nhat") as GameObject;
		ImgEndGameNhi = Resources.Load ("UI/Nhi") as GameObject;
		ImgEndGameBa = Resources.Load ("UI/Ba") as GameObject;
        ImgEndGameBet = Resources.Load ("UI/Bet") as GameObject;
		ImgEndGameCong = Resources.Load ("UI/Cong") as GameObject;
		ImgEndGameToiTrang = Resources.Load ("UI/ToiTrang") as GameObject;
		ChipMove = Resources.Load("UI/ChipMove") as GameObject;
		// PopupCard is loaded from the MoneyPopUp asset and PopUpMoney from ShopPopup.
		// GetPopUpCard and GetPopUpMoney return these two respectively.
		PopupCard = Resources.Load ("UI/MoneyPopUp") as GameObject;
		PopUpMoney = Resources.Load ("Win52/Prefabs/ShopPopup") as GameObject;
		PopupChangePassword = Resources.Load("UI/ChangePassWord") as GameObject;
		PopupEditProfile = Resources.Load("UI/PopupEditProfile") as GameObject;
		PopupSetting = Resources.Load("Win52/Prefabs/Popup Settings" ) as GameObject;
		PopupUserProfile = Resources.Load("Win52/Prefabs/PopupProfileUser") as GameObject;
		chip1 = Resources.Load<Sprite>("Win52/chip_blue");
		chip2 = Resources.Load<Sprite>("Win52/chip_green");
		chip3 = Resources.Load<Sprite>("Win52/chip_yellow");
		chip4 = Resources.Load<Sprite>("Win52/chip_red");
		return true;
	}
	/// <summary>
	/// Maps chip values 1 to 4 to the blue, green, yellow and red sprites. Any other value, such as
	/// 0 or 5, returns null.
	/// </summary>
	public static Sprite GetChipSprite(int chip){
		switch (chip) {
		case 1:
			return chip1;
		case 2:
			return chip2;
		case 3:
			return chip3;
		case 4:
			return chip4;
		}
		return null;
	}
	public static GameObject GetPopupUserProfile(){
		return PopupUserProfile;
	}
	public static GameObject GetPopupSetting(){
		return PopupSetting;
	}
	public static GameObject GetPopupEditProfile(){
		return PopupEditProfile;
	}
	public static GameObject GetPopupChangePassword(){
		return PopupChangePassword;
	}
	public static GameObject GetNotificationOutGame(){
		return NotificationOutGame;
	}
	public static GameObject GetChipMove(){
		return ChipMove;
	}
	public static GameObject GetPopup(){
		return PopUp;
	}
	/// <summary>
	/// The only getter that loads on demand, so it works even when InitInstance was never called.
	/// </summary>
	public static GameObject GetImgBetType(){
		if (Instance == null) {
			InitInstance ();
		}
		return ImgBetType;
	}
	public static GameObject GetImgEndGameWin(){
		return ImgEndGameWin;
	}
	public static GameObject GetImgEndGameHoa(){
		return ImgEndGameHoa;
	}
	public static GameObject GetImgEndGameLose(){
		return ImgEndGameLose;
	}
	public static GameObject GetImgEndGameNhat(){
		return ImgEndGameNhat;
	}
	public static GameObject GetImgEndGameNhi(){
		return ImgEndGameNhi;
	}
	public static GameObject GetImgEndGameBa(){
		return ImgEndGameBa;
	}
	public static GameObject GetImgEndGameBet(){
		return ImgEndGameBet;
	}
	public static GameObject GetPopUpMoney(){
		return PopUpMoney;
	}
	public static GameObject GetPopUpCard(){
		return PopupCard;
	}
    public static GameObject GetImgEndGameCong() {
        return ImgEndGameCong;
    }
    public static GameObject GetImgEndGameToiTrang() {
        return ImgEndGameToiTrang;
    }
}
