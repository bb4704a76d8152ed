using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    /// <summary>This class is meant to be used by post-processing implementations only, if you need safe and robust
    /// temporary material and texture management don't use this. Use the support on <see cref="PostProcessingContext"/>
    /// instead.</summary>
    public sealed class MaterialFactory : IDisposable
    {
        /// <summary>
        /// Keyed by the full shader name, so each shader gets at most one material per factory.
        /// </summary>
        private Dictionary<string, Material> m_Materials;

        /// <summary>
        /// Creates a new instance of <see cref="MaterialFactory"/>
        /// </summary>
        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        /// <summary>
        /// Gets a material from a shader name. It will be automatically created (but not serialized). If a material
        /// already exists for the shader a cached version will be returned.
        /// </summary>
        /// <param name="shaderName">Name of the shader to use to create the material</param>
        /// <returns>A new material using the given shader</returns>
        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                // Only runs on a cache miss. A shader that is not found is never cached, so every
                // later call for it looks it up again and throws again.
                var shader = Shader.Find(shaderName);

                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps only the text after the last slash, so "Hidden/Post FX/Bloom"
                // becomes "PostFX - Bloom". With no slash, LastIndexOf gives -1 and the whole name
                // is kept.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        /// <summary>
        /// The factory stays usable after this; a later Get builds fresh materials.
        /// </summary>
        public void Dispose()
        {
            // Clear materials
            foreach (var material in m_Materials.Values)
                GraphicsUtils.Destroy(material);

            m_Materials.Clear();
        }
    }
}
