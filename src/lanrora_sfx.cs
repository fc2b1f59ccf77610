/*
 * Wraps a sound effect with a per-sound volume multiplier.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Papercraft_Monsters
{
    class lanrora_sfx
    {
        public SoundEffect effect;
        public float volume_mod = 1;

        public void play(float volume)
        {
            // Multiplies the requested volume by volume_mod and clamps it to 0–1, with default
            // pitch and pan; 0.8 with a modifier of 1.5 plays at 1.
            effect.Play(MathHelper.Clamp(volume * volume_mod,0,1),0,0);
        }

    }
}
