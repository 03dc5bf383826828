using System;
using System.IO;
using GardHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that host/ builds, with a data folder of its own; one at a time, as the engine's state is static.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A fresh folder per test, so a save written by one test never reaches another.
    /// </summary>
    protected readonly string data_folder = Path.Combine(Path.GetTempPath(), "gard-test-" + Guid.NewGuid().ToString("N"));
    protected Scene scene;

    protected GameTest()
    {
        // Set before the scene is built, so that the scene reads and writes its saves in this
        // test's folder.
        Application.persistentDataPath = data_folder;
        scene = new Scene();
    }

    public void Dispose()
    {
        // Removes the saves the test wrote along with the folder.
        Directory.Delete(data_folder, true);
    }

    // Clicks or types each line as the console does, failing on a line that the host refuses.
    protected void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Null(scene.Run(line));
        }
    }

    // From the menu to the board's first turn, with the players' choices given; every roll of a turn gives the
    // dice set by Dice until the tests set other ones.
    protected void StartGame(params string[] choices)
    {
        Play("menu MenuNewGame");
        Play(choices);
        // From here every roll follows the dice set by Dice, as the comment above says.
        Play("board debug_roll = true", "board nb_debug_roll_turn = 9", "players StartNewPlay");
    }

    protected void Dice(string dice)
    {
        Play("board debug_dices = " + dice);
    }

    // A human turn of Normal that keeps a 1 (100), re-rolls four dice and stops on 100.
    protected void StopOn100()
    {
        Dice("1 5 3 3 6");
        Play("board NewRoll", "board ClickDice 0");
        Dice("0 5 3 3 6");
        Play("board ButtonReRoll", "board Stop");
    }

    protected static string TextOf(GameObject widget) => widget.GetComponent<UnityEngine.UI.Text>().text;

    protected static bool Clickable(GameObject button) => button.GetComponent<sct_btn_game>().btn_active && button.GetComponent<sct_btn_game>().btn_interact;

    /// <summary>
    /// The score at the player's current step; one stop takes player_step to 1.
    /// </summary>
    protected int Score(int player) => board.player_score[player, board.player_step[player]];

    // A new run of the program on the same data folder.
    protected void Restart()
    {
        // The folder and anything saved in it are kept; only the scene is new.
        scene = new Scene();
    }

    protected sct_board board => scene.Script<sct_board>("board");

    protected bool Active(string screen) => scene.canvases[screen].activeSelf;

    protected string Screen => scene.Screen();
}
