using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

public class ShopCellCompoment : MonoBehaviour {

    [SerializeField] Text TxtMoneyVN;
    [SerializeField] Text TxtMoneyGame;
    [SerializeField] Text TxtMoneyGameOld;
    [SerializeField] Text TxtSyntax;
    [SerializeField] public int Id;
    [SerializeField] public string Syntax1= null;
    [SerializeField] public string Syntax2 = null;
    [SerializeField] public long Number = 0;
    [SerializeField] public Button btnClick = null;
    [SerializeField] Text TxtRate;
    [SerializeField] GameObject Line;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

	public void setDataShop(ItemShopModel userData)
	{
		TxtMoneyVN.text = MPHelper.FormatGameMoney(userData.Money) +"VND";
		
		TxtMoneyGameOld.text = MPHelper.FormatGameMoney(userData.VirtualAmt);
		
		TxtRate.text = "+"+userData.percentRate.ToString()+"%";
		
		
		// Shown game money adds the bonus percent, for example 100000 at 20 gives 120000.
		TxtMoneyGame.text = MPHelper.FormatGameMoney(userData.VirtualAmt + (userData.VirtualAmt*userData.percentRate/100f));


		
		// The message fields are copied only if either syntax is set; otherwise they are cleared.
		if(userData.Syntax1 != null || (userData.Syntax2!=null)){
			TxtSyntax.text = "Soạn: "+userData.Syntax1+" Gửi "+userData.Number;
			Syntax1= userData.Syntax1;
			Syntax2 = userData.Syntax2;
			Number = userData.Number;
		}else{
			TxtSyntax.text = string.Empty;
			Syntax1 = null;
			Syntax2 = null;
			Number = 0;
		}
		
		Id = userData.Id;
		// The line shows only for an item with a bonus.
		if(userData.percentRate > 0){
			Line.SetActive(true);
		}else{
			Line.SetActive(false);
		}
	}



}
