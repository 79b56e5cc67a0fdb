/*
 * Tutorial version of the traffic switch. Clicks and Space are ignored during step 0 and after
 * game over, and presses over UI objects change nothing. A switch made in step 1 opens the second
 * tutorial step, and no statistics are recorded.
 */
using UnityEngine;

public class InputTutorial : MonoBehaviour
{
    void Update()
    {
        // Step 0 lasts until a car halts at the stop line and the first panel is confirmed.
        if (UIController.instance.tutorialStep != 0)
        {
            // Для игры на полу: Input.mousePosition, для TapActive: Input.touches[0].position
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                if (!staticManager.gameIsOver)
                {
                    if (staticManager.allowMoving)
                    {
                        if (!UICamera.hoveredObject)
                        {
                            staticManager.allowMoving = false;
                            // Either direction of the switch advances the tutorial from step 1.
                            if (UIController.instance.tutorialStep == 1)
                            {
                                UIController.instance.StartSecondStep();
                            }
                        }
                    }
                    else
                    {
                        if (!UICamera.hoveredObject)
                        {
                            staticManager.allowMoving = true;
                            if (UIController.instance.tutorialStep == 1)
                            {
                                UIController.instance.StartSecondStep();
                            }
                        }
                    }
                }
            }
        }
    }
}
