/*
 * Drives the main menu. MenuDisplay applies the saved mute flag to the board and menu audio
 * sources and shows the menu. It hides the quit button on the WebGL player and enables the load
 * button only when a save can be read. The other methods hide the menu or hand off to the players,
 * board, rules or about canvases.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class sct_menu : MonoBehaviour
{
    public GameObject cvs_menu;
    public GameObject cvs_players;
    public GameObject cvs_rules;
    public GameObject cvs_about;
    public GameObject cvs_board;
    public GameObject btn_quit;
    public GameObject btn_load;

    string prf_mute = "option_mute";

    void Start()
    {
        MenuDisplay();
    }

    public void MenuDisplay()
    {
        // PlayerPrefs.GetInt gives 0 for a missing key, so on first run the stored mute value read
        // here is 0 before tools.ItB converts it.
        cvs_board.GetComponent<AudioSource>().mute = tools.ItB(PlayerPrefs.GetInt(prf_mute));
        cvs_menu.GetComponent<AudioSource>().mute = tools.ItB(PlayerPrefs.GetInt(prf_mute));

        cvs_menu.SetActive(true);

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            btn_quit.SetActive(false);
        }
        else
        {
            btn_quit.SetActive(true);
        }

        SaveState data_file = SaveManager.LoadPlay();


        // A null result from SaveManager.LoadPlay leaves the load button disabled.
        if (data_file != null)
        {
            btn_load.GetComponent<Button>().interactable = true;
        }
        else
        {
            btn_load.GetComponent<Button>().interactable = false;
        }

    }

    public void MenuNewGame()
    {
        cvs_menu.SetActive(false);
        cvs_players.GetComponent<sct_players>().PlayersNewPlay();
    }

    public void MenuLoadGame()
    {
        cvs_menu.SetActive(false);
        cvs_board.SetActive(true);
        cvs_board.GetComponent<sct_board>().LoadGame();
    }

    public void MenuRules()
    {
        cvs_rules.GetComponent<sct_rules>().DisplayRules();
    }

    public void MenuQuitGame()
    {
        Application.Quit();
    }

    public void MenuAbout()
    {
        cvs_about.GetComponent<sct_about>().AboutDisplay();
    }
}
