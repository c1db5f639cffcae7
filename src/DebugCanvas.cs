/*
 * Shows a panel with a click message: it hides itself on startup, reappears when a message
 * arrives, and hides again when dismissed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class DebugCanvas : MonoBehaviour
{

    public Text message;
    // Use this for initialization
    void Awake()
    {
        this.gameObject.SetActive(false);
    }

    public void debugMessage(String msg)
    {
        // The text always gets a fixed suffix, so the message "Save" shows as "Save CLICKED!".
        message.text = msg + " CLICKED!";
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
    }

    public void gotIt()
    {
        this.gameObject.SetActive(false);
    }
}
