/*
 * Holds the gacha cards as a ScriptableObject: named sheets, each with card rows giving a number,
 * image and thumbnail paths under Resources, a message and a rarity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ガチャエクセル（エクセルから作るScriptableObject）
/// </summary>
public class GatyaData : ScriptableObject
{
    // シート（言語別）
    public List<Sheet> sheets = new List<Sheet>();

    [Serializable]
    public class Sheet
    {
        public string name;
        public List<Param> list = new List<Param>();
    }

    [Serializable]
    public class Param
    {
        /// <summary>
        /// GatyaWindow uses No as an index into GameData.gatyaArray.
        /// </summary>
        public int No;                      // 番号
        public string Image;                // 画像（Resources）
        public string Thumbnail;            // サムネイル（Resources）
        public string Message;              // メッセージ
        public int Rarity;                  // レア度（RANK）
    }
}                       // クラス終了
