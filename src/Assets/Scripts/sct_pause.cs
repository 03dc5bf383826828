/*
 * Shares one canvas between pause and end of game. DisplayPause freezes time and shows the return
 * button. EndGame shows the replay button and the end title without touching Time.timeScale. The
 * leaving methods set time back to 1 before handing control to the board, players or menu screens.
 */
using UnityEngine;
using UnityEngine.UI;



public class sct_pause : MonoBehaviour {
    public GameObject cvs_pause;
    public GameObject cvs_board;
    public GameObject cvs_players;
    public GameObject cvs_menu;
    public GameObject btn_return_game;
    public GameObject btn_replay;
    public GameObject txt_menu_pause;

    public void DisplayPause()
    {
        Time.timeScale = 0;
        btn_return_game.SetActive(true);
        btn_replay.SetActive(false);
        txt_menu_pause.GetComponent<Text>().text = "Pause";
        cvs_pause.SetActive(true);
    }

    public void EndGame()
    {
        cvs_pause.SetActive(true);
        btn_return_game.SetActive(false);
        btn_replay.SetActive(true);
        txt_menu_pause.GetComponent<Text>().text = "Fin de partie";
    }

    public void ReturnGame()
    {
        cvs_pause.SetActive(false);
        Time.timeScale = 1;
    }

    public void ChangePlay()
    {
        cvs_players.GetComponent<sct_players>().ModifyPlay();
        cvs_pause.SetActive(false);
    }

    public void PauseRePlay()
    {
        // Stopping the board's coroutines first keeps routines from the interrupted game from
        // running on after RePlay starts.
        cvs_board.GetComponent<sct_board>().StopAllCoroutines();
        cvs_pause.SetActive(false);
        Time.timeScale = 1;
        cvs_board.GetComponent<sct_board>().RePlay();
    }

    public void MenuGame()
    {
        cvs_board.GetComponent<sct_board>().StopAllCoroutines();
        cvs_pause.SetActive(false);
        Time.timeScale = 1;
        cvs_menu.GetComponent<sct_menu>().MenuDisplay();
    }
}
