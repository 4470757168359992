/*
 * Lists, clears and creates the panoramas stored on the device. Add spawns a helper GameObject
 * whose only job is to run the capture coroutine. That coroutine renders six square 90-degree
 * views from the main camera's position into one strip six faces wide, one face a frame. It then
 * writes the cover, the strip and info.json into a new numbered folder and destroys the helper.
 * Ids are integers kept as strings, and a new id is one past the largest found on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// The panoramas made on this device, newest first, read from Directory (one folder a panorama).
    /// </summary>
    public static class LocalPanoramaListModel
    {
        /// <summary>
        /// An empty component, so that a static class has something to run coroutines on.
        /// </summary>
        private class Runner : MonoBehaviour
        {
        }

        public static string Directory { get { return Application.persistentDataPath + "/Panorama/"; } }

        public static List<LocalPanoramaModel> GetList()
        {
            List<LocalPanoramaModel> list = new List<LocalPanoramaModel>();
            // A missing folder gives an empty list instead of an exception.
            if (!System.IO.Directory.Exists(Directory)) return list;
            foreach (string dir in System.IO.Directory.GetDirectories(Directory))
                if (File.Exists(dir + "/info.json")) list.Add(FileUtility.LoadObjectFromJsonFile<LocalPanoramaModel>(dir + "/info.json"));
            // Sorting by numeric id, largest first, puts "10" before "2", where a string compare
            // would not; every id must parse as an integer.
            list.Sort((a, b) => int.Parse(b.id).CompareTo(int.Parse(a.id)));
            return list;
        }

        public static void Clear()
        {
            // Removes every panorama folder recursively and forgets the last-opened model too.
            if (System.IO.Directory.Exists(Directory)) System.IO.Directory.Delete(Directory, true);
            LocalPanoramaModel.SetLast(null);
        }

        /// <summary>
        /// Makes a panorama from the room's camera: the snapshot first, then one face a frame (progress up to 1), then
        /// stores it; onDone gets null without a camera.
        /// </summary>
        public static void Add(string title, Action<Texture2D> onSnapshot, Action<float> onProgress, Action<LocalPanoramaModel> onDone)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                onDone(null);
                return;
            }
            Runner runner = new GameObject("PanoramaMaker").AddComponent<Runner>();
            runner.StartCoroutine(_Make(runner.gameObject, camera.transform, title, onSnapshot, onProgress, onDone));
        }

        private static IEnumerator _Make(GameObject maker, Transform eye, string title, Action<Texture2D> onSnapshot, Action<float> onProgress, Action<LocalPanoramaModel> onDone)
        {
            Texture2D cover = null;
            // The snapshot is taken before the helper camera exists, so it shows the normal view.
            ScreenshotUtility.CaptureScreenWithoutUI(tex => cover = tex, true);
            onSnapshot(cover);
            onProgress(0f);
            int size = PanoramaAsset.FaceSize;
            Camera camera = maker.AddComponent<Camera>();
            // A 90-degree field of view at aspect 1 makes each render exactly one cube face, so
            // six of them cover every direction.
            camera.fieldOfView = 90f;
            camera.aspect = 1f;
            camera.transform.position = eye.position;
            RenderTexture rt = new RenderTexture(size, size, 24);
            // Face i fills columns i*size to (i+1)*size; a size of 512 gives a 3072 by 512 strip.
            Texture2D faces = new Texture2D(size * 6, size);
            // Front, right, back and left by yaw, then pitch -90 looking up and 90 looking down.
            Vector3[] angles = { new Vector3(0, 0, 0), new Vector3(0, 90, 0), new Vector3(0, 180, 0), new Vector3(0, 270, 0), new Vector3(-90, 0, 0), new Vector3(90, 0, 0) };
            for (int i = 0; i < angles.Length; i++)
            {
                // Waiting a frame before each face spreads the six renders over six frames.
                yield return null;
                camera.transform.eulerAngles = angles[i];
                camera.targetTexture = rt;
                camera.Render();
                // ReadPixels reads from the active render texture, so it is set just for the copy
                // and reset after.
                RenderTexture.active = rt;
                faces.ReadPixels(new Rect(0, 0, size, size), i * size, 0);
                RenderTexture.active = null;
                // Progress counts seven steps, six faces and the save: after the third face it
                // reports 3/7, about 0.43, and the save ends at 1.
                onProgress((i + 1) / 7f);
            }
            rt.Release();
            yield return null;
            int id = 1;
            // The first panorama gets id 1; with ids 1, 2 and 5 on disk the new one gets 6.
            foreach (LocalPanoramaModel m in GetList()) id = Math.Max(id, int.Parse(m.id) + 1);
            LocalPanoramaModel model = new LocalPanoramaModel { id = id.ToString(), name = title, time = DateTime.Now.ToString("yyyy-MM-dd") };
            // Only the main product's id is stored.
            if (PavingManager.ProductItem_Main != null) model.goods_ids = PavingManager.ProductItem_Main.id;
            System.IO.Directory.CreateDirectory(model.Folder);
            // Without a cover, a blank texture half as tall as a face is saved in its place.
            File.WriteAllBytes(model.Folder + "picture.png", (cover ?? new Texture2D(size, size / 2)).EncodeToPNG());
            File.WriteAllBytes(model.Folder + "pano.png", faces.EncodeToPNG());
            model.Save();
            // Destroy takes effect at the end of the frame, so the progress and done callbacks
            // below still run.
            UnityEngine.Object.Destroy(maker);
            onProgress(1f);
            onDone(model);
        }
    }
}
