/*
 * Holds an inspector-editable list of integer IDs with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class s_MenuEventIDCheck : MonoBehaviour
{
    int id;
    bool alreadyInList;

    public List<int> idList;
}
