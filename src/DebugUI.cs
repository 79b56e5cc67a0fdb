/*
 * Swaps the first debug panel out for the second when called.
 */
using UnityEngine;

public class DebugUI : MonoBehaviour {

    public GameObject panel1;
    public GameObject panel2;

    public void DebugEnable()
    {
        panel1.SetActive(false);
        panel2.SetActive(true);
    }

}
