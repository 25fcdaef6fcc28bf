/// <summary>
/// Tier of the room list, sent as int ("t") with the waiting-list request: beginners, rich players,
/// VIP.
/// </summary>
public enum RoomType {
	TypeTapSu = 1,
	TypeDaiGia = 2,
	TypeVip = 3
}
