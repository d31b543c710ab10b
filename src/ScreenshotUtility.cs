/*
 * Captures the rendered game screen into an RGB texture, encodes it as PNG and writes it without
 * blocking to an "SS" folder under the application's data path. The file name is an optional
 * prefix plus a timestamp to the second. The method is async void, so callers cannot await it, and
 * the texture is destroyed only after the write finishes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

public static class ScreenshotUtility
{
    /// <summary>
    /// 現在のゲーム画面をスクショして保存する
    /// </summary>
    /// <param name="customName">保存ファイル名（省略可）</param>
    public static async void CaptureAsync(string customName = null)
    {
        // Reading before the end of the frame could capture a half-drawn image, because ReadPixels
        // copies whatever the current render target holds.
        await Awaitable.EndOfFrameAsync(); // 描画が終わるフレームの終わりまで待つ
        // 保存用テクスチャを作成
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();

        // 保存ファイル名を決定
        string timestamp = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
        // A null or empty prefix falls back to "Screenshot". Two captures with the same prefix in
        // the same second produce the same path, so the later write replaces the earlier file.
        string fileName = string.IsNullOrEmpty(customName) ? "Screenshot_" + timestamp + ".png" : customName + "_" + timestamp + ".png";

        // 保存先ディレクトリ（Assets内 "SS" フォルダ）
        string directoryPath = Path.Combine(Application.dataPath, "SS");
        Directory.CreateDirectory(directoryPath);

        string filePath = Path.Combine(directoryPath, fileName);

        // PNG形式で保存
        var pngData = screenshot.EncodeToPNG();

        await File.WriteAllBytesAsync(filePath, pngData);

        Debug.Log($"スクショ保存完了 → {filePath}");


        // メモリ解放
        UnityEngine.Object.Destroy(screenshot);
    }
}
