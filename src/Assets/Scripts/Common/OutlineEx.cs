/*
 * Draws an outline around a UI graphic: the vertex stream is copied four times, each copy offset
 * by one of the (±x, ±y) corners of effectDistance and tinted with effectColor, and the mesh is
 * rebuilt from the enlarged stream. The list is a reused field, so repeated rebuilds avoid new
 * allocations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OutlineEx : Outline
{

    public const int m_ListCapacity = 2048;
    private List<UIVertex> list = new List<UIVertex>(m_ListCapacity);

    public override void ModifyMesh(Mesh mesh)
    {
        if (!IsActive())
            return;

        list.Clear();
        using (var helper = new VertexHelper(mesh))
        {
            helper.GetUIVertexStream(list);
        }

        // Four shadow passes plus the original make five copies, e.g. 600 vertices need room for
        // 3000, so capacity is raised once up front.
        int capacity = list.Count * 5;

        if (list.Capacity < capacity)
        {
            list.Capacity = capacity;
        }

        int start = 0;
        int end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, effectDistance.x, effectDistance.y);

        start = end;
        end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, effectDistance.x, -effectDistance.y);

        start = end;
        end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, -effectDistance.x, effectDistance.y);

        start = end;
        end = list.Count;
        ApplyShadowZeroAlloc(list, effectColor, start, list.Count, -effectDistance.x, -effectDistance.y);

        using (var vh = new VertexHelper())
        {
            vh.AddUIVertexTriangleStream(list);
            vh.FillMesh(mesh);
        }
    }
}
