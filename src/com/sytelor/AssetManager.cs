/*
 * Fills the disk cache ahead of use. First it walks the product list; for each goods_use not seen
 * before it reads that use's paving categories, and for each category id not seen before it reads
 * that category's paving types. Every image it meets becomes a deferred load. Only after the whole
 * walk does it run the loads, one at a time. Each server list call is turned into a wait by
 * polling a local variable once a frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Downloads every product picture (list and paving sizes) and every laying pattern image (thumbnail, mask,
    /// the three grout images) into the cache, one after another; ProgressCallback gets the share done, 1 at the end.
    /// </summary>
    public class AssetManager : Singleton<AssetManager>
    {
        public Action<float> ProgressCallback { get; set; }

        public void DownloadAllProductsAndPavings()
        {
            StartCoroutine(_DownloadAll());
        }

        private IEnumerator _DownloadAll()
        {
            List<GoodsListItem> goods = null;
            // Empty search and category ask for the whole list; ModelManager.List always calls
            // back with a non-null list, empty on failure, so this wait and the ones below end.
            ModelManager.OnGetGoodsList(AppConfig.IsLogined, list => goods = list, string.Empty, string.Empty, true);
            while (goods == null) yield return null;

            var loads = new List<Action<Action<Texture2D>>>();
            var uses = new List<string>();
            var categories = new List<string>();
            foreach (GoodsListItem good in goods)
            {
                loads.Add(good.GetPicture_512);
                loads.Add(callback => good.GetPicture_1024(callback, 0));
                // Products that share a use share its categories, so those are fetched once per
                // use; categories found under several uses are fetched once by id.
                if (uses.Contains(good.goods_use)) continue;
                uses.Add(good.goods_use);
                List<PavingCategoryItem> categoryList = null;
                ModelManager.OnGetPavingCategoryByGoodUse(good, list => categoryList = list);
                while (categoryList == null) yield return null;
                foreach (PavingCategoryItem category in categoryList)
                {
                    if (categories.Contains(category.id)) continue;
                    categories.Add(category.id);
                    List<PavingTypeItem> types = null;
                    ModelManager.OnGetPavingTypeByProductType(category, list => types = list);
                    while (types == null) yield return null;
                    foreach (PavingTypeItem type in types)
                    {
                        loads.Add(callback => type.GetImage(callback, PavingType.Thumbnail, 1));
                        loads.Add(callback => type.GetImage(callback, PavingType.Mask, 1));
                        for (int gapType = 1; gapType <= 3; gapType++)
                        {
                            // A for-loop variable is shared by every lambda made in the loop, and
                            // these run after the loop ends, so without this copy all three would
                            // see 4 instead of 1, 2 and 3.
                            int gap = gapType;
                            loads.Add(callback => type.GetImage(callback, PavingType.Gap, gap));
                        }
                    }
                }
            }

            for (int i = 0; i < loads.Count; i++)
            {
                bool done = false;
                loads[i](tex => done = true);
                while (!done) yield return null;
                // Float division: with 8 loads, the third reports 3/8 = 0.375 and the last reports
                // exactly 1.
                if (ProgressCallback != null) ProgressCallback((i + 1f) / loads.Count);
            }
            if (loads.Count == 0 && ProgressCallback != null) ProgressCallback(1f);
        }
    }
}
