/// <summary>
/// Game ids as the server numbers them (AppConfig.gameID, MatchManager.GameId).
/// </summary>
public enum GameList
{
	ENUM_BAI_BA_CAY = 1,
	ENUM_BAI_XI_TO = 2,
	ENUM_BAI_POKER = 3,
	ENUM_BAI_PHOM = 4,
	ENUM_BAI_TLMN_DEM_LA = 7,
	ENUM_BAI_TLMN = 8,
	ENUM_BAU_CUA = 10,
	ENUM_BAI_SAM = 12,
	ENUM_BAI_LIENG = 13,
	ENUM_BAI_MAU_BINH = 14,
	ENUM_XOC_DIA = 17,
	ENUM_TAI_XIU = 18
}
