// The rules, branches and error paths that the jobs rest on, a class of the game at a time.
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Papercraft_Monsters;
using Stubs;
using Xunit;

/// <summary>
/// Each test starts from its own Info, so no table or volume carries over from one test to the
/// next.
/// </summary>
public class InfoRules
{
    /// <summary>
    /// Calls set() before use; the score, storage and pad tests below read the tables this gives,
    /// while the volume test uses a bare new Info.
    /// </summary>
    static Info with_tables()
    {
        Info info = new Info();
        info.set();
        return info;
    }

    [Fact]
    public void A_new_score_goes_in_order_ties_below_and_the_tenth_falls_off()
    {
        Info info = with_tables();
        info.add_to_top_ten_sp("A", 7777);
        info.add_to_top_ten_sp("B", 5000);
        // Assert.Equal on a sequence also checks its length, so four scores after Skip(6) pin the
        // table at ten entries. 7777 lands above the old 5000, and the new 5000 goes below that
        // old one, which pushes the last entry off.
        Assert.Equal(new[] { 10000, 7777, 5000, 5000 }, info.individual_table.top_ten.Skip(6).Select(l => l.score));
        // Names of entries 7 to 9: on the tie at 5000, the listing named Beat This Score keeps its
        // place above the new B.
        Assert.Equal(new[] { "A", "Beat This Score", "B" }, info.individual_table.top_ten.Skip(7).Select(l => l.name[0]));

        // A team of 3 with 60000 is expected at index 5, holding 3 players and P3 as its third
        // name, with 50000 moved to index 6.
        info.add_top_ten_coop(3, 60000, "P1", "P2", "P3", "P4");
        HighScoreListing team = info.team_table.top_ten[5];
        Assert.Equal(60000, team.score);
        Assert.Equal(3, team.number_of_players_in_team);
        Assert.Equal("P3", team.name[2]);
        Assert.Equal(50000, info.team_table.top_ten[6].score);
    }

    [Fact]
    public void Unreadable_or_missing_saves_keep_what_is_there()
    {
        // Touching Play runs its static constructor first, which points HOME at the tests' folder,
        // so every save deleted, read or written here lives there.
        Play.ClearSaves();
        Info info = with_tables();
        // These calls must come before the writes: ClearSaves removed the saves folder,
        // File.WriteAllText throws on a missing folder, and the test relies on these calls making
        // it again.
        info.storage_selection();
        info.update_storage();
        // Both files hold text that is not XML, so each load below must fail and leave what is in
        // memory.
        File.WriteAllText(Path.Combine(Play.saves, "individual_top_ten.sav"), "not xml");
        File.WriteAllText(Path.Combine(Play.saves, "unlocks.sav"), "not xml");
        // Set in memory only, so the later checks can show that neither a bad file nor a missing
        // one overwrites it.
        info.unlocks.character_a_unlocked = true;

        info.open_highscores_sp();
        info.open_unlocks();
        // 5000000 is still the top score from set(): the unreadable file replaced nothing, and the
        // unlocks load reports its failure through unlocks_load_failed.
        Assert.Equal(5000000, info.individual_table.top_ten[0].score);
        Assert.True(info.unlocks_load_failed);

        // With the file gone there is nothing to load, and the unlock set in memory must survive
        // that as well.
        File.Delete(Path.Combine(Play.saves, "unlocks.sav"));
        info.open_unlocks();
        Assert.True(info.unlocks.character_a_unlocked);
    }

    [Fact]
    public void A_pad_given_to_a_player_swaps_with_the_pad_that_had_that_player()
    {
        Info info = with_tables();
        // Pad 2 goes to player 0, so pads 2 and 0 trade places: the mapping reads 2,1,0,3 and
        // player 0's pad is now 2.
        info.change_controller_assignment(2, 0);
        Assert.Equal(new[] { 2, 1, 0, 3 }, info.pad_currentstate_number);
        Assert.Equal(2, info.get_players_gamepad_number(0));
    }

    [Fact]
    public void Volumes_step_by_a_tenth_up_to_0_9_and_back_down_exactly()
    {
        Info info = new Info();
        // Assert.Equal on floats is exact, so five steps of 0.1 must land on 0.9 with no drift
        // from the repeated adding.
        for (int i = 0; i < 5; i++)
            info.increment_music_volume(0.1f);
        Assert.Equal(0.9f, info.music_volume);
        float last = info.music_volume;
        // Each step down must strictly lower the volume, and five of them must end on exactly 0.4.
        for (int i = 0; i < 5; i++)
        {
            info.increment_music_volume(-0.1f);
            Assert.True(info.music_volume < last);
            last = info.music_volume;
        }
        Assert.Equal(0.4f, info.music_volume);

        // Seven steps down must end on exactly 0, with no negative volume.
        for (int i = 0; i < 7; i++)
            info.increment_effects_volume(-0.1f);
        Assert.Equal(0f, info.effects_volume);
    }
}

public class ButtonRules
{
    [Fact]
    public void A_press_is_one_edge_then_held_and_counted_then_one_release()
    {
        // The button stays held only while pressed() comes before each update(1); an update
        // without a press counts as the release.
        LanroraButtonClass button = new LanroraButtonClass();
        button.pressed();
        button.update(1);
        // The first update after a press gives the edge and held together.
        Assert.True(button.just_pressed && button.held);
        button.pressed();
        button.update(1);
        Assert.False(button.just_pressed);
        // Two updates, each after pressed(), count a held_time of 2.
        Assert.Equal(2, button.held_time);
        button.update(1);
        // The update with no press gives the release edge and resets the count to 0.
        Assert.True(button.just_released);
        Assert.Equal(0, button.held_time);
        // A further update clears the release edge, so it lasts one update.
        button.update(1);
        Assert.False(button.just_released || button.held);
    }
}

public class PlayerRules
{
    static Player player()
    {
        Player p = new Player();
        p.set_up(0);
        return p;
    }

    [Fact]
    public void Death_with_no_lives_is_final_and_with_a_life_the_player_respawns_after_the_wait()
    {
        Player out_of_lives = player();
        // After set_up(0) the player has no spare life, so one update at zero health ends it for
        // good.
        out_of_lives.health = 0;
        out_of_lives.update(1);
        Assert.False(out_of_lives.alive);
        Assert.True(out_of_lives.no_live_left_cant_respawn);

        Player with_a_life = player();
        with_a_life.lives = 1;
        with_a_life.health = 0;
        // max_respawn_time + 1 updates run out the wait; that respawn takes the one life, leaving
        // 0.
        for (int i = 0; i <= with_a_life.max_respawn_time; i++)
            with_a_life.update(1);
        Assert.Equal(0, with_a_life.lives);
        Assert.True(with_a_life.ready_to_respawn);
        // spawn brings the player back to life with full health.
        with_a_life.spawn(5, 6);
        Assert.True(with_a_life.alive);
        Assert.Equal(with_a_life.max_health, with_a_life.health);
    }

    [Fact]
    public void Kills_in_a_spree_score_double_and_every_tenth_a_bonus_until_the_spree_lapses()
    {
        Player p = player();
        // Ten kills worth 10 each total 10 + 8×30 + 280 = 530: 10 for the first, 30 for each of
        // the next eight and 280 for the tenth, which also sets play_cha_ching.
        for (int i = 0; i < 10; i++)
            p.killed_monster(10);
        Assert.Equal(10 + 8 * 30 + 280, p.score);
        Assert.True(p.play_cha_ching);

        // A gap longer than multiplier_time_between_kills ends the spree, so the next kill adds
        // only its plain 10.
        p.update_multiplier(p.multiplier_time_between_kills + 1);
        p.killed_monster(10);
        Assert.Equal(10 + 8 * 30 + 280 + 10, p.score);
    }

    [Fact]
    public void Outside_the_battle_zone_the_countdown_runs_out_then_health_drains()
    {
        Player p = player();
        p.just_left_battle_zone();
        // For max_out_of_battle_time updates health stays full; each of the next two updates takes
        // out_of_battle_damage.
        for (int i = 0; i < p.max_out_of_battle_time; i++)
            p.update(1);
        Assert.Equal(p.max_health, p.health);
        p.update(1);
        p.update(1);
        Assert.Equal(p.max_health - 2 * p.out_of_battle_damage, p.health);
    }
}

public class WeaponRules
{
    [Fact]
    public void A_shot_costs_a_round_and_a_cooldown_and_an_empty_clip_reloads_itself()
    {
        Weapon pistol = new Weapon();
        // One shot from set_weapon(0) leaves 11 rounds and starts the cooldown.
        pistol.set_weapon(0);
        pistol.just_fired = true;
        pistol.update(1);
        Assert.Equal(11, pistol.ammo_in_clip);
        Assert.True(pistol.time_until_fire_ready > 0);

        // An empty clip starts a reload on the next update, without any call to reload().
        pistol.ammo_in_clip = 0;
        pistol.update(1);
        Assert.True(pistol.reloading);
    }

    [Fact]
    public void A_reload_fills_the_clip_from_the_reserve_as_far_as_it_goes()
    {
        Weapon pistol = new Weapon();
        pistol.set_weapon(0);
        // 3 in the clip and 20 in reserve: 9 move over to fill the clip to 12, leaving 11.
        pistol.ammo_in_clip = 3;
        pistol.ammo_out_of_clip = 20;
        pistol.reload();
        Assert.Equal(new[] { 12, 11 }, new[] { pistol.ammo_in_clip, pistol.ammo_out_of_clip });

        // 3 in the clip and 5 in reserve: all 5 move over, giving 8 and 0.
        pistol.ammo_in_clip = 3;
        pistol.ammo_out_of_clip = 5;
        pistol.reload();
        Assert.Equal(new[] { 8, 0 }, new[] { pistol.ammo_in_clip, pistol.ammo_out_of_clip });
    }
}

public class WaveRules
{
    [Fact]
    public void Wave_0_is_skipped_and_each_mini_wave_sends_its_monsters_once()
    {
        WaveManager waves = new WaveManager();
        // The first update passes wave 0 at once: the wave is now 1 and the completion flag is
        // set.
        waves.update_waves(1, 0, 2);
        Assert.Equal(1, waves.current_wave);
        Assert.True(waves.just_completed_last_wave);

        // Together with the first update this makes mini_wave_duration − 1 updates, and nothing is
        // queued yet.
        for (int i = 2; i < waves.waves[1].mini_wave_duration; i++)
            waves.update_waves(1, 0, 2);
        Assert.Equal(0, waves.monsters_waiting_to_spawn);
        // The update that reaches mini_wave_duration queues base_monster_numbers + 2; the next
        // update adds none, so a mini wave sends its monsters once.
        waves.update_waves(1, 0, 2);
        Assert.Equal(waves.waves[1].base_monster_numbers + 2, waves.monsters_waiting_to_spawn);
        waves.update_waves(1, 0, 2);
        Assert.Equal(waves.waves[1].base_monster_numbers + 2, waves.monsters_waiting_to_spawn);
    }

    [Fact]
    public void A_quarter_end_adds_extra_monsters_and_score_cubes()
    {
        Wave wave = new Wave();
        wave.set_regular_wave(0);
        wave.current_mini_wave = 2;
        // Puts the wave at the very end of mini wave 2, where the first quarter ends on the next
        // update.
        wave.time_since_start_of_mini_wave = wave.mini_wave_duration;
        wave.update(1);
        int monsters = wave.get_spawn_numbers(1, out int hundreds, out int five_hundreds);
        Assert.True(wave.first_quarter_just_ended);
        // The count must lie between the base plus 1 plus the smallest quarter increase and the
        // base plus the largest one.
        Assert.InRange(monsters, wave.base_monster_numbers + 1 + wave.min_end_of_quarter_npc_spawn_increase, wave.base_monster_numbers + wave.max_end_of_quarter_npc_spawn_increase);
        // The hundred cubes are the per mini wave number plus the quarter bonus.
        Assert.Equal(wave.num_of_one_hundred_score_cubes_per_miniwave + wave.num_of_one_hundred_score_cubes_quarter_bonus, hundreds);
    }

    [Fact]
    public void A_wave_ends_only_when_every_mini_wave_is_done_and_no_monster_is_left()
    {
        WaveManager waves = new WaveManager();
        waves.update_waves(1, 0, 1);
        // Every mini wave is marked done, yet with 3 passed as the second argument the wave stays
        // at 1.
        waves.waves[1].current_mini_wave = waves.waves[1].num_of_mini_waves;
        waves.update_waves(1, 3, 1);
        Assert.Equal(1, waves.current_wave);
    }
}

public class NpcRules
{
    static NPC placed(int model)
    {
        NPC npc = new NPC();
        npc.reset();
        npc.place(0, 450, model, 0);
        return npc;
    }

    [Fact]
    public void Each_type_is_set_up_with_its_own_stats_and_shot_colour()
    {
        // Model 15 gets health 10000, value 250, collision model 1 and the saucer's shot colour.
        NPC saucer = placed(15);
        Assert.Equal(new[] { 10000, 250, 1 }, new[] { saucer.health, saucer.value, saucer.collision_model });
        Assert.Equal(saucer.saucer_projectile_col, saucer.projectile_col);

        NPC eyeball = placed(16);
        Assert.Equal(2, eyeball.collision_model);
        Assert.Equal(eyeball.eyeball_projectile_col, eyeball.projectile_col);

        NPC statue = placed(17);
        Assert.True(statue.can_teleport && !statue.can_move);
        Assert.Equal(1000, statue.health);
        Assert.Equal(statue.statue_projectile_col, statue.projectile_col);

        NPC cube = placed(19);
        Assert.Equal(200, cube.value);
        // Model 19 is placed at height 33, whatever y the caller gives.
        Assert.Equal(33, cube.position.Y);

        // A slot that was an eyeball or a statue flies on as a cube to its target.
        statue.reset();
        // The slot that held model 17 is reset and placed as model 18, and it must come out with
        // the default min_dist_to_target.
        statue.place(0, 450, 18, 0);
        Assert.Equal(NPC.min_dist_to_target_default, statue.min_dist_to_target);
    }

    [Fact]
    public void A_spawn_inside_the_inner_square_is_pushed_out_to_the_ring()
    {
        NPC npc = new NPC();
        // (100,50) lies inside, so X goes from 100 to 400; (-50,20) goes from -50 to -350, which
        // is 300 out on the side of its sign.
        npc.place(100, 50, 0, 0);
        Assert.Equal(400, npc.position.X);
        npc.place(-50, 20, 0, 0);
        Assert.Equal(-350, npc.position.X);
    }

    [Fact]
    public void Statues_become_ready_to_teleport_and_shooters_ready_to_fire_after_their_wait()
    {
        NPC statue = placed(17);
        // time_between_teleports + 1 updates make model 17 ready both to teleport and to fire.
        for (int i = 0; i <= statue.time_between_teleports; i++)
            statue.update(1);
        Assert.True(statue.ready_to_teleport);
        Assert.True(statue.ready_to_fire);

        NPC walker = placed(0);
        walker.target_pos = walker.position + new Vector3(6, 0, 8);
        // The offset (6,0,8) has length 10, so the one-frame step is its direction: 6/10 and 8/10.
        Assert.Equal(new Vector3(0.6f, 0, 0.8f), walker.move_to_target(1));
    }
}

public class PickUpRules
{
    [Fact]
    public void A_pickup_takes_one_type_lies_on_the_ground_and_is_active()
    {
        PickUp pickup = new PickUp(0);
        pickup.place(10, 20, 3);
        // The second place replaces the type given by the first, so only health is set.
        pickup.place(10, 20, 1);
        Assert.True(pickup.health && !pickup.assault_rifle && pickup.active);
        // The sphere sits at y -1 under the given x and z.
        Assert.Equal(new Vector3(10, -1, 20), pickup.sphere.Center);
    }
}

public class GameRules
{
    [Fact]
    public void A_rocket_scores_for_the_player_who_fired_it()
    {
        // Two virtual pads: pad 1 drives players[1], the player who fires.
        Play play = new Play(2);
        // Steps run inside the game's Update; an Assert that fails there throws out of game.Run,
        // and OnGameThread throws it again on the test thread, so the test fails.
        play.StartGame(2).Do(() =>
        {
            Player second = play.players[1];
            second.weapons[3].player_has_weapon = true;
            second.weapons[3].ammo_in_clip = 4;
            second.weapon_equipped = 3;
        })
        .Place(0, new Vector3(10, 4, 40)).Do(() => play.monsters[0].player_target = 1)
        .Press(Buttons.RightTrigger, 1).Until(() => !play.monsters[0].alive)
        .Do(() =>
        {
            Assert.Equal(10, play.players[1].score);
            Assert.Equal(0, play.players[0].score);
        });
        // True only when every queued step finished before the game exited.
        Assert.True(play.Run());
    }

    [Fact]
    public void A_monster_shot_hits_the_nearer_of_two_players_in_its_line()
    {
        Play play = new Play(2);
        play.StartGame(2).Wait(2).Do(() =>
        {
            Projectile shot = play.game.Get<Projectile[]>("alien_projectiles")[0];
            // Going from z 50 toward −z, the shot meets player 0 at z 40 first; one frame at speed
            // 40 carries it past both players.
            play.players[0].position = new Vector3(0, 0, 40);
            play.players[1].position = new Vector3(0, 0, 20);
            shot.fired = true;
            shot.pos = new Vector3(0, 0, 50);
            shot.vector = new Vector3(0, 0, -1);
            shot.speed = 40;
        }).Wait(1).Do(() =>
        {
            Assert.True(play.players[0].health < play.players[0].max_health);
            Assert.Equal(play.players[1].max_health, play.players[1].health);
        });
        Assert.True(play.Run());
    }

    [Fact]
    public void Score_cubes_that_touch_die_and_one_in_the_clear_flies_on()
    {
        Play play = new Play();
        play.StartGame().Wait(2).Do(() =>
        {
            // The cubes at x 400 and 404 lie close enough to touch and both die; the one at -400
            // flies on toward a target 10 times further out.
            int[] xs = { 400, 404, -400 };
            for (int i = 0; i < 3; i++)
            {
                NPC cube = play.monsters[i];
                cube.reset();
                cube.place(xs[i], 0, 18, 0);
                cube.target_pos = new Vector3(xs[i] * 10, 33, 0);
                cube.updateColbox();
            }
        }).Wait(2).Do(() =>
        {
            Assert.False(play.monsters[0].alive || play.monsters[1].alive);
            Assert.True(play.monsters[2].alive);
        });
        Assert.True(play.Run());
    }

    [Fact]
    public void A_monster_shot_flies_at_its_speed_toward_the_player()
    {
        Play play = new Play();
        Projectile shot = null;
        Vector3 fired_at = Vector3.Zero;
        // The monster stands at z 300, so a shot aimed at the player must lose z.
        play.StartGame().Wait(2).Place(0, new Vector3(0, 20, 300)).Do(() =>
        {
            play.game.Call("fire_alien_projectile", 0);
            shot = play.game.Get<Projectile[]>("alien_projectiles")[0];
            fired_at = shot.pos;
        }).Wait(1).Do(() =>
        {
            // In one frame the shot moved exactly its speed, to 3 decimal places.
            Assert.Equal(shot.speed, Vector3.Distance(fired_at, shot.pos), 3);
            Assert.True(shot.pos.Z < fired_at.Z);
        });
        Assert.True(play.Run());
    }

    [Fact]
    public void A_deathmatch_round_ends_with_one_left_and_the_dead_respawn_at_their_start()
    {
        Play play = new Play(2);
        // Waits for round 1 with both players alive, kills the second, waits for the break, then
        // checks that it came back at its own start in round 2.
        play.StartGame(2, true).Until(() => play.info.dm_round == 1 && play.players[1].alive)
            .Do(() => play.players[1].health = 0)
            .Until(() => play.info.in_between_rounds)
            .Until(() => play.info.dm_round == 2 && play.players[1].alive)
            .Do(() => Assert.Equal(play.players[1].dm_start, play.players[1].position));
        Assert.True(play.Run());
    }

    [Fact]
    public void Restart_from_pause_starts_the_game_afresh()
    {
        Play play = new Play();
        play.ToSinglePlayerGame().Do(() => play.players[0].score = 500)
            .Press(Buttons.Start).Choose(1).Until(() => play.in_game)
            .Do(() => Assert.Equal(0, play.players[0].score));
        Assert.True(play.Run());
    }

    [Fact]
    public void A_pad_pulled_out_in_a_game_pauses_it()
    {
        Play play = new Play();
        // Unplugging the only pad in play must pause the game and open that player's pause menu.
        play.ToSinglePlayerGame().Do(() => VirtualPads.Unplug(0))
            .Until(() => play.info.game_paused && play.players[0].Pause_menu.open);
        Assert.True(play.Run());
    }

    [Fact]
    public void A_pistol_shot_hurts_the_monster_in_the_crosshair_and_misses_one_beside_it()
    {
        Play play = new Play();
        play.StartGame().Wait(2)
            .Place(0, new Vector3(0, 4, 40)).Place(1, new Vector3(5, 4, 40))
            .Do(() =>
            {
                play.monsters[0].health = play.monsters[1].health = 1000;
                // Fires at once on player 0's camera, without the trigger, so the asserts can
                // follow in the same step: the monster in the crosshair falls from 1000 to 400,
                // and the one at x 5 keeps 1000.
                play.game.Call("fire_weapon", play.players[0], play.game.Get<Camera[]>("cams")[0]);
                Assert.Equal(400, play.monsters[0].health);
                Assert.Equal(1000, play.monsters[1].health);
            });
        Assert.True(play.Run());
    }
}
