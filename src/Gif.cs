/*
 * Animates the attached RawImage with a GIF: Start reads the .gif named after the current texture
 * from the Image/Enemy data folder and hands its bytes to UniGif's decoding coroutine, whose
 * callback stores the frames for Update to cycle through.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class Gif : MonoBehaviour
{
    private RawImage image;
    private List<UniGif.GifTexture> textureList;
    /// <summary>
    /// Stays -1 until LoadGifHandler runs, so Update does nothing until frames exist.
    /// </summary>
    int index = -1;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<RawImage>();
        Stream s = new FileStream(Application.dataPath + "/Image/Enemy/" + image.texture.name + ".gif", FileMode.Open, FileAccess.Read);
        byte[] data = new byte[s.Length];
        s.Read(data, 0, (int)s.Length);
        s.Close();
        StartCoroutine(UniGif.GetTextureListCoroutine(data, LoadGifHandler));
    }

    void LoadGifHandler(List<UniGif.GifTexture> list, int count, int width, int height)
    {
        textureList = list;
        index = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (index == -1) return;
        timer += Time.deltaTime;
        if (timer >= 0.1f)
        {
            timer = 0;
            // Shows the current frame, then advances; with 3 frames the index runs 0, 1, 2 and
            // wraps back to 0.
            image.texture = textureList[index++].m_texture2d;
            if (index >= textureList.Count) index = 0;
        }
    }
}
