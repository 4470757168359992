using System;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Writes a laying pattern into an area's material; PavingManager calls the method a pattern's method_name names.
    /// Repeats are counted from the area's size (metres) and each product's size (mm).
    /// </summary>
    public static class PavingFactory
    {
        /// <summary>
        /// 腰线: a strip one tile high along the area's length.
        /// </summary>
        public static void YX(Material mat, TextureInfo mask, TextureInfo gap, TextureInfo main, TextureInfo red, TextureInfo green, TextureInfo blue, Transform mesh)
        {
            Vector2 area = _AreaSize(mesh);
            _Write(mat, mask, gap, main, red, green, blue, t => new Vector2(_Div(area.x * 1000f, t.Size.x), 1f));
        }

        /// <summary>
        /// 满铺: each channel tiles the area at its own product's size; mask and gap follow the main tile.
        /// </summary>
        public static void QD(Material mat, TextureInfo mask, TextureInfo gap, TextureInfo main, TextureInfo red, TextureInfo green, TextureInfo blue, Transform mesh)
        {
            Vector2 area = _AreaSize(mesh);
            _Write(mat, mask, gap, main, red, green, blue, t => _Repeat(area, t.Size));
        }

        /// <summary>
        /// 拼花: every channel keeps the main tile, so the pieces line up in a cell of mask_scale_times tiles.
        /// </summary>
        public static void PH(Material mat, TextureInfo mask, TextureInfo gap, TextureInfo main, TextureInfo red, TextureInfo green, TextureInfo blue, Transform mesh)
        {
            Vector2 tiles = _Repeat(_AreaSize(mesh), main.Size);
            _Write(mat, mask, gap, main, red, green, blue, t => tiles);
        }

        private static void _Write(Material mat, TextureInfo mask, TextureInfo gap, TextureInfo main, TextureInfo red, TextureInfo green, TextureInfo blue, Func<TextureInfo, Vector2> repeat)
        {
            Vector2 tiles = repeat(main);
            ShaderUtility.SetTexture(mat, "_MainTex", main.Texture);
            ShaderUtility.SetTextureScale(mat, "_MainTex", tiles);
            ShaderUtility.SetTextureOffset(mat, "_MainTex", main.Offset);
            ShaderUtility.SetMaskTexture(mat, mask.Texture);
            ShaderUtility.SetMaskScale(mat, new Vector2(_Div(tiles.x, mask.Scale.x), _Div(tiles.y, mask.Scale.y)));
            ShaderUtility.SetMaskOffset(mat, mask.Offset);
            ShaderUtility.SetMaskRotation(mat, mask.Rotation);
            ShaderUtility.SetGapTexture(mat, gap.Texture);
            ShaderUtility.SetGapScale(mat, new Vector2(_Div(tiles.x, gap.Scale.x), _Div(tiles.y, gap.Scale.y)));
            ShaderUtility.SetGapOffset(mat, gap.Offset);
            ShaderUtility.SetGapRotation(mat, gap.Rotation);
            ShaderUtility.SetRedTexture(mat, red.Texture);
            ShaderUtility.SetRedScale(mat, repeat(red));
            ShaderUtility.SetRedOffset(mat, red.Offset);
            ShaderUtility.SetRedRotation(mat, red.Rotation);
            ShaderUtility.SetGreenTexture(mat, green.Texture);
            ShaderUtility.SetGreenScale(mat, repeat(green));
            ShaderUtility.SetGreenOffset(mat, green.Offset);
            ShaderUtility.SetGreenRotation(mat, green.Rotation);
            ShaderUtility.SetBlueTexture(mat, blue.Texture);
            ShaderUtility.SetBlueScale(mat, repeat(blue));
            ShaderUtility.SetBlueOffset(mat, blue.Offset);
            ShaderUtility.SetBlueRotation(mat, blue.Rotation);
        }

        private static Vector2 _Repeat(Vector2 area, Vector2 tileSize)
        {
            return new Vector2(_Div(area.x * 1000f, tileSize.x), _Div(area.y * 1000f, tileSize.y));
        }

        // A size or scale of 0 (an empty "x,y") counts as 1.
        private static float _Div(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        /// <summary>
        /// The area's two largest sides (its BoxCollider times its scale): a floor gives (x, z), a wall (x, y) or (z, y).
        /// </summary>
        private static Vector2 _AreaSize(Transform mesh)
        {
            BoxCollider box = mesh.GetComponent<BoxCollider>();
            Vector3 s = Vector3.Scale(box != null ? box.size : Vector3.one, mesh.lossyScale);
            float x = Mathf.Abs(s.x), y = Mathf.Abs(s.y), z = Mathf.Abs(s.z);
            if (y <= x && y <= z) return new Vector2(x, z);
            return x <= z ? new Vector2(z, y) : new Vector2(x, y);
        }
    }
}
