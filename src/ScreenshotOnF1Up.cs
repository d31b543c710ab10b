/*
 * Saves a screenshot when F1 is released after being pressed. A coroutine waits for the frame to
 * finish, reads the screen into a texture and writes it as a timestamped PNG in an SS folder under
 * Application.dataPath.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;

public class ScreenshotOnF1Up : MonoBehaviour
{
    /// <summary>
    /// A release only counts after this component has seen the press, so a lone key-up does
    /// nothing.
    /// </summary>
    private bool isF1Pressed = false;

    void Update()
    {
        // F1キーが押されたら「押した状態」を記録する
        if (Input.GetKeyDown(KeyCode.F1))
        {
            isF1Pressed = true;
        }
        // F1キーが離されたら「離した瞬間」にスクショ処理を呼ぶ
        if (Input.GetKeyUp(KeyCode.F1) && isF1Pressed)
        {
            isF1Pressed = false;
            StartCoroutine(CaptureAndSave());
        }
    }

    IEnumerator CaptureAndSave()
    {
        // 現在の描画が完了するまで待つ
        yield return new WaitForEndOfFrame();

        // スクリーンキャプチャを取得
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render target, which holds the finished image only
        // after the end-of-frame wait above.
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        // 現在日時で「Screenshot_2025-08-23_22-15-30.png」を生成
        string timestamp = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
        string fileName = "Screenshot_" + timestamp + ".png";

        // Application.dataPath 配下に "SS" フォルダを作成して保存
        string saveDir = Path.Combine(Application.dataPath, "SS");
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }

        string filePath = Path.Combine(saveDir, fileName);

        // PNG 形式で書き出し
        byte[] bytes = screenTexture.EncodeToPNG();
        File.WriteAllBytes(filePath, bytes);
        Debug.Log("スクショ保存完了！ → " + filePath);

        // メモリの解放（不要になったTextureを削除）
        Destroy(screenTexture);
    }
}
