/*
 * Checks the first screens of a fresh run: the main menu, the player setup screen with its
 * first-run defaults, and the board opened from it. Play strings name a screen, then an action and
 * its arguments. Each test then reads script fields and the Screen text.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuWithQuitAndNoLoadWithoutASave()
    {
        Assert.True(Active("menu"));
        Assert.False(Active("players"));
        sct_menu menu = scene.Script<sct_menu>("menu");
        Assert.True(menu.btn_quit.activeSelf);
        Assert.False(menu.btn_load.GetComponent<Button>().interactable);
        // The disabled load button also shows in the Screen text as "(off)" after its name.
        Assert.Contains("[btn_load] (off)", Screen);

        // a save file cut short, as by a stop while saving: the game still starts on its menu
        File.WriteAllText(Path.Combine(data_folder, "savestate" + Application.version + ".dat"), "cut");
        // The menu is checked again in a new run that finds this truncated save file.
        Restart();
        Assert.True(Active("menu"));
    }

    [Fact]
    public void NewGameShowsTheFirstRunDefaults()
    {
        Play("menu MenuNewGame");
        sct_players players = scene.Script<sct_players>("players");
        Assert.True(Active("players"));
        Assert.False(Active("menu"));
        // Arrays hold four seats. Titles number seats from one, so seat 1, the only computer,
        // reads CPU (2).
        Assert.Equal(new[] { true, true, false, false }, players.player_choice_in_play);
        Assert.Equal(new[] { false, true, false, false }, players.player_choice_IA);
        Assert.Equal(0, players.difficulty_mode);
        Assert.Contains("pnl_player_title[0]: Joueur (1)", Screen);
        Assert.Contains("pnl_player_title[1]: CPU (2)", Screen);
    }

    [Fact]
    public void StartNewPlayOpensTheBoardWithThosePlayers()
    {
        Play("menu MenuNewGame", "players StartNewPlay");
        Assert.True(Active("board"));
        Assert.False(Active("players"));
        Assert.Equal("Joueur (1)", board.player_name[0]);
        Assert.Equal("CPU (2)", board.player_name[1]);
        Assert.Equal(2, board.nb_players_in_play);
        Assert.Contains("txt_player_score[0]: Joueur (1) : 0", Screen);
        Assert.Contains("txt_player_score[1]: CPU (2) : 0", Screen);
    }

    [Fact]
    public void PlayersChoicesAreUpperCasedSavedAndHideThePlayButtonWhenNobodyPlays()
    {
        sct_players players = scene.Script<sct_players>("players");
        // The name is typed into the field before NameChoice reads it, and it is stored
        // upper-cased.
        Play("menu MenuNewGame", "players ipf_player_name[0] = alice", "players NameChoice 0", "players IAChoice 2", "players DifficultyChoice 1");
        Assert.Equal("ALICE", players.player_choice_name[0]);
        Assert.Contains("plh_player_name[0]: ALICE", Screen);
        Assert.Contains("pnl_player_title[2]: CPU (3)", Screen);
        // The chosen difficulty button is the one left non-interactive.
        Assert.False(players.btn_difficulty[1].GetComponent<sct_btn_game>().btn_interact);
        Play("players EmptyChoice 0", "players EmptyChoice 1", "players EmptyChoice 2");
        // Seats 0 to 2 are emptied and seat 3 is not yet in play, so nobody plays and the play
        // button is hidden.
        Assert.False(players.btn_players_play.activeSelf);
        Play("players HumanChoice 3");
        Assert.True(players.btn_players_play.activeSelf);
        Play("players ipf_player_name[3] = bob", "players NameChoice 3", "players PlayersBack");
        Assert.True(Active("menu"));

        // Choices from the earlier run are restored. A lone player makes the board solo, with
        // enter_score 500.
        Restart();
        Play("menu MenuNewGame");
        players = scene.Script<sct_players>("players");
        Assert.Equal(new[] { false, false, false, true }, players.player_choice_in_play);
        Assert.Equal(1, players.difficulty_mode);
        Play("players StartNewPlay");
        Assert.True(board.mode_solo);
        Assert.Equal("BOB", board.player_name[3]);
        Assert.Equal(500, board.enter_score);
    }
}
