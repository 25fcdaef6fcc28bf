// Engine stand-in: UnityEngine.UI.VertexHelper, the vertex and index lists a mesh effect edits.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class VertexHelper : IDisposable {
		readonly List<UIVertex> vertices = new List<UIVertex>();
		readonly List<int> indices = new List<int>();

		public int currentVertCount { get { return vertices.Count; } }
		public int currentIndexCount { get { return indices.Count; } }

		public void Clear() { vertices.Clear(); indices.Clear(); }
		public void AddVert(UIVertex v) { vertices.Add(v); }
		/// <summary>
		/// Normal is left zero here; Unity fills in a default normal and tangent.
		/// </summary>
		public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }

		public void GetUIVertexStream(List<UIVertex> stream) {
			stream.Clear();
			foreach (int i in indices) stream.Add(vertices[i]);
		}
		public void AddUIVertexTriangleStream(List<UIVertex> verts) {
			int start = vertices.Count;
			vertices.AddRange(verts);
			for (int i = 0; i < verts.Count; i++) indices.Add(start + i);
		}
		public void Dispose() { Clear(); }
	}
}
