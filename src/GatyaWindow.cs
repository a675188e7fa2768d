/*
 * Gacha window. On creation it parents itself under PopupPlace and gets the data components from
 * the GameData-tagged object. A tap on its Body draws one card: it spends a draw, picks a rarity
 * and a card of it, counts the card and saves, then shows the card in a detail popup after the
 * capsule comes out. With no draws left it opens the GatyaCountError popup instead.
 */
using UnityEngine;
using System.Collections;

public class GatyaWindow : MonoBehaviour
{
		public GameObject gatyaDataPopup;       // 結果ポップアップ
		public GameObject gatyaCountError;      // 回せない時のポップアップ

		// レア度ごとの出現率（%）: NORMAL, RARE, SUPER_RARE, ULTRA_RARE の順
		private static readonly int[] rarityRates = { 60, 25, 12, 3 };

		private GameData gameData;
		private GatyaDataController gatyaDataController;
		private GameManager gameManager;

		void Awake ()
		{
				this.name = "GatyaWindow";
				this.transform.SetParent (GameObject.Find ("PopupPlace").transform, false);
				GameObject dataObj = GameObject.FindGameObjectWithTag ("GameData");
				gameData = dataObj.GetComponent<GameData> ();
				gatyaDataController = dataObj.GetComponent<GatyaDataController> ();
				gameManager = GameObject.Find ("Canvas").GetComponent<GameManager> ();
				RefreshView ();
		}

		void Start ()
		{
				gameManager.wtap_flg = false;
		}

		/// <summary>
		/// ガチャを回す
		/// </summary>
		public void OnClickGatya ()
		{
				if (gameManager.gatyaFlg) return;

				if (gameData.gatyaCount <= 0) {
						// 回せない
						Instantiate (gatyaCountError);
						return;
				}

				gameManager.gatyaFlg = true;
				gameData.gatyaCount--;

				GatyaData.Param param = gatyaDataController.GetGatyaResult (GetRarity ());
				if (gameData.gatyaArray [param.No] >= 1) {
						// 重複
						gameData.gatyaDuplication++;
				}
				gameData.gatyaArray [param.No]++;
				gameData.Save ();
				gameManager.RefreshGatyaCount ();

				SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.GACYA);
				// GatyaDataPopup sets the BGM back to 0.4 when it closes.
				SoundManager.Instance.volume.BGM = 0.1f;
				StartCoroutine (ShowResult (param));
		}

		/// <summary>
		/// レア度の抽選
		/// </summary>
		private int GetRarity ()
		{
				int value = Random.Range (0, 100);
				for (int rarity = RANK.NORMAL; rarity < RANK.ULTRA_RARE; rarity++) {
						value -= rarityRates [rarity];
						if (value < 0) {
								return rarity;
						}
				}
				return RANK.ULTRA_RARE;
		}

		/// <summary>
		/// カプセルが出てから結果を表示
		/// </summary>
		IEnumerator ShowResult (GatyaData.Param param)
		{
				yield return new WaitForSeconds (1.5f);
				GameObject popup = Instantiate (gatyaDataPopup);
				popup.transform.SetParent (GameObject.FindGameObjectWithTag ("Popup").transform, false);
				popup.GetComponent<GatyaDataPopup> ().SetGatyaData (param);
				gameManager.gatyaFlg = false;
		}

		public void CloseWindow ()
		{
				SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
				Destroy (this.gameObject);
		}

		public void RefreshView ()
		{
				this.gameObject.SetActive (false);
				this.gameObject.SetActive (true);
		}
}
