/*
 * Drives the in-game system screens: options and their persistence, pause, rules, help, about,
 * quitting, and resuming saved games. StartGame opens the board after any given player-screen
 * steps. Dice fixes the values of the next roll. The save tests end with Restart and MenuLoadGame
 * to check what a new run restores from the save file. That file's name carries the application
 * version.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemTests : GameTest
{
    /// <summary>
    /// An expression-bodied property, so each use looks up the options script in the scene current
    /// at that moment, including after Restart.
    /// </summary>
    sct_options options => scene.Script<sct_options>("options");

    [Fact]
    public void OptionsApplyToTheBoardAndLastToTheNextRun()
    {
        StartGame("players HumanChoice 1");
        // Sound off mutes the audio sources of both the board and menu canvases. The chosen speed
        // button turns non-interactive.
        Play("options EnterOptions", "options ModifiyAutoRoll false", "options ModifiyIASpeed 2", "options ModifiyIADescription true",
            "options ModifiySound false", "options ModifiyGardAssisted false");
        Assert.True(Active("options"));
        Assert.False(options.btn_ia_speed[2].GetComponent<sct_btn_game>().btn_interact);
        Assert.True(scene.canvases["board"].GetComponent<AudioSource>().mute);
        Assert.True(scene.canvases["menu"].GetComponent<AudioSource>().mute);
        // After leaving options the board holds the settings, and speed 2 gives 0.8 for both the
        // choice and roll delays.
        Play("options QuitOptions");
        Assert.False(Active("options"));
        Assert.False(board.ia_auto_roll);
        Assert.False(board.gard_assisted);
        Assert.True(board.ia_description);
        Assert.Equal(0.8f, board.ia_delay_choice);
        Assert.Equal(0.8f, board.ia_delay_roll);

        // The mute setting is back before a game is even started, and the other settings return
        // once the board opens.
        Restart();
        Assert.True(scene.canvases["board"].GetComponent<AudioSource>().mute);
        StartGame();
        Assert.Equal(2, board.ia_speed);
        Assert.False(board.ia_auto_roll);
        Assert.False(board.gard_assisted);
        Assert.Equal(0.8f, board.ia_delay_roll);
        // Speed 0 gives a choice delay of 1.5 and a roll delay of 2. Sound on unmutes the board
        // again.
        Play("options EnterOptions", "options ModifiyIASpeed 0", "options ModifiySound true", "options QuitOptions");
        Assert.Equal(1.5f, board.ia_delay_choice);
        Assert.Equal(2f, board.ia_delay_roll);
        Assert.False(scene.canvases["board"].GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void ChangingTheAssistedKeepMidTurnRedoesTheKeptDice()
    {
        StartGame("players HumanChoice 1");
        // With assisted keep on, clicking die 0 of the roll 1 5 3 3 6 leaves exactly one die kept.
        Dice("1 5 3 3 6");
        Play("board NewRoll", "board ClickDice 0");
        Assert.Equal(1, board.nb_dices_keep);
        Play("options EnterOptions", "options ModifiyGardAssisted false", "options QuitOptions");
        // Turning assisted keep off mid-turn empties the kept dice.
        Assert.Equal(0, board.nb_dices_keep);
        // Index 0 is checked when the first keep slot shows a 1, else index 1. That play die must
        // accept clicks again.
        Assert.True(board.arr_dices_play[board.arr_dices_keep[0].GetComponent<sct_dice>().dice_value == 1 ? 0 : 1].GetComponent<sct_dice>().dice_interact);
    }

    [Fact]
    public void PauseStopsTimeAndChangingPlayersComesBackToTheBoard()
    {
        StartGame("players HumanChoice 1");
        sct_pause pause = scene.Script<sct_pause>("pause");
        // Pause freezes the game with timeScale 0, and ReturnGame sets it back to 1.
        Play("pause DisplayPause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Pause", TextOf(pause.txt_menu_pause));
        Assert.True(pause.btn_return_game.activeSelf);
        Play("pause ReturnGame");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("pause"));

        // The player screen opens under a title for editing players. PlayersBack returns to the
        // board with pause still shown.
        Play("pause DisplayPause", "pause ChangePlay");
        Assert.True(Active("players"));
        Assert.False(Active("board"));
        Assert.Equal("Modification des joueurs", TextOf(scene.Script<sct_players>("players").txt_title.gameObject));
        Play("players PlayersBack");
        Assert.True(Active("pause"));
        Assert.True(Active("board"));
        Play("pause ReturnGame");
        Assert.True(Active("board"));

        Dice("1 5 3 3 6");
        // After a roll, PauseRePlay resumes time and leaves the current player on turn 1 with the
        // start button clickable.
        Play("board NewRoll", "pause DisplayPause", "pause PauseRePlay");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, board.player_turn[board.current_player]);
        Assert.True(Clickable(board.btn_start));
        // Leaving for the main menu from pause also sets timeScale back to 1.
        Play("pause DisplayPause", "pause MenuGame");
        Assert.True(Active("menu"));
        Assert.False(Active("pause"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RulesHelpAboutAndQuit()
    {
        sct_rules rules = scene.Script<sct_rules>("rules");
        Play("menu MenuRules");
        Assert.True(Active("rules"));
        Assert.True(rules.scv_rules[0].activeSelf);
        Assert.False(rules.scv_rules[1].activeSelf);
        // The rules screen shows one scroll view at a time, switched by DifficultyChoice.
        Play("rules DifficultyChoice 1");
        Assert.False(rules.scv_rules[0].activeSelf);
        Assert.True(rules.scv_rules[1].activeSelf);
        Play("rules ReturnGame");
        Assert.False(Active("rules"));
        Assert.Equal(1, Time.timeScale);

        sct_help help = scene.Script<sct_help>("help");
        // Help freezes time like pause, and its combination and interface views show one at a
        // time.
        Play("help DisplayHelp");
        Assert.Equal(0, Time.timeScale);
        Assert.True(help.scv_combi.activeSelf);
        Play("help HelpInterfaceDisplay");
        Assert.True(help.scv_interface.activeSelf);
        Assert.False(help.scv_combi.activeSelf);
        Play("help HelpCombiDisplay", "help ReturnGame");
        Assert.False(Active("help"));
        Assert.Equal(1, Time.timeScale);

        Play("menu MenuAbout");
        // Version 1.0 is the same version that names savestate1.0.dat in the save tests.
        Assert.Contains("txt_version: version : 1.0", Screen);
        Play("about AboutReturnMenu");
        Assert.False(Active("about"));

        // The quit request reads false until MenuQuitGame sets it.
        Assert.False(Application.quit_requested);
        Play("menu MenuQuitGame");
        Assert.True(Application.quit_requested);
    }

    [Fact]
    public void AGameSavedOnANewTurnResumesInANewRun()
    {
        StartGame("players HumanChoice 1");
        // Starting a game writes the save at once, named savestate, then the version, then .dat.
        Assert.True(File.Exists(Path.Combine(data_folder, "savestate1.0.dat")));
        int player = board.current_player;
        // In a new run the load button is enabled, and loading gives the same player turn 1 with
        // start clickable.
        Restart();
        Assert.True(scene.Script<sct_menu>("menu").btn_load.GetComponent<Button>().interactable);
        Play("menu MenuLoadGame");
        Assert.True(Active("board"));
        Assert.Equal(player, board.current_player);
        Assert.Equal(1, board.player_turn[player]);
        Assert.True(Clickable(board.btn_start));
    }

    [Fact]
    public void AGameSavedOnTheFirstRollResumesWithoutStop()
    {
        StartGame("players HumanChoice 1");
        int player = board.current_player;
        // With two players, End_Turn, the other player's roll and End_Turn bring play back to the
        // first player. Their roll 1 5 3 3 6 is then saved.
        StopOn100();
        Play("board End_Turn");
        Dice("2 3 4 6 6");
        Play("board NewRoll", "board End_Turn");
        Dice("1 5 3 3 6");
        Play("board NewRoll");
        Restart();
        Play("menu MenuLoadGame");
        Assert.Equal(player, board.current_player);
        // The loaded roll shows 100 to add and die 0 drawn as a 1. Stop is inactive, reroll is
        // active, and clicking die 0 makes reroll clickable.
        Assert.Equal("100", TextOf(board.txt_score_add));
        Assert.Equal("1", board.arr_dices_play[0].GetComponent<Image>().sprite.name);
        Assert.True(board.arr_dices_keep[1].GetComponent<sct_dice>().dice_active);
        Assert.False(board.btn_stop.GetComponent<sct_btn_game>().btn_active);
        Assert.True(board.btn_reroll.GetComponent<sct_btn_game>().btn_active);
        Play("board ClickDice 0");
        Assert.True(Clickable(board.btn_reroll));
    }

    [Fact]
    public void AGameSavedAfterAStopResumesStopped()
    {
        StartGame("players HumanChoice 1");
        int player = board.current_player;
        StopOn100();
        Restart();
        Play("menu MenuLoadGame");
        // Loading after a stop keeps 100 points and step 1, and End_Turn passes play to the other
        // player.
        Assert.Equal(100, Score(player));
        Assert.Equal(1, board.player_step[player]);
        Assert.True(Clickable(board.btn_end_turn));
        Play("board End_Turn");
        Assert.NotEqual(player, board.current_player);
    }

    [Fact]
    public void ASaveOfAnotherVersionIsNotLoaded()
    {
        StartGame("players HumanChoice 1");
        // Under a different version LoadPlay returns null for the 1.0 save, so the menu's load
        // button stays disabled.
        Application.version = "0.9";
        Assert.Null(SaveManager.LoadPlay());
        Play("pause MenuGame");
        Assert.False(scene.Script<sct_menu>("menu").btn_load.GetComponent<Button>().interactable);
    }
}
