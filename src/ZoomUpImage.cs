/*
 * Shows an enlarged item image over the detail popup. Start parents it under the GatyaDataPopup
 * object and sets it to zero scale with a transparent filter. SetZoomupImage loads the sprite,
 * then grows the panel and fades the dimming filter in. CloseWindow plays a sound and runs the
 * same tweens in reverse over 0.3 s, then destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZoomUpImage : MonoBehaviour
{
		public GameObject popUpBase;
		public Image filter;
		public Image gatyaImg;

		// Use this for initialization
		void Start ()
		{
				this.name = "GatyaDataPopupZoom";
				this.transform.SetParent (GameObject.Find ("GatyaDataPopup").transform, false);
				popUpBase.transform.localScale = new Vector3 (0, 0, 0);
				filter.color = new Color (1, 1, 1, 0);
		}

		public void SetZoomupImage (string imgName)
		{
				//自身の画像を変更
				gatyaImg.sprite = Resources.Load<Sprite> (imgName);

				Hashtable hash = new Hashtable ();
				hash.Add ("x", 1f);
				hash.Add ("y", 1f);
				hash.Add ("time", 0.3f);
				hash.Add ("easetype", iTween.EaseType.easeOutBack);
				// Grows popUpBase from its zero start scale to full size over 0.3 s, overshooting
				// slightly before settling.
				iTween.ScaleTo (popUpBase, hash);

				Hashtable filterHash = new Hashtable ();
				filterHash.Add ("from", 0f);
				filterHash.Add ("to", 0.39f);
				filterHash.Add ("time", 0.3f);
				filterHash.Add ("onupdate", "TransparentFilter");
				// Each frame, iTween passes a value rising from 0 to 0.39 to TransparentFilter on
				// this object, so the filter darkens in step with the zoom.
				iTween.ValueTo (this.gameObject, filterHash);
		}


		public void CloseWindow ()
		{
				SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.POPUP);		
				StartCoroutine (ClosePopup ());
		}

		private IEnumerator ClosePopup ()
		{
				Hashtable hash = new Hashtable ();
				hash.Add ("x", 0f);
				hash.Add ("y", 0f);
				hash.Add ("time", 0.3f);
				hash.Add ("easetype", iTween.EaseType.easeInBack);
				iTween.ScaleTo (popUpBase, hash);

				Hashtable filterHash = new Hashtable ();
				filterHash.Add ("from", 0.39f);
				filterHash.Add ("to", 0f);
				filterHash.Add ("time", 0.3f);
				filterHash.Add ("onupdate", "TransparentFilter");
				iTween.ValueTo (this.gameObject, filterHash);
		
				// Matches the 0.3 s tweens, so the object is destroyed only after the shrink and
				// fade have finished.
				yield return new WaitForSeconds (.3f);

				Destroy (this.gameObject);
		}

		/// <summary>
		/// Reached only through the iTween "onupdate" name, so renaming it stops the fades.
		/// </summary>
		private void TransparentFilter (float alpha)
		{
				filter.color = new Color (1, 1, 1, alpha);
		}
		
}
