// Stand-in for Unity's renderers, materials and textures (not the real engine): nothing is drawn
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader carrying that name, a separate instance on each call;
        /// Unity's Shader.Find returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public int renderQueue = -1;
        internal Renderer owner;
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

        // Art placeholders (Resources.Load, copies) are made through this one.
        private Material() : this((Shader)null)
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
            matrices = new Dictionary<string, Matrix4x4>(source.matrices);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }

        public void SetMatrix(string name, Matrix4x4 value)
        {
            matrices[name] = value;
        }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // like Unity, the first read gives this renderer its own copy of the shared material (a blank one if none);
        // a material assigned here stays this renderer's own unless another renderer owns it
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material((Shader)null);
                    m_Material.name = "Default-Material";
                    m_Material.owner = this;
                }
                if (!ReferenceEquals(m_Material.owner, this))
                {
                    Material copy = new Material(m_Material);
                    copy.name = m_Material.name + " (Instance)";
                    copy.owner = this;
                    m_Material = copy;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                if (value != null && value.owner == null)
                {
                    value.owner = this;
                }
            }
        }

        // nothing is drawn: a renderer counts as seen while enabled on an active object
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        public virtual Bounds bounds
        {
            // A box centred on the transform position and sized by its lossy scale, with rotation
            // ignored, as if every mesh were a unit cube; Unity gives the world-space box around
            // the actual mesh.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
    }

    public class TrailRenderer : Renderer
    {
    }
}
