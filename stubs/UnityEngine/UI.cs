// Plain stand-in of Unity's UGUI (UnityEngine.UI, UnityEngine.EventSystems.UIBehaviour, Canvas, UIVertex): no drawing; the canvas rebuild makes vertex streams and runs mesh effects.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { public virtual bool IsActive() => isActiveAndEnabled; }
}

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
        public Vector2 uv0, uv1;
    }

    /// ForceUpdateCanvases rebuilds the vertex stream of every active Graphic and passes it through the mesh effects on its object.
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
            foreach (var g in FindObjectsOfType<Graphic>())
            {
                if (!g.IsActive()) continue;
                var vh = new VertexHelper();
                g.PopulateMesh(vh);
                foreach (var e in g.gameObject.GetComponents<BaseMeshEffect>())
                    if (e.enabled) e.ModifyMesh(vh);
                var verts = new List<UIVertex>();
                vh.GetUIVertexStream(verts);
                g.vertices = verts;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        public Color color = Color.white;
        [SerializeField] Material m_Material;
        public Material material { get => m_Material ? m_Material : (defaultMaterial ??= new Material(Shader.Find("UI/Default"))); set => m_Material = value; }
        [NonSerialized] public List<UIVertex> vertices = new List<UIVertex>();
        protected virtual int quadCount => 1;
        // One quad (6 vertices, two triangles) per unit of quadCount, laid side by side; uv1 is non-zero so effects can clear it.
        public virtual void PopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var quad = new List<UIVertex>();
            // Quad i spans x from i to i+1 and y from 0 to 1 whatever the object's size, while
            // Unity's Graphic fills its RectTransform rect; Text therefore gets one unit quad per
            // non-whitespace character.
            for (int i = 0; i < quadCount; i++)
                foreach (var (x, y) in new[] { (0, 0), (0, 1), (1, 1), (1, 1), (1, 0), (0, 0) })
                    quad.Add(new UIVertex { position = new Vector3(i + x, y, 0), color = color, uv0 = new Vector2(x, y), uv1 = Vector2.one });
            vh.AddUIVertexTriangleStream(quad);
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic { public Sprite sprite; }

    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        protected override int quadCount { get { int n = 0; foreach (var c in text ?? "") if (!char.IsWhiteSpace(c)) n++; return n; } }
    }

    public class CanvasScaler : UIBehaviour { public float matchWidthOrHeight; }

    public class Selectable : UIBehaviour { public bool interactable = true; }

    /// The host taps a button with Press().
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void Press() { if (IsActive() && interactable) onClick.Invoke(); }
    }

    /// Setting isOn on an active toggle turns the other toggles of its group off, then invokes onValueChanged.
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // An inactive toggle changes silently here, while Unity's Toggle still invokes
                // onValueChanged and skips only the group update.
                if (!IsActive()) return;
                if (value && group)
                    foreach (var t in FindObjectsOfType<Toggle>())
                        if (t != this && t.group == group) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour { }

    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();
        public void Clear() => stream.Clear();
        public void GetUIVertexStream(List<UIVertex> output) { output.Clear(); output.AddRange(stream); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) => stream.AddRange(verts);
    }

    public abstract class BaseMeshEffect : UIBehaviour { public abstract void ModifyMesh(VertexHelper vh); }

    /// ApplyShadowZeroAlloc: each vertex in [start, end) gets a copy appended; the original moves by (x, y) and takes the effect colour.
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
        public bool useGraphicAlpha = true;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadowZeroAlloc(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var v = verts[i];
                verts.Add(v);
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                var c = color;
                if (useGraphicAlpha) c.a *= v.color.a;
                v.color = c;
                verts[i] = v;
            }
        }
    }
}
