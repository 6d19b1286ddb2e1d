/*
 * Each time the object is enabled, it turns off every entry in blocks and turns on exactly one
 * chosen at random, then turns on all permanent blocks. Empty arrays are skipped.
 */
using UnityEngine;

public class BlockRandomizer : MonoBehaviour {

	public GameObject[] blocks;
	public GameObject[] permanentBlocks;

	void OnEnable(){
		RandomizeBlocks ();
		ActivatePermanentBlocks ();
	}

	void RandomizeBlocks(){
		if (blocks.Length > 0) {
			foreach (GameObject eachBlock in blocks) {
				eachBlock.SetActive (false);
			}
			blocks [Random.Range (0, blocks.Length)].SetActive (true);
		}
	}

	void ActivatePermanentBlocks(){
		if (permanentBlocks.Length > 0) {
			foreach (GameObject eachBlock in permanentBlocks) {
				eachBlock.SetActive (true);
			}
		} 
	}
}
