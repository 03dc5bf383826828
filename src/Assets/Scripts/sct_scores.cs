using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Score grid, one column per player with 10 cells. Shows the scores at the end of a turn, the
/// ties, and the choice of a score to cancel. cancel_list marks the players whose last score
/// GridNextTurn removes; cancel_list_temp marks those whose last score may be chosen.
/// </summary>
public class sct_scores : MonoBehaviour { 
	
	// variables unity
	[Header("-- Game Objects --")]
	public GameObject cvs_scores;
	public GameObject cvs_board;
    public GameObject cvs_pause;

	public GameObject[] pnl_player = new GameObject[4];
	public GameObject[] pnl_grid_end = new GameObject[4];
	public GameObject[] pnl_type_player = new GameObject[4];
	public GameObject[] pnl_type_IA = new GameObject[4];
	public GameObject[] pnl_player_name = new GameObject[4];

	/// <summary>
	/// Player i's cells are in pnl_grid_(i+1); every switch(i) below maps a player to its grid this
	/// way.
	/// </summary>
	public GameObject[] pnl_grid_1 = new GameObject[10];
	public GameObject[] pnl_grid_2 = new GameObject[10];
	public GameObject[] pnl_grid_3 = new GameObject[10];
	public GameObject[] pnl_grid_4 = new GameObject[10];

	private bool[] cancel_list = new bool[4]; // booléen pour la liste des scores à annuler
	private bool[] cancel_list_temp = new bool[4]; // booléen pour la liste des scores à annuler temporaire

	public GameObject btn_return_game;
	public GameObject btn_next;
	public GameObject btn_end_turn_score;
	public GameObject btn_next_IA;

	public GameObject txt_current_turn;
	public GameObject txt_mode;
	public GameObject txt_title;

	public GameObject[] img_win = new GameObject[4];
	
	public GameObject pnl_nb_cancel;
	public GameObject txt_nb_cancel;
	public GameObject img_nb_cancel_fail;

	/// <summary>
	/// -1 means no choice yet; otherwise the index of the player whose score was clicked.
	/// </summary>
	private int current_cancel = -1; // score choisi lors de l'annulation
	
	[Header("-- Animation Selector --")]
	public string ast_empty;
	public string ast_desactived;
	public string ast_shaded;
	public string ast_hot;
	public string ast_normal;
	
	[Header("Délai en edalité en secondes")]
	public float equal_delay_display = 1.0f; // durée d'affichage d'une égalité en secondes
	
	/// <summary>
	/// Indexed by difficulty_mode, so only modes 0 to 2 can be shown.
	/// </summary>
	private string[] txt_mode_label = { "Normal", "Expert", "Maniac" };
	
	// initialisation des variables de la class
	private bool equal_rest = false; // booléen pour savoir s'il y a une égalité à la fin d'un tour
	private bool cancel_rest = false; // booléen pour savoir si un score doit être annulée à la fin d'un tour
	
	// affiche les scores à la fin d'un tour
	public void DisplayScores(){
		cvs_scores.SetActive(true); // affiche la fenêtre des scores
		// The grid is reset first, because it also resets the title; the buttons set below come
		// after.
		InitGridScores();
		
		Time.timeScale = 0;  // Arrête le temps du jeu
		
		equal_rest = false;	// Aucune égalité à résoudre
		cancel_rest = false; // Aucun score à annuler
		
		btn_return_game.SetActive(true); // Affiche le bouton "retour au jeu"
		btn_next.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
		btn_end_turn_score.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
		btn_next_IA.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);

		pnl_nb_cancel.SetActive(false); // Masque le nombre de cancel restant
		img_nb_cancel_fail.SetActive(false); // Masque le fait qu'il est impossible d'annuler
	}
	
	// affiche les scores lors d'une égalité
	public void EqualGrid(){
		cvs_scores.SetActive(true); // affiche la fenêtre des scores
		InitGridScores();
		
		txt_title.GetComponent<Text>().text = "EGALITE"; // "EGALITE"
		
		btn_return_game.SetActive(false); // Masque le bouton "retour au jeu"

		// désactive tous les boutons
		btn_next.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
		btn_end_turn_score.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
		btn_next_IA.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);

		pnl_nb_cancel.SetActive(false); // Masque le nombre de cancel restant
		img_nb_cancel_fail.SetActive(false); // Masque le fait qu'il est impossible d'annuler
		
		// The buttons stay off until the coroutine has waited equal_delay_display.
		StartCoroutine(DisplayEqualGrid()); // appelle la couroutine d'affiche d'une égalité
	}

	/// <summary>
	/// After the delay, each player other than the current one whose last score equals another
	/// in-play player's last score is marked for cancel. A player with no score yet (step 0) is
	/// never marked.
	/// </summary>
	private IEnumerator DisplayEqualGrid(){
		yield return new WaitForSeconds(equal_delay_display);
		
		btn_next.GetComponent<sct_btn_game>().ButtonGameState(true, true, ast_normal);
		for(int i=0; i<4; i++){
			cancel_list[i] = false; // réinitialise tous les scores à annuler
			cancel_list_temp[i] = false;
		}
		
		equal_rest = false;	// Résout l'égalité
		cancel_rest = false; // Résout l'annulation de scores
		
		for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
		for(int j=0; j < cvs_board.GetComponent<sct_board>().nb_players_max; j++){
			if((i != cvs_board.GetComponent<sct_board>().current_player) && (i != j) && cvs_board.GetComponent<sct_board>().player_in_play[i] &&cvs_board.GetComponent<sct_board>().player_step[i] > 0 &&
			cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] ==
			cvs_board.GetComponent<sct_board>().player_score[j, cvs_board.GetComponent<sct_board>().player_step[j]]
			 && cvs_board.GetComponent<sct_board>().player_in_play[j]){ // si deux joueurs ont le même score
				
				cancel_list[i] = true; // le score doit être annulé
				switch(i){
					// Cells are matched by value, not step: every cell of player i holding the
					// tied score gets the cancel mark.
					case 0: for(int k=0; k<10; k++){if(pnl_grid_1[k].GetComponent<sct_btn_score>().btn_score == cvs_board.GetComponent<sct_board>().player_score[j, cvs_board.GetComponent<sct_board>().player_step[j]]){
						pnl_grid_1[k].GetComponent<sct_btn_score>().BtnScoreCancel(true); // animation cancel on
					}} break;
					case 1: for(int k=0; k<10; k++){if(pnl_grid_2[k].GetComponent<sct_btn_score>().btn_score == cvs_board.GetComponent<sct_board>().player_score[j, cvs_board.GetComponent<sct_board>().player_step[j]]){
						pnl_grid_2[k].GetComponent<sct_btn_score>().BtnScoreCancel(true); // animation cancel on
					}} break;
					case 2: for(int k=0; k<10; k++){if(pnl_grid_3[k].GetComponent<sct_btn_score>().btn_score == cvs_board.GetComponent<sct_board>().player_score[j, cvs_board.GetComponent<sct_board>().player_step[j]]){
						pnl_grid_3[k].GetComponent<sct_btn_score>().BtnScoreCancel(true); // animation cancel on
					}} break;
					case 3: for(int k=0; k<10; k++){if(pnl_grid_4[k].GetComponent<sct_btn_score>().btn_score == cvs_board.GetComponent<sct_board>().player_score[j, cvs_board.GetComponent<sct_board>().player_step[j]]){
						pnl_grid_4[k].GetComponent<sct_btn_score>().BtnScoreCancel(true); // animation cancel on
					}} break;
				}
			}
		}}
	}
	
	// Affiche les scores en cas d'annulation
	public void CancelGrid(){
		cvs_scores.SetActive(true); // affiche la fenêtre des scores
		InitGridScores();
		
		txt_title.GetComponent<Text>().text = "CHOISIR  UN  SCORE  A  ANNULER"; // "CHOISIR  UN  SCORE  A  ANNULER"
		
		btn_return_game.SetActive(false); // Masque le bouton "retour au jeu"

		// désactive tous les boutons
		btn_next.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
		btn_end_turn_score.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
		btn_next_IA.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);

		pnl_nb_cancel.SetActive(true); // Affiche le nombre de cancel restant
		txt_nb_cancel.GetComponent<Text>().text = "x" + cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player].ToString(); // nombre de cancel restant au joueur en cours
		
		img_nb_cancel_fail.SetActive(false); // Masque le fait qu'il est impossible d'annuler
		
		for(int i=0; i<4; i++){
			cancel_list[i] = false; // réinitialise tous les scores à annuler
			cancel_list_temp[i] = false;
		}
		equal_rest = false;	// Résout l'égalité
		cancel_rest = false; // Résout l'annulation de scores

		current_cancel = -1; //erreur de "score" non annulé
		
		// nb_annul adds up the steps of the players whose last score may be cancelled (steps 2 and
		// 3 give 5); only whether it is zero matters here.
		int nb_annul = 0; // Si le nombre de scores modifiables (sauf le score du joueur en cours) est null, passe directement au joueur suivant, un score doit être modifiable pour être annulé
		for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
			if((i != cvs_board.GetComponent<sct_board>().current_player) && (cvs_board.GetComponent<sct_board>().player_step[i] > 0) && cvs_board.GetComponent<sct_board>().player_in_play[i]){
				nb_annul = nb_annul + cvs_board.GetComponent<sct_board>().player_step[i];
				cancel_list_temp[i] = true;
			}
		}
		
		// With nothing to cancel, the current player loses the cancels left and can only go on
		// with "next".
		if(nb_annul == 0){
			cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] = 0;
			
			img_nb_cancel_fail.SetActive(true); // Affiche le fait qu'il est impossible d'annuler
			btn_next.GetComponent<sct_btn_game>().ButtonGameState(true, true, ast_normal); // bouton "suivant" normal
		}else{
			for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
				if(cancel_list_temp[i]){
					switch(i){
						case 0: for(int j=0; j<10; j++){
							// Only each eligible player's last cell (btn_step == player_step)
							// becomes clickable.
							if(pnl_grid_1[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								//active le bouton de choix
								pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreInteractabled(true);
								//applique l'animation normale sur les scores concernés
								pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
							}
						} break;
						case 1: for(int j=0; j<10; j++){
							if(pnl_grid_2[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								//active le bouton de choix
								pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreInteractabled(true);
								//applique l'animation normale sur les scores concernés
								pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
							}
						} break;
						case 2: for(int j=0; j<10; j++){
							if(pnl_grid_3[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								//active le bouton de choix
								pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreInteractabled(true);
								//applique l'animation normale sur les scores concernés
								pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
							}
						} break;
						case 3: for(int j=0; j<10; j++){
							if(pnl_grid_4[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								//active le bouton de choix
								pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreInteractabled(true);
								//applique l'animation normale sur les scores concernés
								pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
							}
						} break;
					}
				}
			}
			
			// For a CPU player the cells are made unclickable again and the choice is made by
			// CancelIAChoice, either on its own after a delay or through btn_next_IA and
			// GridNextIA.
			if(cvs_board.GetComponent<sct_board>().player_IA[cvs_board.GetComponent<sct_board>().current_player] && (nb_annul > 0)){
				txt_title.GetComponent<Text>().text = "ANNULATION  DE  SCORE"; // "ANNULATION  DE  SCORE"
				for(int i=0; i < 10; i++){
					pnl_grid_1[i].GetComponent<sct_btn_score>().BtnScoreInteractabled(false);
					pnl_grid_2[i].GetComponent<sct_btn_score>().BtnScoreInteractabled(false);
					pnl_grid_3[i].GetComponent<sct_btn_score>().BtnScoreInteractabled(false);
					pnl_grid_4[i].GetComponent<sct_btn_score>().BtnScoreInteractabled(false);
				}
				if(cvs_board.GetComponent<sct_board>().ia_auto_roll){
					StartCoroutine(CancelIAChoice());
				}else{
					btn_next_IA.GetComponent<sct_btn_game>().ButtonGameState(true, true, ast_normal);
				}
			}
		}
	}
	
	/// <summary>
	/// The CPU cancels the eligible last score with the highest value; on a tie the lower player
	/// index wins. Every eligible score is shaded, then the chosen one is marked, and one cancel is
	/// spent.
	/// </summary>
	private IEnumerator CancelIAChoice(){
		if(cvs_board.GetComponent<sct_board>().ia_auto_roll){
			yield return new WaitForSeconds(cvs_board.GetComponent<sct_board>().ia_delay_choice);
		}
		
		btn_next_IA.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);

		int score_max = 0;
		int cancel_player = -1 ;
		// recherche de la valeur scoreMax
		for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
			if(cancel_list_temp[i] && cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] > score_max){
				score_max = cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]];
				cancel_player = i;
			}
		}
		
		for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
			if(cancel_list_temp[i]){
				switch(i){
					case 0: for(int j=0; j<10; j++){if(pnl_grid_1[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
						pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);}
					} break;
					case 1: for(int j=0; j<10; j++){if(pnl_grid_2[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
						pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);}
					} break;
					case 2: for(int j=0; j<10; j++){if(pnl_grid_3[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
						pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);}
					} break;
					case 3: for(int j=0; j<10; j++){if(pnl_grid_4[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
						pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);}
					} break;
				}
			}
		}
		
		// sauvegarde le choix final de cancel du joueur
		cancel_list[cancel_player] = true;
		switch(cancel_player){
			case 0: 
				for(int j=0; j<10; j++){
					if(pnl_grid_1[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[cancel_player]){
						pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
						pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
					}
				} 
				break;
			case 1: 
				for(int j=0; j<10; j++){
					if(pnl_grid_2[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[cancel_player]){
						pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
						pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
					}
				} 
				break;
			case 2: 
				for(int j=0; j<10; j++){
					if(pnl_grid_3[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[cancel_player]){
						pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
						pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
					}
				} 
				break;
			case 3: 
				for(int j=0; j<10; j++){
					if(pnl_grid_4[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[cancel_player]){
						pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
						pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
					}
				} 
				break;
		}
		
		cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] = cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] - 1; // décrémente le nombre d'annulation possible par le joueur
		
		btn_next.GetComponent<sct_btn_game>().ButtonGameState(true, true, ast_normal); // bouton "suivant" normal
	}

	// bouton "suivant" du joueur virtuel : lance son choix d'annulation
	public void GridNextIA(){
		StartCoroutine(CancelIAChoice());
	}

	// Processus de clic sur le bouton d'annulation
	public void ClickBtnCancel(int clicked_score){
		// Quand bien même cet appel provient du joueur humain
		if(clicked_score == current_cancel){
			// Clic sur le score déjà choisi (annulation du clic)
			// réinit l'indicateur de choix
			current_cancel = -1;
			// désactive tous les boutons, le joueur na pas lancé le dé, lui interdit d'avancer
			btn_next.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
			// réinit le nombre d'annulation possible au joueur
			cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] = cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] +1; // incrémente le nombre d'annulation possible par le joueur
			// réinitialise les scores à annuler
			for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
				if(cancel_list_temp[i]){
					cancel_list[i] = false;
					switch(i){
						case 0: for(int j=0; j<10; j++){
							if(pnl_grid_1[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
								pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
							}
						} break;
						case 1: for(int j=0; j<10; j++){
							if(pnl_grid_2[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
								pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
							}
						} break;
						case 2: for(int j=0; j<10; j++){
							if(pnl_grid_3[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
								pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
							}
						} break;
						case 3: for(int j=0; j<10; j++){
							if(pnl_grid_4[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
								pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
								pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
							}
						} break;
					}
				}
			}
		}else{
			// Clic sur un autre score
			btn_next.GetComponent<sct_btn_game>().ButtonGameState(true, true, ast_normal); // bouton "suivant" normal, le joueur a choisi son score à annuler et peut passer au tour suivant	
			
			for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
				// le score choisi doit bien être parmi les scores quipeuvent être cancel
				if(cancel_list_temp[i]){
					if(i == clicked_score){ // applique la couleur chaude sur le cancel courant pour tous les joueurs
						cancel_list[i] = true; // active temporairement l'annulation du score i
						switch(i){
							case 0: for(int j=0; j<10; j++){
								if(pnl_grid_1[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
									pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
								}
							} break;
							case 1: for(int j=0; j<10; j++){
								if(pnl_grid_2[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
									pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
								}
							} break;
							case 2: for(int j=0; j<10; j++){
								if(pnl_grid_3[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
									pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
								}
							} break;
							case 3: for(int j=0; j<10; j++){
								if(pnl_grid_4[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot);
									pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreCancel(true);
								}
							} break;
						}
					}else{ //applique la couleur froide sur les scores non choisi
						cancel_list[i] = false;
						switch(i){
							case 0: for(int j=0; j<10; j++){
								if(pnl_grid_1[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);
									pnl_grid_1[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
								}
							} break;
							case 1: for(int j=0; j<10; j++){
								if(pnl_grid_2[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);
									pnl_grid_2[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
								}
							} break;
							case 2: for(int j=0; j<10; j++){
								if(pnl_grid_3[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);
									pnl_grid_3[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
								}
							} break;
							case 3: for(int j=0; j<10; j++){
								if(pnl_grid_4[j].GetComponent<sct_btn_score>().btn_step == cvs_board.GetComponent<sct_board>().player_step[i]){
									pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_shaded);
									pnl_grid_4[j].GetComponent<sct_btn_score>().BtnScoreCancel(false);
								}
							} break;
						}
					}
				}
			}
			// Only the first choice spends a cancel; switching to another score costs nothing
			// more.
			if(current_cancel == -1){
				current_cancel = clicked_score; // met à jour le score choisi pour l'annulation
				cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] = cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] -1; // décrémente le nombre d'annulation possible par le joueur
			}else{
				current_cancel = clicked_score; // // met à jour le score choisi pour l'annulation
			}
		}
		
		// resync anim en fin de boucle
		for (int i=0; i<10; i++) {
			// recalage de l'animation
			pnl_grid_1[i].GetComponent<sct_btn_score>().BtnScoreAnimationResync();
			pnl_grid_2[i].GetComponent<sct_btn_score>().BtnScoreAnimationResync();
			pnl_grid_3[i].GetComponent<sct_btn_score>().BtnScoreAnimationResync();
			pnl_grid_4[i].GetComponent<sct_btn_score>().BtnScoreAnimationResync();
		}
	}
	
	// scores pour le passage au prochain tour
	public void GridNextTurn(){
		int fin_partie = 0; // compieur du nb de joueurs en fin de partie dont le tour final est annulé
		int dernier_tour = 0; // compieur du nb de joueurs au dernier tour dont le tour final est annulé
		bool nvx_best = false; // si on a un nouveau meilleur score
		int best_ref = -1; // nouveau meilleur score
		int best_val = 0; // valeur du nouveau meilleur score
		int target = 0; // compteur du nombre de joueurs qui ne ciblent plus le target_score
		int tmp_next_turn = 0; // compteur de tours restant pour les autres joueurs (si on doit faire une égalité ou annulation)
		
		for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
			if(cancel_list[i]){ //dans le cas où un score est à annuler
				// A removed score at or above the target means that player no longer holds the
				// target.
				if(cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] >= cvs_board.GetComponent<sct_board>().target_score){
					// le joueur abandonne son target_score
					cvs_board.GetComponent<sct_board>().player_target[i] = false;
					target++;
				}
				// The last cell is cleared and the step moved back, so the previous score becomes
				// the last one again: step 3 becomes step 2.
				cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] = 0;
				cvs_board.GetComponent<sct_board>().player_turn_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] = 0;
				cvs_board.GetComponent<sct_board>().player_step[i]--; // supprime le score du joueur
				// Falling back below enter_score takes the player out of the game.
				if(cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] < cvs_board.GetComponent<sct_board>().enter_score){
					cvs_board.GetComponent<sct_board>().player_in_game[i] = false; // le poueur passe hors jeu si besoin
				}
				if(cvs_board.GetComponent<sct_board>().player_end_game[i]){
					fin_partie++;
				}
				if(cvs_board.GetComponent<sct_board>().player_last_turn[i]){
					dernier_tour++;
				}
				// The removed score was the best, so the best is sought again below.
				if(cvs_board.GetComponent<sct_board>().player_best_score[i]){
					cvs_board.GetComponent<sct_board>().player_best_score[i] = false;
					nvx_best = true;
				}
				cancel_list[i] = false;
			}
			// recheche une égalité ou une annulation pour les joueurs restant
			if(i != cvs_board.GetComponent<sct_board>().current_player){
				// Sum of the other players' steps after removal, i.e. how many of their scores are
				// left to cancel.
				tmp_next_turn = tmp_next_turn+cvs_board.GetComponent<sct_board>().player_step[i];
			}
		}
		
		// si il y a une annulation dans le tour courant, recalcule le meilleur score
		if(nvx_best){
			// Best among in-play players whose last score reaches the target; on a tie the lower
			// index wins. With none, best_score is 0 and current_player_best_score is -1.
			for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
				if((cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] > best_val) &&
				(cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] >= cvs_board.GetComponent<sct_board>().target_score)  &&
				(cvs_board.GetComponent<sct_board>().player_in_play[i])
				){
					best_ref = i;
					best_val = cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]];
				}
			}
			cvs_board.GetComponent<sct_board>().best_score = best_val;
			cvs_board.GetComponent<sct_board>().current_player_best_score = best_ref;
			if(best_ref > -1){
				cvs_board.GetComponent<sct_board>().player_best_score[best_ref] = true;
			}
		}
		
		// réajustement du nb de joueur ciblant le target
		if(target >= cvs_board.GetComponent<sct_board>().nb_players_target){
			//plus de joueur ciblant le target dans cette partie
			cvs_board.GetComponent<sct_board>().nb_players_end_game = 0;
			cvs_board.GetComponent<sct_board>().nb_players_last_turn = 0;
			
			for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max ; i++){
				cvs_board.GetComponent<sct_board>().player_end_game[i] = false;
				cvs_board.GetComponent<sct_board>().player_last_turn[i] = false;
			}

			cvs_board.GetComponent<sct_board>().nb_players_target = 0;
		}else{
			//réajuste le nombre de joueur ciblant le target dans cette partie
			cvs_board.GetComponent<sct_board>().nb_players_target = cvs_board.GetComponent<sct_board>().nb_players_target - target;
		}

		// recheche une égalité pour les joueurs restant
		for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
		for(int j=0; j < cvs_board.GetComponent<sct_board>().nb_players_max; j++){
			// Same tie test as DisplayEqualGrid.
			if((i != cvs_board.GetComponent<sct_board>().current_player) && (i != j) && cvs_board.GetComponent<sct_board>().player_in_play[i] && cvs_board.GetComponent<sct_board>().player_step[i] > 0 &&
			cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] ==
			cvs_board.GetComponent<sct_board>().player_score[j, cvs_board.GetComponent<sct_board>().player_step[j]] && cvs_board.GetComponent<sct_board>().player_in_play[j]
			){ // si deux joueurs ont le même score, même cas que avec CancelGrid(), si on peut annuler ce que l'on avait fait au tour précédent, on doit annuler le dernier score
				equal_rest = true; // il y a égalité à résoudre
			}
		}}
		
		// A tie takes precedence over a cancel. A cancel is offered only if the current player has
		// one left and no more than the others' remaining scores: 2 cancels against 1 remaining
		// score gives no cancel screen.
		if(!equal_rest && cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] > 0 && cvs_board.GetComponent<sct_board>().player_nb_cancel_turn[cvs_board.GetComponent<sct_board>().current_player] <= tmp_next_turn){ // si on peut annuler ce que l'on avait fait au tour précédent, on doit annuler le dernier score
			cancel_rest = true; // il y a un score à annuler
		}
		
		if(equal_rest || cancel_rest){
			if(equal_rest){
				EqualGrid();
			}else{
				CancelGrid();
			}
		}else{
			GridWin();
		}
		
		// Cleared only after the next screen has been chosen and shown.
		equal_rest = false;	// remet égalité à false
		cancel_rest = false; // remet annulation à false
	}
	
	// scores pour le passage au prochain joueur
	public void GridEndTurnScore(){
		equal_rest = false;	// remet égalité à false
		cancel_rest = false; // remet annulation à false
		cvs_scores.SetActive(false);
		Time.timeScale = 1;
		
		// The game ends once at least as many players have finished as are in play.
		if(cvs_board.GetComponent<sct_board>().nb_players_end_game >= cvs_board.GetComponent<sct_board>().nb_players_in_play){
			// fin de partie
			cvs_pause.GetComponent<sct_pause>().EndGame();
		}else{
			cvs_board.GetComponent<sct_board>().NewTurn();
		}
	}
	
	// Affiche le gagnant de la partie
	public void GridWin(){
		equal_rest = false;	// remet égalité à false
		cancel_rest = false; // remet annulation à false
		cvs_scores.SetActive(true);
		InitGridScores();
		
		btn_return_game.SetActive(false); // Masque le bouton 'retour au jeu'
		btn_next.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);
		btn_end_turn_score.GetComponent<sct_btn_game>().ButtonGameState(true, true, ast_normal);
		btn_next_IA.GetComponent<sct_btn_game>().ButtonGameState(false, false, ast_empty);

		pnl_nb_cancel.SetActive(false); // Masque le nombre de cancel restant
		img_nb_cancel_fail.SetActive(false); // Masque le fait qu'il est impossible d'annuler
		
		if(cvs_board.GetComponent<sct_board>().nb_players_end_game >= cvs_board.GetComponent<sct_board>().nb_players_in_play){
			// Dans le cas où tous les joueurs sont hors jeu ET qu'il n'y a plus d'égalité ni d'annulation
			txt_title.GetComponent<Text>().text = "SCORES  DE  FIN"; // "SCORES   DE FIN"
			
			if(cvs_board.GetComponent<sct_board>().best_score >= cvs_board.GetComponent<sct_board>().target_score){ // dans le cas où le score mini est atteint
				// The winning score is always in cell 9, where InitGridScores puts a score that
				// reached the target.
				img_win[cvs_board.GetComponent<sct_board>().current_player_best_score].SetActive(true); // affiche le gagnant
				switch(cvs_board.GetComponent<sct_board>().current_player_best_score){ // affiche l'animation du score gagnant
					case 0: pnl_grid_1[9].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot); break;
					case 1: pnl_grid_2[9].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot); break;
					case 2: pnl_grid_3[9].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot); break;
					case 3: pnl_grid_4[9].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_hot); break;
				}
			}
		}
	}
	
	// bouton retour au jeu pour 'skip' les scores
	public void ReturnGame(){
		equal_rest = false;	// remet égalité à false
		cancel_rest = false; // remet annulation à false
		cvs_scores.SetActive(false);
		Time.timeScale = 1;
	}
	
	// initialisation de la grille des scores
	public void InitGridScores(){
		txt_current_turn.GetComponent<Text>().text = cvs_board.GetComponent<sct_board>().player_turn[cvs_board.GetComponent<sct_board>().current_player].ToString(); // n° de tour
		txt_mode.GetComponent<Text>().text = "Mode : " + txt_mode_label[cvs_board.GetComponent<sct_board>().difficulty_mode]; // mode de jeu en cours
		txt_title.GetComponent<Text>().text = "SCORES"; // SCORES
		
		for(int i=0; i<4; i++){
			// désactive tous les gagnants
			img_win[i].SetActive(false);
			pnl_grid_end[i].SetActive(false);
			// cache les colonnes des joueurs restant
			if((i < cvs_board.GetComponent<sct_board>().nb_players_max) && cvs_board.GetComponent<sct_board>().player_in_play[i]){
				pnl_player[i].SetActive(true);
				switch(i){
					case 0: for(int j=0; j<10; j++){
						pnl_grid_1[j].GetComponent<sct_btn_score>().ButtonScoreState(false, false, ast_empty, 0, 0, false, 0);
					} break;
					case 1: for(int j=0; j<10; j++){
						pnl_grid_2[j].GetComponent<sct_btn_score>().ButtonScoreState(false, false, ast_empty, 0, 0, false, 0);
					} break;
					case 2: for(int j=0; j<10; j++){
						pnl_grid_3[j].GetComponent<sct_btn_score>().ButtonScoreState(false, false, ast_empty, 0, 0, false, 0);
					} break;
					case 3: for(int j=0; j<10; j++){
						pnl_grid_4[j].GetComponent<sct_btn_score>().ButtonScoreState(false, false, ast_empty, 0, 0, false, 0);
					} break;
				}
			}else{
				pnl_player[i].SetActive(false);
			}
		}
		
		for(int i=0; i < cvs_board.GetComponent<sct_board>().nb_players_max; i++){
			// affiche le type de joueur
			if(cvs_board.GetComponent<sct_board>().player_IA[i]){
				pnl_type_IA[i].SetActive(true);
				pnl_type_player[i].SetActive(false);
			}else{
				pnl_type_IA[i].SetActive(false);
				pnl_type_player[i].SetActive(true);
			}
			// affiche le nom du joueur
			pnl_player_name[i].GetComponent<Text>().text = cvs_board.GetComponent<sct_board>().player_name[i];
			
			// calcul des cases à afficher
			int incr_btn = 0;
			// The 10 cells show steps 0 to 9; past that the window scrolls, and cell 9 stays free
			// while the last score is below the target. Step 12 below the target: steps 4 to 12 go
			// in cells 0 to 8. Step 12 reaching the target: steps 3 to 11 in cells 0 to 8 and step
			// 12 in cell 9.
			if((cvs_board.GetComponent<sct_board>().player_step[i] > 0) && (cvs_board.GetComponent<sct_board>().player_step[i] >= 9)){
				incr_btn = cvs_board.GetComponent<sct_board>().player_step[i]-9;
				if(cvs_board.GetComponent<sct_board>().player_score[i, cvs_board.GetComponent<sct_board>().player_step[i]] < cvs_board.GetComponent<sct_board>().target_score){
					incr_btn++;
				}
			}
			switch(i){ // affiche les scores du joueur
				case 0: for(int j=incr_btn; j<=cvs_board.GetComponent<sct_board>().player_step[i]; j++){
					// A score below the target takes the cell of its step, the last one with the
					// ast_empty animation. A score reaching the target always goes to cell 9 and
					// shows the end marker. The true step j is given to the cell, which CancelGrid
					// matches against player_step.
					if(cvs_board.GetComponent<sct_board>().player_score[i, j] < cvs_board.GetComponent<sct_board>().target_score){
						pnl_grid_1[j-incr_btn].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_desactived, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						if(j == cvs_board.GetComponent<sct_board>().player_step[i]){
							pnl_grid_1[j-incr_btn].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_empty);
						}
					}else{ // fin de partie on affiche le target_score
						pnl_grid_1[9].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_empty, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						pnl_grid_end[i].SetActive(true);
					}
				} break;
				case 1: for(int j=incr_btn; j<=cvs_board.GetComponent<sct_board>().player_step[i]; j++){
					if(cvs_board.GetComponent<sct_board>().player_score[i, j] < cvs_board.GetComponent<sct_board>().target_score){
						pnl_grid_2[j-incr_btn].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_desactived, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						if(j == cvs_board.GetComponent<sct_board>().player_step[i]){
							pnl_grid_2[j-incr_btn].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_empty);
						}
					}else{ // fin de partie on affiche le target_score
						pnl_grid_2[9].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_empty, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						pnl_grid_end[i].SetActive(true);
					}
				} break;
				case 2: for(int j=incr_btn; j<=cvs_board.GetComponent<sct_board>().player_step[i]; j++){
					if(cvs_board.GetComponent<sct_board>().player_score[i, j] < cvs_board.GetComponent<sct_board>().target_score){
						pnl_grid_3[j-incr_btn].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_desactived, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						if(j == cvs_board.GetComponent<sct_board>().player_step[i]){
							pnl_grid_3[j-incr_btn].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_empty);
						}
					}else{ // fin de partie on affiche le target_score
						pnl_grid_3[9].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_empty, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						pnl_grid_end[i].SetActive(true);
					}
				} break;
				case 3: for(int j=incr_btn; j<=cvs_board.GetComponent<sct_board>().player_step[i]; j++){
					if(cvs_board.GetComponent<sct_board>().player_score[i, j] < cvs_board.GetComponent<sct_board>().target_score){
						pnl_grid_4[j-incr_btn].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_desactived, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						if(j == cvs_board.GetComponent<sct_board>().player_step[i]){
							pnl_grid_4[j-incr_btn].GetComponent<sct_btn_score>().BtnScoreAnimation(ast_empty);
						}
					}else{ // fin de partie on affiche le target_score
						pnl_grid_4[9].GetComponent<sct_btn_score>().ButtonScoreState(true, false, ast_empty, cvs_board.GetComponent<sct_board>().player_turn_score[i, j], cvs_board.GetComponent<sct_board>().player_score[i, j], false, j);
						pnl_grid_end[i].SetActive(true);
					}
				} break;
			}
		}
	}
}
