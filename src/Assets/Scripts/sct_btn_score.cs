/*
 * Drives one score button. ButtonScoreState records the turn, score and step, fills in or clears
 * the labels, and then applies the cancel mark, visibility, clickability and animation in that
 * order. The last animation name is kept so that BtnScoreAnimationResync can restart it.
 */
using UnityEngine;
using UnityEngine.UI;

/*
=================
    button manage
=================
*/

public class sct_btn_score : MonoBehaviour
{
	public Button btn_this;
	public bool btn_active;
	public bool btn_interact;
	public bool btn_canceled;
	
	public int btn_nb_turn;
	public int btn_score;
	public int btn_step;

	public GameObject txt_turn;
	public GameObject txt_score;
	public GameObject img_turn;
	public GameObject img_cancel;

	public string btn_score_animation;

	public void ButtonScoreState(bool active, bool interact, string anim, int turn, int score, bool cancel, int step)
	{
		btn_nb_turn = turn;
		btn_score = score;
		btn_step = step;

		if(active)
		{
			txt_score.GetComponent<Text> ().text = score.ToString ();

			// Only a positive turn shows the turn badge: turn 3 with score 25 shows "3" and "25",
			// while turn 0 leaves the badge hidden.
			if (turn > 0) {
				txt_turn.GetComponent <Text> ().text = turn.ToString ();
				img_turn.SetActive (true);
			} else {
				txt_turn.GetComponent <Text> ().text = "";
				img_turn.SetActive(false);
			}
		}
		else
		{
			// An inactive button shows no text, but the turn, score and step values stored above
			// are kept.
			txt_turn.GetComponent <Text> ().text = "";
			img_turn.SetActive(false);
			txt_score.GetComponent <Text> ().text = "";
		}
		
		// The cancel overlay follows its own flag, so it can show even when the button is
		// inactive.
		BtnScoreCancel (cancel);
		BtnScoreActive(active);
		BtnScoreInteractabled(interact);
		BtnScoreAnimation(anim);
	}

	public void BtnScoreCancel(bool state)
	{
		btn_canceled = state;
		img_cancel.SetActive(state);
	}

	public void BtnScoreInteractabled (bool state)
	{ 
		btn_interact = state;
		btn_this.interactable = state;
	}
	
	public void BtnScoreActive (bool state)
	{
		btn_active = state;
		// Only the button's graphic is toggled here; ButtonScoreState handles the labels.
		btn_this.targetGraphic.enabled = state;
	}
	
	public void BtnScoreAnimation(string anim)
	{
		btn_score_animation = anim;
		
		btn_this.GetComponent<Animator>().Play("");
		btn_this.GetComponent<Animator>().Play(anim);
	}
	
	public void BtnScoreAnimationResync()
	{
		btn_this.GetComponent<Animator>().Play("");
		btn_this.GetComponent<Animator>().Play(btn_score_animation);
	}
}
