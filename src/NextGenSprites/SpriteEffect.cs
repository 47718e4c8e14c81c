/*
 * Declares shader texture slot and shader vector enums; members count up from zero, so Flow is 12
 * and RenderTexture 13.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NextGenSprites
{
    public enum ShaderTexture
    {
        Sprite = 0,
        SpriteLayer1,
        SpriteLayer2,
        SpriteLayer3,
        StencilMask,
        Curvature,
        EmissionMask,
        Reflection,
        ReflectionMask,
        Transmission,
        Dissolve,
        Refraction,
        Flow,

        RenderTexture
    }

    public enum ShaderVector4
    {
        HSBC = 0
    }
}
