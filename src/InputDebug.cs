/*
 * Toggles whether cars may move on each left click or Space press while the game runs. The toggle
 * is skipped when the pointer is over a UI object, but the switch counter increases either way.
 */
using UnityEngine;

public class InputDebug : MonoBehaviour {

    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            if (!staticManager.gameIsOver)
            {
                if (staticManager.allowMoving)
                {
                    if(!UICamera.hoveredObject)
                        staticManager.allowMoving = false;
                    staticManager.player.statistic.trafficSwitches++;
                }
                else
                {
                    if (!UICamera.hoveredObject)
                        staticManager.allowMoving = true;
                    staticManager.player.statistic.trafficSwitches++;
                }
            }
        }
    }
}
