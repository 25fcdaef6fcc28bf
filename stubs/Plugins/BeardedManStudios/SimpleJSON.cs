// Stand-in for Forge Networking's SimpleJSON namespace: the game only imports it, so it holds a parse entry point over MiniJSON.
namespace BeardedManStudios.SimpleJSON
{
	public static class JSON
	{
		public static object Parse(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}
	}
}
