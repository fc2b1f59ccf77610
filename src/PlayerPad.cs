/*
 * Pairs a gamepad state snapshot with the player number it belongs to.
 */
using Microsoft.Xna.Framework.Input;

namespace Papercraft_Monsters
{
    class PlayerPad
    {
        public GamePadState padstate;
        public int player_number = 0;
    }
}
