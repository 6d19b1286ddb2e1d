/*
 * Switches between the normal and ultra plane sets, with the instance found in the scene on first
 * use. Each method deactivates one set before activating the other.
 */
using UnityEngine;

public class PlaneSwapper : MonoBehaviour {

	public GameObject planeSet;
	public GameObject ultraSet;

	private static PlaneSwapper _instance;

	public static PlaneSwapper Instance{
		get{
			if(_instance == null)
			_instance = FindObjectOfType(typeof(PlaneSwapper)) as PlaneSwapper;
			return _instance;
		}
	}

	public void ShowUltraSet(){
		planeSet.SetActive(false);
		ultraSet.SetActive(true);
	}

	public void ShowPlaneSet(){
		ultraSet.SetActive(false);
		planeSet.SetActive(true);
	}
}
