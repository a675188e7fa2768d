/*
 * Food window. On creation it parents itself under PopupPlace and shows the food left. Feeding
 * the cat spends one meal of food for one more draw; with the most draws held already it opens
 * the GatyaMax popup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class GohanWindow : MonoBehaviour
{
		public GameObject gatyaMax;             // 回せる回数最大のポップアップ
		public Text taskTxt;                    // ごはん残量

		private GameData gameData;
		private GameManager gameManager;

		void Awake ()
		{
				this.name = "GohanWindow";
				this.transform.SetParent (GameObject.Find ("PopupPlace").transform, false);
				gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData> ();
				gameManager = GameObject.Find ("Canvas").GetComponent<GameManager> ();
				RefreshView ();
		}

		void Start ()
		{
				gameManager.wtap_flg = false;
		}

		/// <summary>
		/// ごはんをあげる
		/// </summary>
		public void OnClickFeed ()
		{
				if (gameData.gatyaCount >= Constant.GATYA_MAX) {
						// 回せる回数が最大
						Instantiate (gatyaMax);
						return;
				}
				if (gameData.taskCount < Constant.GOHAN_COST) {
						// ごはんが足りない
						SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
						return;
				}

				gameData.taskCount -= Constant.GOHAN_COST;
				gameData.gatyaCount++;
				gameData.Save ();
				gameManager.RefreshGatyaCount ();
				SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.CAT);
				RefreshView ();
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
				taskTxt.text = gameData.taskCount.ToString ();
		}
}
