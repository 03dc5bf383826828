/*
 * Runs a five-dice scoring game for one to four human or computer players, keeping the turn and
 * score state in its own fields and driving the board's dice, buttons and labels. A turn runs
 * NewTurn, then NewRoll and the ReRoll coroutine, which hands off to RollDisplay; RollDisplay
 * scores the throw with analyse_combi and decides which actions are offered. A human then moves
 * dice between the play row and the keep row with ClickDice or ClickDiceEmpty, both of which end
 * in ClickDiceAnalyze. A computer player goes through IATurn, which either throws again through
 * IARoll or calls Stop. Stop banks the turn score, and End_Turn either opens a score grid or
 * starts the next turn. NewTurn, RollDisplay and Stop save with play_step 1, 2 and 3 as they
 * begin, and LoadGame replays the matching step with load_game raised so that step does not save
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class sct_board : MonoBehaviour
{

//Déclaration des variables objets

	public GameObject[] 		arr_dices_play					= new GameObject[5];
	/// <summary>
	/// Keep-row dice, indexed by guard slot; while a throw is shown, slot i pairs with play die
	/// link_play[i], and the rightmost slots also show dice already used earlier in the turn.
	/// </summary>
	public GameObject[] 		arr_dices_keep					= new GameObject[5];

	/// <summary>
	/// Indexed by die value, with index 0 used as the blank face; every DiceValue call takes its
	/// sprite from here by the value it passes.
	/// </summary>
	public Sprite[] 			spr_dices						= new Sprite[7];

	public GameObject			cvs_scores;
	public GameObject			cvs_players;
	public GameObject			cvs_options;
	public GameObject			cvs_board;
	public GameObject 			btn_start;
	public GameObject 			btn_start_IA;
	public GameObject 			btn_new_roll;
	public GameObject 			btn_reroll;
	public GameObject 			btn_stop;
	public GameObject 			btn_end_turn;
	public GameObject 			btn_IA_turn;
	public GameObject 			txt_current_turn;
	public GameObject 			txt_nb_cancel;
	public GameObject 			txt_player_equal;
	public GameObject 			txt_player;
	public GameObject 			txt_score;
	public GameObject 			txt_score_add;
	public GameObject 			txt_guard_add;
	public GameObject 			pnl_current_turn;
	public GameObject 			pnl_nb_cancel;
	public GameObject 			pnl_player_equal;
	public GameObject 			pnl_players_scores;
	public GameObject 			img_current_turn;
	public GameObject 			img_nb_cancel_fail;
	public GameObject 			img_nb_cancel_valid;
	public GameObject 			img_current_score;
	public GameObject 			img_current_score_valid;
	public GameObject 			img_reverse_score;
	public GameObject 			img_score_cancel;
	public GameObject 			img_valid_score;
	public GameObject 			img_guard;
	public GameObject 			img_arrow_guard;
	public GameObject 			img_arrow_reroll;
	public GameObject 			img_cancel_board;
	public GameObject 			img_type_player;
	public GameObject 			img_type_CPU;
	public GameObject[] 		img_player_equal				= new GameObject[4];
	public GameObject[] 		pnl_player_score				= new GameObject[4];
	public GameObject[] 		txt_player_score				= new GameObject[4];

	public string		scn_menu;


	public AudioClip			aud_reroll;
	public float				aud_reroll_delay;
	public AudioClip			aud_new_roll;
	public float				aud_new_roll_delay;
//Variables textes

	public string				ast_empty;
	public string				ast_hot;
	public string				ast_shaded;
	public string				ast_desactived;
	public string				ast_normal;
	public string				ast_dice_used;
	/// <summary>
	/// These three style arrays are indexed by die value 0 to 6; NewTurnDisplay also indexes
	/// ast_dices_roll by current_player+1 to mark the starting player.
	/// </summary>
	public string[]				ast_dices_used					= new string[7];
	public string[]				ast_dices						= new string[7];
	public string[]				ast_dices_roll					= new string[7];

// Variables de travail mécanique

	private int[]				roll							= new int[5];
	/// <summary>
	/// Filled by analyse_combi with the analysed values sorted ascending, then with scored dice
	/// zeroed and shifted, so that from index nb_dices_used onward it holds the unscored values at
	/// the same running index that RollDisplay uses.
	/// </summary>
	private int[]				roll_sort						= new int[5];
	/// <summary>
	/// Values of the scoring dice in the order analyse_combi found them: combination dice first,
	/// then loose 1s and 5s. Only the first nb_dices_used entries are meaningful.
	/// </summary>
	private int[]				roll_guard						= new int[5];
	/// <summary>
	/// Role of each scoring die, which ClickDice reads back through dice_in_combi: 1 is a loose 1
	/// or 5, 2 a middle straight die, 3 a 1 or 5 in a combination or repeated, 4 a die of a set
	/// with repeated values, and 6 the 2 or 6 of the 2-to-6 straight.
	/// </summary>
	private int[]				dice_combi						= new int[5];
	/// <summary>
	/// Values of the guarded dice, indexed by keep slot, with 0 meaning empty. ReRoll and Stop
	/// score this array with analyse_combi, and NewRoll overwrites it with the whole of roll.
	/// </summary>
	private int[]				roll_temp						= new int[5];
	/// <summary>
	/// True for each board position that takes part in the current throw; positions whose die went
	/// to the keep row stay false and are drawn blank.
	/// </summary>
	private bool[] 				dice_reroll						= new bool[5];
	/// <summary>
	/// Maps a play-row position to the keep slot of its scoring die. It is set only for positions
	/// showing a scoring die, and ClickDice uses it to turn a click on play die 5 to 9 into a keep
	/// index.
	/// </summary>
	private int[]				link_guard						= new int[5];
	/// <summary>
	/// Inverse of link_guard: for each keep slot below nb_dices_used, the play-row position holding
	/// the same die.
	/// </summary>
	private int[]				link_play						= new int[5];
	/// <summary>
	/// Values of dice scored earlier in the turn, newest first, drawn in the rightmost
	/// nb_dices_guard_used keep slots. ReRoll shifts the array right by nb_dices_keep before
	/// putting the newly kept dice in front.
	/// </summary>
	private int[]				dices_guard_used				= new int[5];
	/// <summary>
	/// Face shown on each play position after RollDisplay, saved so that LoadGameDisplayStop can
	/// redraw the board when a save taken in Stop is reloaded.
	/// </summary>
	private int[]				dices_play_stop					= new int[5];
	/// <summary>
	/// Score the turn has reached. It starts from the player's banked score in NewTurnDisplay and
	/// grows each time ReRoll or Stop adds the guarded dice.
	/// </summary>
	private int 				current_score					= 0;
	/// <summary>
	/// Number of valid entries in dices_guard_used, at most 5.
	/// </summary>
	private int					nb_dices_guard_used				= 0;
	/// <summary>
	/// Number of non-zero entries in roll_temp, recounted after every guard change; ReRoll
	/// subtracts it from nb_dices_turn to get how many dice to throw.
	/// </summary>
	public int					nb_dices_keep					= 0;
	/// <summary>
	/// Number of dice thrown in the next ReRoll. When it equals nb_dices_turn_max (5) the throw is
	/// a full new throw, which keeps the guard history empty and plays the new-roll sound.
	/// </summary>
	private int					nb_dices_rest					= 0;
	/// <summary>
	/// Number of dice in the last throw, copied from nb_dices_roll in RollDisplay, or 5 right after
	/// NewRoll.
	/// </summary>
	private int					nb_dices_turn					= 0;
	private int					nb_dices_turn_max				= 5;
	private bool				new_roll_possible				= false;
	private bool				reroll_possible					= false;
	private bool				stop_possible					= false;
	public int					enter_score						= 0;
	/// <summary>
	/// Largest number of non-scoring dice that still allows a new roll of all five. With 1, a
	/// five-dice throw scoring with four dice allows it; with 0, every die must score.
	/// </summary>
	private int					gap_new_roll;
	public int					target_score;
	/// <summary>
	/// When set, a throw in which every die scores hides the reroll and, outside the free-mode
	/// case, the stop, so only the new roll is left.
	/// </summary>
	private bool				forced_new_roll					= false;
	/// <summary>
	/// Stop mode in which the guarded dice are added when stopping; the stop button stays
	/// unclickable until ClickDiceAnalyze sees every scoring die guarded.
	/// </summary>
	private bool				stop_add_full_board				= false;
	/// <summary>
	/// Stop mode in which the score is banked as it stands, without the last throw;
	/// ClickDiceAnalyze makes stop clickable only when nothing is guarded.
	/// </summary>
	private bool				stop_empty_board;
	/// <summary>
	/// Stop mode in which stopping is allowed with any scoring guard, or with nothing guarded once
	/// the turn has gained points.
	/// </summary>
	private bool				stop_free_mode					= false;
	public bool					gard_assisted;
	/// <summary>
	/// True until a scoring throw has been shown this turn; while it is true, ReRoll adds nothing
	/// because there is no earlier throw to score.
	/// </summary>
	private bool				first_roll_turn					= false;
	/// <summary>
	/// True from RePlay until BtnStartDisplayWait runs; in multiplayer it makes NewTurn draw a
	/// random first player instead of advancing to the next one.
	/// </summary>
	private bool				new_play						= false;
	/// <summary>
	/// Cancels earned this turn, one for each scored group holding three or more dice showing 2,
	/// capped at nb_cancel_max_turn.
	/// </summary>
	private int					nb_cancel_turn					= 0;
	/// <summary>
	/// Total number of stops banked by the other players, computed in NewTurnDisplay; no turn can
	/// earn more cancels than this.
	/// </summary>
	private int					nb_cancel_max_turn				= 0;
	public bool					cancel_mode;
	public bool					special_combi_mode				= false;
	public bool					equal_score_mode				= false;
	public bool                 equal_score_grid                = false;
	public bool					cancel_score_grid				= false;
	public bool					last_chance_mode				= false;
	/// <summary>
	/// Set to true in PlayPrefs; when true, RollDisplay hides the equal-score panel before a
	/// computer player decides.
	/// </summary>
	private bool				suspense_score_equal			= false;
	/// <summary>
	/// Index of the player holding best_score among those who reached target_score, or -1 before
	/// anyone has. Once every player has ended, NewTurn hands the turn to this player.
	/// </summary>
	public int					current_player_best_score;
	public int					best_score						= 0;
	public int					nb_players_last_turn			= 0;
	public int					nb_players_end_game				= 0;
	public int					nb_players_target				= 0;
	/// <summary>
	/// Resume point written into each save: 1 at the start of NewTurn, 2 at the start of
	/// RollDisplay, 3 at the start of Stop. LoadGame switches on it, and 0 (no save) starts the
	/// new-game flow.
	/// </summary>
	private int					play_step						= 0;
	public int					difficulty_mode;


//Variable pour le mode solo
	public	bool				mode_solo						= false;

// Variables des joueurs
	public string[] 			player_name						= new string[4];
	/// <summary>
	/// Number of player slots in use, up to the arrays' length of 4; player loops stop here rather
	/// than at 4.
	/// </summary>
	public int					nb_players_max					= 4;
	public int					nb_players_in_play				= 0;
	public bool[] 				player_IA						= new bool[4];
	/// <summary>
	/// Number of stops each player has banked; column player_step[p] of player_score holds that
	/// player's current score.
	/// </summary>
	public int[] 				player_step						= new int[4];
	/// <summary>
	/// Score history per player, with one column per banked stop; column 0 is 0 after RePlay. A
	/// lost turn in multiplayer adds no column, so the score stays as it was.
	/// </summary>
	public int[,] 				player_score					= new int[4,1000];
	public int[] 				player_turn						= new int[4];
	/// <summary>
	/// Turn number at which each column of player_score was written.
	/// </summary>
	public int[,] 				player_turn_score				= new int[4,1000];
	public int[] 				player_nb_cancel_turn			= new int[4];
	public bool[] 				player_in_game					= new bool[4];
	public bool[] 				player_last_turn				= new bool[4];
	public bool[] 				player_end_game					= new bool[4];
	public bool[] 				player_best_score				= new bool[4];
	public bool[] 				player_target					= new bool[4];
	public bool[] 				player_in_play					= new bool[4];
	public int					current_player					= 0;

// variables pour le joueur virtuel
	private bool				ia_turn							= false;
	/// <summary>
	/// Choice made by IATurn: true sends IARoll to NewRoll, false sends it to ReRoll.
	/// </summary>
	private bool				ia_new_roll						= false;
	public bool					ia_auto_roll;
	public float				ia_delay_choice;
	public float				ia_delay_roll;
	/// <summary>
	/// PlayerPrefs keys; prf_options set to 1 records that the defaults have been written once.
	/// </summary>
	private string				prf_options						= "option_pref";
	private string				prf_IA_auto_roll				= "IA_auto_roll";
	private string				prf_IA_description				= "IA_description";
	private string				prf_IA_speed					= "IA_speed";
	private string				prf_guard_assisted				= "guard_assisted";
	public int					ia_speed;
	public int					ia_speed_max;
	public bool					ia_description					= false;

	// variables de debugage
	public bool					debug_mode						= false;
	public int					debug_enter_score				= 0;
	public int					debug_target_score;
	public int					debug_gap_new_roll;
	public bool					debug_forced_new_roll			= false;
	public bool					debug_stop_add_full_board		= false;
	public bool					debug_stop_empty_board;
	public bool					debug_stop_free_mode			= false;
	public bool					debug_cancel_mode;
	public bool					debug_equal_score_mode			= false;
	public bool					debug_last_chance_mode			= false;
	public bool					debug_special_combi_mode		= false;
	/// <summary>
	/// Fixed values that ReRoll places on the board instead of random ones while debug throws
	/// remain; 0 leaves that position empty.
	/// </summary>
	public int[]				debug_dices						= new int[5];
	public bool					debug_roll						= false;
	/// <summary>
	/// Debug throws granted per turn; NewTurn copies this into nb_debug_roll when debug_roll is
	/// set.
	/// </summary>
	public int					nb_debug_roll_turn				= 0;
	private int					nb_debug_roll					= 0;

	/// <summary>
	/// Raised by LoadGame while it replays the saved step; NewTurn, RollDisplay and Stop then skip
	/// their save once and clear the flag.
	/// </summary>
	private bool				load_game						= false;
	/// <summary>
	/// Cancels from the last analyse_combi: 1 when three or more of the analysed dice show 2,
	/// otherwise 0.
	/// </summary>
	private int					nb_cancel_combi					= 0;
	/// <summary>
	/// Number of non-zero dice in the last analysed array.
	/// </summary>
	private int 				nb_dices_roll					= 0;
	/// <summary>
	/// Number of dice that scored in the last analysis; 0 after a throw means the turn is lost.
	/// </summary>
	private int 				nb_dices_used 					= 0;
	/// <summary>
	/// Points of the last analysed array: the combination found plus 100 for each remaining 1 and
	/// 50 for each remaining 5.
	/// </summary>
	private int 				score_combi 					= 0;


	/// <summary>
	/// Seconds RollDisplay waits between drawing a throw and making its dice clickable; also the
	/// pause before the start button appears in a new multiplayer game.
	/// </summary>
	public float				anim_delay_display				= 1;

	// Process Sauvegarde
	void SaveGame()
	{
		// Copies the roll, turn and player fields into a new SaveState and hands it to
		// SaveManager.SavePlay. Callers set play_step first. LoadGame reads the same fields back
		// in the same layout, so any field added here must also be restored there.
		SaveState 				play_save						= new SaveState();
		play_save.play_step									=	play_step;
		play_save.nb_cancel_combi							=	nb_cancel_combi;
		play_save.nb_dices_roll								=	nb_dices_roll;
		play_save.nb_dices_used								=	nb_dices_used;
		play_save.score_combi								=	score_combi;
		for (int i = 0; i < 5; i++)
		{
			play_save.roll_sort[i]							=	roll_sort[i];
			play_save.roll_guard[i]							=	roll_guard[i];
			play_save.dice_combi[i]							=	dice_combi[i];
			play_save.dices_play_stop[i]					=	dices_play_stop[i];
		}
		for (int i = 0; i < 5; i++)
		{
			play_save.roll[i]								=	roll[i];
			play_save.roll_temp[i]							=	roll_temp[i];
			play_save.dice_reroll[i]						=	dice_reroll[i];
			play_save.link_guard[i]							=	link_guard[i];
			play_save.link_play[i]							=	link_play[i];
			play_save.dices_guard_used[i]					=	dices_guard_used[i];
		}
		// Player arrays are copied for all four slots, not only the first nb_players_max.
		for (int i = 0; i < 4; i++)
		{
			play_save.player_name[i]						=	player_name[i];
			play_save.player_IA[i]							=	player_IA[i];
			play_save.player_step[i]						=	player_step[i];
			play_save.player_turn[i]						=	player_turn[i];
			play_save.player_nb_cancel_turn[i]				=	player_nb_cancel_turn[i];
			play_save.player_in_game[i]						= 	player_in_game[i];
			play_save.player_last_turn[i]					=	player_last_turn[i];
			play_save.player_end_game[i]					=	player_end_game[i];
			play_save.player_best_score[i]					=	player_best_score[i];
			play_save.player_target[i]						=	player_target[i];
			play_save.player_in_play[i]						=	player_in_play[i];
		}
		for (int i = 0; i < 4; i++)
		{
			// Both histories are copied in full, 1000 columns per player, whatever player_step has
			// reached.
			for (int j = 0; j < 1000; j++)
			{
				play_save.player_score[i,j]					=	player_score[i,j];
				play_save.player_turn_score[i,j]			=	player_turn_score[i,j];
			}
		}
		play_save.current_player							=	current_player;
		play_save.nb_players_max							=	nb_players_max;
		play_save.nb_players_in_play						=	nb_players_in_play;
		play_save.current_score								=	current_score;
		play_save.nb_dices_guard_used						=	nb_dices_guard_used;
		play_save.nb_dices_keep								=	nb_dices_keep;
		play_save.nb_dices_rest								=	nb_dices_rest;
		play_save.nb_dices_turn								=	nb_dices_turn;
		play_save.first_roll_turn							=	first_roll_turn;
		play_save.enter_score								=	enter_score;
		play_save.gap_new_roll								=	gap_new_roll;
		play_save.target_score								=	target_score;
		play_save.forced_new_roll							=	forced_new_roll;
		play_save.stop_add_full_board						=	stop_add_full_board;
		play_save.stop_empty_board							=	stop_empty_board;
		play_save.stop_free_mode							=	stop_free_mode;
		play_save.new_play									= 	new_play;
		play_save.nb_cancel_turn							=	nb_cancel_turn;
		play_save.nb_cancel_max_turn						=	nb_cancel_max_turn;
		play_save.cancel_mode								=	cancel_mode;
		play_save.special_combi_mode						=	special_combi_mode;
		play_save.equal_score_mode							=	equal_score_mode;
		play_save.difficulty_mode							=	difficulty_mode;
		play_save.last_chance_mode							=	last_chance_mode;
		play_save.suspense_score_equal						=	suspense_score_equal;
		play_save.current_player_best_score					=	current_player_best_score;
		play_save.best_score								=	best_score;
		play_save.nb_players_last_turn						=	nb_players_last_turn;
		play_save.nb_players_end_game						=	nb_players_end_game;
		play_save.nb_players_target							=	nb_players_target;
		play_save.mode_solo									=	mode_solo;
		play_save.ia_turn									=	ia_turn;
		play_save.ia_new_roll								=	ia_new_roll;

		SaveManager.SavePlay(play_save);
	}


	// Process de Chargement du jeu
	public void LoadGameDisplayStop()
	{
		//Préparation nombre de dé à charger
		int j = 0;
		// Redraws the play row from dices_play_stop, so the reloaded board shows the faces
		// RollDisplay had drawn before the save in Stop.
		for (int i = 0; i < 5; i++)
		{
			arr_dices_play[i].GetComponent<sct_dice>().DiceValue(dices_play_stop[i],spr_dices[dices_play_stop[i]],0);
		}

		// Dé a afficher dans le guard joueur
		for (int i = 0; i < 5; i++)
		{
			// Keep slots are filled one per thrown position, at most nb_dices_used of them, in the
			// saved roll_guard order and with their dice_combi roles.
			if (dice_reroll[i] && j < nb_dices_used)
			{
				arr_dices_keep[j].GetComponent<sct_dice>().DiceValue(roll_guard[j],spr_dices[roll_guard[j]],dice_combi[j]);
				j++;
			}
		}
	}

	/// <summary>
	/// Restores the labels, cancel count, player-type icon and score panels that NewTurnDisplay had
	/// cleared, using the fields LoadGame has just read. It leaves the play row to RollDisplay or
	/// LoadGameDisplayStop.
	/// </summary>
	public void LoadGameDisplay()
	{
		if(cancel_mode && nb_cancel_turn > 0 && player_in_game[current_player] == true)
		{
			txt_nb_cancel.GetComponent<Text>().text = "x"+nb_cancel_turn.ToString();
			pnl_nb_cancel.SetActive(true);
		}
		if(ia_turn == true)
		{
			img_type_player.GetComponent<Image>().enabled = false;
			img_type_CPU.GetComponent<Image>().enabled = true;
		}
		else
		{
			img_type_player.GetComponent<Image>().enabled = true;
			img_type_CPU.GetComponent<Image>().enabled = false;
		}
		//Affichage du texte joueur et score
		txt_player.GetComponent<Text>().text = ""+player_name[current_player];
		txt_score.GetComponent<Text>().text = ""+player_score[current_player,player_step[current_player]];
		if(player_last_turn[current_player] == true)
		{
			img_current_turn.GetComponent<Image>().color = Color.red;
		}
		else
		{
			img_current_turn.GetComponent<Image>().color = Color.white;
		}
		txt_current_turn.GetComponent<Text>().text = ""+player_turn[current_player];
		txt_score_add.GetComponent<Text>().text = ""+current_score;

		// si le tour a des dés guardés
		if (nb_dices_guard_used > 0)
		{

			int j = 0;
			// Used dice fill the rightmost keep slots: with 2 used, slots 3 and 4 are drawn from
			// dices_guard_used[0] and [1].
			int place_first_dice_guard = 5 - nb_dices_guard_used;

			for (int i = place_first_dice_guard; i < 5; i++)
			{
				arr_dices_keep[i].GetComponent<sct_dice>().DiceValue(0,spr_dices[dices_guard_used[j]],0);
				arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, false, ast_dice_used);
				j++;
			}
		}

		// si on est dans les joueurs
		if (mode_solo == true)
		{
			pnl_players_scores.SetActive(false);
		}
		else
		{
			pnl_players_scores.SetActive(true);
			// j'affiche le scores des joueurs
			for (int i = 0; i < nb_players_max; i++)
			{
				if (player_in_play[i] == true)
				{
					pnl_player_score[i].SetActive(true);
					txt_player_score[i].GetComponent<Text>().text = player_name[i] + " : " + player_score[i,player_step[i]];
					img_player_equal[i].SetActive(false);
				}
				else
				{
					pnl_player_score[i].SetActive(false);
				}
			}
		}
	}


	/// <summary>
	/// PlayPrefs and NewTurnDisplay run first, resetting the delays and clearing the board with the
	/// pre-load state. The save then replaces the fields, and load_game is raised before the
	/// replayed step so that step does not save again.
	/// </summary>
	public void LoadGame()
	{
		PlayPrefs();
		NewTurnDisplay();

		load_game =  true;
		SaveState play_save	= SaveManager.LoadPlay();

		// With no save, play_step is 0, which reaches the default branch and opens the new-game
		// flow on the players canvas.
		if (play_save == null)
		{
			play_step 										= 0;
		}
		else
		{
			play_step 										= play_save.play_step;
			nb_cancel_combi 								= play_save.nb_cancel_combi;
			nb_dices_roll 									= play_save.nb_dices_roll;
			nb_dices_used 									= play_save.nb_dices_used;
			score_combi 									= play_save.score_combi;
			for (int i = 0; i < 5; i++)
			{
				roll_sort[i]								= play_save.roll_sort[i];
				roll_guard[i]								= play_save.roll_guard[i];
				dice_combi[i]								= play_save.dice_combi[i];
				dices_play_stop[i]							= play_save.dices_play_stop[i];
			}
			for (int i = 0; i < 5; i++)
			{
				roll[i]										= play_save.roll[i];
				roll_temp[i]								= play_save.roll_temp[i];
				dice_reroll[i]								= play_save.dice_reroll[i];
				link_guard[i]								= play_save.link_guard[i];
				link_play[i]								= play_save.link_play[i];
				dices_guard_used[i]							= play_save.dices_guard_used[i];
			}
			for (int i = 0; i < 4; i++)
			{
				player_name[i]								= play_save.player_name[i];
				player_IA[i]								= play_save.player_IA[i];
				player_step[i]								= play_save.player_step[i];
				player_turn[i]								= play_save.player_turn[i];
				player_nb_cancel_turn[i]					= play_save.player_nb_cancel_turn[i];
				player_in_game[i]							= play_save.player_in_game[i];
				player_last_turn[i]							= play_save.player_last_turn[i];
				player_end_game[i]							= play_save.player_end_game[i];
				player_best_score[i]						= play_save.player_best_score[i];
				player_target[i]							= play_save.player_target[i];
				player_in_play[i]							= play_save.player_in_play[i];
			}
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 1000; j++)
				{
					player_score[i,j]						= play_save.player_score[i,j];
					player_turn_score[i,j]					= play_save.player_turn_score[i,j];
				}
			}
			current_player									= play_save.current_player;
			nb_players_max									= play_save.nb_players_max;
			nb_players_in_play								= play_save.nb_players_in_play;
			current_score									= play_save.current_score;
			nb_dices_guard_used								= play_save.nb_dices_guard_used;
			nb_dices_keep									= play_save.nb_dices_keep;
			nb_dices_rest									= play_save.nb_dices_rest;
			nb_dices_turn									= play_save.nb_dices_turn;
			first_roll_turn									= play_save.first_roll_turn;
			enter_score										= play_save.enter_score;
			gap_new_roll									= play_save.gap_new_roll;
			target_score									= play_save.target_score;
			forced_new_roll									= play_save.forced_new_roll;
			stop_add_full_board								= play_save.stop_add_full_board;
			stop_empty_board								= play_save.stop_empty_board;
			stop_free_mode									= play_save.stop_free_mode;
			new_play										= play_save.new_play;
			nb_cancel_turn									= play_save.nb_cancel_turn;
			nb_cancel_max_turn								= play_save.nb_cancel_max_turn;
			cancel_mode										= play_save.cancel_mode;
			special_combi_mode								= play_save.special_combi_mode;
			equal_score_mode								= play_save.equal_score_mode;
			difficulty_mode									= play_save.difficulty_mode;
			last_chance_mode								= play_save.last_chance_mode;
			suspense_score_equal							= play_save.suspense_score_equal;
			current_player_best_score						= play_save.current_player_best_score;
			best_score										= play_save.best_score;
			nb_players_last_turn							= play_save.nb_players_last_turn;
			nb_players_end_game								= play_save.nb_players_end_game;
			nb_players_target								= play_save.nb_players_target;
			mode_solo										= play_save.mode_solo;
			ia_turn											= play_save.ia_turn;
			ia_new_roll										= play_save.ia_new_roll;
		}
		switch(play_step)
		{
			// j'attaque un nouveau tour
			case 1:
				// NewTurn advances from the saved player and increments player_turn again. The
				// step-1 save is taken before both of those happen, so the reload lands on the
				// same player and turn.
				NewTurn();
				break;
			case 2:
				//je charge l'état du tour avec dé noir et dé roll
				LoadGameDisplay();
				// RollDisplay re-analyses the saved roll, offers the same actions again and, for a
				// computer player, restarts its decision.
				StartCoroutine(RollDisplay());
				break;
			case 3:
				// Step 3: the board is redrawn from the saved faces, then Stop banks the turn from
				// the restored roll_temp exactly as it did before the save.
				LoadGameDisplay();
				// je charge l'état du tour avec dé et keep
				LoadGameDisplayStop();
				// appel de la fonction stop ici
				Stop();
				break;
			default:
				cvs_players.GetComponent<sct_players>().PlayersNewPlay();
				break;
		}

	}

	/// <summary>
	/// Reads the computer-player and guard settings from PlayerPrefs, writing defaults on the first
	/// run. The speed setting picks the decision and roll delays; a speed outside 0 to 2 leaves
	/// them as they were.
	/// </summary>
	private void PlayPrefs()
	{
		// Récupération des réglages joueurs virtuels
		if (PlayerPrefs.GetInt(prf_options) != 1)
		{
			PlayerPrefs.SetInt(prf_options,1);
			PlayerPrefs.SetInt(prf_IA_speed,1);
			PlayerPrefs.SetInt(prf_IA_auto_roll,1);
			PlayerPrefs.SetInt(prf_IA_description,0);
			PlayerPrefs.SetInt(prf_guard_assisted,1);
		}
		ia_speed = PlayerPrefs.GetInt(prf_IA_speed);
		ia_auto_roll = tools.ItB(PlayerPrefs.GetInt(prf_IA_auto_roll));
		ia_description = tools.ItB(PlayerPrefs.GetInt(prf_IA_description));
		gard_assisted = tools.ItB(PlayerPrefs.GetInt(prf_guard_assisted));
		ia_speed_max = 3;
		suspense_score_equal = true;
		switch(ia_speed)
		{
			case 0:
				ia_delay_choice = 1.5f;
				ia_delay_roll = 2;
				break;
			case 1:
				ia_delay_choice = 1;
				ia_delay_roll = 1.5f;
				break;
			case 2:
				ia_delay_choice = 0.8f;
				ia_delay_roll = 0.8f;
				break;
			
			
		}
	
	  
	}
	
	/// <summary>
	/// Copies the players-menu choices into the board. The difficulty selects a preset of scoring
	/// rules, then the in-play flags, computer flags and names are read for the first
	/// nb_players_max slots.
	/// </summary>
	private void PlaySettings()
	{
		//Initialisation en fonction des reglages du menu joueurs
		cvs_players.GetComponent<sct_players>().LoadPrefsPlayers();
		difficulty_mode = cvs_players.GetComponent<sct_players>().difficulty_mode;
		switch (difficulty_mode)
		{

			// Difficulty 0 has no entry score, stops without adding the last throw and has no
			// cancels. Difficulty 1 needs 500 to enter, includes the full guard when stopping and
			// forces new rolls. Difficulty 2 uses free stops, allows a new roll only when all five
			// dice score, and turns on cancels and special_combi_mode.
			case 0:
				enter_score										= 0;
				gap_new_roll									= 1;
				target_score									= 5000;
				forced_new_roll									= false;
				stop_add_full_board								= false;
				stop_empty_board								= true;
				stop_free_mode									= false;
				cancel_mode										= false;
				equal_score_mode								= true;
				last_chance_mode								= true;
				special_combi_mode								= false;
				break;
			case 1:
				enter_score										= 500;
				gap_new_roll									= 1;
				target_score									= 5000;
				forced_new_roll									= true;
				stop_add_full_board								= true;
				stop_empty_board								= false;
				stop_free_mode									= false;
				cancel_mode										= true;
				equal_score_mode								= true;
				last_chance_mode								= true;
				special_combi_mode								= false;
				break;
		
			case 2:
				enter_score										= 0;
				gap_new_roll									= 0;
				target_score									= 5000;
				forced_new_roll									= false;
				stop_add_full_board								= false;
				stop_empty_board								= false;
				stop_free_mode									= true;
				cancel_mode										= true;
				equal_score_mode								= true;
				last_chance_mode								= true;
				special_combi_mode								= true;
				break;
			
		}
		
		// Récupération donées joueurs
		nb_players_max = cvs_players.GetComponent<sct_players>().choice_players_max;
		for (int i = 0; i < nb_players_max; i++)
		{
			player_in_play[i] = cvs_players.GetComponent<sct_players>().player_choice_in_play[i];
			player_IA[i] = cvs_players.GetComponent<sct_players>().player_choice_IA[i];
		}

		// définit les noms des joueurs selon le choix
		for (int i = 0; i < nb_players_max; i++)
		{
			// An empty name becomes CPU (n) or Joueur (n), where n is the slot number counted from
			// 1.
			if (cvs_players.GetComponent<sct_players>().player_choice_name[i] == "")
			{
				if (player_IA[i] == true)
				{
					player_name[i] = "CPU (" + (i+1) + ")";
				}
				else
				{
					player_name[i] = "Joueur (" + (i+1) + ")";
				}
				
			}
			else
			{
				player_name[i] = cvs_players.GetComponent<sct_players>().player_choice_name[i];
			}
		}
		// analyse et attribution de code de detection si les noms sont identiques
		string[] 				player_name_code				= new string[4];
		for (int i = 0; i < nb_players_max; i++)
		{
			player_name_code[i] = "";
			for (int j = 0; j < nb_players_max; j++)
			{
				if (i != j && player_name[i] == player_name[j])
				{
					player_name_code[i] =  " (" + (i+1) + ")";
				}
			}

		}
		for (int i = 0; i < nb_players_max; i++)
		{
			player_name[i] = player_name[i] + player_name_code[i];
		}
		nb_players_in_play = 0;
		for (int i = 0; i < nb_players_max; i++)
		{
			if (player_in_play[i] == true)
			{
				nb_players_in_play++;
			}
		}
		mode_solo = false;
		// A single player in play switches to solo, which turns off cancels, equal scores and last
		// chances whatever the difficulty set.
		if (nb_players_in_play == 1)
		{
			mode_solo = true;
			cancel_mode = false;
			equal_score_mode	= false;
			last_chance_mode	= false;
		}
	}

	/// <summary>
	/// Replaces the difficulty preset with the inspector's debug values; RePlay calls it after
	/// PlayPrefs when debug_mode is set.
	/// </summary>
	private void DebugMode()
	{
		enter_score										= debug_enter_score;
		target_score									= debug_target_score;
		gap_new_roll									= debug_gap_new_roll;
		forced_new_roll									= debug_forced_new_roll;
		stop_add_full_board								= debug_stop_add_full_board;
		stop_empty_board								= debug_stop_empty_board;
		stop_free_mode									= debug_stop_free_mode;
		cancel_mode										= debug_cancel_mode;
		equal_score_mode								= debug_equal_score_mode;
		last_chance_mode								= debug_last_chance_mode;
		special_combi_mode								= debug_special_combi_mode;
	}


	// Process de nouvelles parties et rebelotes
	public void NewPlay()
	{
		// Reads the menu choices before RePlay resets the scores, so a new game uses fresh
		// settings, while calling RePlay alone restarts with the current ones.
		PlaySettings();
		RePlay();
	}
	/// <summary>
	/// Resets each player's history to a single column holding 0 and clears the game-wide counters,
	/// then starts the first turn with new_play set.
	/// </summary>
	public void RePlay()
	{
		PlayPrefs();
	// Parametres propre au debug
		if(debug_mode == true)
		{
			DebugMode();
		}
		// Initialisation des variables
		// Mise a 0 des tableaux joueur
		for (int i = 0; i < nb_players_max; i++)
		{
			player_step[i] 								= 0;
			player_score[i,player_step[i]] 				= 0;
			player_turn[i] 								= 0;
			player_turn_score[i,player_step[i]] 		= 0;
			// With an entry score, nobody counts as in the game until a stop reaches it; Stop sets
			// player_in_game once current_score is at least enter_score.
			if(enter_score > 0)
			{
				player_in_game[i] 						= false;
			}
			else
			{
				player_in_game[i] 						= true;
			}
			player_last_turn[i] 						= false;
			player_end_game[i] 							= false;
			player_best_score[i] 						= false;
			player_target[i] 							= false;
		}
		// -1 means no player holds the best score yet.
		current_player_best_score 						= -1;
		best_score 										= 0;
		nb_players_last_turn 							= 0;
		nb_players_end_game 							= 0;
		nb_players_target 								= 0;
		new_play 										= true;
		NewTurn();
	
	  
	}

	
	// Initialisation visuelle nouveau tour.
	public void NewTurnDisplay()
	{
// Gestion Panel Current Turn
		pnl_current_turn.SetActive(true);
		// Prepares the board for current_player's turn: the turn marker turns red on a last turn,
		// all buttons are hidden, current_score is reloaded from the banked score, the score
		// panels are refreshed and every die is blanked.
		if(player_last_turn[current_player] == true)
		{
			img_current_turn.GetComponent<Image>().color = Color.red;
		}
		else
		{
			img_current_turn.GetComponent<Image>().color = Color.white;
		}
		txt_current_turn.GetComponent<Text>().text = ""+player_turn[current_player];

// Gestion Boutons Img
		img_score_cancel.GetComponent<Image>().enabled = false;
		img_cancel_board.GetComponent<Image>().enabled = false;
		img_valid_score.GetComponent<Image>().enabled = false;
		img_guard.GetComponent<Image>().enabled = true;
		img_arrow_guard.GetComponent<Image>().enabled = false;
		img_arrow_reroll.GetComponent<Image>().enabled = false;
// Gestion boutons de jeu
		btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_stop.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_end_turn.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_IA_turn.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_start.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_start_IA.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);

// Gestion des scores
		current_score = player_score[current_player,player_step[current_player]];
		if (current_score < enter_score)
		{
			player_in_game[current_player] = false;
		}
		img_current_score.GetComponent<Image>().enabled = false;
		img_reverse_score.GetComponent<Image>().enabled = false;
		txt_score.GetComponent<Text>().text = ""+player_score[current_player,player_step[current_player]];

// en mode solo
		if (mode_solo == true && player_score[current_player,player_step[current_player]] > 0)
		{
			// In solo, once points are banked, the banked score stays marked as validated; an
			// auto-rolling computer gets a start button it cannot press, because IASoloNewRoll
			// calls NewRoll itself.
			img_valid_score.GetComponent<Image>().enabled = true;
			if(ia_turn == true && ia_auto_roll == true)
			{
				btn_start_IA.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
			}
		}
		else
		{
			txt_score_add.GetComponent<Text>().text = "";
			txt_guard_add.GetComponent<Text>().text = "";
			img_current_score_valid.GetComponent<Image>().enabled = false;
		}
		

		// Nouveau tour nouvelles annulations
		txt_nb_cancel.GetComponent<Text>().text = "";
		pnl_nb_cancel.SetActive(false);
		img_nb_cancel_fail.GetComponent<Image>().enabled = false;
		img_nb_cancel_valid.GetComponent<Image>().enabled = false;

		// definition de l'annulation maximale du tour
		for (int i = 0; i < nb_players_max; i++)
		{
			// NewTurn zeroed nb_cancel_max_turn, so this sums the stops banked by every other
			// player; for example, 3 and 2 stops give a cap of 5. LoadGame calls this before
			// loading, and the loaded value then replaces the sum.
			if (i != current_player)
			{
				nb_cancel_max_turn = nb_cancel_max_turn + player_step[i];
			}
		}


		// Vide les cases equals
		txt_player_equal.GetComponent<Text>().text = "";
		pnl_player_equal.SetActive(false);

		// Analyse si je suis dans le panel solo ou multi
		if (mode_solo == true)
		{
			pnl_players_scores.SetActive(false);
		}
		else
		{
			pnl_players_scores.SetActive(true);

			//Actualise les scores
			for (int i = 0; i < nb_players_max; i++)
			{
				if (player_in_play[i] == true)
				{
					pnl_player_score[i].SetActive(true);
					txt_player_score[i].GetComponent<Text>().text = player_name[i]+" : "+player_score[i,player_step[i]];
					img_player_equal[i].SetActive(false);
				}
				else
				{
					pnl_player_score[i].SetActive(false);
				}
			}
		}


		// Gestion des dés
		for (int i = 0; i < 5; i++)
		{
			roll[i] = 0;
			roll_temp[i] = 0;
			// At the start of a multiplayer game, only die slot 1 is shown, in the roll style of
			// the chosen player and with the roll sound, as the sign of who begins;
			// BtnStartDisplayWait waits anim_delay_display for it.
			if(new_play == true && i == 1 && mode_solo == false)
			{
				GetComponent<AudioSource>().PlayOneShot(aud_reroll);
				arr_dices_play[i].GetComponent<sct_dice>().DiceState(true,false, ast_dices_roll[current_player+1]);
			}
			else
			{
				arr_dices_play[i].GetComponent<sct_dice>().DiceState(false,false, ast_empty);
			}
			arr_dices_play[i].GetComponent<sct_dice>().DiceValue(0, spr_dices[0],0);
			arr_dices_keep[i].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
			arr_dices_keep[i].GetComponent<sct_dice>().DiceValue(0,spr_dices[0],0);
		}

	} // Fin de Initialisation nouveau tour.



	// Process Nouveau tour
	public void NewTurn()
	{
		// Sauvegarde
		if (load_game == false)
		{
			// The save is taken before the next player is chosen and before player_turn is
			// incremented, so reloading step 1 repeats this method and reaches the same player and
			// turn.
			play_step										= 1; // Je suis en gestion nouveau tour
			SaveGame();
		}

		// debug Rolls définit si actif
		if (debug_roll == true)
		{
			nb_debug_roll									= nb_debug_roll_turn;
		}

		// In a new multiplayer game the first player is drawn at random among those in play and
		// saved again, so a reload keeps this draw instead of drawing anew.
		if (new_play == true && mode_solo == false)
		{
			if (load_game == false)
			{
				do
				{
					current_player = Random.Range (0, nb_players_max);
				} while (player_in_play[current_player] == false);
				play_step									= 1; // Je suis en gestion nouveau tour
				SaveGame();
			}
		}
		else
		{
			// Gestion des joueurs qui ont terminés
			if (nb_players_end_game < nb_players_in_play)
			{
				// While some players have not ended, the turn passes to the next slot in play that
				// has not ended, wrapping from nb_players_max-1 to 0; once every player has ended,
				// the best scorer plays instead.
				do
				{
					if ((current_player + 1) == nb_players_max)
					{
						current_player						= 0;
					}
					else
					{
						current_player						= current_player+1;
					}
				} while((player_end_game[current_player] == true) || (player_in_play[current_player] == false));
			}
			else
			{
				// je passe au joueur avec le meilleur score
				current_player 								= current_player_best_score;
			}
		}
		load_game 											= false;
		// The player's turn counter, shown on the turn marker and written into player_turn_score
		// at each stop.
		player_turn[current_player]++;

		if(player_IA[current_player] == true)
		{
			ia_turn											= true;
		}
		else
		{
			ia_turn											= false;
		}
		// Recharge les variables pour le tour
		nb_cancel_turn 										= 0;
		nb_cancel_max_turn 									= 0;
		player_nb_cancel_turn[current_player]				= 0;
		nb_dices_roll 										= 0;
		nb_dices_used 										= 0;
		score_combi 										= 0;
		nb_dices_keep 										= 0;
		nb_dices_turn 										= 0;
		first_roll_turn 									= true;
		cancel_score_grid									= false;
		equal_score_grid									= false;

		NewTurnDisplay();

		// Choix du type de bouton
		StartCoroutine(BtnStartDisplayWait());

		

	} // Fin de process nouveau tour

	// Process Afficher boutons démarrage (Nouveau Tour)
	public IEnumerator BtnStartDisplayWait()
	{
		// Hides the player name while the opening die animation runs, then shows the name, the
		// player-type icon and the start button for a human or computer player. Clearing new_play
		// here ends the opening-game handling.
		txt_player.GetComponent<Text>().text				= "";
		img_type_player.GetComponent<Image>().enabled		= false;
		img_type_CPU.GetComponent<Image>().enabled			= false;

		// si c'est une nouvelle partie pas solo et que je viens de faire le reroll automatique des premiers dès
		if (new_play == true && mode_solo == false)
		{
			yield return new WaitForSeconds(anim_delay_display);
		}
			
		if(ia_turn == true)
		{
			
			// An auto-rolling computer in solo after its first turn is started by IASoloNewRoll,
			// so its start button is visible but not clickable.
			if (ia_auto_roll == true && mode_solo == true && new_play == false)
			{
				btn_start_IA.GetComponent<sct_btn_game>().ButtonGameState(true,false,ast_desactived);
			}
			else
			{
				btn_start_IA.GetComponent<sct_btn_game>().ButtonGameState(true,true,ast_normal);
			}
			
			img_type_CPU.GetComponent<Image>().enabled = true;
		}
		else
		{
			btn_start.GetComponent<sct_btn_game>().ButtonGameState(true,true,ast_hot);
			img_type_player.GetComponent<Image>().enabled = true;
		}
		txt_player.GetComponent<Text>().text				= ""+player_name[current_player];

		new_play = false;
	}


	// process Role aléatoire Virtuel
	
	public void IARoll()
	{
		// Carries out the choice IATurn stored: a new throw of all five dice, or a throw of the
		// dice left on the play row.
		if (ia_new_roll == true)
		{
			 NewRoll();
		}
		else
		{
			StartCoroutine(ReRoll());
		}
	}

	// Process Lancement d'un nouveau roll (Manuelle)
	public void NewRoll()
	{

		// Starts a throw of all five dice. roll is copied into roll_temp so that ReRoll, after the
		// first throw of a turn, scores the whole previous throw; the guard history is then
		// cleared and nb_dices_turn set to 5 so every die is thrown.
		btn_start.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_start_IA.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);


		// on cache le score pour le re-roll (pour le mode solo)
		if (mode_solo == true)
		{
			txt_score_add.GetComponent<Text>().text = "";
			img_current_score.GetComponent<Image>().enabled = false;
			img_valid_score.GetComponent<Image>().enabled = false;
			txt_score.GetComponent<Text>().text = ""+player_score[current_player,player_step[current_player]];
		}

		for (int i = 0; i < 5; i++)
		{
			roll_temp[i] = roll[i];
			dices_guard_used[i]	= 0;
		}
		nb_dices_turn = nb_dices_turn_max;
		nb_dices_keep = 0;
		nb_dices_guard_used = 0;
		// lance le roll
		StartCoroutine(ReRoll());	
	}

	// Process ReRoll
	public void ButtonReRoll()
	{
		// Handler of the reroll button: the guarded dice are scored and the dice still on the play
		// row are thrown.
		StartCoroutine(ReRoll());
	}
	/// <summary>
	/// Adds the score of the guarded dice of the previous throw to current_score, then throws
	/// again: the dice left on the play row, all five after NewRoll, or the fixed debug values
	/// while debug throws remain. RollDisplay then shows and analyses the result.
	/// </summary>
	IEnumerator ReRoll()
	{
		if (first_roll_turn == false)
		{
			// Analyse du score ajouté
			analyse_combi(roll_temp);
			current_score = current_score + score_combi;
			// Affichage du score ajouté au score du tour
			txt_score_add.GetComponent<Text>().text = ""+current_score;
			img_current_score.GetComponent<Image>().enabled = true;
			// Cancels from the guard are added up to nb_cancel_max_turn: holding 1 and earning 1
			// gives 2 with a cap of 2, but 1 with a cap of 1.
			if (nb_cancel_combi > 0)
			{
				if (nb_cancel_turn+nb_cancel_combi < nb_cancel_max_turn)
				{
					nb_cancel_turn = nb_cancel_turn + nb_cancel_combi;
				}
				else
				{
					nb_cancel_turn = nb_cancel_max_turn; 
				}
			}
			// Affichage du nombre d'annulations
			if (cancel_mode == true && nb_cancel_turn > 0 && player_in_game[current_player] == true)
			{
				// Affiche le nombre d'annulations possible
				txt_nb_cancel.GetComponent<Text>().text = "x"+nb_cancel_turn.ToString();
				pnl_nb_cancel.SetActive(true);
			}
			txt_player_equal.GetComponent<Text>().text = "";
			pnl_player_equal.SetActive(false);
			for (int i = 0; i < nb_players_max; i++)
			{
				img_player_equal[i].SetActive(false);
			}
			equal_score_grid = false;
			
		}

		// Réinitialise les affichages
		txt_guard_add.GetComponent<Text>().text = "";
		img_current_score_valid.GetComponent<Image>().enabled = false;
		// Masquage des boutons
		btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_stop.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_end_turn.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_IA_turn.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);

		//Initialisation affichage IMG
		img_guard.GetComponent<Image>().enabled = true;
		img_arrow_guard.GetComponent<Image>().enabled = false;
		img_arrow_reroll.GetComponent<Image>().enabled = false;

		//Relance du dé (cas console debug)
		if (debug_roll == true && nb_debug_roll > 0)
		{
			// Debug throw: each non-zero debug value becomes a thrown die, zeros leave their
			// position empty, and the guard history is cleared.
			nb_dices_rest = 0;
			nb_dices_guard_used = 0;
			nb_debug_roll--;
			for (int i = 0; i < 5; i++)
			{
				dices_guard_used[i]							= 0;
				roll[i] = debug_dices[i];
				roll_temp[i] = 0;
				//Preparation des dés non utilisé pour le prochain roll
				if(roll[i] != 0)
				{
					nb_dices_rest++;
					dice_reroll[i] = true;
				}
				else
				{
					arr_dices_play[i].GetComponent<sct_dice>().DiceState(false,false, ast_empty);
					dice_reroll[i] = false;
				}
				arr_dices_keep[i].GetComponent<sct_dice>().DiceState(false,false, ast_empty);
			}


			// Jouer le son  New Roll
			if (GetComponent<AudioSource>().mute == false)
			{
				GetComponent<AudioSource>().PlayOneShot(aud_new_roll);
				yield return new WaitForSeconds(aud_new_roll_delay);
			}
		}

		// Relance via le RND.
		else
		{
			// Dice to throw: 4 dice in the last throw with 2 guarded leaves 2; after NewRoll it is
			// 5 - 0 = 5.
			nb_dices_rest = nb_dices_turn - nb_dices_keep;

			int j;

			// Decalage du tableau
			if (nb_dices_guard_used > 0)
			{
				// Moves the older used dice right by nb_dices_keep, working backward from the end
				// so no entry is overwritten before it is copied; this frees the front for the
				// dice guarded now. With 2 older and 2 new, entries [0] and [1] move to [2] and
				// [3].
				for (int i = nb_dices_keep+nb_dices_guard_used-1; i >= nb_dices_keep; i--)
				{
					dices_guard_used[i] = dices_guard_used[i - nb_dices_keep];
				}
			}

			// Copie le dé guardé pour un futur affichage en DE NOIR
			j = 0;
			for (int i = 0; i < 5; i++)
			{
				// Guarded values enter the history only on a partial throw; on a full throw of
				// five, the history stays empty as NewRoll left it.
				if (roll_temp[i] != 0 && nb_dices_guard_used < 5 && nb_dices_rest < nb_dices_turn_max)
				{
					dices_guard_used[j]							= roll_temp[i];
					j++;
					nb_dices_guard_used++;
				}
				roll[i] = 0;
				roll_temp[i] = 0;
				//Preparation des dés non utilisé pour le prochain roll
				if(nb_dices_rest == nb_dices_turn_max || arr_dices_play[i].GetComponent<sct_dice>().dice_active == true)
				{
					// A position is thrown when all five dice are thrown or when its play die is
					// still active after the guard choices.
					dice_reroll[i] = true;
				}
				else
				{
					dice_reroll[i] = false;
				}
				arr_dices_play[i].GetComponent<sct_dice>().DiceState(false,false, ast_empty);
				arr_dices_keep[i].GetComponent<sct_dice>().DiceState(false,false, ast_empty);
			}
			// Jouer le son  New Roll
			//Si tous les dés sont libres
			if(nb_dices_rest == nb_dices_turn_max)
			{
				if (GetComponent<AudioSource>().mute == false)
				{
					GetComponent<AudioSource>().PlayOneShot(aud_new_roll);
					yield return new WaitForSeconds(aud_new_roll_delay);
				}
				
			}
			for (int i = 0; i < 5; i++)
			{
				if (dice_reroll[i] == true)
				{
					// Random.Range with int bounds excludes the upper bound, so faces run from 1
					// to 6.
					roll[i] = Random.Range(1,7);
				}
				else
				{
					arr_dices_play[i].GetComponent<sct_dice>().DiceValue(0, spr_dices[0],0);
				}
				arr_dices_keep[i].GetComponent<sct_dice>().DiceValue(0,spr_dices[0],0);
			}

			// si il y a des dés utilisé dans le guard
			if (nb_dices_guard_used > 0)
			{
				int place_first_dice_guard = 5 - nb_dices_guard_used;
				j = 0;

				for (int i = place_first_dice_guard; i < 5; i++)
				{
					arr_dices_keep[i].GetComponent<sct_dice>().DiceValue(0,spr_dices[dices_guard_used[j]],0);
					arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, false, ast_dice_used);
					j++;
				}
			}
		}

		GetComponent<AudioSource>().PlayOneShot(aud_reroll);

		// Remise des dés à 0
		StartCoroutine(RollDisplay());
	} // Fin Process ReRoll


	// Process d'affichage du ReRoll
	IEnumerator RollDisplay()
	{
		// Sauvegarde
		if (load_game == false)
		{
			// Saves step 2, analyses roll, and draws the throw in two phases separated by
			// anim_delay_display. It then decides which of new roll, reroll and stop are offered,
			// handles a lost turn, and passes a computer player to IATurn.
			play_step = 2;
			SaveGame();
		}
		load_game = false;
		
		analyse_combi(roll);
		int j = 0;
		int k = 0;
		for (int i = 0; i < 5; i++)
		{
			link_guard[i] = 0;
			link_play[i] = 0;
			// Thrown positions are filled left to right: first the nb_dices_used scoring dice in
			// roll_guard order, each linked both ways to a keep slot, then the unscored values
			// from roll_sort at the same running index j. In a throw of 1,3,3,6 with one position
			// empty, only the 1 scores; it goes on the first thrown position and into keep slot 0.
			if (dice_reroll[i] == true)
			{
				if (j < nb_dices_used)
				{
					arr_dices_play[i].GetComponent<sct_dice>().DiceValue(roll_guard[j],spr_dices[roll_guard[j]],dice_combi[j]);
					arr_dices_play[i].GetComponent<sct_dice>().DiceState(true, false, ast_dices_roll[roll_guard[j]]);
					link_guard[i] = j; // le i est le dé play, le J est le dé guard
					arr_dices_keep[j].GetComponent<sct_dice>().DiceValue(roll_guard[j],spr_dices[roll_guard[j]],dice_combi[j]);
					link_play[j] = i;
					j++;
					k++;
				}
				else
				{
					arr_dices_play[i].GetComponent<sct_dice>().DiceValue(roll_sort[j],spr_dices[roll_sort[j]],dice_combi[j]);
					arr_dices_play[i].GetComponent<sct_dice>().DiceState(true, false, ast_dices_roll[roll_sort[j]]);
					j++;
				}

			}
			// Records the drawn face of every position, blanks included, for a reload of step 3.
			dices_play_stop[i] = arr_dices_play[i].GetComponent<sct_dice>().dice_value;
		}
		yield return new WaitForSeconds(anim_delay_display);
		j = 0;
		// After the delay, scoring dice become clickable in their used style and their keep slots
		// are shaded; unscored dice stay unclickable.
		for (int i = 0; i < 5; i++)
		{
			if (dice_reroll[i] == true)
			{
				if (j < nb_dices_used)
				{
					arr_dices_play[i].GetComponent<sct_dice>().DiceState(true, true, ast_dices_used[roll_guard[j]]);
					arr_dices_keep[j].GetComponent<sct_dice>().DiceState(true, true, ast_shaded);
					j++;
				}
				else
				{
					arr_dices_play[i].GetComponent<sct_dice>().DiceState(true, false, ast_dices[roll_sort[j]]);
					j++;
				}

			}
		}

		// From here, nb_dices_turn is the number of dice just thrown, which ClickDiceAnalyze and
		// IATurn compare against.
		nb_dices_turn = nb_dices_roll;
		// je détermine le nb de dés uniques restants

		int unique_remains = nb_dices_roll - nb_dices_used;
		int count_4 = 0;
		for (int i = 0; i < 5; i++)
		{
			if (dice_combi[i] == 4)
			{
				count_4++;
			}
		}
		bool unique_present = false;
		if (count_4 > 3)
		{
			unique_present = true;
		}
		else
		{
			for (int i = 0; i < 5; i++)
			{
				if (dice_combi[i] == 1 || dice_combi[i] == 3)
				{
					unique_present = true;
				}
			}
		}
		new_roll_possible = false;
		reroll_possible = false;
		stop_possible = false;

		//////////////
		// Perte du tour
		//////////////
		if (nb_dices_used == 0)
		{
			// No scoring die means the turn is lost and only end turn is offered; the turn score
			// is shown as cancelled if an earlier throw had added to it. A player on a last turn
			// ends the game here.
			if (first_roll_turn == false)
			{
				img_score_cancel.GetComponent<Image>().enabled = true;
				img_current_score.GetComponent<Image>().enabled = false;
				img_reverse_score.GetComponent<Image>().enabled = true;
			}
			btn_end_turn.GetComponent<sct_btn_game>().ButtonGameState(true,true, ast_normal);
			img_cancel_board.GetComponent<Image>().enabled = true;
			if(cancel_mode == true && nb_cancel_turn > 0 && player_in_game[current_player] == true)
			{
				// Affiche le nombre d'annulations possible
				img_nb_cancel_fail.GetComponent<Image>().enabled = true;
			}
			if (player_last_turn[current_player] == true)
			{
				player_last_turn[current_player] = false;
				nb_players_last_turn --;
				player_end_game[current_player] = true;
				nb_players_end_game++;
			}
			// In solo, a lost turn banks a new column of 0 and ends the game for the player.
			if(mode_solo == true)
			{
				player_step[current_player] ++;
				player_score[current_player,player_step[current_player]] = 0;
				player_turn_score[current_player,player_step[current_player]] = player_turn[current_player];
				txt_score.GetComponent<Text>().text = ""+player_score[current_player,player_step[current_player]];
				player_end_game[current_player] = true;
				nb_players_end_game++;
			}
		}

		//////////////
		// Tour valide pas de perdu
		if (nb_dices_used > 0)
		{
			// With gap_new_roll 1, a five-dice throw with four scoring dice leaves unique_remains
			// 1 and offers a new roll; with three scoring dice it leaves 2 and does not.
			if (unique_remains <= gap_new_roll)
			{
				new_roll_possible = true;
				btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
			}
			// No reroll with a single die, with fewer than four dice and unique_present false, or
			// when every die scored and new rolls are forced.
			if (nb_dices_roll == 1 || (nb_dices_roll < 4 && unique_present == false) || (nb_dices_roll == nb_dices_used && forced_new_roll == true))
			{
				btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
			}
			else
			{
				reroll_possible = true;
				btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
			}
			// Stop is offered when four tests all pass: it is not the first throw, unless
			// stop_empty_board is off in multiplayer; the turn score is non-zero and at least
			// enter_score, unless stop_empty_board is off; the turn score plus this throw reaches
			// enter_score, unless stop_add_full_board is off; and not every die scored, unless
			// forced_new_roll is off. Free mode below enter_score also allows stop.
			if (((first_roll_turn == false) || (stop_empty_board == false && mode_solo == false)) && (((current_score != 0 && current_score >= enter_score) || (stop_empty_board == false)) && ((current_score+score_combi >= enter_score) || (stop_add_full_board == false)) && ((nb_dices_roll != nb_dices_used) || (forced_new_roll == false))) || ((current_score < enter_score) && (stop_free_mode == true)))
			{
				stop_possible = true;
				// In full-board mode, and on the first throw in free mode, the button waits for
				// ClickDiceAnalyze to make it clickable.
				if ((stop_add_full_board == true) || ((first_roll_turn == true) && (stop_free_mode == true)))
				{
					btn_stop.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				}
				else
				{
					btn_stop.GetComponent<sct_btn_game>().ButtonGameState(true,true, ast_normal);
				}
			}
			// j'affiche les joueurs égaux
			if (equal_score_mode == true && btn_stop.GetComponent<sct_btn_game>().btn_interact == true)
			{
				// Lists opponents whose positive score equals the turn score, but only when stop
				// can be clicked right now.
				for (int i = 0; i < nb_players_max; i++)
				{
					if (player_score[i,player_step[i]] == current_score && i != current_player && player_in_play[i] == true && player_score[i,player_step[i]] > 0)
					{
						equal_score_grid = true;
						txt_player_equal.GetComponent<Text>().text = ""+player_name[i]+" : "+player_score[i,player_step[i]];
						pnl_player_equal.SetActive(true);
						img_player_equal[i].SetActive(true);
					}
				}
			}
			
			first_roll_turn = false;
			img_guard.GetComponent<Image>().enabled = true;
			img_arrow_guard.GetComponent<Image>().enabled = true;
			txt_score_add.GetComponent<Text>().text = ""+current_score;
			img_current_score.GetComponent<Image>().enabled = true;
		}

		// Action du joueur virtuel
		if(ia_turn == true && btn_end_turn.GetComponent<sct_btn_game>().btn_active == false)
		{
			if (suspense_score_equal == true) // jai fait cette option pour que joueur virtuel reste motivé pour les équals et pas informejuseur egual si cest pas stop
			{
				txt_player_equal.GetComponent<Text>().text = "";
				pnl_player_equal.SetActive(false);
				for (int i = 0; i < nb_players_max; i++)
				{
					img_player_equal[i].SetActive(false);
				}
			}
			img_arrow_guard.GetComponent<Image>().enabled = false;

			// Without a description the three buttons are hidden; with it, each offered button
			// stays visible but unclickable, so the computer's choice can be shown on it.
			if(ia_description == false)
			{
				btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_desactived);
				btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_desactived);
				btn_stop.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_desactived);
			}
			else
			{
				if(btn_new_roll.GetComponent<sct_btn_game>().btn_active == true)
				{
					btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				}
				if(btn_reroll.GetComponent<sct_btn_game>().btn_active == true)
				{
					btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				}
				if(btn_stop.GetComponent<sct_btn_game>().btn_active == true)
				{
					btn_stop.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				}
			}
			

			// Je désactive tous les dés pour le joueur virtuel
			for (int i = 0; i < 5; i++)
			{
				// Dice are made unclickable so the computer's guard cannot be changed by a click.
				arr_dices_play[i].GetComponent<sct_dice>().DiceInteractabled(false);
				arr_dices_keep[i].GetComponent<sct_dice>().DiceInteractabled(false);
			}

			yield return new WaitForSeconds(ia_delay_choice);
			// unique_present is passed on because it weighs in the stop decision.
			StartCoroutine(IATurn(unique_present));
		}

		
	} // Fin Process affichage de roll

	

	// Process Joueur Virtuel selon le choix
	IEnumerator IATurn(bool unique)
	{
		// Chooses for a computer player among new roll, stop and reroll, in that priority, by
		// comparing the score it would bank with target_score and with the other players. It
		// writes the chosen guard into roll_temp, then either calls Stop or throws again through
		// IARoll.
		ia_new_roll							= false;
		bool ia_stop						= false;
		bool ia_no_choice					= false;
		bool ia_choice						= false;
		bool ia_best_score					= false;
		bool ia_equal_score					= false;
		bool ia_cancel_mode					= false;
		int ia_nb_cancel_turn				= 0;
		int ia_nb_max_cancel_turn			= 0;
		bool ia_min_cancel_turn				= false;
		int ia_turn_current_score			= 0;
		int	ia_current_score				= 0;
		int ia_gap_gain					    = 0;
		int ia_gap_lead						= 0;
		int ia_gap_best_score				= 700; // ecart max gain adv pour valider le score
		int ia_gap_low_score				= 1500; // ecart max perte adv pour valider le score
		int ia_gap_turn_score_min			= 200; // score mini du tour pour valider le score
		int ia_nb_roll_min					= 3;
		int ia_no_choice_score				= 500;
		int ia_stop_target_score			= 1500;


		// ia_current_score is what stopping would bank in the active stop mode: without the last
		// throw in empty-board mode, with its score_combi otherwise. ia_turn_current_score is the
		// part gained this turn. With 1000 banked, a turn at 1300 and a throw worth 250, they are
		// 1300 and 300 in empty-board mode, and 1550 and 550 in the other modes.
		if(stop_empty_board == true)
		{
			ia_turn_current_score			= current_score-player_score[current_player,player_step[current_player]];
			ia_current_score = current_score;
			
		}
		if(stop_add_full_board == true)
		{
			ia_turn_current_score			= current_score+score_combi-player_score[current_player,player_step[current_player]];
			ia_current_score = current_score+score_combi;
			
		}
		if(stop_free_mode == true)
		{
			ia_turn_current_score			= current_score+score_combi-player_score[current_player,player_step[current_player]];
			ia_current_score = current_score+score_combi;
			
		}


		// ia_gap_gain becomes the largest amount by which any opponent leads, and ia_gap_lead the
		// largest amount by which this player leads any opponent.
		for (int i = 0; i < nb_players_max; i++)
		{
			if (i != current_player && player_in_play[i] == true)
			{
				if (ia_current_score < player_score[i,player_step[i]] && player_score[i,player_step[i]] - ia_current_score > ia_gap_gain)
				{
					ia_gap_gain			= player_score[i,player_step[i]] - ia_current_score;
				}
				if (ia_current_score > player_score[i,player_step[i]] && ia_current_score - player_score[i,player_step[i]] > ia_gap_lead)
				{
					ia_gap_lead			= ia_current_score - player_score[i,player_step[i]];
				}
			}
		}

		// j'analyse en mode Equal pour remplir la variable ia_equal_score
		if (equal_score_mode == true)
		{
			for (int i = 0; i < nb_players_max; i++)
			{
				if (i != current_player && player_in_play[i] == true && ia_current_score == player_score[i,player_step[i]] && player_score[i,player_step[i]] > 0)
				{
					ia_equal_score = true;
					if (player_best_score[i] == true)
					{
						ia_best_score=true;
					}
				}
			}
		}

		// gestion du nb de cancel même si stop non possible
		if (cancel_mode == true && nb_cancel_max_turn > 0 && player_in_game[current_player] == true)
		{
			// Cancels this stop would hold are capped at nb_cancel_max_turn; ia_min_cancel_turn is
			// set when they are at least the number of opponents who reached the target and are
			// still ahead.
			if (stop_empty_board == true)
			{
				if (nb_cancel_turn > 0)
				{
					ia_nb_cancel_turn			= nb_cancel_turn;
					ia_cancel_mode				= true;
				}
			}
			if (stop_add_full_board == true)
			{
				if ((nb_cancel_turn+nb_cancel_combi) > 0)
				{
					ia_nb_cancel_turn			= nb_cancel_turn+nb_cancel_combi;
					ia_cancel_mode				= true;
				}
			}
			if (stop_free_mode == true)
			{
				if ((nb_cancel_turn+nb_cancel_combi) > 0)
				{
					ia_nb_cancel_turn			= nb_cancel_turn+nb_cancel_combi;
					ia_cancel_mode				= true;
				}
			}
			if (ia_nb_cancel_turn > nb_cancel_max_turn)
			{
				ia_nb_cancel_turn = nb_cancel_max_turn;
			}

			for (int i = 0; i < nb_players_max; i++)
			{
				if (i != current_player && player_in_play[i] == true && player_target[i] == true && ia_current_score < player_score[i,player_step[i]])
				{
					ia_nb_max_cancel_turn++;
				}
			}
			if (ia_nb_cancel_turn >= ia_nb_max_cancel_turn)
			{
				ia_min_cancel_turn = true;
			}
		}

		//
		// Phase 1 analyse de new roll
		//
		// new roll est possible et on voit si je choisit new roll
		if (new_roll_possible == true && ia_choice == false)
		{
			//si les autres choix sont indisponibles, je force new roll
			if (reroll_possible == false && stop_possible == false)
			{
				// A new roll is taken when neither reroll nor stop is offered. Otherwise the
				// choice depends on current_score against target_score and, at or above the
				// target, on a lead under ia_gap_best_score in multiplayer.
				ia_choice = true;
			}
			else
			{
				//si j'ai pas les scores souhaités je fais un new ROll
				if (current_score < target_score)
				{
					if(Random.Range(1,100) < 101)
					{
						ia_choice = true;
					}
				}
				else
				{
					if (ia_gap_lead < ia_gap_best_score && mode_solo == false)
					{
						ia_choice = true;
					}
				}
			}

			// Mise a jour guard si new roll
			if (ia_choice == true)
			{
				ia_new_roll = true;
				// Je guard les dés avant de faire le new roll
				for (int i = 0; i < nb_dices_used; i++)
				{

					// Every scoring die moves to its keep slot with its value stored in roll_temp;
					// the analysis that follows only sets the '+ n' label.
					arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
					arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, false, ast_empty);
					roll_temp[i] = arr_dices_keep[i].GetComponent<sct_dice>().dice_value;
				}
				analyse_combi(roll_temp);
				txt_guard_add.GetComponent<Text>().text = "+ "+score_combi;
				btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
				btn_stop.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
			}
		}

		//
		// Phase 2 Analyse de stop
		//
		if (stop_possible == true && ia_choice == false)
		{
			// On a last turn, the computer stops only to tie the best scorer or when its cancels
			// cover the leaders; otherwise it keeps throwing.
			if (player_last_turn[current_player] == true)
			{
				if(ia_best_score == true || ia_min_cancel_turn == true)
				{
					ia_choice = true;
				}
			}
			else
			{
				// At or above the target, it stops with a lead over 700, or always in solo.
				if (ia_current_score >= target_score)
				{
					if (ia_gap_lead > ia_gap_best_score || mode_solo == true)
					{
						ia_choice = true;
					}
				}
				else
				{
					// Below the target and less than 1500 behind, it stops with at most 3 dice
					// thrown and over 200 gained; or with at most 4 dice when it holds cancels,
					// ties a score or has gained over 1500; or when unique_present is false; or
					// when the throw is worth at least 500 in full-board mode.
					if (ia_gap_gain < ia_gap_low_score)
					{
						if (nb_dices_turn <= ia_nb_roll_min && ia_turn_current_score > ia_gap_turn_score_min)
						{
							ia_choice = true;
						}
						else
						{
							if ((ia_cancel_mode == true || ia_equal_score == true || ia_turn_current_score > ia_stop_target_score) && nb_dices_turn <= (ia_nb_roll_min+1))
							{
								ia_choice = true;
							}
							else
							{
								if (unique == false || (score_combi >= ia_no_choice_score && stop_add_full_board == true))
								{
									ia_choice = true;
								}
							}
						}
					}
					else
					{
						// Far behind, it stops only to use cancels, or to enter the game when at
						// most 3 dice were thrown.
						if (ia_cancel_mode == true)
						{
							ia_choice = true;
						}
						else
						{
							if (nb_dices_turn <= ia_nb_roll_min && player_in_game[current_player] == false)
							{
								ia_choice = true;
							}
						}
					}
				}
			}
			// Mise a jour guard si stop
			if (ia_choice == true)
			{
				ia_stop = true;
				// On stop, full-board and free modes keep every scoring die in the guard;
				// empty-board mode banks without the throw, so the guard stays empty.
				for (int i = 0; i < nb_dices_used; i++)
				{
					if (stop_add_full_board == true || stop_free_mode == true)
					{
						roll_temp[i] = arr_dices_keep[i].GetComponent<sct_dice>().dice_value;
					}
					else
					{
						roll_temp[i] = 0;
					}
				}
			}
		}

		//
		// Phase 3 Analyse de re-roll
		//
		// re-roll est possible et on voit si je choisit re-roll et voir quel dé guarder
		if (reroll_possible == true && ia_choice == false)
		{
			// The reroll keeps the first scoring 1, else the first 5, else slot 0. A 1 or 5 is
			// kept alone; otherwise the first three scoring dice, such as a triple, are kept and
			// the rest go back to the play row.
			int new_roll_dice = 0;
			if (ia_choice == false)
			{
				for (int i = 0; i < nb_dices_used; i++)
				{
					if (ia_choice == false && roll_guard[i] == 1)
					{
						new_roll_dice = i;
						ia_choice = true;
						
					}
				}
			}
			if (ia_choice == false)
			{
				for (int i = 0; i < nb_dices_used; i++)
				{
					if (ia_choice == false && roll_guard[i] == 5)
					{
						new_roll_dice = i;
						ia_choice = true;
					}
				}
			}
			if (ia_choice == false)
			{
				new_roll_dice = 0;
				ia_choice = true;
			}
			if (ia_choice == true)
			{
				ia_no_choice = true;
				if ((roll_guard[new_roll_dice] == 1) || (roll_guard[new_roll_dice] == 5))
				{
					for (int i = 0; i < nb_dices_used; i++)
					{
						if (i == new_roll_dice)
						{
							arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
							arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, false, ast_empty);
							roll_temp[i] = arr_dices_keep[i].GetComponent<sct_dice>().dice_value;
						}
						else
						{
							arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState(true, false, ast_dices[arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_value]);
							arr_dices_keep[i].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
						}
					}
				}
				else
				{
					for (int i = 0; i < nb_dices_used; i++)
					{
						if (i < 3)
						{
							arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
							arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, false, ast_empty);
							roll_temp[i] = arr_dices_keep[i].GetComponent<sct_dice>().dice_value;
						}
						else
						{
							arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState(true, false, ast_dices[arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_value]);
							arr_dices_keep[i].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
						}
					}
				}
				analyse_combi(roll_temp);
				txt_guard_add.GetComponent<Text>().text = "+ "+score_combi;
				btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
				btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				btn_stop.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
			}
		}

		//
		// Phase 4 
		//

		if(ia_description == false)
		{
			// Without a description, the computer's three buttons are set inactive again once the
			// choice is made.
			btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
			btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_desactived);
			btn_stop.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		}

		int j = 0;
		// nb_dices_keep counts the guarded dice so the next ReRoll knows how many to leave out.
		for (int i = 0; i < 5; i++)
		{
			if (roll_temp[i] != 0)
			{
				j++;
			}
		}
		nb_dices_keep = j;
		if (j > 0)
		{
			img_arrow_guard.GetComponent<Image>().enabled = true;
			img_guard.GetComponent<Image>().enabled = true;
		}

		// surcharge le nombre d'annulations restantes
		if (ia_no_choice == true && cancel_mode == true && nb_cancel_max_turn > 0 && (nb_cancel_turn+nb_cancel_combi) > 0 && player_in_game[current_player] == true)
		{
			// Affiche le nombre d'annulations possible
			if ((nb_cancel_turn+nb_cancel_combi) < nb_cancel_max_turn)
			{
				// After a reroll choice, shows the cancels the guard would bring, capped at
				// nb_cancel_max_turn.
				txt_nb_cancel.GetComponent<Text>().text = "x"+(nb_cancel_turn+nb_cancel_combi).ToString();
			}
			else
			{
				txt_nb_cancel.GetComponent<Text>().text = "x"+nb_cancel_max_turn.ToString();
			}
			pnl_nb_cancel.SetActive(true);
		}


		// traitement du resultat de stop, si on s'est arreté
		if(ia_stop == true)
		{
			Stop();
		}
		else
		{
			// gestion reroll ou pas
			if (ia_auto_roll == true)
			{
				yield return new WaitForSeconds(ia_delay_roll);
				IARoll();
			}
			else
			{
				// With auto roll off, the throw waits for the IA turn button instead of a timer.
				btn_IA_turn.GetComponent<sct_btn_game>().ButtonGameState(true,true, ast_normal);
			}
			
			
		}

	} // Fin des analyses du joueur virtuel


	public void ClickDiceEmpty()
	{
		// Unguards every guarded die at once: each clickable keep slot with a value whose play die
		// is unclickable is flagged, and ClickDiceAnalyze moves it back to the play row.
		bool[] gard_change	= new bool[5];
		for (int i = 0; i < 5; i++)
		{
			if ( arr_dices_keep[i].GetComponent<sct_dice>().dice_interact == true && arr_dices_keep[i].GetComponent<sct_dice>().dice_value != 0)
			{
				if(arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == true)
				{
					gard_change[i] = false;
				}
				else
				{
					gard_change[i] = true;
				}
			}
		}
		ClickDiceAnalyze(gard_change);
	}



	// Process, le joueur clique sur un dé pour le changer
	// par deux communs UN pour DICEPLAY UN pour DICEKEEP
	public void ClickDice(int clicked_dice_board)
	{
/////////////////////////////////
	// je nomme dice guard le dé de RANG le plus petit et on s'en sert avec la memoire de Guard
		int dice_guard											= clicked_dice_board;
		if(clicked_dice_board > 4)
		{
			dice_guard											= link_guard[clicked_dice_board - 5];
		}
/////////////////////////////////
		// je compte le nb de guard déjà sélectionné
		int count_guard											= 0;
		// count_guard counts other guarded dice with the clicked die's value, excluding 1s and 5s;
		// count_column and count_suites count other guarded dice with roles 3 and 6.
		for (int i = 0; i < 5; i++)
		{
			if (i != dice_guard && roll_temp[i] != 0 && roll_temp[i] != 1 && roll_temp[i] != 5 )
			{
				if (roll_temp[i] ==  arr_dices_keep[dice_guard].GetComponent<sct_dice>().dice_value)
				{
					count_guard++;
				}
			}
		}
/////////////////////////////////
		// je compte le nb de "Colonnes" déjà sélectionné si je selectionne un nouveau dé de "Colonnes"
		int count_column										= 0;
		for (int i = 0; i < 5; i++)
		{
			if (i != dice_guard && roll_temp[i] != 0 && arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 3)
			{
				count_column++;
			}
		}
/////////////////////////////////
		// je compte le nb de "suites" déjà sélectionné
		int count_suites										= 0;
		for (int i = 0; i < 5; i++)
		{
			if (i != dice_guard && roll_temp[i] != 0 && arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 6)
			{
				count_suites++;
			}
		}
/////////////////////////////////

		bool dice_interacted_from_click = arr_dices_play[link_play[dice_guard]].GetComponent<sct_dice>().dice_interact;
		bool [] gard_change = new bool[5];
		for (int i = 0; i < 5; i++)
		{
			if (i == dice_guard)
			{
				gard_change[i] = true;
			}
			else
			{
				gard_change[i] = false;
			}
		}



		if (gard_assisted == true)
		{
			//////////////////////////////////////////////////////////////////////////////////////////////
			// si le jeu est a forcer les new rolls et qu'on a cliqué sur new roll
			if (forced_new_roll == true && btn_new_roll.GetComponent<sct_btn_game>().btn_active == true && btn_reroll.GetComponent<sct_btn_game>().btn_active == false && btn_stop.GetComponent<sct_btn_game>().btn_active == false)
			{
				// When only the new roll is on offer and new rolls are forced, every die of the
				// throw is flagged together.
				for (int i = 0; i < nb_dices_turn; i++)
				{
					gard_change[i] = true;
				}
			}
			//////////////////////////////////////////////////////////////////////////////////////////////
			else
			{
///////////////
				// je choisie par rapport au dé allumé par le joueur pour guarder ou déguarder
				// si le dé a une valeur et SELECTIONNER
				if (dice_interacted_from_click == true)
				{
					switch(arr_dices_keep[dice_guard].GetComponent<sct_dice>().dice_in_combi)
					{
	// Je selectionne un dé qui match aves une "carre"
						case 4:
							// Guarding a set die pulls in other clickable set dice until two more
							// are guarded, so one click on a triple of 4s guards all three, and
							// one click on a four of 2s guards three of them.
							if (count_guard >3)
							{
								break;
							}
							// on guard les dés qui sont des "carre"
							for (int i = 0; i < 5; i++)
							{
								if (i != dice_guard && arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == true && arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 4 && count_guard < 2)
								{
									gard_change[i] = true;
									count_guard++;
								}
							}
							break;
	// Je selectionne un dé qui match aves une "suites"
						case 6:
							// Guarding the 2 or 6 of the 2-to-6 straight also guards its middle
							// dice, plus the 5 when no role-3 die is guarded, giving 2345 or 3456.
							for (int i = 0; i < 5; i++)
							{
								if (i != dice_guard && arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == true)
								{
									if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 2)
									{
										gard_change[i] = true;
									}
									// on guard les 3/3
									if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 3)
									{
										if(count_column < 1)
										{
											gard_change[i] = true;
											count_column++;
										}
									}
								}
							}
							break;
	// Je selectionne un dé qui match aves un "Simple"
						case 2:
							// Guarding a middle straight die adds the other middle dice, plus one
							// role-3 die and one role-6 die, each only if none is guarded yet;
							// clicking the 3 of 1,2,3,4,5 guards 1,2,3,4.
							for (int i = 0; i < 5; i++)
							{
								if (i != dice_guard && arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == true)
								{
									if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 2)
									{
										gard_change[i] = true;
									}
									if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 3)
									{
										if(count_column < 1)
										{
											gard_change[i] = true;
											count_column++;
										}
									}
									if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 6)
									{
										if(count_suites < 1)
										{
											gard_change[i] = true;
											count_suites++;
										}
									}
								}
							}
							break;
					}
				}
				else
				{
					switch(arr_dices_keep[dice_guard].GetComponent<sct_dice>().dice_in_combi)
					{
	// Je désélectionne un dé qui match avec une "carre"
						case 4:
							// si il y a déjà 3 dés guardés je sort de la fonction.
							if (count_guard >= 3)
							{
								break;
							}
							// Unguarding a set die with fewer than three others of its value
							// guarded releases those others too; with four of a kind guarded, the
							// loop above exits early, only the clicked die goes back and a triple
							// remains.
							for (int i = 0; i < 5; i++)
							{
								if (i != dice_guard && arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == false && arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 4) // recheche sur les carrés
								{
										if (count_guard > 0)
										{
											gard_change[i] = true;
											count_guard--;
										}
								}
							}
							break;
	// Je déguard un dé qui match aves une "Colonne"
						case 3:
							// Unguarding a role-3 die when no other role-3 die is guarded also
							// releases the guarded role-2 and role-6 dice, taking the rest of the
							// straight back with it.
							if (count_column >= 1)
							{
								break;
							}
							for (int i = 0; i < 5; i++)
							{
								if (i != dice_guard && arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == false) // recherche sur les "double"
								{
										if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 2 || arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 6)
										{
											gard_change[i] = true;
										}
								}
							}
							break;
	// Je déguard un dé qui match aves une "suites"
						case 6:
							// Unguarding the 2 or 6 of the 2-to-6 straight releases its middle
							// dice unless the other role-6 die is still guarded.
							if (count_suites >= 1)
							{
								break;
							}
							for (int i = 0; i < 5; i++)
							{
								if (i != dice_guard && arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == false) // recherche sur les "double"
								{
										if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 2)
										{
											gard_change[i] = true;
										}
								}
							}
							break;
	// Je déguard un dé qui match aves un "Simple"
						case 2:
							// Unguarding a middle die releases every guarded role-2 and role-6
							// die.
							for (int i = 0; i < 5; i++)
							{
								if (i != dice_guard && arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == false) // recherche sur les "double"
								{
										if (arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 2 || arr_dices_keep[i].GetComponent<sct_dice>().dice_in_combi == 6)
										{
											gard_change[i] = true;
										}
								}
							}
							break;
					}
				}
			}
		}
		ClickDiceAnalyze(gard_change);
	}

	// Process d'analyse du choix de l'utilisateur sur les changements de dés
	// avec tableau transmit de changement du guard
	public void ClickDiceAnalyze(bool[] gard_change)
	{
		// Applies the flagged changes, each flag toggling one keep slot between guarded and not.
		// It then recounts the guard, sets the hint arrows, scores roll_temp, and decides which
		// buttons become clickable, which cancels are shown and which players tie.
		for (int i = 0; i < 5; i++)
		{
			arr_dices_play[i].GetComponent<sct_dice>().DiceAnimationResync();
			// Guarding hides the play die, activates the keep slot and stores its value in
			// roll_temp; unguarding reverses this and stores 0.
			if (gard_change[i] == true)
			{
				if (arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_interact == true)
				{
					arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState(false, false, ast_dices[arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_value]);
					arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, true, ast_normal);
					roll_temp[i] = arr_dices_keep[i].GetComponent<sct_dice>().dice_value;
				}
				else
				{
					arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState( true, true, ast_dices_used[arr_dices_play[link_play[i]].GetComponent<sct_dice>().dice_value]);
					arr_dices_keep[i].GetComponent<sct_dice>().DiceState( true, true, ast_shaded);
					roll_temp[i] = 0;
				}
			}
			else
			{
				arr_dices_keep[i].GetComponent<sct_dice>().DiceAnimationResync();
			}
		}
		//analyse du guard
		int count_guarded = 0;
		for (int i = 0; i < 5; i++)
		{
			if (roll_temp[i] != 0)
			{
				count_guarded++;
			}
		}
		nb_dices_keep = count_guarded;
		// si j'ai deguardé le compte de des reste le même
		int count_guardable = 0;
		int count_unguarded = 0;
		int count_guard_interact = 0;
		for (int i = 0; i < 5; i++)
		{
			if(arr_dices_keep[i].GetComponent<sct_dice>().dice_value != 0)
			{
				count_guardable++;
			}
			if(arr_dices_play[i].GetComponent<sct_dice>().dice_interact == true)
			{
				count_unguarded++;
			}
			if(arr_dices_keep[i].GetComponent<sct_dice>().dice_interact == true)
			{
				count_guard_interact++;
			}
		}
		img_arrow_reroll.GetComponent<Image>().enabled = true;
		img_arrow_guard.GetComponent<Image>().enabled = true;
		// The guard arrow disappears once every scoring die is guarded or no die is left on the
		// play row; the reroll arrow needs at least one guarded, clickable keep die.
		if(count_guarded == count_guardable || count_unguarded == 0)
		{
			img_arrow_guard.GetComponent<Image>().enabled = false;
		}
		if(count_guarded == 0 || count_guard_interact == 0)
		{
			img_arrow_reroll.GetComponent<Image>().enabled = false;
		}
		// affichage des valeurs add dans les guarded et affichage button
		analyse_combi(roll_temp);
		//affichage des boutons inactifs si les dés guardés ne sont pas suffisant.
		if (nb_dices_roll == nb_dices_used)
		{
			// After analyse_combi(roll_temp), nb_dices_roll, nb_dices_used and score_combi
			// describe the guard, not the throw. Buttons become clickable only when every guarded
			// die scores, which an empty guard also satisfies with 0 and 0.
			if(btn_new_roll.GetComponent<sct_btn_game>().btn_active == true)
			{
				// A new roll needs every scoring die guarded.
				if(count_guarded == count_guardable)
				{
					btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(true,true,ast_hot);
				}
				else
				{
					btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				}
			}
			if(btn_reroll.GetComponent<sct_btn_game>().btn_active == true)
			{
				// A reroll needs at least one die guarded and at least one die of the throw left
				// to throw.
				if (count_guarded > 0 && count_guarded < nb_dices_turn)
				{
					btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(true,true,ast_normal);
				}
				else
				{
					btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				}
			}
			if(btn_stop.GetComponent<sct_btn_game>().btn_active == true)
			{
				// Stop is clickable with an empty guard in empty-board mode, with a full guard in
				// full-board mode, or in free mode with a scoring guard or with points already
				// gained this turn.
				if ((count_guarded == 0 && stop_empty_board == true) || (count_guarded == count_guardable && stop_add_full_board == true) || (stop_free_mode == true && score_combi != 0) || (stop_free_mode == true && count_guarded == 0 && current_score > player_score[current_player,player_step[current_player]]))
				{
					btn_stop.GetComponent<sct_btn_game>().ButtonGameState(true,true,ast_normal);
				}
				else
				{
					btn_stop.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
				}
			}
			if(score_combi != 0)
			{
				if(btn_new_roll.GetComponent<sct_btn_game>().btn_interact == true || btn_reroll.GetComponent<sct_btn_game>().btn_interact == true || btn_stop.GetComponent<sct_btn_game>().btn_interact == true)
				{
					txt_guard_add.GetComponent<Text>().text = "+ "+score_combi;
				}
				else
				{
					txt_guard_add.GetComponent<Text>().text = "";
				}
			}
			else
			{
				txt_guard_add.GetComponent<Text>().text = "";
			}
		}
		else // masque les stop quand je change quelques chose dans les guardés
		{
			// A guard holding a non-scoring die leaves every offered button visible but
			// unclickable.
			if(btn_new_roll.GetComponent<sct_btn_game>().btn_active == true)
			{
				btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
			}
			if(btn_reroll.GetComponent<sct_btn_game>().btn_active == true)
			{
				btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
			}
			if(btn_stop.GetComponent<sct_btn_game>().btn_active == true)
			{
				btn_stop.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
			}
			txt_guard_add.GetComponent<Text>().text = "";
		}
// surcharge le nombre d'annulations restantes
		if (cancel_mode == true && nb_cancel_max_turn > 0 && (nb_cancel_turn+nb_cancel_combi) > 0 && player_in_game[current_player] == true)
		{
			// Affiche le nombre d'annulations possible si il est inférieur au nb_cancel_max_turn (ie sinon on pourrait avoir levé des annul sur des Targeted players)
			if ((nb_cancel_turn+nb_cancel_combi) < nb_cancel_max_turn)
			{
				txt_nb_cancel.GetComponent<Text>().text = "x"+(nb_cancel_turn+nb_cancel_combi).ToString();
			}
			else
			{
				txt_nb_cancel.GetComponent<Text>().text = "x"+nb_cancel_max_turn.ToString();
			}
			pnl_nb_cancel.SetActive(true);
		}
		else
		{
			txt_nb_cancel.GetComponent<Text>().text = "";
			pnl_nb_cancel.SetActive(false);	
		}
		txt_player_equal.GetComponent<Text>().text = "";
		pnl_player_equal.SetActive(false);
		for (int i = 0; i < nb_players_max; i++)
		{
			img_player_equal[i].SetActive(false);
		}
		equal_score_grid = false;
		// j'affiche les joueurs égaux et si possible
		if (equal_score_mode == true && btn_stop.GetComponent<sct_btn_game>().btn_interact == true)
		{
			for (int i = 0; i < nb_players_max; i++)
			{
				// Ties are checked against the score a stop would bank: the turn score plus the
				// guard.
				if (player_score[i,player_step[i]] > 0 && player_score[i,player_step[i]] == current_score+score_combi  && i != current_player && player_in_play[i] == true)
				{
					equal_score_grid = true;
					txt_player_equal.GetComponent<Text>().text = ""+player_name[i]+" : "+player_score[i,player_step[i]];
					pnl_player_equal.SetActive(true);
					img_player_equal[i].SetActive(true);
				}
			}
		}

	}



	// Process quand le joueur a perdu son tour en mode solo, techniquement il commence un nouveau tour avec son level a 0
	IEnumerator IASoloNewRoll()
	{
		// Called from Stop in solo below the target: starts the next turn after ia_delay_roll and,
		// with auto roll on, its first new roll after the same delay again.
		yield return new WaitForSeconds(ia_delay_roll);
		NewTurn();
		if (ia_auto_roll == true)
		{
			yield return new WaitForSeconds(ia_delay_roll);
			NewRoll();
		}
	}

	// Process stop, je valide le score solo et j'avance au prochain tour, multi j'attends que chacun est joué.
	public void Stop()
	{
		// Sauvegarde
		if (load_game == false)
		{
			// Saves step 3, then banks the turn. It draws the final guard, adds its score to
			// current_score, writes a new column of player_score, and updates the cancel, target
			// and last-turn state before offering end turn; in solo below the target, the next
			// turn starts at once.
			play_step = 3;
			SaveGame();
		}
		load_game = false;

		// Every play die is first shown unclickable with its face; the guarded ones are then
		// hidden.
		for (int i = 0; i < 5; i++)
		{
			arr_dices_play[i].GetComponent<sct_dice>().DiceState(true, false, ast_dices[arr_dices_play[i].GetComponent<sct_dice>().dice_value]);
		}
		
	//Je guard mettre a jour les dés avant de faire le finish
		for (int i = 0; i < 5; i++)
		{
			if (roll_temp[i] != 0)
			{
				arr_dices_play[link_play[i]].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
				arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, false, ast_empty);
			}
			else
			{
				arr_dices_keep[i].GetComponent<sct_dice>().DiceState(false, false, ast_empty);
			}
		}
// Si il y a des dés utilisé dans le guard
		if (nb_dices_guard_used > 0)
		{
			int j = 0;
			int place_first_dice_guard = 5 - nb_dices_guard_used;

			for (int i = place_first_dice_guard; i < 5; i++)
			{
				arr_dices_keep[i].GetComponent<sct_dice>().DiceValue(0,spr_dices[dices_guard_used[j]],0);
				arr_dices_keep[i].GetComponent<sct_dice>().DiceState(true, false, ast_dice_used);
				j++;
			}
		}

		// Empty-board stops arrive here with an empty guard, so score_combi is 0 and the turn
		// score is banked as it stood.
		analyse_combi(roll_temp);

		current_score = current_score+score_combi;
		txt_guard_add.GetComponent<Text>().text = "+ "+score_combi;
		txt_score.GetComponent<Text>().text = ""+current_score;
		img_current_score.GetComponent<Image>().enabled= false;
		img_current_score_valid.GetComponent<Image>().enabled= true;

		// Adds a new column: after 2 stops, player_step becomes 3 and column 3 holds the new
		// score.
		player_step[current_player] ++;
		player_score[current_player,player_step[current_player]] = current_score;
		player_turn_score[current_player,player_step[current_player]] = player_turn[current_player];
		if (nb_cancel_combi > 0)
		{
			if (nb_cancel_turn+nb_cancel_combi < nb_cancel_max_turn)
			{
				nb_cancel_turn = nb_cancel_turn + nb_cancel_combi;
			}
			else
			{
				nb_cancel_turn = nb_cancel_max_turn; 
			}
		}
		img_valid_score.GetComponent<Image>().enabled= true;
		
		if (mode_solo == true)
		{
			pnl_players_scores.SetActive(false);
		}
		else
		{
			pnl_players_scores.SetActive(true);
			// j'affiche le scores des joueurs
			for (int i = 0; i < nb_players_max; i++)
			{
				if (player_in_play[i] == true)
				{
					pnl_player_score[i].SetActive(true);
					txt_player_score[i].GetComponent<Text>().text = player_name[i] + " : " + player_score[i,player_step[i]];
				}
				else
				{
					pnl_player_score[i].SetActive(false);
				}
			}
		}


		// test pour les évaluations de score
		if(current_score >= target_score)
		{
			// Reaching the target ends this player's game, and a strictly higher score takes the
			// best-score mark from its holder. If the player was not on a last turn, every other
			// player in play gets one last turn, or ends at once when last_chance_mode is off.
			nb_players_target++;
			player_target[current_player] = true;
			if (current_score > best_score)
			{
				current_player_best_score = current_player;
				best_score = current_score;
				player_best_score[current_player] = true;
				for (int i = 0; i < nb_players_max; i++)
				{
					if ((i != current_player) && (player_best_score[i] == true))
					{
						player_best_score[i] = false;
					}
				}
			}
			player_end_game[current_player] = true;
			nb_players_end_game++; 
			if(player_last_turn[current_player] == true) // le joueur qui vient de dernier tour valide a atteind le score
			{
				player_last_turn[current_player] = false;
				nb_players_last_turn--;
			}
			else // la partie continue pour le suivant
			{
				for (int i = 0; i < nb_players_max; i++)
				{
					if (i != current_player && player_in_play[i] == true)
					{
						if(last_chance_mode == true) // le joueur a droit a une derniere chance
						{
							player_last_turn[i] = true;
							nb_players_last_turn++;
						}
						else // le joueur suivant a plus le droit au jeu
						{
							player_end_game[i] = true;
							nb_players_end_game++;
						}
					}
				}
			}
		}
		else // si le joueur valide sans atteindre le score valide automatiquement sa place dans le classement !
		{
			// A last turn that ends below the target still ends the player's game.
			if(player_last_turn[current_player] == true) // le joueur qui vient de dernier tour valide
			{
				player_end_game[current_player] = true;
				nb_players_end_game++;
				player_last_turn[current_player] = false;
				nb_players_last_turn--;
			}
		}

// j'analyse si je fait partie du groupe des joueurs qui marchent avec cancel
// et je designe le score a afficher et le texte si c'est valide
		if (cancel_mode == true && nb_cancel_turn > 0 && player_in_game[current_player] == true)
		{
			// Makes End_Turn open the cancel grid, with the count kept in player_nb_cancel_turn.
			cancel_score_grid			= true;
			// Affiche le nombre d'annulations possible
			txt_nb_cancel.GetComponent<Text>().text = "x"+nb_cancel_turn.ToString();
			pnl_nb_cancel.SetActive(true);
			img_nb_cancel_valid.GetComponent<Image>().enabled = true;
			player_nb_cancel_turn[current_player] = nb_cancel_turn;
		}

// déterminer si le joueur fait partie du groupe des joueurs en game sinon
		if(current_score >= enter_score)
		{
			// Reaching enter_score puts the player in the game for later turns.
			player_in_game[current_player] = true;
		}

		if(nb_dices_used == 0)
		{
			txt_guard_add.GetComponent<Text>().text = "";
		}
		else
		{
			img_guard.GetComponent<Image>().enabled = true;
			if(ia_turn == true)
			{
				txt_guard_add.GetComponent<Text>().text = "+ "+score_combi;
			}
		}

		img_arrow_guard.GetComponent<Image>().enabled = false;
		img_arrow_reroll.GetComponent<Image>().enabled = false;
		btn_new_roll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_reroll.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_stop.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		btn_IA_turn.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
		
		btn_end_turn.GetComponent<sct_btn_game>().ButtonGameState(true,true, ast_normal);


		// A tie with any opponent in play makes End_Turn open the equal grid first.
		if (equal_score_mode == true)
		{
			//j'affiche les joueurs égaux
			for (int i = 0; i < nb_players_max; i++)
			{
				if (player_score[i,player_step[i]] == current_score && i != current_player && player_in_play[i] == true)
				{
					equal_score_grid = true;
					txt_player_equal.GetComponent<Text>().text = ""+player_name[i]+" : "+player_score[i,player_step[i]];
					pnl_player_equal.SetActive(true);
					img_player_equal[i].SetActive(true);
				}
			}
		}

		// si description IA activée
		if(ia_turn == true && ia_description == true)
		{
			btn_stop.GetComponent<sct_btn_game>().ButtonGameState(true,false, ast_desactived);
		}
/// cas du mode solo : run game
		if (mode_solo == true &&  player_score[current_player,player_step[current_player]] < target_score)
		{
			// Solo below the target continues with another turn at once; a computer does so
			// through IASoloNewRoll, after a delay and without an end-turn button.
			if(ia_turn == true)
			{
				btn_end_turn.GetComponent<sct_btn_game>().ButtonGameState(false,false, ast_empty);
				StartCoroutine(IASoloNewRoll());
			}
			else
			{
				NewTurn();
			}
		}
		
	}

	//Process lancé par le panel joueur pour gérer les scores et les équals
	public void End_Turn()
	{
		// détecte en multi si la grille est ouvert de base
		if (equal_score_grid == true || cancel_score_grid == true)
		{
			// cas d'une grille est equals
			if(equal_score_grid == true)
			{
				// Référencément de la grille dans le script cvs_scores
				cvs_scores.GetComponent<sct_scores>().EqualGrid();
			}
			else
			{
				// End-turn handler: the equal grid takes precedence over the cancel grid. With
				// neither, the game ends once nb_players_end_game reaches nb_players_in_play;
				// otherwise NewTurn starts the next player.
				cvs_scores.GetComponent<sct_scores>().CancelGrid();
			}
		}
		else // pas d'égal je vois si partie fini ou non
		{
			// je Fini la partie
			if (nb_players_end_game >= nb_players_in_play)
			{
				cvs_scores.GetComponent<sct_scores>().GridWin();
			}
			else // ou je lance le nouveau tour
			{
				NewTurn();
			}
		}
	}


//Process d'analyse de combi au lancé des dés
	// INPUT jet_combi = tableau valeurs des dés lancé
	// STOCK de la combi en variable
	void analyse_combi(int[] jet_combi)
	{
		// Scores an array of five die values, where 0 means no die. It searches the sorted values
		// for one straight or set, marks those dice, then adds each remaining 1 and 5. Results go
		// to score_combi, nb_dices_roll, nb_dices_used, roll_guard, dice_combi, roll_sort and
		// nb_cancel_combi, all of which later code reads.
		for (int i = 0; i < 5; i++)
		{
			roll_sort[i] = jet_combi[i];
			roll_guard[i] = 0;
			dice_combi[i] = 0;
		}
		// Sorting ascending puts zeros first, so the thrown dice occupy the last nb_dices_roll
		// positions.
		System.Array.Sort(roll_sort);
	// variables de calcul
		nb_cancel_combi					= 0;
		score_combi 					= 0;
		nb_dices_roll 					= 0;
		nb_dices_used 					= 0;
		int code						= 0;
		int start_index					= 0;
		int end_index					= 0;
		int[] comptage					= new int[7];
		for (int i = 0; i < 7; i++)
		{
			comptage[i]					= 0;
		}
	// détermine le nombre de dés lancés
	for(int i = 0; i < 5; i++)
	{
		if(roll_sort[i] != 0)
		{
			nb_dices_roll++;
		}
		comptage[roll_sort[i]]++;
	}

// Gestion des combis
	// analyse de suites et triplés
	for (int i = (5 - nb_dices_roll); i < 3; i++)
	{

		// analyse de suites
		if(i == 0)
		{
			// The loop's start skips the leading zeros: the search begins at index 0 with 5 dice
			// and at index 2 with 3, and with fewer than 3 dice no combination is tried. Each
			// start tries the longest code first, built from the sorted digits, so 1,2,3,4,5 gives
			// 12345.
			start_index					= 0;
			end_index					= 5;
			code						= roll_sort[0]*10000 + roll_sort[1]*1000 + roll_sort[2]*100 + roll_sort[3]*10+ roll_sort[4];
			score_combi 				= recherche_combi(code);
			// A four-straight with one repeated inner value is reordered so the straight sits in
			// positions 0 to 3: 1,2,2,3,4 becomes 1,2,3,4,2, and 1,2,3,3,4 becomes 1,2,3,4,3.
			if(score_combi == 0) // on cherche une suite cachée, suite de 4 avec un doublon
			{
				end_index				= 4;
				score_combi	 			= recherche_suite_cachee(code);
				if(score_combi != 0) // on vient de decaler la suite trouvée
				{
					int temp			= roll_sort[2];
					if (temp == roll_sort[1])
					{
						roll_sort[2]	= roll_sort[3];
						roll_sort[3]	= roll_sort[4];
					}
					else
					{
						roll_sort[3]	= roll_sort[4];
					}
					roll_sort[4]		= temp;
				}
			}
			if(score_combi == 0)
			{
				end_index				= 4;
				code					= roll_sort[0]*1000 + roll_sort[1]*100 + roll_sort[2]*10+ roll_sort[3];
				score_combi				= recherche_combi(code);
			}
			if(score_combi == 0)
			{
				end_index				= 3;
				code					= roll_sort[0]*100 + roll_sort[1]*10+ roll_sort[2];
				score_combi				= recherche_combi(code);
			}
		}
		if(i == 1 && score_combi == 0)
		{
			start_index					= 1;
			end_index					= 4;
			code						= roll_sort[1]*1000 + roll_sort[2]*100 + roll_sort[3]*10+ roll_sort[4];
			score_combi				 	= recherche_combi(code);
			if(score_combi == 0)
			{
				end_index				= 3;
				code					= roll_sort[1]*100 + roll_sort[2]*10+ roll_sort[3];
				score_combi				= recherche_combi(code);
			}
		}
		if(i == 2 && score_combi == 0)
		{
			start_index					= 2;
			end_index					= 3;
			code						= roll_sort[2]*100 + roll_sort[3]*10+ roll_sort[4];
			score_combi				 	= recherche_combi(code);
		}
	}
	
	if(score_combi == 0)
	{
		start_index						= 0;
		end_index						= 0;
		nb_dices_used					= 0;
	}
	else // guard des dés pour la combi de suites
	{
		// Marks the combination dice as used. A repeated value other than 1 or 5 gives every die
		// of the group role 4; otherwise 1s and 5s get role 3, other values role 2, and the ends
		// of 2,3,4,5,6 role 6. For example, 2,2,2 has two equal neighbours, so all three dice get
		// role 4.
		nb_dices_used					= end_index;
		int j 							= start_index + end_index;
		int count_dupli					= 0;
		if (end_index > 2)
		{
			for (int i = start_index; i < j-1; i++)
			{
				if (roll_sort[i] == roll_sort[i+1] && roll_sort[i] != 1 && roll_sort[i] != 5)
				{
					count_dupli++;
				}
			}
		}
		for (int i = start_index; i < j; i++)
		{
			roll_guard[i-start_index] = roll_sort[i];
			if (count_dupli == 0)
			{
				if(roll_sort[i] == 1 || roll_sort[i] == 5)
				{
					dice_combi[i-start_index] = 3;
				}
				else
				{
					dice_combi[i-start_index] = 2;
					if (code == 23456 &&(roll_sort[i] == 2 || roll_sort[i] == 6))
					{
						dice_combi[i-start_index] = 6;
					}
				}
			}
			else // on représente le dés carré comme autre possiblité pour l'utilisateur s'il désire "dé guardé" des dés tmp de suites
			{
				dice_combi[i-start_index] = 4;
			}


			roll_sort[i] = 0;
		}
	}
// determination des combis 1/5 3/3
	for (int i = 0; i < 5; i++)
	{
		// Each remaining 1 adds 100 and each 5 adds 50, with role 1, or role 3 when an earlier
		// scoring die has the same value; 1,1,1,2,5 scores 1000 for the triple plus 50 for the 5.
		if (roll_sort[i] == 1)
		{
			roll_guard[nb_dices_used] = roll_sort[i];
			dice_combi[nb_dices_used] = 1;
			for (int j = 0; j < nb_dices_used; j++)
			{
				if (roll_guard[j] == 1)
				{
					dice_combi[nb_dices_used] = 3;
				}
			}
			nb_dices_used++;
			score_combi = score_combi + 100;
			roll_sort[i] = 0;
		}
		if (roll_sort[i] == 5)
		{
			roll_guard[nb_dices_used] = roll_sort[i];
			dice_combi[nb_dices_used] = 1;
			for (int j = 0; j < nb_dices_used; j++)
			{
				if (roll_guard[j] == 5)
				{
					dice_combi[nb_dices_used] = 3;
				}
			}
			nb_dices_used++;
			score_combi = score_combi + 50;
			roll_sort[i] = 0;
		}
	}
	// j'efface les colonnes vides qu'il reste
	System.Array.Sort(roll_sort);
	// After re-sorting, shifting left once per empty die removes those zeros, so the unscored
	// values start at index nb_dices_used, where RollDisplay reads them: 0,1,3,3,6 with the 1
	// scored ends as 0,3,3,6,0.
	for (int i = nb_dices_roll; i < 5; i++)
	{
		for (int j = 0; j < 4; j++)
		{
			roll_sort[j] = roll_sort[j+1];
		}
		roll_sort[4] = 0;
	}

//// Analyse des combis pour l'annulation selon le nombre de dés de valeur 2
	switch(comptage[2])
	{
		// Three or more dice showing 2 in the analysed array earn one cancel.
		case 3:
			nb_cancel_combi					= 1;
			break;
		case 4:
			nb_cancel_combi					= 1;
			break;
		case 5:
			nb_cancel_combi					= 1;
			break;
		default:
			nb_cancel_combi					= 0;
			break;
	}
}

// Process de recherche d'une suite caché dans une combinaison nulle
	int recherche_suite_cachee(int code)
	{
		// Recognises the six five-dice codes that hold a four-straight with one inner value
		// repeated, returning 500 for them and 0 otherwise.
		int score				= 0;
		switch(code)
		{
			// suite 1234 pour 12234/12334
			case 12234:
			case 12334:
				score				= 500;
				break;
			// suite 2345 pour 23345/23445
			case 23345:
			case 23445:
				score				= 500;
				break;
			// suite 3456 pour 34456/34556
			case 34456:
			case 34556:
				score				= 500;
				break;
			default:
				score				= 0;
				break;
		}
		return score;
	}

// Process recherche de combinaisons classée par ordre croissance de combinaison.
	int recherche_combi(int code)
	{
		// Maps a code of sorted digits to its score. A five-straight scores 1000 and a
		// four-straight 500. A triple of 1s scores 1000, and a triple of any other value 100 times
		// that value. Four and five of a kind score 2 and 4 times the triple, and any other code
		// scores 0.
		int score				= 0;
		switch(code)
		{
		// suites
		// suite 5 = 1000pts
			case 12345:
				score				= 1000;
				break;
			case 23456:
				score				= 1000;
				break;
		// carres de 5 dés
		// carre de 1 = 4000pts
			case 11111:
				score				= 4000;
				break;
			//carré de 2 = 800pts
			case 22222:
				score				= 800;
				break;
			//carré de 3 = 1200pts
			case 33333:
				score				= 1200;
				break;
			// carré de 4 = 1600pts
			case 44444:
				score				= 1600;
				break;
			//carré de 5 = 2000pts
			case 55555:
				score				= 2000;
				break;
			//carré de 6 = 2400pts
			case 66666:
				score				= 2400;
				break;
		// suite 4 = 500pts
			case 1234:
				score				= 500;
				break;
			case 2345:
				score				= 500;
				break;
			case 3456:
				score				= 500;
				break;
		// 4 dés de 1 = 2000 pts
			case 1111:
				score				= 2000;
				break;
		// 4 dés de 2 = 400 pts
			case 2222:
				score				= 400;
				break;
		// 4 dés de 3 = 600 pts
			case 3333:
				score				= 600;
				break;
		// 4 dés de 4 = 800 pts
			case 4444:
				score				= 800;
				break;
		// 4 dés de 5 = 1000 pts
			case 5555:
				score				= 1000;
				break;
		// 4 dés de 6 = 1200 pts
			case 6666:
				score				= 1200;
				break;
		// 3 dés de 1 = 1000pts
			case 111:
				score				= 1000;
				break;
		// 3 dés de 2 = 200pts
			case 222:
				score				= 200;
				break;
		// 3 dés de 3 = 300pts
			case 333:
				score				= 300;
				break;
		// 3 dés de 4 = 400pts
			case 444:
				score				= 400;
				break;
		// 3 dés de 5 = 500pts
			case 555:
				score				= 500;
				break;
		// 3 dés de 6 = 600pts
			case 666:
				score				= 600;
				break;
			default:
				score				= 0;
				break;
		}
		return score;
	}

}
