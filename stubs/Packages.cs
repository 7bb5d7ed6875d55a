// Stand-ins for three outside packages that can't be had here, written from the scripts' calls:
// - FMODUnity.StudioEventEmitter (FMOD's Unity integration): Play records that it played, by its
//   object's name, for the host's screen; no audio.
// - _2dxFX_ColorChange (the 2DxFX sprite-effect package): holds the hue shift and saturation that
//   ShipGraphics sets; no shader.
// - MinMaxSliderAttribute (the ProCamera2D package, whose other files are absent): an inspector
//   attribute with its range.
using UnityEngine;

namespace FMODUnity
{
    public class StudioEventEmitter : MonoBehaviour
    {
        public void Play()
        {
            EngineLoop.soundsPlayed.Add(name);
        }
    }
}

public class _2dxFX_ColorChange : MonoBehaviour
{
    public float _HueShift;
    public float _Saturation = 1;
}

namespace Com.LuisPedroMiratix.ProCamera2D
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class MinMaxSliderAttribute : System.Attribute
    {
        public readonly float Min;
        public readonly float Max;

        public MinMaxSliderAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
