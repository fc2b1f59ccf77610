// Runs the real game as Program does (new Game1(), Run()) in a window under Xvfb, with virtual pads
// from the pad stand-in, and drives it from a queue of steps, run after the game's own Update each
// frame. The game's private fields are reached through reflection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Papercraft_Monsters;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Reach
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static T Get<T>(this object o, string field)
    {
        return (T)o.GetType().GetField(field, Any).GetValue(o);
    }

    public static void Set(this object o, string field, object value)
    {
        o.GetType().GetField(field, Any).SetValue(o, value);
    }

    public static object Call(this object o, string method, params object[] args)
    {
        return o.GetType().GetMethod(method, Any).Invoke(o, args);
    }
}

class Play : GameComponent
{
    // The saves go to ~/SavedGames/testhost/StoragePapercraftMonsters: HOME is a folder of the tests.
    public static readonly string home = Path.Combine(Path.GetTempPath(), "game-tests-home");
    public static readonly string saves = Path.Combine(home, "SavedGames", "testhost", "StoragePapercraftMonsters");

    public readonly Game1 game;
    readonly int pads;
    readonly Queue<Func<bool>> steps = new Queue<Func<bool>>();
    int frames_in_step, steps_done;

    // Every game of the tests runs on this one thread: a window's GL context does not move
    // between threads.
    static readonly BlockingCollection<Action> game_thread_work = new BlockingCollection<Action>();
    // Games that have run stay here, undisposed and never finalized (see Run).
    static readonly List<Game1> finished_games = new List<Game1>();

    static Play()
    {
        Directory.CreateDirectory(home);
        Environment.SetEnvironmentVariable("HOME", home);
        Thread game_thread = new Thread(() =>
        {
            foreach (Action work in game_thread_work.GetConsumingEnumerable())
                work();
        });
        game_thread.IsBackground = true;
        game_thread.Start();
    }

    static T OnGameThread<T>(Func<T> work)
    {
        T result = default(T);
        ExceptionDispatchInfo error = null;
        using (ManualResetEventSlim done = new ManualResetEventSlim())
        {
            game_thread_work.Add(() =>
            {
                try { result = work(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            done.Wait();
        }
        if (error != null)
            error.Throw();
        return result;
    }

    public Play(int pads = 1) : base(OnGameThread(() => { Game1 game = new Game1(); VirtualPads.Attach(pads); return game; }))
    {
        game = (Game1)Game;
        this.pads = pads;
        game.Components.Add(this);
    }

    public static void ClearSaves()
    {
        if (Directory.Exists(saves))
            Directory.Delete(saves, true);
    }

    public Info info { get { return game.Get<Info>("info"); } }
    public Player[] players { get { return game.Get<Player[]>("players"); } }
    public NPC[] monsters { get { return game.Get<NPC[]>("monsters"); } }
    public bool in_game { get { return !(bool)game.Call("any_menu_other_than_pause_menu_open") && !info.game_paused; } }

    public Play Then(Func<bool> step)
    {
        steps.Enqueue(step);
        return this;
    }

    public Play Do(Action action)
    {
        return Then(() => { action(); return true; });
    }

    public Play Wait(int frames)
    {
        return Then(() => frames_in_step >= frames);
    }

    public Play Until(Func<bool> done, int most_frames = 600)
    {
        return Then(() =>
        {
            if (frames_in_step > most_frames)
                throw new TimeoutException("step " + steps_done + " did not happen within " + most_frames + " frames");
            return done();
        });
    }

    // Each change of a pad waits until the game has read it: when the game is behind, MonoGame
    // runs several updates before it reads the pads again.
    public Play Hold(Buttons button, int pad = 0)
    {
        return Do(() => VirtualPads.Set(pad, button, true)).Until(() => GamePad.GetState((PlayerIndex)pad).IsButtonDown(button));
    }

    public Play Release(Buttons button, int pad = 0)
    {
        return Do(() => VirtualPads.Set(pad, button, false)).Until(() => GamePad.GetState((PlayerIndex)pad).IsButtonUp(button));
    }

    public Play Press(Buttons button, int pad = 0)
    {
        return Hold(button, pad).Wait(2).Release(button, pad).Wait(2);
    }

    public Play Stick(bool left, float x, float y, int pad = 0)
    {
        return Do(() => VirtualPads.Stick(pad, left, x, y)).Until(() =>
        {
            GamePadThumbSticks sticks = GamePad.GetState((PlayerIndex)pad).ThumbSticks;
            return Vector2.Distance(left ? sticks.Left : sticks.Right, new Vector2(x, y)) < 0.01f;
        });
    }

    /// <summary>
    /// Start on the start screen, as a player does, until the main menu is open.
    /// </summary>
    public Play ToMainMenu(int pad = 0)
    {
        return Press(Buttons.Start, pad).Until(() => info.main_menu.open);
    }

    /// <summary>
    /// Down the menu that is open, then A.
    /// </summary>
    public Play Choose(int steps_down, int pad = 0)
    {
        for (int i = 0; i < steps_down; i++)
            Press(Buttons.DPadDown, pad);
        return Press(Buttons.A, pad);
    }

    /// <summary>
    /// Start, single player and the first character, as a player does, until the game runs and
    /// the player stands (the A that starts it also jumps while it is held).
    /// </summary>
    public Play ToSinglePlayerGame()
    {
        return ToMainMenu().Choose(0).Until(() => info.character_selection_open).Press(Buttons.A)
            .Until(() => in_game && !players[0].falling);
    }

    /// <summary>
    /// Puts monster i, a plain one, alive at pos.
    /// </summary>
    public Play Place(int i, Vector3 pos)
    {
        return Do(() =>
        {
            monsters[i].reset();
            monsters[i].model = 0;
            monsters[i].set_up();
            monsters[i].position = pos;
            monsters[i].updateColbox();
        });
    }

    /// <summary>
    /// Straight into a game, the way start_maingame is reached once every player is ready.
    /// </summary>
    public Play StartGame(int num_of_players = 1, bool deathmatch = false)
    {
        return Do(() =>
        {
            game.Set("num_of_players", num_of_players);
            info.deathmatch = deathmatch;
            game.Call("start_maingame");
        });
    }

    /// <summary>
    /// Runs the game until every step is done, then exits it. False when the game exited first.
    /// </summary>
    public bool Run()
    {
        Do(game.Exit);
        return OnGameThread(() =>
        {
            // The game is not disposed, nor left to a finalizer: that would quit SDL, and Mesa's
            // GLX does not survive SDL starting again in the same process. Its pads are pulled
            // out instead, so that the next game's pads are One, Two, ... again.
            finished_games.Add(game);
            try { game.Run(); }
            finally
            {
                for (int i = 0; i < pads; i++)
                    VirtualPads.Unplug(i);
            }
            return steps.Count == 0;
        });
    }

    public override void Update(GameTime gameTime)
    {
        while (steps.Count > 0 && steps.Peek()())
        {
            steps.Dequeue();
            steps_done++;
            frames_in_step = 0;
        }
        frames_in_step++;
    }
}
