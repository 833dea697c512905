/*
 * Defines an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

public class s_TestScrip : MonoBehaviour
{
}
