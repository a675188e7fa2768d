/*
 * Gallery window. On creation it parents itself under PopupPlace and gets the data components from
 * the GameData-tagged object. It then shows an interstitial ad and fills the normal tab. Each tab
 * tap replaces the tiles with one rarity list. Items the player owns show their thumbnail; the
 * rest are greyed out and disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ZukanWindow : MonoBehaviour
{
		public GameObject itemBtn;
		public Transform itemPlace;
		public Image tabBottom;
		//タブ切り替え時の色
		public Color[] tabBottomColors;
		//ギャラのデータ
		private GameData gameData;
		private GatyaDataController gatyaDataController;

		/// <summary>
		/// Runs before Start, so gameData and gatyaDataController are ready when Start fills the
		/// first tab.
		/// </summary>
		void Awake ()
		{
				this.name = "ZukanWindow";
				this.transform.SetParent (GameObject.Find ("PopupPlace").transform, false);
				GameObject dataObj = GameObject.FindGameObjectWithTag ("GameData");
				gameData = dataObj.GetComponent<GameData> ();
				gatyaDataController = dataObj.GetComponent<GatyaDataController> ();
				RefreshView ();
		}

		void Start ()
		{
				GameObject.Find ("AdManager").GetComponent<AdmobManager> ().ShowInterstitial ();
				CreateNormalData ();
				GameObject.Find ("Canvas").GetComponent<GameManager> ().wtap_flg = false;
		}

		public void OnClickTab (int tabNo)
		{
				SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);	
				// Tabs 0 to 3 pick both the rarity list and the same index in tabBottomColors, so
				// that array needs four entries. Other numbers change nothing.
				switch (tabNo) {
				case 0:
						CreateNormalData ();		
						break;
				case 1:
						CreateRareData ();		
						break;
				case 2:
						CreateSuperRareData ();		
						break;
				case 3:
						CreateUltraRareData ();		
						break;
				default:
						break;
				}
				
		}

		public void CreateNormalData ()
		{
				tabBottom.color = tabBottomColors [0];
				DeleteItems ();
				CreateData (gatyaDataController.normalGatyaList);
		}

		public void CreateRareData ()
		{
				tabBottom.color = tabBottomColors [1];
				DeleteItems ();
				CreateData (gatyaDataController.rareGatyaList);
		}

		public void CreateSuperRareData ()
		{
				tabBottom.color = tabBottomColors [2];
				DeleteItems ();
				CreateData (gatyaDataController.superRareGatyaList);
		}

		public void CreateUltraRareData ()
		{
				tabBottom.color = tabBottomColors [3];
				DeleteItems ();
				CreateData (gatyaDataController.ultraRareGatyaList);
		}

		/// <summary>
		/// Tiles are found only by the ZukanItem tag, so the tile prefab must carry it. Destroy
		/// waits until the end of the frame, so old tiles remain briefly while new ones are added.
		/// </summary>
		private void DeleteItems ()
		{
				GameObject[] zukanItems = GameObject.FindGameObjectsWithTag ("ZukanItem");
				foreach (GameObject item in zukanItems) {
						Destroy (item);
				}	
		}

		private void CreateData (ArrayList list)
		{
				GameObject scrollbar = GameObject.Find ("Scrollbar");
				// Sets the scrollbar back to 1 each time a tab is built.
				scrollbar.GetComponent<Scrollbar> ().value = 1;
				for (int i = 0; i < list.Count; i++) {
						GatyaData.Param gatyaData = (GatyaData.Param)list [i];
						GameObject btn = Instantiate (itemBtn);
						btn.transform.SetParent (itemPlace, false);
						// Pads the number to three digits; for example, No 7 becomes "007".
						btn.name = gatyaData.No.ToString ("000");
						//ゲットしているアイテムは画像、未取得アイテムは黒
						if (gameData.gatyaArray [gatyaData.No] >= 1) {
								btn.GetComponent<ZukanItemBtn> ().SetItemData (gatyaData);
						} else {
								// A disabled tile keeps the prefab sprite at half brightness and
								// never gets item data.
								btn.GetComponent<Button> ().enabled = false;
								btn.GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f);
						}

				}
		}

		public void CloseWindow ()
		{
				SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);	
				Destroy (this.gameObject);
		}

		public void RefreshView ()
		{
				// Switching off and on again runs OnDisable and OnEnable on this object and its
				// children.
				this.gameObject.SetActive (false);
				this.gameObject.SetActive (true);
		}
	
}
