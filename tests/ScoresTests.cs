/*
 * Plays the scores screen through whole games: the grid shown while time stops, a tie that cancels
 * the other player's last score, and Expert's cancels chosen by a human or by a CPU. It also
 * covers the end once someone reaches 5000, and solo play. Each test starts from StartGame, so
 * every roll gives the dice set by Dice. Each reads which player goes first and calls the other of
 * two players 1 - first.
 */
using UnityEngine;
using Xunit;

public class ScoresTests : GameTest
{
    sct_scores scores => scene.Script<sct_scores>("scores");

    // A turn of Expert that stops on the first roll, keeping its scoring dice: three 1s (1000), and a 5 (1050).
    void StopOnFirstRoll(string dice)
    {
        Dice(dice);
        Play("board NewRoll", "board ClickDice 0", "board ClickDice 1", "board ClickDice 2");
        if (dice.Contains('5')) Play("board ClickDice 3");
        Play("board Stop");
    }

    [Fact]
    public void TheGridShowsEveryPlayersScoresWhileTimeStops()
    {
        StartGame("players HumanChoice 1");
        int first = board.current_player;
        StopOn100();
        Play("scores DisplayScores");
        Assert.True(Active("scores"));
        // Showing the grid sets Time.timeScale to 0, and ReturnGame puts it back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(scores.btn_return_game.activeSelf);
        // Player 0's cells are in pnl_grid_1 and player 1's in pnl_grid_2.
        Assert.Equal("100", TextOf((first == 0 ? scores.pnl_grid_1 : scores.pnl_grid_2)[1].GetComponent<sct_btn_score>().txt_score));
        Assert.Equal("Mode : Normal", TextOf(scores.txt_mode));
        // With two players the third column stays hidden.
        Assert.False(scores.pnl_player[2].activeSelf);
        Play("scores ReturnGame");
        Assert.False(Active("scores"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AnEqualScoreCancelsTheOtherPlayersLastScore()
    {
        StartGame("players HumanChoice 1");
        int first = board.current_player;
        StopOn100();
        Play("board End_Turn");
        StopOn100();
        // The second player stopping on the same 100 marks a tie before the turn ends.
        Assert.True(board.equal_score_grid);
        Play("board End_Turn");
        Assert.True(Active("scores"));
        Assert.Equal("EGALITE", TextOf(scores.txt_title));
        Assert.True(Clickable(scores.btn_next));
        Play("scores GridNextTurn");
        // The tie clears the first player's 100 while the second keeps theirs, and the turn then
        // comes back to the first player on turn 2.
        Assert.Equal(0, Score(first));
        Assert.Equal(100, Score(1 - first));
        Assert.True(Clickable(scores.btn_end_turn_score));
        Play("scores GridEndTurnScore");
        Assert.False(Active("scores"));
        Assert.Equal(first, board.current_player);
        Assert.Equal(2, board.player_turn[first]);
    }

    [Fact]
    public void InExpertThreeTwosGiveACancelThatTheHumanChooses()
    {
        StartGame("players HumanChoice 1", "players DifficultyChoice 1");
        int first = board.current_player;
        StopOnFirstRoll("1 1 1 3 6");
        Play("board End_Turn");
        StopOnFirstRoll("1 1 1 5 6");
        Play("board End_Turn");
        // Keeping all five dice of "2 2 2 1 1" (400) lets the turn roll five new dice; the three
        // 2s give the cancel shown as x1, and keeping one more 1 makes 1000 + 400 + 100 = 1500.
        Dice("2 2 2 1 1");
        Play("board NewRoll");
        for (int i = 0; i < 5; i++) Play("board ClickDice " + i);
        Dice("1 3 3 4 6");
        Play("board NewRoll");
        Assert.Equal("x1", TextOf(board.txt_nb_cancel));
        Play("board ClickDice 0", "board Stop");
        Assert.Equal(1500, Score(first));
        Play("board End_Turn");
        Assert.Equal("CHOISIR  UN  SCORE  A  ANNULER", TextOf(scores.txt_title));
        Assert.False(Clickable(scores.btn_next));
        // A click on the other player's score chooses it and a second click takes the choice back,
        // with btn_next clickable only while a choice stands; the cancel count stays 1 until
        // GridNextTurn uses it.
        Play("scores ClickBtnCancel " + (1 - first));
        Assert.True(Clickable(scores.btn_next));
        Play("scores ClickBtnCancel " + (1 - first)); // the same score again takes the choice back
        Assert.False(Clickable(scores.btn_next));
        Assert.Equal(1, board.player_nb_cancel_turn[first]);
        Play("scores ClickBtnCancel " + (1 - first));
        Play("scores GridNextTurn");
        Assert.Equal(0, Score(1 - first));
        // The cancelled 1050 drops to 0, and that player is no longer counted in the game.
        Assert.False(board.player_in_game[1 - first]);
        Assert.Equal(1500, Score(first));
    }

    [Fact]
    public void InExpertACpuWithoutAutoRollCancelsThroughItsNextButton()
    {
        StartGame("players IAChoice 0", "players IAChoice 1", "players DifficultyChoice 1");
        Play("board ia_auto_roll = false");
        int first = board.current_player;
        Dice("1 1 1 3 6");
        // With the rolls fixed, each CPU turn here stops on its first roll: 1000 for the first
        // player and 600 for the other.
        Play("board NewRoll", "board End_Turn");
        Dice("6 6 6 3 4");
        Play("board NewRoll", "board End_Turn");
        Assert.Equal(1000, Score(first));
        Assert.Equal(600, Score(1 - first));
        Dice("2 2 2 1 1");
        Play("board NewRoll");
        Assert.True(Clickable(board.btn_IA_turn));
        Dice("1 1 1 3 6");
        Play("board IARoll");
        // 1000 + 400 for keeping "2 2 2 1 1" + 1000 for three 1s = 2400.
        Assert.Equal(2400, Score(first));
        Play("board End_Turn");
        Assert.Equal("ANNULATION  DE  SCORE", TextOf(scores.txt_title));
        Assert.True(Clickable(scores.btn_next_IA));
        // GridNextIA lets the CPU make its choice; only then is btn_next clickable.
        Play("scores GridNextIA");
        Assert.False(Clickable(scores.btn_next_IA));
        Assert.True(Clickable(scores.btn_next));
        Play("scores GridNextTurn");
        Assert.Equal(0, Score(1 - first));
    }

    [Fact]
    public void Reaching5000GivesTheOthersALastTurnThenTheWinnerAndTheEnd()
    {
        StartGame("players HumanChoice 1");
        int winner = board.current_player;
        Dice("1 1 1 1 1");
        Play("board NewRoll");
        for (int i = 0; i < 5; i++) Play("board ClickDice " + i);
        Dice("1 1 1 3 6");
        Play("board NewRoll", "board ClickDice 0", "board ClickDice 1", "board ClickDice 2");
        Dice("3 6 0 0 1");
        Play("board ButtonReRoll", "board Stop");
        Assert.Equal(5000, Score(winner));
        Play("board End_Turn");
        // Reaching 5000 leaves the other player a last turn, marked by the turn picture turning
        // red.
        Assert.True(board.player_last_turn[1 - winner]);
        Assert.Equal(Color.red, board.img_current_turn.GetComponent<UnityEngine.UI.Image>().color);
        Dice("2 3 4 6 6");
        // A roll with no scoring die ends that last turn and opens the end scores, with the win
        // picture shown only for the winner.
        Play("board NewRoll", "board End_Turn");
        Assert.Equal("SCORES  DE  FIN", TextOf(scores.txt_title));
        Assert.True(scores.img_win[winner].activeSelf);
        Assert.False(scores.img_win[1 - winner].activeSelf);
        Play("scores GridEndTurnScore");
        Assert.True(Active("pause"));
        Assert.Equal("Fin de partie", TextOf(scene.Script<sct_pause>("pause").txt_menu_pause));
        // Playing again clears the scores, puts back the default names and starts at turn 1.
        Play("pause PauseRePlay");
        Assert.False(Active("pause"));
        Assert.Equal(0, Score(winner));
        Assert.Equal(new[] { "Joueur (1)", "Joueur (2)" }, board.player_name[..2]);
        Assert.Equal(1, board.player_turn[board.current_player]);
    }

    [Fact]
    public void SoloALostRollEndsTheGame()
    {
        StartGame("players EmptyChoice 1");
        // EmptyChoice 1 leaves one player, which makes a solo game with neither the tie nor the
        // cancel rules.
        Assert.True(board.mode_solo);
        Assert.False(board.equal_score_mode || board.cancel_mode);
        Dice("2 3 4 6 6");
        Play("board NewRoll", "board End_Turn");
        Assert.Equal("SCORES  DE  FIN", TextOf(scores.txt_title));
        Assert.True(Clickable(scores.btn_end_turn_score));
        Play("scores GridEndTurnScore");
        Assert.Equal("Fin de partie", TextOf(scene.Script<sct_pause>("pause").txt_menu_pause));
    }

    [Fact]
    public void SoloACpuPlaysOnByItselfUntilTheEnd()
    {
        StartGame("players IAChoice 0", "players EmptyChoice 1");
        Play("board debug_roll = false", "board NewRoll");
        Assert.Equal(1, board.nb_players_end_game);
        // With debug_roll off the dice are random, so the test accepts either a lost roll or a
        // score of 5000 or more.
        Assert.True(Clickable(board.btn_end_turn) || Score(0) >= 5000);
    }
}
