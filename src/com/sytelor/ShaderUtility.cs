using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Set Shader params
    /// </summary>
    public sealed class ShaderUtility
    {
        private const string _cRedTex = "_RedTex";
        private const string _cGreenTex = "_GreenTex";
        private const string _cBlueTex = "_BlueTex";
        private const string _cMaskTex = "_MaskTex";
        private const string _cGapTex = "_GapTex";
        private const string _cGapColorTex = "_GapColorTex";
        private const string _cExposure = "_Exposure";
        private const string _cReflection = "_Reflection";
        private const string _color = "_Color";
        private const string _type = "_Type";
        private const string _gapImageType = "_GapImageType";
        /// <summary>
        /// Start value for GlobalLightIntensity. It is only pushed to shaders once the setter runs.
        /// </summary>
        private static float _globalLightIntensity = 0.5f;
        private static float _globalReflection = 1.0f;

        public static void SetAlbedoColor(Material mat, Color color)
        {
            // Written directly, without the null and HasProperty checks the helpers use.
            mat.SetColor(_color, color);
        }

        /// <summary>
        /// 草泥坑模式切換
        /// </summary>
        /// <param name="rend"></param>
        /// <param name="type"></param>
        public static void SetGapType(Renderer rend, int type)
        {
            // Works on the renderer's shared material, so every renderer that uses that material
            // changes. A null renderer throws here, unlike the null-checked overloads further
            // down.
            SetGapType(rend.sharedMaterial, type);
        }

        /// <summary>
        /// 草泥坑模式切換
        /// </summary>
        /// <param name="rend"></param>
        /// <param name="type"></param>
        public static void SetGapType(Material mat, int type)
        {
            mat.SetInt(_type, type);
        }

        public static int GetGapType(Material mat)
        {
            // If the shader has no _Type, this returns 1, not 0. SetGapType writes without this
            // check.
            if(mat.HasProperty(_type))
                return mat.GetInt(_type);
            else
                return 1;
        }
        /// <summary>
        /// 草泥坑模式切換
        /// </summary>
        /// <param name="rend"></param>
        /// <param name="type"></param>
        public static void SetGapImageType(Renderer rend, int type)
        {
            SetGapImageType(rend.sharedMaterial, type);
        }

        /// <summary>
        /// 草泥坑模式切換
        /// </summary>
        /// <param name="rend"></param>
        /// <param name="type"></param>
        public static void SetGapImageType(Material mat, int type)
        {
            // Unlike SetGapType, this skips the write when the property is absent. The getter then
            // returns 1.
            if (mat.HasProperty(_gapImageType))
                mat.SetInt(_gapImageType, type);
        }

        public static int GetGapImageType(Material mat)
        {
            if (mat.HasProperty(_gapImageType))
                return mat.GetInt(_gapImageType);
            else
                return 1;
        }

        #region Global Rotation(全域旋轉)
        /// <summary>
        /// Get global rotation value(Degrees).
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static float GetGlobalRotation(Material mat) {
            return GetFloat(mat, "_GlobalRotation");
        }

        /// <summary>
        /// Get global rotation value(Degrees).
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static float GetGlobalRotation(Renderer render)
        {
            // The Renderer overloads below all use sharedMaterial, so an edit affects every object
            // that shares the material. A null renderer returns the same default as a missing
            // property, or does nothing.
            if (null == render) return 0; 
            return GetGlobalRotation(render.sharedMaterial);
        }

        /// <summary>
        /// Set global rotation
        /// </summary>
        /// <param name="mat">meterial</param>
        /// <param name="rotation">Degrees(360)</param>
        public static void SetGlobalRotation(Material mat, float degrees)
        {
            SetFloat(mat, "_GlobalRotation", degrees);
        }

        /// <summary>
        /// Set global rotation
        /// </summary>
        /// <param name="render"></param>
        /// <param name="value">Degrees(360)</param>
        public static void SetGlobalRotation(Renderer render, float value)
        {
            if (null == render) return;
            SetGlobalRotation(render.sharedMaterial, value);
        }

        /// <summary>
        /// Add to global rotation value.
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="degrees">360</param>
        public static void AddToGlobalRotation(Material mat, float degrees)
        {
            float rotation = GetGlobalRotation(mat) + degrees;
            // Only one wrap is applied, and only upward. A sum of 720 or more stays at 360 or
            // above, and a negative sum stays negative.
            if (rotation >= 360f)
            {
                rotation -= 360f;
            }
            SetGlobalRotation(mat, rotation);
        }

        /// <summary>
        /// Add to global rotation value.
        /// </summary>
        /// <param name="render"></param>
        /// <param name="value">Roatation Value</param>
        public static void AddToGlobalRotation(Renderer render, float value)
        {
            if (null == render) return;
            AddToGlobalRotation(render.sharedMaterial, value);
        }
        #endregion

        #region Global Scale(全域縮放)
        /// <summary>
        /// Set Global Scale
        /// </summary>
        /// <param name="mat">material</param>
        /// <param name="scale">0-1(Max-Min)</param>
        public static void SetGlobalScale(Material mat, float scale)
        {
            // Maps a slider value to shader scale in reverse: 0 gives 10 and 1 gives 0.1, so a
            // larger slider value means smaller tiles. Lerp clamps the input to 0..1. For example,
            // 0.5 gives 5.05.
            scale = Mathf.Lerp(10f, 0.1f, scale);
            SetFloat(mat, "_GlobalScale", scale);
        }

        /// <summary>
        /// Set Global Scale
        /// </summary>
        /// <param name="mat">material</param>
        /// <param name="scale">0-1(Max-Min)</param>
        public static void SetGlobalScale(Renderer render, float value)
        {
            if (null == render) return;
            SetGlobalScale(render.sharedMaterial, value);
        }

        /// <summary>
        /// Set Global Scale without Lerp(no need Reverse lerp)
        /// </summary>
        /// <param name="mat">material</param>
        /// <param name="scale">0.1-10(Min-Max)</param>
        public static void SetGlobalScaleWithoutLerp(Material mat, float value)
        {
            // Takes the raw shader scale, from 0.1 to 10, with no reverse mapping and no clamping.
            SetFloat(mat, "_GlobalScale", value);
        }

        /// <summary>
        /// Set Global Scale without Lerp(no need Reverse lerp)
        /// </summary>
        /// <param name="mat">material</param>
        /// <param name="scale">0.1-10(Min-Max)</param>
        public static void SetGlobalScaleWithoutLerp(Renderer render, float value)
        {
            if (null == render) return;
            SetGlobalScaleWithoutLerp(render.sharedMaterial, value);
        }

        /// <summary>
        /// Get global scale value.
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static float GetGlobalScale(Material mat)
        {
            float v = GetFloat(mat, "_GlobalScale");
            // Inverts the mapping used by SetGlobalScale. First the shader scale in 0.1..10 is
            // normalised to 0..1, then it is flipped back. For example, 5.05 becomes 0.5, and 0.5
            // comes back out. A missing property reads as 0, which normalises to about -0.0101;
            // Lerp clamps that, so this returns 1.
            v = (v - 0.1f) / (10f - 0.1f);
            return Mathf.Lerp(1f, 0f, v);
        }

        /// <summary>
        /// Get global scale value.
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static float GetGlobalScale(Renderer render)
        {
            // Returns 0 for a null renderer, but a material without the property returns 1, so the
            // two "missing" cases disagree.
            if (null == render) return 0;
            return GetGlobalScale(render.sharedMaterial);
        }

        /// <summary>
        /// Get global scale  value without Lerp
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static float GetGlobalScaleWithoutLerp(Material mat)
        {
            return GetFloat(mat, "_GlobalScale");
        }

        /// <summary>
        /// Get global scale  value without Lerp
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static float GetGlobalScaleWithoutLerp(Renderer render)
        {
            if (null == render) return 0;
            return GetGlobalScaleWithoutLerp(render.sharedMaterial);
        }
        #endregion

        #region Global Offset(全域offset)
        public static void SetGlobalOffset(Material mat, Vector2 offset) {
            // The Vector2 widens to a Vector4 with z and w set to 0. The getter keeps only x and
            // y.
            SetVector(mat, "_GlobalOffset", offset);
        }

        public static void SetGlobalOffset(Renderer render, Vector2 offset)
        {
            if (null == render) return;
            SetGlobalOffset(render.sharedMaterial, offset);
        }

        public static Vector2 GetGlobalOffset(Material mat) {
            return GetVector(mat, "_GlobalOffset");
        }

        public static Vector2 GetGlobalOffset(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetGlobalOffset(render.sharedMaterial);
        }
        #endregion

        #region Red Rotation(紅色區域旋轉)
        /// <summary>
        /// Set red area rotation value(Degrees).
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="degrees">360</param>
        public static void SetRedRotation(Material mat, float degrees)
        {
            // A single subtraction brings 360..719 back into 0..359. Larger or negative values
            // pass to the matrix unchanged. Because Euler angles repeat every 360, the resulting
            // matrix is the same either way.
            if (degrees >= 360f) {
                degrees -= 360f;
            }
            SetRotationMatrix(mat, "_RedRotationMatrix", degrees);
        }

        /// <summary>
        /// Set red area rotation value(Degrees).
        /// </summary>
        /// <param name="render"></param>
        /// <param name="value">360</param>
        public static void SetRedRotation(Renderer render, float value)
        {
            if (null == render) return;
            SetRedRotation(render.sharedMaterial, value);
        }

        /// <summary>
        /// Get red texture
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Texture GetRedTexture(Material mat)
        {
            return GetTexture(mat, _cRedTex);
        }

        /// <summary>
        /// Get red texture
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Texture GetRedTexture(Renderer render)
        {
            if (null == render) return null;
            return GetRedTexture(render.sharedMaterial);
        }

        /// <summary>
        /// Set red texture
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="texture"></param>
        public static void SetRedTexture(Material mat, Texture texture)
        {
            SetTexture(mat, _cRedTex, texture);
        }

        /// <summary>
        /// Set red texture
        /// </summary>
        /// <param name="render"></param>
        /// <param name="texture"></param>
        public static void SetRedTexture(Renderer render, Texture texture)
        {
            if (null == render) return;
            SetRedTexture(render.sharedMaterial, texture);
        }

        /// <summary>
        /// Get red texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetRedScale(Material mat) {
            return GetTextureScale(mat, _cRedTex);
        }

        /// <summary>
        /// Get red texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetRedScale(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetRedScale(render.sharedMaterial);
        }

        /// <summary>
        /// Set red texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <param name = "scale"></param>
        public static void SetRedScale(Material mat, Vector2 scale) {
            SetTextureScale(mat, _cRedTex, scale);
        }

        /// <summary>
        /// Set red texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <param name = "scale"></param>
        public static void SetRedScale(Renderer render, Vector2 scale)
        {
            if (null == render) return;
            SetRedScale(render.sharedMaterial, scale);
        }

        /// <summary>
        /// Get red texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetRedOffset(Material mat) {
            return GetTextureOffset(mat, _cRedTex);
        }

        /// <summary>
        /// Get red texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetRedOffset(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetRedOffset(render.sharedMaterial);
        }

        /// <summary>
        /// Set red texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="offset"></param>
        public static void SetRedOffset(Material mat, Vector2 offset) {
            SetTextureOffset(mat, _cRedTex, offset);
        }

        /// <summary>
        /// Set red texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <param name="scale"></param>
        public static void SetRedOffset(Renderer render, Vector2 offset)
        {
            if (null == render) return;
            SetRedOffset(render.sharedMaterial, offset);
        }
        #endregion

        #region Green Rotation(綠色區域旋轉)
        /// <summary>
        /// Set green area rotation value(Degrees).
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="degrees">360</param>
        public static void SetGreenRotation(Material mat, float degrees)
        {
            if (degrees >= 360f)
            {
                degrees -= 360f;
            }
            SetRotationMatrix(mat, "_GreenRotationMatrix", degrees);
        }

        /// <summary>
        /// Set green area rotation value(Degrees).
        /// </summary>
        /// <param name="render"></param>
        /// <param name="value">360</param>
        public static void SetGreenRotation(Renderer render, float value)
        {
            if (null == render) return;
            SetGreenRotation(render.sharedMaterial, value);
        }

        /// <summary>
        /// Get green texture
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Texture GetGreenTexture(Material mat)
        {
            return GetTexture(mat, _cGreenTex);
        }

        /// <summary>
        /// Get green texture
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Texture GetGreenTexture(Renderer render)
        {
            if (null == render) return null;
            return GetGreenTexture(render.sharedMaterial);
        }

        /// <summary>
        /// Set green texture
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="texture"></param>
        public static void SetGreenTexture(Material mat, Texture texture)
        {
            SetTexture(mat, _cGreenTex, texture);
        }

        /// <summary>
        /// Set green texture
        /// </summary>
        /// <param name="render"></param>
        /// <param name="texture"></param>
        public static void SetGreenTexture(Renderer render, Texture texture)
        {
            if (null == render) return;
            SetGreenTexture(render.sharedMaterial, texture);
        }

        /// <summary>
        /// Get green texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetGreenScale(Material mat)
        {
            return GetTextureScale(mat, _cGreenTex);
        }

        /// <summary>
        /// Get green texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetGreenScale(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetGreenScale(render.sharedMaterial);
        }

        /// <summary>
        /// Set green texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <param name = "scale"></param>
        public static void SetGreenScale(Material mat, Vector2 scale)
        {
            SetTextureScale(mat, _cGreenTex, scale);
        }

        /// <summary>
        /// Set green texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <param name = "scale"></param>
        public static void SetGreenScale(Renderer render, Vector2 scale)
        {
            if (null == render) return;
            SetGreenScale(render.sharedMaterial, scale);
        }

        /// <summary>
        /// Get green texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetGreenOffset(Material mat)
        {
            return GetTextureOffset(mat, _cGreenTex);
        }

        /// <summary>
        /// Get green texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetGreenOffset(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetGreenOffset(render.sharedMaterial);
        }

        /// <summary>
        /// Set green texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="offset"></param>
        public static void SetGreenOffset(Material mat, Vector2 offset)
        {
            SetTextureOffset(mat, _cGreenTex, offset);
        }

        /// <summary>
        /// Set green texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <param name="scale"></param>
        public static void SetGreenOffset(Renderer render, Vector2 offset)
        {
            if (null == render) return;
            SetGreenOffset(render.sharedMaterial, offset);
        }
        #endregion

        #region Blue Rotation(藍色區域旋轉)
        /// <summary>
        /// Set blue area rotation value(Degrees).
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="degrees">360</param>
        public static void SetBlueRotation(Material mat, float degrees)
        {
            if (degrees >= 360f)
            {
                degrees -= 360f;
            }
            SetRotationMatrix(mat, "_BlueRotationMatrix", degrees);
        }

        /// <summary>
        /// Set blue area rotation value(Degrees).
        /// </summary>
        /// <param name="render"></param>
        /// <param name="value">360</param>
        public static void SetBlueRotation(Renderer render, float value)
        {
            if (null == render) return;
            SetBlueRotation(render.sharedMaterial, value);
        }

        /// <summary>
        /// Get blue texture
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Texture GetBlueTexture(Material mat)
        {
            return GetTexture(mat, _cBlueTex);
        }

        /// <summary>
        /// Get blue texture
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Texture GetBlueTexture(Renderer render)
        {
            if (null == render) return null;
            return GetBlueTexture(render.sharedMaterial);
        }

        /// <summary>
        /// Set blue texture
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="texture"></param>
        public static void SetBlueTexture(Material mat, Texture texture)
        {
            SetTexture(mat, _cBlueTex, texture);
        }

        /// <summary>
        /// Set blue texture
        /// </summary>
        /// <param name="render"></param>
        /// <param name="texture"></param>
        public static void SetBlueTexture(Renderer render, Texture texture)
        {
            if (null == render) return;
            SetBlueTexture(render.sharedMaterial, texture);
        }

        /// <summary>
        /// Get blue texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetBlueScale(Material mat)
        {
            return GetTextureScale(mat, _cBlueTex);
        }

        /// <summary>
        /// Get blue texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetBlueScale(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetBlueScale(render.sharedMaterial);
        }

        /// <summary>
        /// Set blue texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <param name = "scale"></param>
        public static void SetBlueScale(Material mat, Vector2 scale)
        {
            SetTextureScale(mat, _cBlueTex, scale);
        }

        /// <summary>
        /// Set blue texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <param name = "scale"></param>
        public static void SetBlueScale(Renderer render, Vector2 scale)
        {
            if (null == render) return;
            SetBlueScale(render.sharedMaterial, scale);
        }

        /// <summary>
        /// Get blue texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetBlueOffset(Material mat)
        {
            return GetTextureOffset(mat, _cBlueTex);
        }

        /// <summary>
        /// Get blue texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetBlueOffset(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetBlueOffset(render.sharedMaterial);
        }

        /// <summary>
        /// Set blue texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="offset"></param>
        public static void SetBlueOffset(Material mat, Vector2 offset)
        {
            SetTextureOffset(mat, _cBlueTex, offset);
        }

        /// <summary>
        /// Set blue texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <param name="scale"></param>
        public static void SetBlueOffset(Renderer render, Vector2 offset)
        {
            if (null == render) return;
            SetBlueOffset(render.sharedMaterial, offset);
        }
        #endregion

        #region Mask Rotation(遮罩區旋轉)
        /// <summary>
        /// Set mask area rotation value(Degrees).
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="degrees">360</param>
        public static void SetMaskRotation(Material mat, float degrees)
        {
            if (degrees >= 360f)
            {
                degrees -= 360f;
            }
            SetRotationMatrix(mat, "_MaskRotationMatrix", degrees);
        }

        /// <summary>
        /// Set mask area rotation value(Degrees).
        /// </summary>
        /// <param name="render"></param>
        /// <param name="value">360</param>
        public static void SetMaskRotation(Renderer render, float value)
        {
            if (null == render) return;
            SetMaskRotation(render.sharedMaterial, value);
        }

        /// <summary>
        /// Get Mask texture
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Texture GetMaskTexture(Material mat)
        {
            return GetTexture(mat, _cMaskTex);
        }

        /// <summary>
        /// Get Mask texture
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Texture GetMaskTexture(Renderer render)
        {
            if (null == render) return null;
            return GetMaskTexture(render.sharedMaterial);
        }

        /// <summary>
        /// Set Mask texture
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="texture"></param>
        public static void SetMaskTexture(Material mat, Texture texture)
        {
            SetTexture(mat, _cMaskTex, texture);
        }

        /// <summary>
        /// Set Mask texture
        /// </summary>
        /// <param name="render"></param>
        /// <param name="texture"></param>
        public static void SetMaskTexture(Renderer render, Texture texture)
        {
            if (null == render) return;
            SetMaskTexture(render.sharedMaterial, texture);
        }

        /// <summary>
        /// Get mask texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetMaskScale(Material mat)
        {
            return GetTextureScale(mat, _cMaskTex);
        }

        /// <summary>
        /// Get mask texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetMaskScale(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetMaskScale(render.sharedMaterial);
        }

        /// <summary>
        /// Set mask texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <param name = "scale"></param>
        public static void SetMaskScale(Material mat, Vector2 scale)
        {
            SetTextureScale(mat, _cMaskTex, scale);
        }

        /// <summary>
        /// Set mask texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <param name = "scale"></param>
        public static void SetMaskScale(Renderer render, Vector2 scale)
        {
            if (null == render) return;
            SetMaskScale(render.sharedMaterial, scale);
        }

        /// <summary>
        /// Get mask texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetMaskOffset(Material mat)
        {
            return GetTextureOffset(mat, _cMaskTex);
        }

        /// <summary>
        /// Get mask texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetMaskOffset(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetMaskOffset(render.sharedMaterial);
        }

        /// <summary>
        /// Set mask texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="offset"></param>
        public static void SetMaskOffset(Material mat, Vector2 offset)
        {
            SetTextureOffset(mat, _cMaskTex, offset);
        }

        /// <summary>
        /// Set mask texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <param name="scale"></param>
        public static void SetMaskOffset(Renderer render, Vector2 offset)
        {
            if (null == render) return;
            SetMaskOffset(render.sharedMaterial, offset);
        }
        #endregion

        #region Gap Texture UV(草泥坑貼圖設定)
        /// <summary>
        /// Set gap texture rotation value(Degrees).
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="degrees">360</param>
        public static void SetGapRotation(Material mat, float degrees)
        {
            if (degrees >= 360f)
            {
                degrees -= 360f;
            }
            SetRotationMatrix(mat, "_GapRotationMatrix", degrees);
        }

        /// <summary>
        /// Set gap texture rotation value(Degrees).
        /// </summary>
        /// <param name="render"></param>
        /// <param name="value">360</param>
        public static void SetGapRotation(Renderer render, float value)
        {
            if (null == render) return;
            SetGapRotation(render.sharedMaterial, value);
        }

        public static void SetGapWidth(Material mat, float width)
        {
            // The 0..1 slider value is mapped to a shader gap width of 0..0.8. For example, 0.5
            // gives 0.4. Inputs outside 0..1 are clamped by Lerp.
            SetFloat(mat, "_GapWidth", Mathf.Lerp(0.0f, 0.8f, width));
        }

        public static void SetGapWidth(Renderer render, float width)
        {
            if (null == render) return;
            SetGapWidth(render.sharedMaterial, width);
            // The scheme is saved after every gap width change made through a Renderer. The
            // Material overload does not save, so callers that pass a Material must save on their
            // own.
            RoomSceneInfo.SaveSchemeInfo(render.gameObject);
        }

        public static float GetGapWidth(Material mat)
        {
            float width = GetFloat(mat, "_GapWidth");
            // Inverts SetGapWidth. For example, a stored 0.4 gives 0.5. The result is clamped to
            // 0..1, and a missing property reads as 0.
            return Mathf.Lerp(0f, 1f, width/0.8f);
        }

        public static float GetGapWidth(Renderer render)
        {
            if (null == render) return 0;
            return GetGapWidth(render.sharedMaterial);
        }

        public static void SetGapColor(Material mat, Color color)
        {
            SetColor(mat, "_GapColor", color);
        }

        public static void SetGapColor(Renderer render, Color color)
        {
            if (null == render) return;
            SetGapColor(render.sharedMaterial, color);
            RoomSceneInfo.SaveSchemeInfo(render.gameObject);
        }

        public static Color GetGapColor(Material mat)
        {
            return GetColor(mat, "_GapColor");
        }

        public static Color GetGapColor(Renderer render)
        {
            // Grey, matching the default from GetColor for a missing property.
            if (null == render) return Color.grey;
            return GetGapColor(render.sharedMaterial);
        }

        public static void SetGapColor(Material mat, Texture texture)
        {
            // The colour is set to white before the texture is applied. Going by the property
            // names, this keeps a leftover tint from changing the gap colour texture. The texture
            // property is only written if the material has it.
            SetGapColor(mat, Color.white);
            SetTexture(mat, _cGapColorTex, texture);
        }

        public static void SetGapColor(Renderer render, Texture texture)
        {
            if (null == render) return;
            SetGapColor(render.sharedMaterial, texture);
            RoomSceneInfo.SaveSchemeInfo(render.gameObject);
        }

        public static Texture GetGapColorTexture(Material mat)
        {
            return GetTexture(mat, _cGapColorTex);
        }

        public static Texture GetGapColorTexture(Renderer render)
        {
            if (null == render) return null;
            return GetGapColorTexture(render.sharedMaterial);
        }

        /// <summary>
        /// Returns the last seam from PavingAreaScheme on the same object. It returns null if the
        /// renderer is null or if the component is missing.
        /// </summary>
        public static SeamColorItem GetGapColorModel(Renderer render)
        {
            if(null != render)
            {
                PavingAreaScheme pas = render.GetComponent<PavingAreaScheme>();
                if(null != pas)
                { 
                    return pas.LastSeam;
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get gap texture
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Texture GetGapTexture(Material mat)
        {
            return GetTexture(mat, _cGapTex);
        }

        /// <summary>
        /// Get gap texture
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Texture GetGapTexture(Renderer render)
        {
            if (null == render) return null;
            return GetGapTexture(render.sharedMaterial);
        }

        /// <summary>
        /// Set gap texture
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="texture"></param>
        public static void SetGapTexture(Material mat, Texture texture)
        {
            SetTexture(mat, _cGapTex, texture);
        }

        /// <summary>
        /// Set gap texture
        /// </summary>
        /// <param name="render"></param>
        /// <param name="texture"></param>
        public static void SetGapTexture(Renderer render, Texture texture)
        {
            if (null == render) return;
            SetGapTexture(render.sharedMaterial, texture);
        }

        /// <summary>
        /// Get gap texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetGapScale(Material mat)
        {
            return GetTextureScale(mat, _cGapTex);
        }

        /// <summary>
        /// Get gap texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetGapScale(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetGapScale(render.sharedMaterial);
        }

        /// <summary>
        /// Set gap texture scale
        /// </summary>
        /// <param name="mat"></param>
        /// <param name = "scale"></param>
        public static void SetGapScale(Material mat, Vector2 scale)
        {
            SetTextureScale(mat, _cGapTex, scale);
        }

        /// <summary>
        /// Set gap texture scale
        /// </summary>
        /// <param name="render"></param>
        /// <param name = "scale"></param>
        public static void SetGapScale(Renderer render, Vector2 scale)
        {
            if (null == render) return;
            SetGapScale(render.sharedMaterial, scale);
        }

        /// <summary>
        /// Get gap texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Vector2 GetGapOffset(Material mat)
        {
            return GetTextureOffset(mat, _cGapTex);
        }

        /// <summary>
        /// Get gap texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <returns></returns>
        public static Vector2 GetGapOffset(Renderer render)
        {
            if (null == render) return Vector2.zero;
            return GetGapOffset(render.sharedMaterial);
        }

        /// <summary>
        /// Set gap texture offset
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="offset"></param>
        public static void SetGapOffset(Material mat, Vector2 offset)
        {
            SetTextureOffset(mat, _cGapTex, offset);
        }

        /// <summary>
        /// Set gap texture offset
        /// </summary>
        /// <param name="render"></param>
        /// <param name="scale"></param>
        public static void SetGapOffset(Renderer render, Vector2 offset)
        {
            if (null == render) return;
            SetGapOffset(render.sharedMaterial, offset);
        }

        /// <summary>
        /// Repaint gap texture
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="isRepaint"></param>
        public static void RepaintGap(Material mat, bool isRepaint)
        {
            // The flag is stored as a float, 1 or 0, and is written only when the shader has
            // _RepaintGap.
            SetFloat(mat, "_RepaintGap", isRepaint ? 1 : 0);
        }

        /// <summary>
        /// Repaint gap texture
        /// </summary>
        /// <param name="render"></param>
        /// <param name="isPepaint"></param>
        public static void RepaintGap(Renderer render, bool isPepaint)
        {
            if (null == render) return;
            RepaintGap(render.sharedMaterial, isPepaint);
        }
        #endregion

        #region Global Shader Atrribute(走道圖層Shader全域屬性)
        /// <summary>
        /// Global light level, shared by every material. The getter only returns the last value
        /// set, starting at 0.5. The setter sends it on in a different form for the new and old
        /// scene types.
        /// </summary>
        public static float GlobalLightIntensity
        {
            set
            {
                // The stored value is kept as passed in, without the doubling or Lerp used below,
                // so the getter returns the caller's value and not the one sent to the scene.
                _globalLightIntensity = value;
                if (AppConfig.IsNewScene)
                {
                    // In the new-scene path the light goes to the SceneRender component, found by
                    // name under the parent of AppConfig.RoomSceneMeshRoot, at twice the stored
                    // value, and the global _Exposure is forced to 0. For example, value 0.5 gives
                    // the SceneRender 1.0 while _Exposure is 0. If the name lookup or GetComponent
                    // finds nothing, this line throws.
                    SceneRender sr = AppConfig.RoomSceneMeshRoot.parent.Find("SceneRender").GetComponent<SceneRender>();
                    sr.GlobalLightIntensity = value * 2f;
                    // _Exposure is reset to 0 globally so that exposure left over from an
                    // old-scene value does not add to the SceneRender light.
                    Shader.SetGlobalFloat(_cExposure, 0);
                }
                else
                {
                    // In the old-scene path _Exposure is set globally for all shaders at Lerp(0,
                    // 2, value). Lerp clamps value to 0..1, so 0.5 gives 1.0 and anything above 1
                    // gives 2.
                    Shader.SetGlobalFloat(_cExposure, Mathf.Lerp(0f, 2f, value));
                }
            }
            get { return _globalLightIntensity; }
        }

        /// <summary>
        /// Writes the global _Exposure directly, with no Lerp and without changing the stored
        /// GlobalLightIntensity.
        /// </summary>
        public static void SetGlobalLoghtIntensity(float exposure)
        {
            Shader.SetGlobalFloat(_cExposure, exposure);
        }

        /// <summary>
        /// Fixed per-material exposure: 0.5 for mesh materials and 0 otherwise. Unlike the helpers
        /// below, this writes without a HasProperty or null check.
        /// </summary>
        public static void setExposure(Material mat, bool isMesh)
        {
            if (isMesh)
                mat.SetFloat(_cExposure, 0.5f);
            else
                mat.SetFloat(_cExposure, 0f);
        }

        public static float GetExposure(Material mat)
        {
            // Unlike GetFloat below, this does not check for null or for the property.
            return mat.GetFloat(_cExposure);
        }

        /// <summary>
        /// Per-material exposure chosen by scene type: 0.5 in the new scene and 1 in the old one.
        /// </summary>
        public static void setExposure(Material mat)
        {
            if (AppConfig.IsNewScene)
                mat.SetFloat(_cExposure, 0.5f);
            else
                mat.SetFloat(_cExposure, 1f);
        }

        public static void UseDefaultLightIntensity(Material mat, float intensity)
        {
            SetFloat(mat, "_UseDefaultLightIntensity", intensity);
        }

        public static void UseDefaultLightIntensity(Renderer render, float intensity)
        {
            if (null == render)
            {
                return;
            }
            UseDefaultLightIntensity(render.sharedMaterial, intensity);
        }

        public static float GetHighlightIntensity(Material mat)
        {
            return GetFloat(mat, "_HighlightIntensity");
        }

        public static float GetHighlightIntensity(Renderer render)
        {
            if (null == render)
            {
                return 0;
            }
            return GetHighlightIntensity(render.sharedMaterial);
        }

        public static void SetHighlightIntensity(Material mat, float value)
        {
            SetFloat(mat, "_HighlightIntensity", value);
        }

        public static void SetHighlightIntensity(Renderer render, float value)
        {
            if (null == render)
            {
                return;
            }
            SetHighlightIntensity(render.sharedMaterial, value);
        }

        public static Color GetHighlightColor(Material mat)
        {
            return GetColor(mat, "_HighlightColor");
        }

        public static Color GetHighlightColor(Renderer render)
        {
            if (null == render)
            {
                // Black here, while GetColor's default for a material without the property is
                // grey.
                return Color.black;
            }
            return GetHighlightColor(render.sharedMaterial);
        }

        public static void SetHighlightColor(Material mat, Color color)
        {
            SetColor(mat, "_HighlightColor", color);
        }

        public static void SetHighlightColor(Renderer render, Color color)
        {
            if (null == render)
            {
                return;
            }
            SetHighlightColor(render.sharedMaterial, color);
        }

        /// <summary>
        /// Global reflection strength, starting at 1. The getter returns the last value stored,
        /// whichever scene path was used to apply it.
        /// </summary>
        public static float GlobalReflection
        {
            set
            {
                _globalReflection = value;
                // In the new scene the reflection goes to SceneRender as it is, without any
                // scaling. Otherwise it is set as the global _Reflection for all shaders. The same
                // by-name lookup is used as for the light, and it throws if nothing is found.
                if (AppConfig.IsNewScene)
                {
                    SceneRender sr = AppConfig.RoomSceneMeshRoot.parent.Find("SceneRender").GetComponent<SceneRender>();
                    sr.GlobalReflection = _globalReflection;
                }
                else
                {
                    Shader.SetGlobalFloat(_cReflection, value);
                }
            }
            get { return _globalReflection; }
        }
        #endregion

        #region Shader Utility
        public static void SetRotationMatrix(Material mat, string propertyName, float rotation)
        {
            // A null material is silently ignored. There is no HasProperty check here, so the
            // matrix is set even if the shader does not declare it.
            if (mat != null)
            {
                // The rotation is about Z only, so the UVs rotate in plane. The translation is
                // Vector3.one and the scale is 1. The angle itself is not stored, which is why
                // this class has no getter for per-area rotation.
                Quaternion q = Quaternion.Euler(0f, 0f, rotation);
                Matrix4x4 m = Matrix4x4.TRS(Vector3.one, q, Vector3.one);
                mat.SetMatrix(propertyName, m);
            }
        }
        
        /// <summary>
        /// All Get and Set helpers below do nothing on a null material or a missing property.
        /// Getters then return a fixed default: 0 for floats, grey for colours, null for textures,
        /// one for scale, and zero for offset and vector.
        /// </summary>
        public static float GetFloat(Material mat, string propertyName)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                return mat.GetFloat(propertyName);
            }
            return 0f;
        }

        public static void SetFloat(Material mat, string propertyName, float value)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                mat.SetFloat(propertyName, value);
            }
        }

        public static Color GetColor(Material mat, string propertyName)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                return mat.GetColor(propertyName);
            }
            return Color.gray;
        }

        public static void SetColor(Material mat, string propertyName, Color color)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                mat.SetColor(propertyName, color);
            }
        }

        public static Texture GetTexture(Material mat, string propertyName)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                return mat.GetTexture(propertyName);
            }
            return null;
        }

        public static void SetTexture(Material mat, string propertyName, Texture texture)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                mat.SetTexture(propertyName, texture);
            }
        }

        public static Vector2 GetTextureScale(Material mat, string propertyName)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                return mat.GetTextureScale(propertyName);
            }
            // The fallback scale is one rather than zero, so a missing texture property reads as
            // no scaling.
            return Vector2.one;
        }

        public static void SetTextureScale(Material mat, string propertyName, Vector2 scale)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                mat.SetTextureScale(propertyName, scale);
            }
        }

        public static Vector2 GetTextureOffset(Material mat, string propertyName)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                return mat.GetTextureOffset(propertyName);
            }
            return Vector2.zero;
        }

        public static void SetTextureOffset(Material mat, string propertyName, Vector2 offset)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                mat.SetTextureOffset(propertyName, offset);
            }
        }

        public static void SetVector(Material mat, string propertyName, Vector4 vector)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                mat.SetVector(propertyName, vector);
            }
        }

        public static Vector4 GetVector(Material mat, string propertyName)
        {
            if (mat != null && mat.HasProperty(propertyName))
            {
                return mat.GetVector(propertyName);
            }
            return Vector4.zero;
        }
        #endregion
    }
}
