using System;
using UnityEngine;

namespace com.sytelor
{
    public static class PavingFactory
    {
        public static void YX(Material mat, TextureInfo mask, TextureInfo gap, TextureInfo main, TextureInfo red, TextureInfo green, TextureInfo blue, Transform mesh)
        {
            throw new NotImplementedException("job 8");
        }

        public static void QD(Material mat, TextureInfo mask, TextureInfo gap, TextureInfo main, TextureInfo red, TextureInfo green, TextureInfo blue, Transform mesh)
        {
            throw new NotImplementedException("job 8");
        }
    }
}
