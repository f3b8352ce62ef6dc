/*
 * Initializes the ad manager singleton as soon as this component wakes.
 */
using UnityEngine;

public class TestAdScript : MonoBehaviour
{
	void Awake()
	{
		jp.co.lanvivia.melvazo.ad.AdManagerScript.Instance.Initialize();
	}
}
