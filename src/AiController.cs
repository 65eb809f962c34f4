/*
 * Logs a message naming van one or van two from vanID; other values log nothing.
 */
using UnityEngine;

public class AiController : MonoBehaviour {

	public int vanID;

    public void AIDoSuspect()
    {
        if (vanID == 1)
        {
            Debug.Log("In first van :DD");
        }
        if (vanID == 2)
        {
            Debug.Log("In second van :DD");
        }
    }
}
