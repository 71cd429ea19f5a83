// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the widgets and mesh-effect
// members Gravityball's scripts use, written from Unity's documented behaviour. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float m_Value;

        // Kept within the slider's range, 0 to 1.
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        float m_Horizontal;

        public float horizontalNormalizedPosition { get { return m_Horizontal; } set { m_Horizontal = Mathf.Clamp01(value); } }

        /// <summary>
        /// This body is empty, whereas Unity's ScrollRect ends its drag state here.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    // A mesh as a list of vertices and triangle indices.
    public class VertexHelper : IDisposable
    {
        List<UIVertex> m_Vertices = new List<UIVertex>();
        List<int> m_Indices = new List<int>();

        public VertexHelper() { }

        public VertexHelper(Mesh mesh)
        {
            for (int i = 0; i < mesh.vertices.Length; i++)
                m_Vertices.Add(new UIVertex { position = mesh.vertices[i], color = i < mesh.colors32.Length ? mesh.colors32[i] : new Color32(255, 255, 255, 255) });
            m_Indices.AddRange(mesh.triangles);
        }

        // One vertex per triangle corner.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int index in m_Indices)
                stream.Add(m_Vertices[index]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (var vertex in verts)
            {
                m_Indices.Add(m_Vertices.Count);
                m_Vertices.Add(vertex);
            }
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.vertices = m_Vertices.ConvertAll(v => v.position).ToArray();
            mesh.colors32 = m_Vertices.ConvertAll(v => v.color).ToArray();
            mesh.triangles = m_Indices.ToArray();
        }

        public void Dispose() { }
    }

    public class BaseMeshEffect : UIBehaviour
    {
        public virtual void ModifyMesh(Mesh mesh) { }
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;

        // The vertices in [start, end) become the shadow, moved by (x, y) in the effect colour;
        // the originals are appended after them, so they are drawn over it.
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex vertex = verts[i];
                verts.Add(vertex);
                Color32 shade = color;
                if (useGraphicAlpha)
                    shade.a = (byte)(shade.a * vertex.color.a / 255);
                vertex.position = new Vector3(vertex.position.x + x, vertex.position.y + y, vertex.position.z);
                vertex.color = shade;
                verts[i] = vertex;
            }
        }
    }

    /// <summary>
    /// This class adds nothing to Shadow in this stub, whereas Unity's Outline draws four offset
    /// copies of the mesh.
    /// </summary>
    public class Outline : Shadow { }
}
