using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
    // Each family of analyse_combi once, on a first roll: every scoring die kept by hand gives "+ score".
    [Theory]
    [InlineData("1 5 3 3 6", 2, 150)]     // single 1 and 5
    [InlineData("4 4 4 2 3", 3, 400)]     // three of a kind
    [InlineData("6 6 6 6 2", 4, 1200)]    // four of a kind
    [InlineData("3 3 3 3 3", 5, 1200)]    // five of a kind
    [InlineData("1 2 3 4 5", 5, 1000)]    // straight of five
    [InlineData("2 3 4 5 2", 4, 500)]     // straight of four
    [InlineData("1 2 2 3 4", 4, 500)]     // hidden straight: four with a double
    public void ARollIsScoredByItsCombination(string dice, int scoring_dice, int score)
    {
        StartGame("players HumanChoice 1");
        // With the assisted keep off, each click keeps only the clicked die, so the total comes
        // from hand-kept dice alone.
        Play("board gard_assisted = false");
        Dice(dice);
        Play("board NewRoll");
        for (int i = 0; i < 5; i++)
        {
            // This relies on each case listing its scoring dice first, so the first scoring_dice
            // dice are active and the rest are not.
            Assert.Equal(i < scoring_dice, board.arr_dices_keep[i].GetComponent<sct_dice>().dice_active);
        }
        for (int i = 0; i < scoring_dice; i++)
        {
            Play("board ClickDice " + i);
        }
        // Example: a 1 is worth 100 and a 5 is worth 50, so "1 5" gives "+ 150".
        Assert.Equal("+ " + score, TextOf(board.txt_guard_add));
    }

    // A lone 1 or 5 is marked a column (3), one that can stand for a die of the combination, only when the
    // combination holds its value; the assisted keep rests on it when a column die is dropped.
    [Fact]
    public void ALoneOneOrFiveIsAColumnOnlyWhenTheCombinationHoldsItsValue()
    {
        StartGame("players HumanChoice 1");
        Dice("1 2 2 2 5");
        Play("board NewRoll");
        Assert.Equal(new[] { 4, 4, 4, 1, 1 }, board.arr_dices_keep.Select(d => d.GetComponent<sct_dice>().dice_in_combi));

        Restart();
        StartGame("players HumanChoice 1");
        Dice("1 3 4 5 6");
        Play("board NewRoll", "board ClickDice 0", "board ClickDice 4");
        // 600 is the straight of four, 500, plus the lone 1, 100.
        Assert.Equal("+ 600", TextOf(board.txt_guard_add));
        Play("board ClickDice 2"); // dropping the straight's 5 drops the straight, the lone 1 stays
        Assert.Equal("+ 100", TextOf(board.txt_guard_add));
    }

    [Fact]
    public void ARollWithNoScoringDieLosesTheTurn()
    {
        StartGame("players HumanChoice 1");
        Dice("2 3 4 6 6");
        Play("board NewRoll");
        Assert.True(Clickable(board.btn_end_turn));
        // A lost turn leaves only the end-turn button.
        Assert.False(Clickable(board.btn_reroll) || Clickable(board.btn_stop) || Clickable(board.btn_new_roll));
        Assert.Contains("<img_cancel_board>", Screen);
    }

    [Fact]
    public void AHumanTurnRollsKeepsRerollsAndStopsThenPassesOn()
    {
        StartGame("players HumanChoice 1");
        int player = board.current_player;
        Dice("1 5 3 3 6");
        Play("board NewRoll");
        Assert.False(board.btn_stop.GetComponent<sct_btn_game>().btn_active); // no stop on the first roll in Normal
        Play("board ClickDice 0");
        Assert.Equal("+ 100", TextOf(board.txt_guard_add));
        Assert.True(Clickable(board.btn_reroll));
        Dice("0 5 3 3 6");
        Play("board ButtonReRoll");
        // After a reroll, the kept 100 moves into the turn total.
        Assert.Equal("100", TextOf(board.txt_score_add));
        Assert.True(Clickable(board.btn_stop));
        Play("board Stop");
        Assert.Equal(100, Score(player));
        Assert.Equal("100", TextOf(board.txt_score));
        Play("board End_Turn");
        Assert.NotEqual(player, board.current_player);
        Assert.True(Clickable(board.btn_start));
        // The on-screen player number is the index plus one.
        Assert.Contains("txt_player_score[" + player + "]: Joueur (" + (player + 1) + ") : 100", Screen);
    }

    [Fact]
    public void ExpertNeedsAnEnterScoreOf500ToStop()
    {
        StartGame("players HumanChoice 1", "players DifficultyChoice 1");
        Dice("1 5 3 3 6");
        Play("board NewRoll");
        Assert.False(board.btn_stop.GetComponent<sct_btn_game>().btn_active);
        // 150 is under the 500 needed, so the player has not entered the game.
        Assert.False(board.player_in_game[board.current_player]);

        Restart();
        StartGame("players HumanChoice 1", "players DifficultyChoice 1");
        Dice("1 1 1 3 6");
        Play("board NewRoll", "board ClickDice 0", "board ClickDice 1", "board ClickDice 2");
        Assert.True(Clickable(board.btn_stop));
        Play("board Stop");
        // Three 1s make 1000, which reaches 500, so the stop both banks the score and enters the
        // player.
        Assert.Equal(1000, Score(board.current_player));
        Assert.True(board.player_in_game[board.current_player]);
    }

    [Fact]
    public void ACpuTurnWithAutoRollPlaysAloneToAStopOrALoss()
    {
        StartGame("players IAChoice 0");
        // No dice are scripted here, so the checks hold for either ending: a stop or a loss.
        Play("board debug_roll = false", "board NewRoll");
        Assert.True(Clickable(board.btn_end_turn));
        Assert.False(board.btn_IA_turn.GetComponent<sct_btn_game>().btn_active);
    }

    [Fact]
    public void ACpuTurnWithoutAutoRollIsSteppedByIARoll()
    {
        StartGame("players IAChoice 0");
        Play("board ia_auto_roll = false");
        Dice("1 5 3 3 6");
        Play("board NewRoll");
        // no stop on a first roll in Normal: the CPU keeps its 1 and waits for its step button
        Assert.True(Clickable(board.btn_IA_turn));
        Assert.Equal("+ 100", TextOf(board.txt_guard_add));
        Dice("0 1 1 1 6");
        Play("board IARoll");
        Assert.Equal("100", TextOf(board.txt_score_add));
    }
}
