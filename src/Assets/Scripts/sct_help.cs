/*
 * Shows a two-page help canvas while freezing time. DisplayHelp sets Time.timeScale to 0, opens
 * cvs_help and routes help_choice to one of two page methods. Each page method passes false and
 * ast_empty to its own button, true and ast_desactived to the other button, and swaps which scroll
 * view is active. ReturnGame hides the canvas and sets time back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class sct_help : MonoBehaviour
{

    public GameObject cvs_help;
    public GameObject btn_help_combi;
    public GameObject btn_help_interface;
    public GameObject scv_combi;
    public GameObject scv_interface;
    public string ast_empty;
    public string ast_desactived;


    public int help_choice;

    // Use this for initialization
    void Start()
    {
        // Start resets to the combination page, so as soon as this component first runs the help
        // opens on that page and time is frozen.
        help_choice = 0;
        DisplayHelp();
    }

    public void HelpCombiDisplay()
    {
        help_choice = 0;
        btn_help_combi.GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
        btn_help_interface.GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
        scv_combi.SetActive(true);
        scv_interface.SetActive(false);
    }

    public void HelpInterfaceDisplay()
    {
        help_choice = 1;
        btn_help_interface.GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
        btn_help_combi.GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
        scv_interface.SetActive(true);
        scv_combi.SetActive(false);
    }

    public void DisplayHelp()
    {
        Time.timeScale = 0;
        cvs_help.SetActive(true);
        // A help_choice other than 0 or 1 shows the canvas without changing either page.
        switch (help_choice)
        {
            case 0:
                HelpCombiDisplay();
                break;
            case 1:
                HelpInterfaceDisplay();
                break;
        }
    }

    public void ReturnGame()
    {
        cvs_help.SetActive(false);
        Time.timeScale = 1;
    }

}
