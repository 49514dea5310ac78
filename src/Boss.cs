/*
 * Boss mode adds nothing; boss rules come from AbstractMode when SetGame receives nine entries.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Boss : AbstractMode
{
	
}
