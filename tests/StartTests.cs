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
        Assert.Contains("[btn_load] (off)", Screen);
    }

    [Fact]
    public void NewGameShowsTheFirstRunDefaults()
    {
        Play("menu MenuNewGame");
        sct_players players = scene.Script<sct_players>("players");
        Assert.True(Active("players"));
        Assert.False(Active("menu"));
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
}
