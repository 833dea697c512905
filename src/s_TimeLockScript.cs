/*
 * On start, shows the time-lock canvas with the expiration text when the local clock is past
 * expirationTime.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class s_TimeLockScript : MonoBehaviour
{
    public GameObject timeLockCanvas;
    public string expirationTime;
    public TextMeshProUGUI expirationDate;

    // Start is called before the first frame update
    void Start()
    {
        if (IsTimeUp())
        {
            timeLockCanvas.SetActive(true);
            expirationDate.text = expirationTime;
        }
    }

    public bool IsTimeUp()
    {
        // DateTime.Parse uses the current culture and throws on text it cannot parse; the result
        // is compared with local time.
        return (DateTime.Now > DateTime.Parse(expirationTime));
    }
}
