/*
 * Shows the rules canvas with one scroll view per difficulty level. InitDisplayRules activates
 * only the scroll view at rules_difficulty, passing ast_empty to its button and ast_desactived to
 * the other. DisplayRules freezes time while the canvas is open, and ReturnGame sets it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;



public class sct_rules : MonoBehaviour
{

    public GameObject cvs_rules;
    public GameObject[] btn_rules_mode = new GameObject[2];
    public GameObject[] scv_rules = new GameObject[2];
    public int difficulty_max;
    public int rules_difficulty;
    public string ast_empty;
    public string ast_desactived;


    // Use this for initialization
    void Start()
    {
        difficulty_max = 2;
        InitDisplayRules();
    }
    public void DifficultyChoice(int difficulty)
    {
        rules_difficulty = difficulty;
        InitDisplayRules();
    }

    public void InitDisplayRules()
    {

        // With rules_difficulty 1 and difficulty_max 2, button 1 gets ast_empty, scroll view 1 is
        // shown, and scroll view 0 is hidden.
        for (int cpt = 0; cpt < difficulty_max; cpt++)
        {
            if (cpt == rules_difficulty)
            {
                btn_rules_mode[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(false, ast_empty);
                scv_rules[cpt].SetActive(true);
            }
            else
            {
                btn_rules_mode[cpt].GetComponent<sct_btn_game>().ButtonGameFixState(true, ast_desactived);
                scv_rules[cpt].SetActive(false);
            }
        }
    }

    public void DisplayRules()
    {
        difficulty_max = 2;
        Time.timeScale = 0;
        cvs_rules.SetActive(true);
        InitDisplayRules();
    }

    public void ReturnGame()
    {
        cvs_rules.SetActive(false);
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
