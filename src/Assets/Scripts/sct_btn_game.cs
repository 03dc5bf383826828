/*
 * Wraps a UI button with three pieces of state: visible, clickable and animation. The combined
 * setters apply all three at once. The stored animation name lets BtnGameAnimationResync replay
 * the last clip that was requested.
 */
using UnityEngine;
using UnityEngine.UI;

/*
=================
    button manage
=================
*/

public class sct_btn_game : MonoBehaviour
{
    public Button btn_this;
    public bool btn_active;
    public bool btn_interact;

    public GameObject img_this;

    public string btn_game_animation;
     
    public void ButtonGameState(bool active, bool interact, string anim)
    {
        BtnGameActive(active);
        BtnGameInteractabled(interact);
        BtnGameAnimation(anim);
    }

    /// <summary>
    /// Same as ButtonGameState except that the button is always made visible.
    /// </summary>
    public void ButtonGameFixState(bool interact, string anim)
    {
        BtnGameActive(true);
        BtnGameInteractabled(interact);
        BtnGameAnimation(anim);
    }

    public void BtnGameInteractabled (bool state)
    { 
        btn_interact = state;
        btn_this.interactable = state;
    }

    public void BtnGameActive (bool state)
    {
        btn_active = state;
        // Only the graphic, a child label and the optional image are hidden. The GameObject itself
        // stays active, so later calls on this component still reach it.
        btn_this.targetGraphic.enabled = state;
        // GetComponentInChildren also searches this object and returns only the first Text it
        // finds.
        this.gameObject.GetComponentInChildren <Text>().enabled = state;

        if (img_this != null)
        {
            img_this.SetActive(state);
        }
    }
    public void BtnGameAnimation(string anim)
    {
        btn_game_animation = anim;

        btn_this.GetComponent<Animator>().Play("");
        btn_this.GetComponent<Animator>().Play(anim);
    }

    public void BtnGameAnimationResync()
    {
        btn_this.GetComponent<Animator>().Play("");
        btn_this.GetComponent<Animator>().Play(btn_game_animation);
    }
}
