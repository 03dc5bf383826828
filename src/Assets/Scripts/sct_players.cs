/*
 * Runs the player-selection screen for up to four seats, each off, human or CPU, plus a difficulty
 * level. PlayersNewPlay, opened from the menu, loads the choices from PlayerPrefs, while
 * ModifyPlay, opened from pause, reuses the choices already held. The enter_menu and enter_pause
 * flags record which path opened the screen, so that PlayersBack and StartNewPlay return to the
 * right place. Every choice method updates the arrays and then redraws through
 * DisplayPlayersChoice, and SavePrefsPlayers writes the arrays back under one key per seat.
 */
using UnityEngine;
using UnityEngine.UI;



public class sct_players : MonoBehaviour
{
    public GameObject cvs_players;
    public GameObject cvs_board;
    public GameObject cvs_pause;
    public GameObject cvs_menu;
    public GameObject[] btn_difficulty = new GameObject[2];
    public GameObject pnl_player_difficulty;

    public GameObject[] pnl_player_name = new GameObject[4];
    public GameObject[] plh_player_name = new GameObject[4];
    public GameObject[] ipf_player_name = new GameObject[4];
    public GameObject[] pnl_player_title = new GameObject[4];
    public Text txt_title;

    public GameObject[] btn_player_human = new GameObject[4];
    public GameObject[] btn_player_IA = new GameObject[4];
    public GameObject[] btn_player_off = new GameObject[4];
    public GameObject btn_players_play;

    public int difficulty_mode;
    public int difficulty_max;

    public int choice_players_max;

    public bool[] player_choice_in_play = new bool[4];
    public bool[] player_choice_IA = new bool[4];
    public string[] player_choice_name = new string[4];

    public string ast_empty;
    public string ast_desactived;

    /// <summary>
    /// These mark which screen opened this one; PlayersNewPlay and ModifyPlay each set one flag and
    /// clear the other.
    /// </summary>
    private bool enter_menu;
    private bool enter_pause;

    string prf_players = "play_pref";
    string prf_difficulty = "play_difficulty";
    string[] prf_player_active = new string[] { "player_play_1", "player_play_2", "player_play_3", "player_play_4" };
    string[] prf_player_IA = new string[] { "player_IA_1", "player_IA_2", "player_IA_3", "player_IA_4" };
    string[] prf_player_name = new string[] { "player_name_1", "player_name_2", "player_name_3", "player_name_4" };

    public void PlayersBack()
    {
        cvs_players.SetActive(false);
        if (enter_menu)
        {
            // Leaving back to the menu still saves the current choices, so edits persist without
            // starting a game.
            SavePrefsPlayers();
            cvs_menu.GetComponent<sct_menu>().MenuDisplay();
            enter_menu = false;
        }
        if (enter_pause)
        {
            // From pause, the board is reactivated before the pause canvas is shown, since
            // ModifyPlay hid it.
            cvs_board.SetActive(true);
            cvs_pause.GetComponent<sct_pause>().DisplayPause();
            enter_pause = false;
        }
        
    }

    public void ModifyPlay()
    {
        txt_title.text = "Modification des joueurs";
        enter_menu = false;
        enter_pause = true;
        cvs_players.SetActive(true);
        cvs_board.SetActive(false);
        // No LoadPrefsPlayers here: the arrays and the loop limits keep the values left by an
        // earlier PlayersNewPlay.
        DisplayPlayersChoice();
    }

    public void PlayersNewPlay()
    {
        txt_title.text = "Sélection des joueurs";
        enter_menu = true;
        enter_pause = false;
        cvs_players.SetActive(true);
        cvs_board.SetActive(false);

        // These limits bound the loops in this class and must not exceed the sizes of the arrays
        // they index.
        difficulty_max = 2;
        choice_players_max = 4;
        LoadPrefsPlayers();
        DisplayPlayersChoice();
    }

    public void LoadPrefsPlayers()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on first run play_pref is not 1 and
        // defaults are stored: seats 1 and 2 on, seat 2 CPU, seats 3 and 4 off, difficulty 0, and
        // all names empty.
        if (PlayerPrefs.GetInt(prf_players) != 1)
        {
            PlayerPrefs.SetInt(prf_players, 1);
            PlayerPrefs.SetInt(prf_difficulty, 0);
            PlayerPrefs.SetInt(prf_player_active[0], 1);
            PlayerPrefs.SetInt(prf_player_active[1], 1);
            PlayerPrefs.SetInt(prf_player_active[2], 0);
            PlayerPrefs.SetInt(prf_player_active[3], 0);
            PlayerPrefs.SetInt(prf_player_IA[0], 0);
            PlayerPrefs.SetInt(prf_player_IA[1], 1);
            PlayerPrefs.SetInt(prf_player_IA[2], 0);
            PlayerPrefs.SetInt(prf_player_IA[3], 0);

            PlayerPrefs.SetString(prf_player_name[0], "");
            PlayerPrefs.SetString(prf_player_name[1], "");
            PlayerPrefs.SetString(prf_player_name[2], "");
            PlayerPrefs.SetString(prf_player_name[3], "");

        }
        difficulty_mode = PlayerPrefs.GetInt(prf_difficulty);
        // Reads only the first choice_players_max seats; any seats past that keep their previous
        // array values.
        for (int cpt = 0; cpt < choice_players_max; cpt++)
        {
            player_choice_name[cpt] = PlayerPrefs.GetString(prf_player_name[cpt]);
            player_choice_in_play[cpt] = tools.ItB(PlayerPrefs.GetInt(prf_player_active[cpt]));
            player_choice_IA[cpt] = tools.ItB(PlayerPrefs.GetInt(prf_player_IA[cpt]));
        }
    }

    public void SavePrefsPlayers()
    {
        // Setting play_pref to 1 stops LoadPrefsPlayers from overwriting these values with
        // defaults.
        PlayerPrefs.SetInt(prf_players, 1);
        PlayerPrefs.SetInt(prf_difficulty, difficulty_mode);
        for (int cpt = 0; cpt < choice_players_max; cpt++)
        {
            PlayerPrefs.SetString(prf_player_name[cpt], player_choice_name[cpt]);
            PlayerPrefs.SetInt(prf_player_active[cpt], tools.BtI(player_choice_in_play[cpt]));
            PlayerPrefs.SetInt(prf_player_IA[cpt], tools.BtI(player_choice_IA[cpt]));
        }
    }

    public void StartNewPlay()
    {
        SavePrefsPlayers();

        cvs_players.SetActive(false);
        cvs_board.SetActive(true);
        // Coroutines left on the board are stopped on both paths before it resumes.
        cvs_board.GetComponent<sct_board>().StopAllCoroutines();
        // Only a screen opened from the menu starts a new game; from pause, the board is only
        // reactivated and time restored.
        if (enter_menu)
        {
            cvs_board.GetComponent<sct_board>().NewPlay();
            enter_menu = false;
        }
        Time.timeScale = 1;
    }

    public void DifficultyChoice(int difficulty)
    {
        difficulty_mode = difficulty;
        DisplayPlayersChoice();
    }

    public void HumanChoice(int nb_player)
    {
        // Human and CPU both put the seat in play and differ only in player_choice_IA.
        player_choice_in_play[nb_player] = true;
        player_choice_IA[nb_player] = false;
        DisplayPlayersChoice();
    }

    public void IAChoice(int nb_player)
    {
        player_choice_in_play[nb_player] = true;
        player_choice_IA[nb_player] = true;
        DisplayPlayersChoice();
    }

    /// <summary>
    /// Turning a seat off also clears its name, both in the array and in the input field.
    /// </summary>
    public void EmptyChoice(int nb_player)
    {
        player_choice_in_play[nb_player] = false;
        player_choice_IA[nb_player] = false;
        player_choice_name[nb_player] = "";
        ipf_player_name[nb_player].GetComponent<InputField>().text = "";
        DisplayPlayersChoice();
    }

    public void NameChoice(int nb_player)
    {
        // Names are stored upper-cased, and the field is rewritten first so the stored name and
        // the shown text match.
        ipf_player_name[nb_player].GetComponent<InputField>().text = ipf_player_name[nb_player].GetComponent<InputField>().text.ToUpper();
        player_choice_name[nb_player] = ipf_player_name[nb_player].GetComponent<InputField>().text;
        DisplayPlayersChoice();
    }

    public void DisplayPlayersChoice()
    {
        // Only the button at difficulty_mode gets ast_empty; a difficulty_mode outside 0 to
        // difficulty_max - 1 leaves every button with ast_desactived.
        for (int cpt = 0; cpt < difficulty_max; cpt++)
        {
            if (cpt == difficulty_mode)
            {
                btn_difficulty[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
            }
            else
            {
                btn_difficulty[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
            }
        }

        int count_player_in_play = 0;

        for (int cpt=0; cpt< choice_players_max; cpt++)
        {
            if (player_choice_in_play[cpt])
            {
                if (player_choice_IA[cpt])
                {
                    btn_player_human[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
                    btn_player_IA[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
                    btn_player_off[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
                    // Titles number seats from 1, so index 0 reads as (1).
                    pnl_player_title[cpt].GetComponent<Text>().text = "CPU (" + (cpt + 1).ToString() + ")";
                }
                else
                {
                    btn_player_human[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
                    btn_player_IA[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
                    btn_player_off[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
                    pnl_player_title[cpt].GetComponent<Text>().text = "Joueur (" + (cpt + 1).ToString() + ")";
                }
                pnl_player_name[cpt].SetActive(true);
                // An empty name shows the underscore placeholder; otherwise the placeholder and
                // the field both show the name.
                if (player_choice_name[cpt] == "")
                {
                    plh_player_name[cpt].GetComponent<Text>().text = "_ _ _ _ _ _";
                    ipf_player_name[cpt].GetComponent<InputField>().text = "";
                }
                else
                {
                    plh_player_name[cpt].GetComponent<Text>().text = player_choice_name[cpt];
                    ipf_player_name[cpt].GetComponent<InputField>().text = player_choice_name[cpt];
                }
                count_player_in_play++;
            }
            else
            {
                plh_player_name[cpt].GetComponent<Text>().text = "_ _ _ _ _ _";
                ipf_player_name[cpt].GetComponent<InputField>().text="";
                pnl_player_name[cpt].SetActive(false);
                btn_player_human[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
                btn_player_IA[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
                btn_player_off[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
                pnl_player_title[cpt].GetComponent<Text>().text = ""; 
            }
        }

        // Play appears only if at least one seat is on; with all four seats off, the count stays 0
        // and the button is hidden.
        if (count_player_in_play > 0)
        {
            btn_players_play.SetActive(true);
        }
        else
        {
            btn_players_play.SetActive(false);
        }
    }
}
