// One test a job of the game (JOBS.md), each through the real game as a player runs it.
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Papercraft_Monsters;
using Stubs;
using Xunit;

/// <summary>
/// Each test chains its steps on a Play and then checks the bool from Run. Every test expects true
/// except the exit test, which expects false. The tests that read saves back call Play.ClearSaves
/// first.
/// </summary>
public class JobTests
{
    [Fact]
    public void Start_opens_the_window_loads_plays_music_and_pulses_press_start()
    {
        Play play = new Play();
        float first_scale = 0;
        // The scale is read after Wait(1) and again after a further Wait(5); a change between the
        // two reads shows that the press-start picture pulses.
        play.Wait(1).Do(() => first_scale = play.game.Get<PictureBox>("press_start").scale).Wait(5);
        play.Do(() =>
        {
            // 1280 by 720 is the back buffer that the co-op test below splits into a half and two
            // quarters.
            Assert.Equal(1280, play.game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, play.game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            // The music instance is looked up through Get by its field name. It must loop and
            // already be playing on the start screen.
            SoundEffectInstance music = play.game.Get<SoundEffectInstance>("music_01_instance");
            Assert.True(music.IsLooped);
            Assert.Equal(SoundState.Playing, music.State);
            Assert.True(play.info.start_screen_open);
            Assert.NotEqual(first_scale, play.game.Get<PictureBox>("press_start").scale);
        });
        Assert.True(play.Run());
    }

    [Fact]
    public void Start_screen_chooses_the_storage_device_and_opens_the_main_menu()
    {
        Play play = new Play();
        // The Storage stub's selector completes at once, so by the main menu the device is
        // connected and no not-selected message shows.
        play.ToMainMenu().Do(() =>
        {
            Assert.True(play.info.S_device.IsConnected);
            Assert.False(play.info.display_storage_not_selected_message);
            // The first row of the individual table is expected to hold 5000000 when no score has
            // been saved over it.
            Assert.Equal(5000000, play.info.individual_table.top_ten[0].score);
        });
        Assert.True(play.Run());
    }

    [Fact]
    public void Main_menu_moves_wraps_repeats_when_held_and_B_goes_back()
    {
        Play play = new Play();
        // From the first entry, one press up wraps to entry 6, the last of seven (Choose(6) below
        // is Exit).
        play.ToMainMenu()
            .Press(Buttons.DPadUp).Do(() => Assert.Equal(6, play.info.main_menu.selected))
            .Hold(Buttons.DPadDown).Wait(35).Release(Buttons.DPadDown).Wait(2)
            .Do(() => Assert.True(play.info.main_menu.selected >= 2))
            .Press(Buttons.B).Do(() => Assert.True(play.info.start_screen_open));
        Assert.True(play.Run());
    }

    [Fact]
    public void Single_player_gives_the_choosing_pad_player_1_then_character_select_then_the_game()
    {
        // Two pads are attached, and the second (index 1) makes the choice. Its entry in
        // pad_currentstate_number must be 0, so pad 2 becomes player 1.
        Play play = new Play(2);
        play.ToMainMenu(1).Choose(0, 1).Until(() => play.info.character_selection_open)
            .Do(() => Assert.Equal(0, play.info.pad_currentstate_number[1]))
            .Press(Buttons.A, 1).Until(() => play.in_game)
            .Do(() =>
            {
                // Only one player takes part, although two pads are attached.
                Assert.Equal(1, play.game.Get<int>("num_of_players"));
                Assert.True(play.players[0].alive);
            });
        Assert.True(play.Run());
    }

    [Fact]
    public void Character_select_picks_of_six_locks_the_last_two_and_B_leaves()
    {
        Play play = new Play();
        // DPadLeft from the first model wraps to 5, the last of six. While that model is locked, A
        // does not ready the player. Once character_b_unlocked is set, the same pick starts the
        // game, still on model 5.
        play.ToMainMenu().Choose(0).Until(() => play.info.character_selection_open)
            .Press(Buttons.DPadLeft).Do(() => Assert.Equal(5, play.players[0].model))
            .Press(Buttons.A).Do(() => Assert.False(play.players[0].ready))
            .Press(Buttons.B).Until(() => play.info.main_menu.open)
            .Choose(0).Until(() => play.info.character_selection_open)
            .Do(() => play.info.unlocks.character_b_unlocked = true)
            .Press(Buttons.A).Until(() => play.in_game)
            .Do(() => Assert.Equal(5, play.players[0].model));
        Assert.True(play.Run());
    }

    [Fact]
    public void Co_op_joins_each_pad_splits_the_screen_and_sends_waves()
    {
        // Three pads each join by Start then A. The 1280 by 720 screen then splits: player 1 takes
        // the left half, 640 by 720, and players 2 and 3 take the right quarters at y 0 and y 360.
        // The game must then bring a monster alive within 700 waits.
        Play play = new Play(3);
        play.ToMainMenu().Choose(1).Until(() => play.info.player_numbers_menu.open)
            .Choose(1).Until(() => play.info.character_selection_open);
        for (int pad = 0; pad < 3; pad++)
            play.Press(Buttons.Start, pad).Press(Buttons.A, pad);
        play.Until(() => play.in_game).Wait(1).Do(() =>
        {
            Camera[] cams = play.game.Get<Camera[]>("cams");
            Assert.Equal(new Rectangle(0, 0, 640, 720), cams[0].vport.Bounds);
            Assert.Equal(new Rectangle(640, 0, 640, 360), cams[1].vport.Bounds);
            Assert.Equal(new Rectangle(640, 360, 640, 360), cams[2].vport.Bounds);
        }).Until(() => play.monsters.Any(m => m.alive), 700);
        Assert.True(play.Run());
    }

    [Fact]
    public void Deathmatch_sets_a_kill_limit_starts_rounds_facing_inward_and_ends_with_a_winner()
    {
        Play play = new Play(2);
        // One press right on the kill-limit screen is expected to give 30. Three presses left from
        // there are expected to leave 10.
        play.ToMainMenu().Choose(2).Until(() => play.info.player_numbers_menu.open)
            .Choose(0).Until(() => play.info.kill_limit_selection_open)
            .Press(Buttons.DPadRight).Do(() => Assert.Equal(30, play.info.kill_limit))
            .Press(Buttons.DPadLeft).Press(Buttons.DPadLeft).Press(Buttons.DPadLeft)
            .Do(() => Assert.Equal(10, play.info.kill_limit))
            .Press(Buttons.A).Until(() => play.info.character_selection_open)
            .Press(Buttons.Start, 0).Press(Buttons.Start, 1).Press(Buttons.A, 0).Press(Buttons.A, 1)
            .Until(() => play.in_game && play.info.dm_round == 1 && play.players[1].alive)
            .Do(() =>
            {
                // Each camera's view direction must point the opposite way from its player's
                // position, toward the origin, so both rounds start facing inward.
                Camera[] cams = play.game.Get<Camera[]>("cams");
                for (int i = 0; i < 2; i++)
                    Assert.True(Vector3.Dot(cams[i].look - cams[i].pos, -play.players[i].position) > 0);
                // Player 1 is set one kill short of the limit, so the next kill ends the match.
                // The trigger stays held until the game-over screen.
                play.players[0].total_kills = play.info.kill_limit - 1;
                VirtualPads.Set(0, Buttons.RightTrigger, true);
            })
            .Until(() =>
            {
                // Player 2 stands in player 1's line of fire, at eye height, until the shot.
                play.players[1].position = new Vector3(0, 4, 0);
                // Velocity is zeroed along with the position, so player 2 cannot drift out of the
                // line of fire between frames.
                play.players[1].velocity = Vector3.Zero;
                return play.info.game_over_screen;
            })
            .Release(Buttons.RightTrigger)
            .Do(() =>
            {
                Assert.False(play.players[1].alive);
                // get_winner must give index 0, player 1, the one who fired.
                Assert.Equal(0, play.game.Call("get_winner"));
            })
            .Press(Buttons.A).Until(() => play.info.score_board_screen)
            .Press(Buttons.A).Until(() => play.info.main_menu.open);
        Assert.True(play.Run());
    }

    [Fact]
    public void Options_step_the_volumes_choose_storage_reset_and_return()
    {
        Play play = new Play();
        // One step right is expected to set effects to 0.6, and one step left to set music to 0.4.
        // Clearing S_device makes the storage choice set a device anew. After the next choice,
        // music is expected back at 0.5.
        play.ToMainMenu().Choose(3).Until(() => play.info.options_menu.open)
            .Press(Buttons.DPadRight).Do(() => Assert.Equal(0.6f, play.info.effects_volume))
            .Press(Buttons.DPadDown).Press(Buttons.DPadLeft).Do(() => Assert.Equal(0.4f, play.info.music_volume))
            .Do(() => play.info.S_device = null).Choose(1).Until(() => play.info.S_device != null)
            .Choose(1).Do(() => Assert.Equal(0.5f, play.info.music_volume))
            .Choose(1).Until(() => play.info.main_menu.open);
        Assert.True(play.Run());
    }

    [Fact]
    public void Controls_screen_opens_from_the_main_menu_and_B_returns()
    {
        Play play = new Play();
        // Entry 4 of the main menu opens the controls screen.
        play.ToMainMenu().Choose(4).Until(() => play.info.controls_screen)
            .Press(Buttons.B).Until(() => play.info.main_menu.open);
        Assert.True(play.Run());
    }

    [Fact]
    public void Credits_scroll_and_leave_on_B_or_at_the_end()
    {
        Play play = new Play();
        // The credits object is fetched up front so that the test can watch and set its scroll
        // from outside.
        Credits credits = play.game.Get<Credits>("credits");
        // Waiting for scroll_amount to pass -700 shows that the credits move. After B, A alone
        // reopens them. Jumping scroll_amount to max_scroll must then close them without any
        // press.
        play.ToMainMenu().Choose(5).Until(() => play.info.credits_open)
            .Until(() => credits.scroll_amount > -700)
            .Press(Buttons.B).Until(() => play.info.main_menu.open)
            .Press(Buttons.A).Until(() => play.info.credits_open)
            .Do(() => credits.scroll_amount = credits.max_scroll).Until(() => play.info.main_menu.open);
        Assert.True(play.Run());
    }

    [Fact]
    public void Exit_in_the_main_menu_closes_the_game()
    {
        Play play = new Play();
        // Entry 6 is Exit. After 600 waits, Run is expected to report false.
        play.ToMainMenu().Choose(6).Wait(600);
        Assert.False(play.Run());
    }

    [Fact]
    public void Play_moves_looks_jumps_fires_reloads_and_picks_a_weapon()
    {
        Play play = new Play();
        Vector3 start = Vector3.Zero;
        // Stick up (0, 1) held for 10 waits must carry the player more than 5 along +Z. Stick
        // right for 5 waits must turn rot.Y below -0.1. Holding A until position.Y > 0 is the
        // jump.
        play.ToSinglePlayerGame().Do(() => start = play.players[0].position)
            .Stick(true, 0, 1).Wait(10).Stick(true, 0, 0)
            .Do(() => Assert.True(play.players[0].position.Z > start.Z + 5))
            .Stick(false, 1, 0).Wait(5).Stick(false, 0, 0)
            .Do(() => Assert.True(play.players[0].rot.Y < -0.1f))
            .Hold(Buttons.A).Until(() => play.players[0].position.Y > 0).Release(Buttons.A)
            .Press(Buttons.RightTrigger).Do(() => Assert.Equal(11, play.players[0].weapons[0].ammo_in_clip))
            .Press(Buttons.X).Until(() => !play.players[0].weapons[0].reloading).Do(() =>
            {
                Assert.Equal(12, play.players[0].weapons[0].ammo_in_clip);
                Assert.Equal(239, play.players[0].weapons[0].ammo_out_of_clip);
                // Weapon 1 is given to the player so that DPadRight has another weapon to move to.
                play.players[0].weapons[1].player_has_weapon = true;
            })
            .Press(Buttons.DPadRight).Until(() => play.players[0].weapon_equipped == 1);
        Assert.True(play.Run());
    }

    [Fact]
    public void Shots_kill_monsters_for_a_growing_score_and_rockets_splash()
    {
        Play play = new Play();
        // Monsters 0 and 1 are placed straight ahead at z 40 and z 60. The first kill must score
        // 10, and after the second the total must be 40.
        play.ToSinglePlayerGame()
            .Place(0, new Vector3(0, 4, 40)).Place(1, new Vector3(0, 4, 60))
            .Press(Buttons.RightTrigger).Until(() => !play.monsters[0].alive)
            .Do(() => Assert.Equal(10, play.players[0].score))
            .Wait(12).Press(Buttons.RightTrigger).Until(() => !play.monsters[1].alive)
            .Do(() =>
            {
                Assert.Equal(10 + 10 + 20, play.players[0].score);
                // Weapon 3 is given with 4 rounds in its clip, and DPadLeft from weapon 0 must
                // equip it.
                play.players[0].weapons[3].player_has_weapon = true;
                play.players[0].weapons[3].ammo_in_clip = 4;
            })
            .Press(Buttons.DPadLeft).Until(() => play.players[0].weapon_equipped == 3 && !play.players[0].weapons[3].reloading)
            .Place(2, new Vector3(0, 4, 80)).Place(3, new Vector3(8, 4, 80))
            .Press(Buttons.RightTrigger).Until(() => !play.monsters[2].alive && !play.monsters[3].alive)
            .Do(() => Assert.Equal(4, play.players[0].total_kills));
        Assert.True(play.Run());
    }

    [Fact]
    public void Bomb_kills_every_monster_inside_the_blast()
    {
        Play play = new Play();
        // A monster is placed 25 ahead. One bomb on B must kill it within 60 waits, scoring 10 and
        // leaving 9 bombs.
        play.ToSinglePlayerGame().Place(0, new Vector3(0, 0, 25))
            .Press(Buttons.B).Until(() => !play.monsters[0].alive, 60)
            .Do(() =>
            {
                Assert.Equal(10, play.players[0].score);
                Assert.Equal(9, play.players[0].num_of_bombs);
            });
        Assert.True(play.Run());
    }

    [Fact]
    public void Monsters_spawn_in_a_ring_chase_the_player_and_the_wave_completes()
    {
        Play play = new Play();
        WaveManager waves = play.game.Get<WaveManager>("wave_manager");
        float distance = 0;
        // The test waits up to 700 for a live monster that is not a score cube.
        play.ToSinglePlayerGame().Until(() => play.monsters.Any(m => m.alive && !m.is_a_score_cube), 700)
            .Do(() =>
            {
                NPC monster = play.monsters.First(m => m.alive && !m.is_a_score_cube);
                // Outside the inner square of the spawn ring, less the step they have made since.
                Assert.True(play.monsters.Where(m => m.alive).All(m => System.Math.Max(System.Math.Abs(m.position.X), System.Math.Abs(m.position.Z)) >= m.bounds_inner - 5));
                distance = Vector3.Distance(monster.position, play.players[0].position);
            })
            .Wait(30)
            .Do(() =>
            {
                NPC monster = play.monsters.First(m => m.alive && !m.is_a_score_cube);
                // After 30 waits, the same monster must be more than 20 closer to the player.
                Assert.True(Vector3.Distance(monster.position, play.players[0].position) < distance - 20);
                // The wave's mini-waves are marked done, every spawn queue is set to 0 and each
                // monster's health is set to 0. With nothing left to wait on, the wave must
                // complete and show wave 2.
                waves.waves[1].current_mini_wave = waves.waves[1].num_of_mini_waves;
                waves.monsters_waiting_to_spawn = waves.one_hundred_score_cubes_waiting_to_spawn = waves.five_hundred_score_cubes_waiting_to_spawn = 0;
                foreach (NPC m in play.monsters)
                    m.health = 0;
            })
            .Until(() => waves.display_wave_complete_text && waves.current_displayed_wave == 2);
        Assert.True(play.Run());
    }

    [Fact]
    public void Pickups_appear_at_wave_start_and_are_collected_by_walking_over_them()
    {
        Play play = new Play();
        PickUp[] pickups = play.game.Get<PickUp[]>("pickups");
        play.ToSinglePlayerGame()
            .Do(() =>
            {
                // At least one pickup must be active at wave start. All are then switched off and
                // only pickups[0] is placed, so the collection can only come from it.
                Assert.Contains(pickups, p => p.active);
                foreach (PickUp p in pickups)
                    p.active = false;
                pickups[0].place(0, 25, 3);
            })
            .Stick(true, 0, 1).Until(() => !pickups[0].active, 60).Stick(true, 0, 0)
            .Do(() =>
            {
                Assert.True(play.players[0].weapons[1].player_has_weapon);
                Assert.Equal(120, play.players[0].weapons[1].ammo_out_of_clip);
            });
        Assert.True(play.Run());
    }

    [Fact]
    public void Leaving_the_battle_zone_counts_down_then_costs_health_until_back()
    {
        Play play = new Play();
        // At z 170, after 10 waits, the player must be flagged out of the zone with
        // out_of_battle_time below 295. Health must fall below max within 400 waits. Moving back
        // to z 10 must clear the flag within 2.
        play.ToSinglePlayerGame().Do(() => play.players[0].position = new Vector3(0, 0, 170))
            .Wait(10).Do(() =>
            {
                Assert.True(play.players[0].out_battle_zone);
                Assert.True(play.players[0].out_of_battle_time < 295);
            })
            .Until(() => play.players[0].health < play.players[0].max_health, 400)
            .Do(() => play.players[0].position = new Vector3(0, 0, 10))
            .Wait(2).Do(() => Assert.False(play.players[0].out_battle_zone));
        Assert.True(play.Run());
    }

    [Fact]
    public void Death_shows_the_pink_mist_and_ends_a_single_player_game()
    {
        Play play = new Play();
        // Setting health to 0 is enough: within 2 waits the player must be dead with just_died
        // set, and single player must then reach the game-over screen.
        play.ToSinglePlayerGame().Do(() => play.players[0].health = 0)
            .Wait(2).Do(() =>
            {
                Assert.False(play.players[0].alive);
                Assert.True(play.players[0].just_died);
            })
            .Until(() => play.info.game_over_screen);
        Assert.True(play.Run());
    }

    [Fact]
    public void Pause_continues_opens_options_and_controls_that_return_to_it_and_ends_the_game()
    {
        Play play = new Play();
        // Start pauses with player 1's pause menu open, and A continues. Options and controls must
        // each return to the paused menu on B, and the last choice leaves for the main menu.
        play.ToSinglePlayerGame()
            .Press(Buttons.Start).Do(() => Assert.True(play.info.game_paused && play.players[0].Pause_menu.open))
            .Press(Buttons.A).Do(() => Assert.False(play.info.game_paused))
            .Press(Buttons.Start).Choose(2).Until(() => play.info.options_menu.open)
            .Press(Buttons.B).Until(() => play.info.game_paused && play.players[0].Pause_menu.open)
            .Choose(1).Until(() => play.info.controls_screen)
            .Press(Buttons.B).Until(() => play.info.game_paused && play.players[0].Pause_menu.open)
            .Choose(1).Until(() => play.info.main_menu.open);
        Assert.True(play.Run());
    }

    [Fact]
    public void Game_over_leads_to_the_hall_of_fame_whose_score_the_next_start_reads_back()
    {
        // Clearing saves first makes the tables start from their defaults, so 7777 lands at a
        // known row.
        Play.ClearSaves();
        Play play = new Play();
        play.ToSinglePlayerGame().Do(() => { play.players[0].score = 7777; play.players[0].health = 0; })
            .Until(() => play.info.game_over_screen)
            .Press(Buttons.A).Until(() => play.info.score_board_screen)
            .Press(Buttons.A).Until(() => play.info.hall_of_fame_screen_individual)
            .Do(() => Assert.Equal(new[] { 10000, 7777, 5000 }, play.info.individual_table.top_ten.Skip(6).Take(3).Select(l => l.score)))
            .Press(Buttons.A).Until(() => play.info.main_menu.open);
        Assert.True(play.Run());
        // All three save files must exist once the game ends. A new Play must then read 7777 back
        // at row 7.
        foreach (string file in new[] { "individual_top_ten.sav", "team_top_ten.sav", "unlocks.sav" })
            Assert.True(File.Exists(Path.Combine(Play.saves, file)));

        Play next = new Play();
        next.ToMainMenu().Do(() => Assert.Equal(7777, next.info.individual_table.top_ten[7].score));
        Assert.True(next.Run());
    }

    [Fact]
    public void A_character_unlocks_at_10000_points_and_stays_unlocked_at_the_next_start()
    {
        Play.ClearSaves();
        Play play = new Play();
        // A score of 10000 must unlock character a and show the unlock message within 2 waits.
        // Start then Choose(4) leaves for the main menu.
        play.ToSinglePlayerGame().Do(() => play.players[0].score = 10000).Wait(2)
            .Do(() => Assert.True(play.info.unlocks.character_a_unlocked && play.info.display_new_char_unlocked_msg))
            .Press(Buttons.Start).Choose(4).Until(() => play.info.main_menu.open);
        Assert.True(play.Run());

        // A fresh game must read the unlock back from the saves, while character b stays locked.
        Play next = new Play();
        next.ToMainMenu().Do(() =>
        {
            Assert.True(next.info.unlocks.character_a_unlocked);
            Assert.False(next.info.unlocks.character_b_unlocked);
        });
        Assert.True(next.Run());
    }

    [Fact]
    public void Players_are_named_by_their_pad()
    {
        // Pad 2 presses Start first and fills players[0], yet is named "Player 2". Names follow
        // the pad, not the join order.
        Play play = new Play(2);
        play.ToMainMenu().Choose(1).Until(() => play.info.player_numbers_menu.open)
            .Choose(0).Until(() => play.info.character_selection_open)
            .Press(Buttons.Start, 1).Press(Buttons.Start, 0)
            .Do(() =>
            {
                Assert.Equal("Player 2", play.players[0].name);
                Assert.Equal("Player 1", play.players[1].name);
            });
        Assert.True(play.Run());
    }
}
