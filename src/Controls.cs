/*
 * Groups fifteen LanroraButtonClass objects, one per gamepad input, as public fields that callers
 * read directly. A single update or reset call is passed on to every one of them. Nothing here
 * reads the gamepad; what each button does with time_mod or on reset is decided inside
 * LanroraButtonClass.
 */
using Microsoft.Xna.Framework.Input;

namespace Papercraft_Monsters
{
    /// <summary>
    /// Holds one LanroraButtonClass for each gamepad button and passes update and reset through to all
    /// of them.
    /// </summary>
    class Controls
    {
        /// <summary>
        /// Each field is created together with the Controls object, and this class never replaces
        /// it.
        /// </summary>
        public LanroraButtonClass A = new LanroraButtonClass();
        public LanroraButtonClass B = new LanroraButtonClass();
        public LanroraButtonClass X = new LanroraButtonClass();
        public LanroraButtonClass Y = new LanroraButtonClass();
        public LanroraButtonClass RB = new LanroraButtonClass();
        public LanroraButtonClass LB = new LanroraButtonClass();
        public LanroraButtonClass left_stick = new LanroraButtonClass();
        public LanroraButtonClass right_stick = new LanroraButtonClass();
        public LanroraButtonClass up = new LanroraButtonClass();
        public LanroraButtonClass right = new LanroraButtonClass();
        public LanroraButtonClass down = new LanroraButtonClass();
        public LanroraButtonClass left = new LanroraButtonClass();
        public LanroraButtonClass back = new LanroraButtonClass();
        public LanroraButtonClass start = new LanroraButtonClass();
        public LanroraButtonClass big_button = new LanroraButtonClass();


        /// <summary>
        /// Passes the same time_mod to all fifteen buttons in declaration order, so every button
        /// advances by the same step within one call.
        /// </summary>
        public void update(float time_mod)
        {

            A.update(time_mod);
            B.update(time_mod);
            X.update(time_mod);
            Y.update(time_mod);
            RB.update(time_mod);
            LB.update(time_mod);
            left_stick.update(time_mod);
            right_stick.update(time_mod);
            up.update(time_mod);
            right.update(time_mod);
            down.update(time_mod);
            left.update(time_mod);
            back.update(time_mod);
            start.update(time_mod);
            big_button.update(time_mod);

        }//end update

        /// <summary>
        /// Calls reset on all fifteen buttons. A field added above must also be added here and in
        /// update, or it will be skipped.
        /// </summary>
        public void reset()
        {
            A.reset();
            B.reset();
            X.reset();
            Y.reset();
            RB.reset();
            LB.reset();
            left_stick.reset();
            right_stick.reset();
            up.reset();
            right.reset();
            down.reset();
            left.reset();
            back.reset();
            start.reset();
            big_button.reset();
        }

    }//end constrols class
}
