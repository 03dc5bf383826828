/*
 * Holds one die's value and combination index and drives its on-screen state through a Button,
 * Image, child Text and Animator. DiceState sets visibility, clickability and animation in one
 * call, and the stored animation name lets DiceAnimationResync replay it later.
 */
using UnityEngine;
using UnityEngine.UI;

public class sct_dice : MonoBehaviour
{
	//this vars
	public int dice_value;
	public int dice_in_combi;
	public Button btn_this;
	public bool dice_active;
	public bool dice_interact;
	public string dice_animation;

    //either public/global
	public void DiceState(bool active, bool interact, string str_anim)
	{
		DiceActive(active);
		DiceInteractabled(interact);
		DiceAnimation(str_anim);
	}
	public void DiceInteractabled(bool state)
	{
		dice_interact = state;
		btn_this.interactable = state;
	}
	public void DiceActive(bool state)
	{
		dice_active = state;
		btn_this.targetGraphic.enabled = state;
		// A Text must exist on this object or a child, or this line throws.
		GetComponentInChildren<Text>().enabled = state;
	}
	public void DiceValue(int value, Sprite spr, int combi)
	{
		dice_value = value;
		dice_in_combi = combi;
		DiceSprite(spr);
	}
	public void DiceSprite(Sprite spr)
	{
		this.GetComponent<Image>().sprite = spr;
	}
	public void DiceAnimation(string anim)
	{
		dice_animation = anim;
		btn_this.GetComponent<Animator>().Play("");
		btn_this.GetComponent<Animator>().Play(anim);

	}
	public void DiceAnimationResync()
	{
		btn_this.GetComponent<Animator>().Play("");
		// Replays the name last stored by DiceAnimation, so DiceAnimation or DiceState should have
		// run first.
		btn_this.GetComponent<Animator>().Play(dice_animation);
	}


}
