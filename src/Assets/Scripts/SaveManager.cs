/*
 * Writes a game's SaveState to a binary file under Unity's persistent data path and reads it back.
 * The file name carries Application.version, and SavePlay also stamps that version into the state,
 * so LoadPlay returns only a state written by the same build. A missing file or a version mismatch
 * both give null. Reading goes through a nested binder that accepts only a fixed list of type
 * names and throws for any other.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

/*
=================================================
	SYSTEM
	Manage all saveState and LoadState fonctions
=================================================
*/

public class SaveManager
{
	/// <summary>
	/// Built once per run, so version 1.3 gives savestate1.3.dat. Saves from other versions sit in
	/// differently named files, and ExistsPlay and LoadPlay ignore them.
	/// </summary>
	static string file_savestate = "savestate" + Application.version + ".dat";

	static void SyncFiles()
	{
	}

	/// <summary>
	/// True when the current version's save file is on disk; it does not check that the file can be
	/// read or that its stored version matches.
	/// </summary>
	public static bool ExistsPlay()
	{
		FileInfo fi = new FileInfo (Application.persistentDataPath + "/" + file_savestate);

		if(fi.Exists){
			return true;
		}
		else{
			return false;
		}		
	}

	public static void SavePlay(SaveState state)
	{
		// Stamped before serializing so that LoadPlay's version comparison accepts this file.
		state.game_version = Application.version;

        BinaryFormatter binaryFormatter = new BinaryFormatter();
		// File.Create truncates any earlier save, so each call replaces the whole stored state.
		FileStream file = File.Create (Application.persistentDataPath + "/" + file_savestate);
		binaryFormatter.Serialize (file, state);
		file.Close ();

		if(Application.platform == RuntimePlatform.WebGLPlayer)
		{ 
			//the synchronization process.
			 SyncFiles();
		}
    }

	public static SaveState LoadPlay()
	{
		if (File.Exists(Application.persistentDataPath + "/" + file_savestate))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// The binder checks every type name in the file against allowed_types before the
			// formatter builds an object of that type.
			binaryFormatter.Binder = new SaveStateBinder();
			using FileStream file = File.Open (Application.persistentDataPath + "/" + file_savestate, FileMode.Open);
			// A type outside the allowed list makes the binder throw SerializationException, which
			// reaches the caller instead of a null result.
			SaveState state = (SaveState)binaryFormatter.Deserialize(file);
			file.Close();
	
			// A second guard alongside the versioned file name: a file whose stored game_version
			// differs from the running build is discarded.
			if (state.game_version ==  Application.version) {
				return state;
			} else {
				return null;
			}
		}
		else{
			return null;
		}
	}

	// Only the save state and its field types may be read back from the save file.
	sealed class SaveStateBinder : SerializationBinder
	{
		static readonly Type[] allowed_types =
		{
			typeof(SaveState),
			typeof(string),
			typeof(int[]),
			typeof(bool[]),
			typeof(string[]),
			typeof(int[,])
		};

		/// <summary>
		/// Matches only on the full type name and ignores the assembly name; a linear scan over the
		/// six allowed entries is enough.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type type in allowed_types)
			{
				if (type.FullName == typeName)
				{
					return type;
				}
			}
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}
}

/// <summary>
/// Plain data for one game in progress, filled in field by field by callers. The initializers fix
/// the array lengths at five entries for the roll, dice, link and guard arrays and four for every
/// player_ array.
/// </summary>
[Serializable]
public class SaveState
{
	public int[] roll_sort = new int[5];
	public int[] roll_guard = new int[5];
	public int[] dice_combi = new int[5];
	public int[] roll = new int[5];
	public int[] roll_temp = new int[5];

	public bool[] dice_reroll = new bool[5];

	public int[] link_guard = new int[5];
	public int[] link_play = new int[5];
	public int[] dices_guard_used = new int[5];
	public int[] dices_play_stop = new int[5];
	
	public int nb_cancel_combi;
	public int nb_dices_roll;
	public int nb_dices_used;
	public int score_combi;
	public string game_version;
	public int current_score;

	public int nb_dices_guard_used;
	public int nb_dices_keep;
	public int nb_dices_rest;
	public int nb_dices_turn;
	public bool first_roll_turn;
	
	public bool new_roll_possible;
	public bool reroll_possible;
	public bool stop_possible;
	public int enter_score;
	public int gap_new_roll;
	public int target_score;
	
	public bool forced_new_roll;
	public bool stop_add_full_board;
	public bool stop_empty_board;
	public bool stop_free_mode;
	public bool new_play;
	
	public int nb_cancel_turn;
	public int nb_cancel_max_turn;

	public bool cancel_mode;
	public bool special_combi_mode;
	public bool equal_score_mode;
	public bool equal_score_grid;
	public bool cancel_score_grid;
	public bool last_chance_mode;
	public bool suspense_score_equal;

	public int current_player_best_score;

	public int best_score;
	public int nb_players_last_turn;

	public int nb_players_end_game;
	public int nb_players_target;
	
	public int play_step;
	public int difficulty_mode;
	
	public bool mode_solo;
	public int nb_players_max;
	public int nb_players_in_play;
	public int current_player;
	public bool ia_turn;
	public bool ia_new_roll;
		
	public string[] player_name = new string[4];
	public bool[] player_IA = new bool[4];
	public int[] player_step = new int[4];
	/// <summary>
	/// Each of the four players gets 1000 slots, so at four bytes per int this array alone adds
	/// 16,000 bytes of payload to every save.
	/// </summary>
	public int[,] player_score = new int[4,1000];
	public int[] player_turn = new int[4];
	public int[,] player_turn_score = new int[4,1000];
	public int[] player_nb_cancel_turn = new int[4];
	
	public bool[] player_in_game = new bool[4];
	public bool[] player_last_turn = new bool[4];
	public bool[] player_end_game = new bool[4];
	public bool[] player_best_score = new bool[4];
	public bool[] player_target = new bool[4];
	public bool[] player_in_play = new bool[4];
}
