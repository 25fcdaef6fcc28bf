/*
 * Shows a hand-type label image. SetCardType maps a numeric type code to a sprite path under Win52
 * in Resources and assigns the loaded sprite to ImgCardType. Codes 52 to 61 have named constants,
 * while codes 100 and 101 are handled as bare numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardTypeComponent : MonoBehaviour {

	/// <summary>
	/// These are consecutive type codes, 52 to 61, that SetCardType accepts.
	/// </summary>
	public const int CARD_BAI_CAO = 52;
	public const int CARDS_DOI = 53;
	public const int CARDS_HAI_DOI = 54;
	public const int CARDS_BO_BA = 55;
	public const int CARDS_SANH = 56;
	public const int CARDS_DONG_CHAT = 57;
	public const int CARDS_CULU = 58;
	public const int CARDS_TUQUY = 59;
	public const int CARDS_SANH_DONG_CHAT = 60;
	public const int CARDS_SANH_VUA = 61;

    [SerializeField]
    private Image ImgCardType;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetCardType(int type)
    {
        string filename = string.Empty;
        switch (type)
        {
		case CARD_BAI_CAO:
			// CARD_BAI_CAO picks its image by the configured game: game ID 2 gets a different text
			// sprite from every other game.
			if (BaseGameController.appConfig.gameID == 2) {
				filename = "Win52/text_mau_thau";
			} else {
				filename = "Win52/text_bai_cao";
			}
			break;
        case CARDS_DOI:
            filename = "Win52/text_doi";
            break;
        case CARDS_HAI_DOI:
            filename = "Win52/text_thu";
            break;
        case CARDS_BO_BA:
            filename = "Win52/text_sam_co";
            break;
        case CARDS_SANH:
            filename = "Win52/text_sanh";
            break;
        case CARDS_DONG_CHAT:
            filename = "Win52/text_thung";
            break;
        case CARDS_CULU:
            filename = "Win52/text_cu_lu";
            break;
        case CARDS_TUQUY:
            filename = "Win52/text_tu_quy";
            break;
        case CARDS_SANH_DONG_CHAT:
            filename = "Win52/text_sanh_cung_chat";
            break;
        case CARDS_SANH_VUA:
            filename = "Win52/text_sanh_rong";
            break;
        case 100:
            filename = "Win52/thang_trang";
            break;
        case 101:
            filename = "Win52/cong";
            break;
        default:
            break;
		}

		// The path must name a Sprite asset under a Resources folder. The as-cast gives null if
		// nothing loads or the asset is not a sprite, and that null is assigned as it is.
		Sprite img = Resources.Load(filename,typeof(Sprite)) as Sprite;
        ImgCardType.sprite = img;
    }
}
