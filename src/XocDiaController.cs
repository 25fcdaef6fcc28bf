/// <summary>
/// The Xoc Dia table (game 17): seats, join, quit and the table extras of the base table.
/// </summary>
public class XocDiaController : BaseGamePlayController<IngamePlayerController>
{
}
