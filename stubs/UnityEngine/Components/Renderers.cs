// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, LineRenderer and Projector: they keep their materials and settings; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool _enabled = true;
        private Material[] _shared;
        // Which slots already hold this renderer's own copy (made on first .material/.materials read).
        private bool[] _owned;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        // A renderer with nothing assigned shows the engine's default material.
        private Material[] Slots
        {
            get
            {
                if (_shared == null)
                {
                    _shared = new[] { new Material(Shader.Find("Standard")) };
                    _owned = new bool[1];
                }
                return _shared;
            }
        }

        public Material sharedMaterial
        {
            get { return Slots.Length > 0 ? Slots[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])Slots.Clone(); }
            set
            {
                _shared = value != null ? (Material[])value.Clone() : new Material[0];
                _owned = new bool[_shared.Length];
            }
        }

        // Reading gives this renderer's own copy of the first material, made once.
        public Material material
        {
            get { return Slots.Length > 0 ? Own(0) : null; }
            set
            {
                sharedMaterial = value;
                _owned[0] = true;
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[Slots.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = Own(i);
                }
                return result;
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < _owned.Length; i++)
                {
                    _owned[i] = true;
                }
            }
        }

        private Material Own(int i)
        {
            if (!_owned[i] && _shared[i] != null)
            {
                Material copy = new Material(_shared[i]);
                copy.name = _shared[i].name + " (Instance)";
                _shared[i] = copy;
                _owned[i] = true;
            }
            return _shared[i];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Unity's version also carries a shared mesh and bones; this one keeps only the base
    /// renderer's materials.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Empty here, while Unity's MeshFilter holds the mesh and shared mesh that the renderer draws.
    /// </summary>
    public class MeshFilter : Component
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, Math.Max(0, value)); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        // Copies up to positionCount points, as the engine does.
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }
    }

    /// <summary>
    /// Keeps only the size, while Unity's Projector also has a material, field of view and clip
    /// planes, and casts its material onto the scene.
    /// </summary>
    public class Projector : Behaviour
    {
        public float orthographicSize { get; set; } = 10f;
    }
}
