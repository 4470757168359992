/*
 * Holds a texture with the size, scale, offset and rotation used to place it. Only Scale, Offset
 * and Rotation can change after construction.
 */
using UnityEngine;

namespace com.sytelor
{
    public class TextureInfo
    {
        public Texture2D Texture { get; private set; }
        public Vector2 Size { get; private set; }
        public Vector2 Scale { get; set; }
        public Vector2 Offset { get; set; }
        public float Rotation { get; set; }

        public TextureInfo(Texture2D tex)
        {
            Texture = tex;
            // Scale starts at (1,1) rather than zero. Size and Offset stay zero and Rotation stays
            // 0 unless another constructor sets them.
            Scale = Vector2.one;
        }

        public TextureInfo(Texture2D tex, float width, float height) : this(tex)
        {
            Size = new Vector2(width, height);
        }

        public TextureInfo(Texture2D tex, Vector2 size, Vector2 scale, Vector2 offset, float rotation)
        {
            Texture = tex;
            Size = size;
            Scale = scale;
            Offset = offset;
            Rotation = rotation;
        }
    }
}
