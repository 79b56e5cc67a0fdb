using UnityEngine;

/// <summary>
/// Empty behaviour; both Unity callbacks do nothing.
/// </summary>
public class ReplaceDead : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }
}
