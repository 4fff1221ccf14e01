/*
 * Forwards this renderer's visibility callbacks to BotSM, which shows or hides its health bar.
 */
using UnityEngine;

public class HideInvisable : MonoBehaviour
{

    public BotSM botScript;

    void OnBecameInvisible()
    {
        botScript.OnBecameInvisible(); 
    }

    void OnBecameVisible()
    {
        botScript.OnBecameVisible();
    }
}
