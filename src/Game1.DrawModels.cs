using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Papercraft_Monsters
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Generic game object drawing
        private void drawGameObject(GameObject gameob, Camera cam)
        {

            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models[gameob.model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // An effect belongs to its model and keeps its settings between draws. This
                    // only switches default lighting on and never turns it off, so lighting stays
                    // enabled on that model for later draws. Colour is not set here either, so the
                    // last DiffuseColor written to this model's effects is the one used.
                    if (gameob.lighting_enabled == true)
                    {
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                    }

                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(gameob.rot.Y, gameob.rot.X, gameob.rot.Z)
                        * Matrix.CreateScale(gameob.scale)
                        * Matrix.CreateTranslation(gameob.position);
                    // Projection and View are written on every effect each draw because the
                    // effects are shared. An effect left with another camera's matrices would
                    // render from the wrong viewpoint.
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                // The mesh is drawn only after all of its effects have been updated, so every part
                // uses the same transform.
                mesh.Draw();
            }
        }
        #endregion
        #region Blast Models
        private void drawBlast(Blast blast, Camera cam)
        {

            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models_explosions[blast.model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    //Apply position and rotation to the model, with Y being facing direction
                    effect.DiffuseColor = blast.colour;
                    // The blast's alpha and colour are written on every draw, so a fading blast
                    // never reuses another blast's values on a shared model.
                    effect.Alpha = blast.alpha;
                    // Blasts never call lighting setup here, so any lighting they show comes from
                    // the effect's existing state.
                    effect.World = Matrix.CreateFromYawPitchRoll(blast.rot.Y, blast.rot.X, blast.rot.Z)
                        * Matrix.CreateScale(blast.scale)
                        * Matrix.CreateTranslation(blast.pos);
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }
        }
        #endregion
        #region Pink Mist
        private void drawNPC_pinkmist(NPC npc, Camera cam)
        {

            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models_explosions[npc.pink_mist_model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(npc.rot.Y, npc.rot.X, npc.rot.Z)
                        * Matrix.CreateScale(npc.pink_mist_scale)
                        * Matrix.CreateTranslation(npc.position);
                    // The mist is drawn at the NPC's last position and rotation with its own
                    // scale. Alpha controls how see-through it is as it fades.
                    effect.Alpha = npc.pink_mist_alpha;  //Make it translucent
                    effect.DiffuseColor = npc.blood_colour;
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }

        }
        #endregion
        #region NPC Model
        /// <summary>
        /// Nothing is drawn for a dead NPC, including its special overlay model and the dev-mode
        /// damage sphere. The pink mist is drawn by drawNPC_pinkmist instead.
        /// </summary>
        private void drawNPC(NPC npc, Camera cam)
        {

            if (npc.alive == true)
            {

                //Cycle through the meshes in the current model, to render them to the screen
                foreach (ModelMesh mesh in models_monsters[npc.model].Meshes)
                {
                    //Cycle through each of the effects in the current mesh
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // The rule about lighting carrying over between draws applies to monster
                        // models as well.
                        if (npc.lighting_enabled == true)
                        {
                            effect.EnableDefaultLighting();
                            effect.PreferPerPixelLighting = true;
                        }

                        //Apply hurt color
                        if (npc.hurt == true)
                        {
                            // The hurt colour is set before the teleport flicker, so the flicker
                            // can replace it.
                            effect.DiffuseColor = new Vector3(1.0f, 0.0f, 0.0f);
                        }
                        else
                        {
                            // The colour is reset to white when not hurt because the effect would
                            // otherwise stay red from an earlier frame.
                            effect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);

                            //In some cases this weird model is used, where we need to color it a specific way
                            if (npc.is_a_score_cube == true)
                            {
                                // Score cubes take the NPC's blood colour instead of white, but
                                // only when not hurt.
                                effect.DiffuseColor = npc.blood_colour;
                            }
                        }

                        //Player teleport striking effect
                        if (npc.can_teleport == true)
                        {
                            //Charge up flicker effect
                            if (npc.time_since_teleport > (npc.time_between_teleports - npc.teleport_charge_time))
                            {
                                // The colour toggles once per time_between_post_teleport_flashes.
                                // For example, with a value of 100, t % 200 below 100 gives cyan
                                // and 100 to 199 gives white, so the monster alternates every 100
                                // units. The charge-up flicker reuses the post-teleport flash
                                // interval.
                                if (npc.time_since_teleport % (npc.time_between_post_teleport_flashes * 2) < npc.time_between_post_teleport_flashes)
                                {
                                    effect.DiffuseColor = new Vector3(0.0f, 1.0f, 1.0f);
                                }
                                else
                                {
                                    effect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
                                }
                            }
                            else
                            {
                                //Post-teleport flicker effect
                                if (npc.time_since_teleport < npc.post_teleport_period_duration)
                                {
                                    if (npc.time_since_teleport % (npc.time_between_post_teleport_flashes * 2) < npc.time_between_post_teleport_flashes)
                                    {
                                        effect.DiffuseColor = new Vector3(0.0f, 1.0f, 1.0f);
                                    }
                                    else
                                    {
                                        effect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
                                    }
                                }
                            }
                        }



                        //Apply position and rotation to the model, with Y being facing direction
                        effect.World = Matrix.CreateFromYawPitchRoll(npc.rot.Y, npc.rot.X, npc.rot.Z)
                            * Matrix.CreateScale(npc.scale)
                            * Matrix.CreateTranslation(npc.position);
                        effect.Projection = cam.cameraProjectionMatrix;
                        effect.View = cam.cameraViewMatrix;

                    }
                    mesh.Draw();
                }


                //Special models
                #region Flying saucer - special model
                if (npc.is_a_flying_saucer == true)
                {
                    foreach (ModelMesh mesh in models[11].Meshes)
                    {
                        //Cycle through each of the effects in the current mesh
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            // The green channel rises from 0.2 to 1.0 as the shot timer fills. For
                            // example, time_since_last_shot 500 of time_between_shots 1000 gives a
                            // ratio of 0.5 and green 0.6. The saucer glows brightest just before
                            // it fires.
                            effect.DiffuseColor = new Vector3(0.2f, 0.2f + (0.8f * (npc.time_since_last_shot / npc.time_between_shots)), 0.2f);

                            //Apply position and rotation to the model, with Y being facing direction
                            effect.World = Matrix.CreateFromYawPitchRoll(npc.rot.Y, npc.rot.X, npc.rot.Z)
                                * Matrix.CreateScale(npc.scale)
                                * Matrix.CreateTranslation(npc.position);
                            effect.Projection = cam.cameraProjectionMatrix;
                            effect.View = cam.cameraViewMatrix;

                        }
                        mesh.Draw();
                    }
                }
                else
                {
                    #region NPC Eyeball - special model
                    if (npc.is_an_eyeball == true)
                    {
                        // The model index here is the value of max_menu_sprites, not a fixed
                        // number.
                        foreach (ModelMesh mesh in models[max_menu_sprites].Meshes)
                        {
                            //Cycle through each of the effects in the current mesh
                            foreach (BasicEffect effect in mesh.Effects)
                            {
                                //Add to saturation
                                effect.DiffuseColor = new Vector3(1.0f, 1.0f - (npc.time_since_last_shot / npc.time_between_shots), 1.0f - (npc.time_since_last_shot / npc.time_between_shots));

                                //Apply position and rotation to the model, with Y being facing direction
                                effect.World = Matrix.CreateFromYawPitchRoll(npc.rot.Y, npc.rot.X, npc.rot.Z)
                                    * Matrix.CreateScale(npc.scale)
                                    * Matrix.CreateTranslation(npc.position);
                                effect.Projection = cam.cameraProjectionMatrix;
                                effect.View = cam.cameraViewMatrix;

                            }
                            mesh.Draw();
                        }
                    }
                    else
                    {
                        #region NPC Aztec statue - special model
                        if (npc.is_an_aztec_statue == true)
                        {
                            // The statue overlay is models[14], drawn with the same transform as
                            // the body.
                            foreach (ModelMesh mesh in models[14].Meshes)
                            {
                                //Cycle through each of the effects in the current mesh
                                foreach (BasicEffect effect in mesh.Effects)
                                {
                                    //Add to saturation
                                    effect.DiffuseColor = new Vector3(1.0f, 1.0f - (npc.time_since_last_shot / npc.time_between_shots), 1.0f - (npc.time_since_last_shot / npc.time_between_shots));

                                    //Apply position and rotation to the model, with Y being facing direction
                                    effect.World = Matrix.CreateFromYawPitchRoll(npc.rot.Y, npc.rot.X, npc.rot.Z)
                                        * Matrix.CreateScale(npc.scale)
                                        * Matrix.CreateTranslation(npc.position);
                                    effect.Projection = cam.cameraProjectionMatrix;
                                    effect.View = cam.cameraViewMatrix;

                                }
                                mesh.Draw();
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion




                /*Draw bounding spheres*/
                #region debug drawing
                if (dev_mode.draw_npc_damage_sphere_pos == true)
                {
                    #region NPC damage sphere - dev mode
                    // This is the dev-mode hit-sphere view, drawn with models[3].
                    foreach (ModelMesh mesh in models[3].Meshes)
                    {
                        //Cycle through each of the effects in the current mesh
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            //Apply position and rotation to the model, with Y being facing direction
                            effect.World = Matrix.CreateFromYawPitchRoll(npc.rot.Y, npc.rot.X, npc.rot.Z)
                                    * Matrix.CreateScale(npc.scale)
                                    * Matrix.CreateTranslation(npc.damage_sphere.Center);
                            effect.Projection = cam.cameraProjectionMatrix;
                            effect.View = cam.cameraViewMatrix;

                        }
                        mesh.Draw();
                    }
                    #endregion
                }
                #endregion

            }

        }
        #endregion
        #region Weapons_view
        private void drawWeapon_view_mdl(Weapon weapons, Camera cam)
        {
            foreach (ModelMesh mesh in models[weapons.model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(weapons.rotation.Y, weapons.rotation.X, weapons.rotation.Z)
                        * Matrix.CreateScale(weapons.scale_view_mdl)
                        * Matrix.CreateTranslation(weapons.pos_view_mdl);
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }

            if (weapons.draw_muzzle_flash == true)
            {
                // The muzzle flash is drawn after the weapon, so its translucent yellow blends
                // over the already drawn gun.
                foreach (ModelMesh mesh in models[weapons.muzzle_flash_model].Meshes)
                {
                    //Cycle through each of the effects in the current mesh
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        //Apply position and rotation to the model, with Y being facing direction
                        effect.World = Matrix.CreateFromYawPitchRoll(weapons.rotation.Y, weapons.rotation.X, weapons.rotation.Z)
                            * Matrix.CreateScale(weapons.muzzle_flash_scale_view)
                            * Matrix.CreateTranslation(weapons.muzzle_pos_view_mdl);
                        // The flash sets its colour and alpha on the shared flash model every
                        // time, and any other user of that model inherits them.
                        effect.DiffuseColor = new Vector3(1.0f, 1.0f, 0.0f);
                        // The flash fades through its alpha value, which is controlled outside
                        // this method.
                        effect.Alpha = weapons.muzzle_flash_alpha;
                        effect.Projection = cam.cameraProjectionMatrix;
                        effect.View = cam.cameraViewMatrix;

                    }
                    mesh.Draw();
                }
            }


        }
        #endregion
        #region Weapons_external
        private void drawWeapon_external_mdl(Weapon weapons, Camera cam)
        {
            foreach (ModelMesh mesh in models[weapons.model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(weapons.rotation.Y, weapons.rotation.X, weapons.rotation.Z)
                        * Matrix.CreateScale(weapons.scale_external_mdl)
                        * Matrix.CreateTranslation(weapons.pos_external_mdl);
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }

            if (weapons.draw_muzzle_flash == true)
            {
                foreach (ModelMesh mesh in models[weapons.muzzle_flash_model].Meshes)
                {
                    //Cycle through each of the effects in the current mesh
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        //Apply position and rotation to the model, with Y being facing direction
                        effect.World = Matrix.CreateFromYawPitchRoll(weapons.rotation.Y, weapons.rotation.X, weapons.rotation.Z)
                            * Matrix.CreateScale(weapons.muzzle_flash_scale_external)
                            * Matrix.CreateTranslation(weapons.muzzle_pos_external);
                        // This repeats the view-model flash, using the external flash scale and
                        // muzzle position.
                        effect.DiffuseColor = new Vector3(1.0f, 1.0f, 0.0f);
                        effect.Alpha = weapons.muzzle_flash_alpha;
                        effect.Projection = cam.cameraProjectionMatrix;
                        effect.View = cam.cameraViewMatrix;

                    }
                    mesh.Draw();
                }
            }


        }
        #endregion
        #region Projectiles
        private void drawProjectile(Projectile projectile, Camera cam)
        {
            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models[projectile.model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Projectiles share models, so the colour is set on every draw to stop one
                    // projectile's colour from leaking into the next.
                    effect.DiffuseColor = projectile.col;

                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(projectile.rotation.Y, projectile.rotation.X, projectile.rotation.Z)
                        * Matrix.CreateScale(projectile.scale)
                        * Matrix.CreateTranslation(projectile.pos);
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }
        }
        #endregion
        #region Pickups
        private void drawPickup(PickUp pickup, Camera cam)
        {
            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models[pickup.model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Pickups follow the same one-way lighting rule as generic objects.
                    if (pickup.lighting_enabled == true)
                    {
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                    }

                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(pickup.rot.Y, pickup.rot.X, pickup.rot.Z)
                        * Matrix.CreateScale(pickup.scale)
                        * Matrix.CreateTranslation(pickup.position);
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }
        }
        #endregion
        #region Player model in menu
        private void draw_player_menu_model(Player player, Camera cam)
        {
            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models_players[player.model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // The diffuse colour is reset to white so that a hurt tint left from gameplay
                    // does not show on the menu model.
                    effect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);

                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(player.character_select_model_rot.Y + player.rot_model_offset.Y,
                            player.rot_model_offset.X, player.rot_model_offset.Z)
                        * Matrix.CreateScale(player.scale)
                        * Matrix.CreateTranslation(player.character_select_pos);
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }
        }
        #endregion
        #region Player Model Dead - Pink Mist
        private void draw_player_pinkmist(Player player, Camera cam)
        {
            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models_explosions[player.pink_mist_model].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(player.rot.Y, player.rot.X, player.rot.Z)
                        * Matrix.CreateScale(player.pink_mist_scale)
                        * Matrix.CreateTranslation(player.position);
                    // Alpha fades the mist as it expands.
                    effect.Alpha = player.pink_mist_alpha;  //Make it translucent
                    effect.DiffuseColor = player.blood_colour;
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }
        }
        #endregion
        #region Player model bomb effect
        private void draw_player_bomb_effect(Player player, Camera cam)
        {

            //Cycle through the meshes in the current model, to render them to the screen
            foreach (ModelMesh mesh in models[player.bomb_effect_mdl].Meshes)
            {
                //Cycle through each of the effects in the current mesh
                foreach (BasicEffect effect in mesh.Effects)
                {
                    //Apply position and rotation to the model, with Y being facing direction
                    effect.World = Matrix.CreateFromYawPitchRoll(player.rot.Y + player.rot_model_offset.Y, player.rot_model_offset.X, player.rot_model_offset.Z)
                        * Matrix.CreateScale(player.bomb_effect_scale)
                        * Matrix.CreateTranslation(player.position);
                    // The bomb colour is written every draw because the bomb model's effect is
                    // shared.
                    effect.DiffuseColor = player.bomb_color;
                    effect.Projection = cam.cameraProjectionMatrix;
                    effect.View = cam.cameraViewMatrix;

                }
                mesh.Draw();
            }

        }
        #endregion
        #region Player Model Live
        private void drawPlayerModel(Player player, Camera cam)
        {
            // A dead player's model is skipped, and draw_player_pinkmist draws the mist instead.
            if (player.alive == true)
            {


                //Cycle through the meshes in the current model, to render them to the screen
                foreach (ModelMesh mesh in models_players[player.model].Meshes)
                {
                    //Cycle through each of the effects in the current mesh
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        if (player.lighting_enabled == true)
                        {
                            effect.EnableDefaultLighting();
                            effect.PreferPerPixelLighting = true;
                        }

                        //Apply hurt color
                        if (player.hurt == true)
                        {
                            // The hurt colour comes from the player, unlike monsters, which always
                            // use pure red.
                            effect.DiffuseColor = player.hurt_color;
                        }
                        else
                        {
                            // The colour is reset to white so the hurt tint clears on the first
                            // frame after hurt ends.
                            effect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
                        }


                        //Apply position and rotation to the model, with Y being facing direction
                        effect.World = Matrix.CreateFromYawPitchRoll(player.rot.Y + player.rot_model_offset.Y, player.rot_model_offset.X, player.rot_model_offset.Z)
                            * Matrix.CreateScale(player.scale)
                            * Matrix.CreateTranslation(player.position);
                        effect.Projection = cam.cameraProjectionMatrix;
                        effect.View = cam.cameraViewMatrix;

                    }
                    mesh.Draw();
                }



            }

        }
        #endregion
    }
}
