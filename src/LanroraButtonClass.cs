/*
 * Turns a per-frame pressed() signal into edge flags. The caller calls pressed() while the input
 * is down, then calls update() once per frame. update reads the latched value, sets just_pressed
 * only on the first frame down and just_released only on the first frame up, then clears the
 * latch, so the button counts as released unless pressed() is called again before the next update.
 */
namespace Papercraft_Monsters
{
    class LanroraButtonClass
    {
        public void reset() // never release the button unless you want to.
        {
            currently_pressed = false;
            just_pressed = false;
            just_released = false;
            held = false;
            held_time = 0;
        }

        public void pressed() // used for controls.
        {
            currently_pressed = true;
        }

        /// <summary>
        /// timeMod is not read, so held_time counts update calls rather than scaled time.
        /// </summary>
        public void update(float timeMod) // only use the button once.
        {

            if (currently_pressed)
            {
                // For example, pressed() before each of three updates in a row leaves held_time at
                // 3; the first update without a press sets it back to 0.
                held_time++;        
                just_released = false;
                if (held)
                {
                    just_pressed = false;
                    held = true;
                }

                else if (!held)
                {
                    just_pressed = true;
                    held = true;
                }
            }

            else if (!currently_pressed)
            {
                held_time = 0;
                just_pressed = false;
                if (held)
                {
                  just_released = true;
                  held = false;
                }

                else if (!held)
                {
                    just_released = false;
                    held = false;
                }
            }

            currently_pressed = false;
        }

        public bool just_pressed = false;
        public bool just_released = false;
        public bool held = false;

        bool currently_pressed = false;
       
        public int held_time = 0;

    }
}
