/*
 * One gallery tile. SetItemData stores the item and shows its thumbnail. A tap plays a sound and
 * opens a detail popup, placed under the Popup-tagged object and filled with that item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ZukanItemBtn : MonoBehaviour
{

		public GameObject popup;//詳細画面

		private GatyaData.Param itemData;


		void Awake ()
		{

		}

		public void SetItemData (GatyaData.Param param)
		{
				this.itemData = param;
				GetComponent<Image> ().sprite = Resources.Load<Sprite> (param.Thumbnail);
		}

		public void CreatePopup ()
		{
				SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.POPUP);
				GameObject wd = Instantiate (popup);
				wd.transform.SetParent (GameObject.FindGameObjectWithTag ("Popup").transform, false);
				// Greyed tiles never get SetItemData, but their Button is disabled, so they never
				// reach here.
				wd.GetComponent<GatyaDataPopup> ().SetGatyaData (itemData);
		}
}
