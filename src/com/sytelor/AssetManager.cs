using System;

namespace com.sytelor
{
    public class AssetManager : Singleton<AssetManager>
    {
        public Action<float> ProgressCallback { get; set; }

        public void DownloadAllProductsAndPavings()
        {
            throw new NotImplementedException("job 17");
        }
    }
}
