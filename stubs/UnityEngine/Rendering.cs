// Stand-in for URP's volume framework and camera data, not URP: only the members that src/ calls,
// plus VolumeProfile.Add for the host to author a profile. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    /// <summary>
    /// URP's FloatParameter also carries an override state that decides whether the volume applies
    /// its value. This stub keeps only the value.
    /// </summary>
    public class FloatParameter
    {
        public float value;
        public FloatParameter(float value) => this.value = value;
    }

    public class VolumeComponent : ScriptableObject
    {
        /// <summary>A copy whose parameters are its own.</summary>
        internal VolumeComponent Clone()
        {
            var copy = (VolumeComponent)MemberwiseClone();
            foreach (var f in GetType().GetFields())
            {
                if (f.GetValue(this) is FloatParameter p)
                {
                    f.SetValue(copy, new FloatParameter(p.value));
                }
            }
            return copy;
        }
    }

    public class VolumeProfile : ScriptableObject
    {
        public readonly List<VolumeComponent> components = new List<VolumeComponent>();

        public T Add<T>() where T : VolumeComponent, new()
        {
            var c = new T();
            components.Add(c);
            return c;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        private VolumeProfile instance;
        public VolumeProfile sharedProfile { get; set; }

        /// <summary>On first read, an independent clone of sharedProfile: writing it never changes the shared asset.</summary>
        public VolumeProfile profile
        {
            get
            {
                if (instance == null && sharedProfile != null)
                {
                    instance = new VolumeProfile { name = sharedProfile.name + " (Instance)" };
                    instance.components.AddRange(sharedProfile.components.Select(c => c.Clone()));
                }
                return instance;
            }
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public enum AntialiasingMode { None, FastApproximateAntialiasing, SubpixelMorphologicalAntiAliasing }

    public enum AntialiasingQuality { Low, High }

    public class Bloom : VolumeComponent { public FloatParameter intensity = new FloatParameter(0f); }

    public class Vignette : VolumeComponent { public FloatParameter intensity = new FloatParameter(0f); }

    public class FilmGrain : VolumeComponent { public FloatParameter intensity = new FloatParameter(0f); }

    public class ChromaticAberration : VolumeComponent { public FloatParameter intensity = new FloatParameter(0f); }

    public class ColorAdjustments : VolumeComponent { public FloatParameter saturation = new FloatParameter(0f); }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public AntialiasingMode antialiasing { get; set; }
        public AntialiasingQuality antialiasingQuality { get; set; } = AntialiasingQuality.High;
    }
}
