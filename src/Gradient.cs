/*
 * Tints a UI graphic's mesh with a vertical gradient. It scans every vertex for the lowest and
 * highest y, then recolours each vertex by blending bottomColor into topColor according to its
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
            return;

        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);

        // Both extremes start from the first vertex, so the loop can begin at index 1 and only
        // needs to widen the range.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = 1; i < vertexList.Count; i ++)
        {
            float y = vertexList[i].position.y;

            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float height = topY - bottomY;

        UIVertex vertex = new UIVertex();
        for (int i = 0; i < helper.currentVertCount; i ++)
        {
            helper.PopulateUIVertex(ref vertex, i);

            // The blend factor is the vertex's fraction of the full height; e.g. bottomY 0, topY
            // 100 and y 25 give 0.25, a quarter of the way from bottomColor to topColor.
            vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / height);
            helper.SetUIVertex(vertex, i);
        }
    }
}
