// Engine stand-in: the player's prefab table, the components a build's prefab carries from its start (as the scene table does for scenes). Each entry is "Component" on the prefab's root or "child/path:Component" on a named child.
using System.Collections.Generic;

namespace UnityEngine {
	public static partial class Player {
		public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]> {
			{ "Win52/Prefabs/ShopPopup", new[] { "ShopController" } },
			{ "UI/ChangePassWord", new[] { "CanvasManager", "Dialog:ChangePassController" } },
			{ "UI/PopupMoiChoi", new[] { "PopupMoichoiController" } },
			{ "UI/MiniGame", new[] { "MinigameComponent" } },
			{ "UI/PopupTaiXiu", new[] { "CanvasManager", "Dialog:TaiXiuPopupController", "Dialog/QuickMoney/Chip1000:Toggle", "Dialog/QuickMoney/Chip10000:Toggle", "Dialog/QuickMoney/Chip100000:Toggle" } },
		};

		internal static void BuildPrefab(GameObject root, string path) {
			string[] parts;
			if (!Prefabs.TryGetValue(path, out parts)) return;
			foreach (string part in parts) {
				int colon = part.LastIndexOf(':');
				GameObject g = root;
				if (colon >= 0)
					foreach (string name in part.Substring(0, colon).Split('/')) g = ChildNamed(g, name);
				AddByName(g, part.Substring(colon + 1), path);
			}
		}

		static GameObject ChildNamed(GameObject parent, string name) {
			Transform found = parent.transform.Find(name);
			if (found != null) return found.gameObject;
			GameObject g = new GameObject(name, parent.transform);
			g.m_Placeholder = true;
			g.m_FillDepth = parent.m_FillDepth + 1;
			return g;
		}
	}
}
