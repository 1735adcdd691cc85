/*
 * Draws an outline by stacking eight offset copies of the text's glyph quads behind the original:
 * four diagonal and four on the axes. The copies are made with the inherited ApplyShadowZeroAlloc.
 * The finished stream then replaces the mesh. When the Text uses the "Text Effects/Fancy Text"
 * shader, the outline copies have uv1 zeroed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/ToJ Effects/Better Outline")]
public class BetterOutline : Shadow
{
    protected BetterOutline()
    { }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        int originalCount = verts.Count;
        int neededCapacity = verts.Count * 5;
        if (verts.Capacity < neededCapacity)
            verts.Capacity = neededCapacity;

        // Each pass passes [start, end) as the block to shadow. ApplyShadowZeroAlloc rewrites that
        // block as offset copies and appends fresh originals at the tail, so the next pass works
        // on those. With N original vertices the passes use [0,N), [N,2N) and so on, ending with
        // 9N vertices: 8N outline vertices first and the untouched originals last.
        int start = 0;
        int end = 0;
        for (var i = -1; i <= 1; ++i)
        {
            for (var j = -1; j <= 1; ++j)
            {
                if (i == 0 || j == 0)
                    continue;

                start = end;
                end = verts.Count;
                // The factor 0.707 is about 1/√2, so the diagonal copies sit about as far out as
                // the axis copies. For example, effectDistance (2,2) gives diagonal offsets of
                // (±1.414, ±1.414).
                ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, i * effectDistance.x * 0.707f, j * effectDistance.y * 0.707f);
            }
        }

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, -effectDistance.y);

        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, effectDistance.y);

        //如果是创新字体 多出去的顶点（外描边部门）去掉渐变
        if (GetComponent<Text>().material.shader == Shader.Find("Text Effects/Fancy Text"))
        {
            // The outline copies are the first verts.Count - originalCount vertices, because the
            // originals always end up at the tail.
            for (int i = 0; i < verts.Count - originalCount; i++)
            {
                UIVertex uiVertex = verts[i];
                uiVertex.uv1 = new Vector2(0f, 0f);
                verts[i] = uiVertex;
            }
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
