/*
 * Static helpers that produce new RGBA32 textures by reading and writing pixels on the CPU, either
 * clearing a bevel corner or rescaling with one of three filters. They also save textures as PNG
 * files or load PNG files as sprites. Both texture builders read every source pixel, so the source
 * must have CPU-readable pixel data, and both call Apply before returning so the written pixels
 * are uploaded. LoadPNG passes its texture to TextureToSprite, which turns a missing file into a
 * null sprite.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class TextureTools {

    private static readonly string WHITE_TEXTURES_PATH = "/UI/Source/WhiteTextures/";
    private static readonly string RESIZED_TEXTURES_PATH = "/UI/Source/ResizedTextures/";

    public enum ImageFilterMode {
        Nearest,
        Bilinear,
        Average
    }

    /// <summary>
    /// Copies the source and clears a right-angled triangle in the top-right corner, since y grows
    /// upward in Unity textures. Example for 100x100 at 0.75: cutEdgePixels is 75, so pixel (90,
    /// 95) is cleared because 15 &gt; 5, while (90, 50) is kept because 15 &gt; 50 is false.
    /// </summary>
    public static Texture2D RemoveBevelEdgeUpperRightRuntime(Texture2D pSource, float pCutEdgeAtXAmountNormalized = 0.75f) {
        if (pCutEdgeAtXAmountNormalized >= 1f) {
            Debug.LogWarning("Nothing to cut at pCutEdgeAtXAmountNormalized >= 1");
            return null;
        }

        int cutEdgePixels = Mathf.RoundToInt(pSource.width * pCutEdgeAtXAmountNormalized);

        Texture2D t = new Texture2D(pSource.width, pSource.height, TextureFormat.RGBA32, false);
        for (int x = 0; x < pSource.width; x++) {
            for (int y = 0; y < pSource.height; y++) {
                if (x <= cutEdgePixels) {
                    // Unchanged stuff
                    t.SetPixel(x, y, pSource.GetPixel(x, y));
                } else if ((x - cutEdgePixels) > (pSource.height - y)) {
                    // Upper Right
                    t.SetPixel(x, y, Color.clear);
                } else {
                    t.SetPixel(x, y, pSource.GetPixel(x, y));
                }
            }
        }

        t.Apply();
        return t;
    }

    /// <summary>
    /// Maps each destination pixel to source coordinates scaled by the size ratio and samples
    /// there. Example: 200x100 at scale 0.5 gives 100x50 and a pixel size of 2x2, and destination
    /// column 10 maps to source x 20.
    /// </summary>
    public static Texture2D ResizeTexture(Texture2D pSource, ImageFilterMode pFilterMode, float pScale) {
        //*** Variables
        int i;

        //*** Get All the source pixels
        Color[] aSourceColor = pSource.GetPixels(0);
        Vector2 vSourceSize = new Vector2((float) pSource.width, (float) pSource.height);

        //*** Calculate New Size
        float xWidth = Mathf.RoundToInt(pSource.width * pScale);
        float xHeight = Mathf.RoundToInt(pSource.height * pScale);

        //*** Make New
        Texture2D oNewTex = new Texture2D((int) xWidth, (int) xHeight, TextureFormat.RGBA32, false);

        //*** Make destination array
        int xLength = (int) xWidth * (int) xHeight;
        Color[] aColor = new Color[xLength];

        Vector2 vPixelSize = new Vector2(vSourceSize.x / xWidth, vSourceSize.y / xHeight);

        //*** Loop through destination pixels and process
        Vector2 vCenter;
        vCenter = new Vector2();
        // GetPixels returns rows from the bottom up, left to right, so i walks destination pixels
        // in the same row-major order that SetPixels expects at the end.
        for (i = 0; i < xLength; i++) {
            //*** Figure out x&y
            float xX = i % xWidth;
            // xWidth is a float, so i / xWidth is a float division and needs Floor to give the row
            // number.
            float xY = Mathf.Floor(i / xWidth);

            //*** Calculate Center
            vCenter.x = (xX / xWidth) * vSourceSize.x;
            vCenter.y = (xY / xHeight) * vSourceSize.y;

            //*** Do Based on mode
            //*** Nearest neighbour (testing)
            if (pFilterMode == ImageFilterMode.Nearest) {
                //*** Nearest neighbour (testing)
                vCenter.x = Mathf.Min(Mathf.Round(vCenter.x), vSourceSize.x - 1);
                vCenter.y = Mathf.Min(Mathf.Round(vCenter.y), vSourceSize.y - 1);

                //*** Calculate source index
                int xSourceIndex = (int) ((vCenter.y * vSourceSize.x) + vCenter.x);

                //*** Copy Pixel
                aColor[i] = aSourceColor[xSourceIndex];
            }
            //*** Bilinear
            else if (pFilterMode == ImageFilterMode.Bilinear) {
                //*** Get Ratios
                float xRatioX = vCenter.x - Mathf.Floor(vCenter.x);
                float xRatioY = vCenter.y - Mathf.Floor(vCenter.y);

                //*** Get Pixel index's
                int xIndexTL = (int) ((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Floor(vCenter.x));
                // Ceil is clamped to the last column or row, so edge pixels use themselves as the
                // far neighbour.
                int xIndexTR = (int) ((Mathf.Floor(vCenter.y) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));
                int xIndexBL = (int) ((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Floor(vCenter.x));
                int xIndexBR = (int) ((Mathf.Min(Mathf.Ceil(vCenter.y), vSourceSize.y - 1) * vSourceSize.x) + Mathf.Min(Mathf.Ceil(vCenter.x), vSourceSize.x - 1));

                //*** Calculate Color
                aColor[i] = Color.Lerp(
                    Color.Lerp(aSourceColor[xIndexTL], aSourceColor[xIndexTR], xRatioX),
                    Color.Lerp(aSourceColor[xIndexBL], aSourceColor[xIndexBR], xRatioX),
                    xRatioY
                );
            }

            //*** Average
            else if (pFilterMode == ImageFilterMode.Average) {
                //*** Calculate grid around point
                int xXFrom = (int) Mathf.Max(Mathf.Floor(vCenter.x - (vPixelSize.x * 0.5f)), 0);
                int xXTo = (int) Mathf.Min(Mathf.Ceil(vCenter.x + (vPixelSize.x * 0.5f)), vSourceSize.x);
                int xYFrom = (int) Mathf.Max(Mathf.Floor(vCenter.y - (vPixelSize.y * 0.5f)), 0);
                int xYTo = (int) Mathf.Min(Mathf.Ceil(vCenter.y + (vPixelSize.y * 0.5f)), vSourceSize.y);

                //*** Loop and accumulate
                Color oColorTotal = new Color();
                float xColorCount = 0;
                for (int y = xYFrom; y < xYTo; y++) {
                    for (int x = xXFrom; x < xXTo; x++) {
                        //*** Get Color
                        oColorTotal += aSourceColor[(int) (y * vSourceSize.x + x)];

                        //*** Sum
                        ++xColorCount;
                    }
                }

                //*** Average Color
                aColor[i] = oColorTotal / xColorCount;
            }
        }

        //*** Set Pixels
        oNewTex.SetPixels(aColor);
        oNewTex.Apply();

        //*** Return
        return oNewTex;
    }

    public static void SaveTextureToFile(Texture2D tex, string path) {
        byte[] bytes = tex.EncodeToPNG();
        // File.WriteAllBytes replaces any existing file at path.
        File.WriteAllBytes(path, bytes);
    }

    public static Sprite LoadPNG(string filePath) {
        Texture2D tex = null;
        if (File.Exists(filePath)) {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2, TextureFormat.DXT5, false); //The 2,2 could be anything above 1 
            // LoadImage replaces the placeholder size and format with those of the decoded image.
            tex.LoadImage(fileData);
        }
        return TextureToSprite(tex);
    }

    public static Sprite TextureToSprite(Texture2D tex) {
        if (tex == null) {
            return null;
        }
        Rect myRect = new Rect(0, 0, tex.width, tex.height);
        // The sprite covers the whole texture, pivots at its centre and uses 100 pixels per unit.
        return Sprite.Create(tex, myRect, new Vector2(0.5f, 0.5f), 100);
    }
}
