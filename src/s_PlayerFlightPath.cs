/*
 * Empty component; it declares no fields or behaviour.
 */
using UnityEngine;

public class s_PlayerFlightPath : MonoBehaviour {
	


}
