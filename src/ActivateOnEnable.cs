/*
 * On start, waits for the end of the frame, then triggers the assigned tween's open-close
 * animation once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ActivateOnEnable : MonoBehaviour {

	public EasyTween EasyTweenStart;

	IEnumerator Start () {
		yield return new WaitForEndOfFrame();

		EasyTweenStart.OpenCloseObjectAnimation();
	}
}
