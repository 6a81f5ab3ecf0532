// Stand-in for the UniGif plug-in: decodes a GIF into one Texture2D per frame (SkiaSharp does the decoding).
using System;
using System.Collections;
using System.Collections.Generic;
using SkiaSharp;
using UnityEngine;

public static class UniGif
{
    public class GifTexture
    {
        public Texture2D m_texture2d;
        public float m_delaySec;
    }

    public static IEnumerator GetTextureListCoroutine(byte[] bytes, Action<List<GifTexture>, int, int, int> callback)
    {
        var list = new List<GifTexture>();
        int loop = 0, width = 0, height = 0;
        using (var data = SKData.CreateCopy(bytes))
        using (var codec = SKCodec.Create(data) ?? throw new ArgumentException("UniGif: not a decodable image"))
        {
            var info = codec.Info.WithColorType(SKColorType.Rgba8888).WithAlphaType(SKAlphaType.Premul);
            width = info.Width; height = info.Height; loop = codec.RepetitionCount;
            var frames = codec.FrameInfo;
            int count = Math.Max(1, codec.FrameCount);
            using var bitmap = new SKBitmap(info);
            for (int i = 0; i < count; i++)
            {
                codec.GetPixels(info, bitmap.GetPixels(), new SKCodecOptions(i));
                // The decoded pixels are never copied. Each frame is an empty Texture2D of the
                // GIF's size, unlike UniGif, whose textures hold the frame image.
                list.Add(new GifTexture
                {
                    m_texture2d = new Texture2D(width, height) { name = "frame " + i },
                    m_delaySec = i < frames.Length ? frames[i].Duration / 1000f : 0,
                });
            }
        }
        yield return null;
        callback(list, loop, width, height);
    }
}
