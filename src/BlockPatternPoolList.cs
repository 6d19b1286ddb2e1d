/*
 * Holds one multiplier level's pattern Transforms, from which BlockPatternManager picks at random.
 */
using UnityEngine;

public class BlockPatternPoolList : MonoBehaviour
{
		public Transform[] blockPatterns;
	
}
