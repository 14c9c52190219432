/*
 * An empty MonoBehaviour whose Start does nothing.
 */
using UnityEngine;

public class PurchaseManagerParseReceipt : MonoBehaviour 
{

	void  Start ()
	{
	}
		
	
}
