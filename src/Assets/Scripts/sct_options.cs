/*
 * Edits board settings through a copy. EnterOptions reads the board's roll, speed, guard and
 * description flags, plus the mute pref, into local fields. Each Modifiy method changes one copy
 * and redraws, and only QuitOptions writes the copies back to sct_board and PlayerPrefs.
 * DisplayOptions passes ast_empty to the selected button of every option and ast_desactived to the
 * rest. Sound is the one setting applied at once: choosing it mutes or unmutes both audio sources
 * immediately.
 */
using UnityEngine;
using UnityEngine.UI;



public class sct_options : MonoBehaviour
{


    public GameObject cvs_options;
    public GameObject cvs_board;
    public GameObject cvs_menu;


    public GameObject[] btn_auto_roll = new GameObject[2];
    public GameObject[] btn_ia_speed = new GameObject[3];
    public GameObject[] btn_gard_assisted = new GameObject[2];
    public GameObject[] btn_sound = new GameObject[2];
    public GameObject[] btn_description = new GameObject[2];
    public GameObject btn_options_return;

    public string ast_empty;
    public string ast_desactived;

    public bool options_auto_roll;
    public int options_ia_speed;
    public int options_ia_speed_max;
    public bool options_ia_decision;
    public bool options_gard_assisted;
    public bool options_sound;

    /// <summary>
    /// Holds the guard setting as it was when the screen opened; QuitOptions compares against it to
    /// tell whether the player changed it.
    /// </summary>
    public bool enter_options_gard;

    string prf_options = "option_pref";
    string prf_mute = "option_mute";
    string prf_IA_auto_roll = "IA_auto_roll";
    string prf_IA_description = "IA_description";
    string prf_IA_speed = "IA_speed";
    string prf_guard_assisted = "guard_assisted";

    public void EnterOptions()
    {
        // The pref stores mute, while options_sound is the sound-on state; QuitOptions writes it
        // back through the same tools.Binv step.
        options_sound = tools.Binv(tools.ItB(PlayerPrefs.GetInt(prf_mute)));

        options_auto_roll = cvs_board.GetComponent<sct_board>().ia_auto_roll;
        options_ia_speed = cvs_board.GetComponent<sct_board>().ia_speed;
        options_ia_speed_max = cvs_board.GetComponent<sct_board>().ia_speed_max;
        options_gard_assisted = cvs_board.GetComponent<sct_board>().gard_assisted;
        options_ia_decision = cvs_board.GetComponent<sct_board>().ia_description;

        enter_options_gard = options_gard_assisted;

        cvs_options.SetActive(true);

        DisplayOptions();
    }

    public void ModifiyIADescription(bool description)
    {
        options_ia_decision = description;

        DisplayOptions();
    }

    public void ModifiyAutoRoll(bool auto_roll)
    {
        options_auto_roll = auto_roll;

        DisplayOptions();
    }

    public void ModifiyIASpeed(int ia_speed)
    {
        options_ia_speed = ia_speed;

        DisplayOptions();
    }

    public void ModifiyGardAssisted(bool assisted)
    {
        options_gard_assisted = assisted;

        DisplayOptions();
    }

    public void ModifiySound(bool sound)
    {
        options_sound = sound;
        if (sound)
        {
            // Sound takes effect immediately on both sources, unlike the other options, which wait
            // for QuitOptions.
            cvs_board.GetComponent<AudioSource>().mute = false;
            cvs_menu.GetComponent<AudioSource>().mute = false;
        }
        else
        {
            cvs_board.GetComponent<AudioSource>().mute = true;
            cvs_menu.GetComponent<AudioSource>().mute = true;
        }

        DisplayOptions();
    }

    public void DisplayOptions()
    {
        if (options_auto_roll)
        {
            btn_auto_roll[0].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
            btn_auto_roll[1].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
        }
        else
        {
            btn_auto_roll[0].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
            btn_auto_roll[1].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
        }

        // Only indices below options_ia_speed_max are drawn, so btn_ia_speed must hold at least
        // that many entries. With speed 1 and a max of 3, button 1 gets ast_empty and buttons 0
        // and 2 get ast_desactived.
        for (int cpt = 0; cpt < options_ia_speed_max; cpt++)
        {
            if (cpt == options_ia_speed)
            {
                btn_ia_speed[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
            }
            else
            {
                btn_ia_speed[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
            }
        }

        if (options_gard_assisted)
        {
            btn_gard_assisted[0].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
            btn_gard_assisted[1].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
        }
        else
        {
            btn_gard_assisted[0].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
            btn_gard_assisted[1].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
        }

        if (options_sound)
        {
            btn_sound[0].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
            btn_sound[1].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
        }
        else
        {
            btn_sound[0].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
            btn_sound[1].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
        }

        if (options_ia_decision)
        {
            btn_description[0].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
            btn_description[1].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
        }
        else
        {
            btn_description[0].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
            btn_description[1].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
        }
    }

    public void QuitOptions()
    {
        // Closing through QuitOptions commits every copied value to the board, including the ones
        // left unchanged.
        cvs_board.GetComponent<sct_board>().ia_auto_roll = options_auto_roll;
        cvs_board.GetComponent<sct_board>().ia_speed = options_ia_speed;
        cvs_board.GetComponent<sct_board>().gard_assisted = options_gard_assisted;
        cvs_board.GetComponent<sct_board>().ia_description = options_ia_decision;

        // option_pref is set to 1 to record that options have been saved at least once.
        PlayerPrefs.SetInt(prf_options, 1);
        PlayerPrefs.SetInt(prf_IA_speed, options_ia_speed);
        PlayerPrefs.SetInt(prf_IA_auto_roll, tools.BtI(options_auto_roll));
        PlayerPrefs.SetInt(prf_IA_description, tools.BtI(options_ia_decision));
        PlayerPrefs.SetInt(prf_guard_assisted, tools.BtI(options_gard_assisted));
        PlayerPrefs.SetInt(prf_mute, tools.BtI(tools.Binv(options_sound)));

        // Speed maps to the board's ia_delay_choice and ia_delay_roll in seconds: 0 gives 1.5 and
        // 2, 1 gives 1 and 1.5, and 2 gives 0.8 for both. Any other value keeps the board's
        // current delays.
        switch (options_ia_speed)
        {
            case 0:
                cvs_board.GetComponent<sct_board>().ia_delay_choice = 1.5f;
                cvs_board.GetComponent<sct_board>().ia_delay_roll = 2f;
                break;
            case 1:
                cvs_board.GetComponent<sct_board>().ia_delay_choice = 1f;
                cvs_board.GetComponent<sct_board>().ia_delay_roll = 1.5f;
                break;
            case 2:
                cvs_board.GetComponent<sct_board>().ia_delay_choice = .8f;
                cvs_board.GetComponent<sct_board>().ia_delay_roll = .8f;
                break;
        }

        // ClickDiceEmpty runs only when the guard setting changed, at least one die is kept, and
        // the current player is not flagged in player_IA. For example, switching guard assist off
        // with two dice kept on a human turn triggers it.
        if (enter_options_gard != options_gard_assisted && cvs_board.GetComponent<sct_board>().nb_dices_keep > 0 && cvs_board.GetComponent<sct_board>().player_IA[cvs_board.GetComponent<sct_board>().current_player] == false)
        {
            cvs_board.GetComponent<sct_board>().ClickDiceEmpty();
        }

        // The canvas closes last, after the board has received its new values.
        cvs_options.SetActive(false);
    }

}
