// Stand-in for the Xbox 360 pads, which these machines don't have: virtual SDL game controllers,
// attached to the SDL library that MonoGame has loaded and started, so that MonoGame's
// GamePad.GetState sees them as PlayerIndex One, Two, ... Their buttons, sticks and triggers are
// set here, from a test or from a script (see StartupHook).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public static class VirtualPads
    {
        private delegate uint WasInit(uint flags);
        private delegate int AttachVirtual(int type, int axes, int buttons, int hats);
        private delegate IntPtr Open(int device_index);
        private delegate int InstanceId(IntPtr joystick);
        private delegate int NumJoysticks();
        private delegate int DeviceInstanceId(int device_index);
        private delegate int DetachVirtual(int device_index);
        private delegate int SetVirtualButton(IntPtr joystick, int button, byte value);
        private delegate int SetVirtualAxis(IntPtr joystick, int axis, short value);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        private const int RTLD_NOW = 2, RTLD_NOLOAD = 4, SDL_INIT_GAMECONTROLLER = 0x2000;
        private const int LEFT_TRIGGER_AXIS = 4, RIGHT_TRIGGER_AXIS = 5;

        // SDL's automatic mapping for a virtual game controller with 6 axes and 15 buttons:
        // buttons in this order, then the axes leftx, lefty, rightx, righty, lefttrigger,
        // righttrigger.
        private static readonly Buttons[] button_order =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight,
        };

        private static IntPtr sdl;
        private static readonly List<IntPtr> pads = new List<IntPtr>();

        private static T Function<T>(string name)
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(sdl, name));
        }

        /// <summary>
        /// Waits until MonoGame has loaded SDL and started its game controller part, then attaches
        /// count pads, connected, with nothing pressed. A new game starts SDL anew, so each game
        /// needs its own Attach.
        /// </summary>
        public static void Attach(int count)
        {
            while ((sdl = dlopen("libSDL2-2.0.so.0", RTLD_NOW | RTLD_NOLOAD)) == IntPtr.Zero
                || Function<WasInit>("SDL_WasInit")(SDL_INIT_GAMECONTROLLER) == 0)
            {
                Thread.Sleep(20);
            }

            pads.Clear();
            for (int i = 0; i < count; i++)
            {
                int device_index = Function<AttachVirtual>("SDL_JoystickAttachVirtual")(1, 6, 15, 0);
                pads.Add(Function<Open>("SDL_JoystickOpen")(device_index));
                // A trigger at rest is the bottom of its axis; the middle would read as half pulled.
                Set(i, Buttons.LeftTrigger, false);
                Set(i, Buttons.RightTrigger, false);
            }
        }

        public static void Set(int pad, Buttons button, bool down)
        {
            if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger)
            {
                int axis = button == Buttons.LeftTrigger ? LEFT_TRIGGER_AXIS : RIGHT_TRIGGER_AXIS;
                Function<SetVirtualAxis>("SDL_JoystickSetVirtualAxis")(pads[pad], axis, down ? short.MaxValue : short.MinValue);
            }
            else
            {
                Function<SetVirtualButton>("SDL_JoystickSetVirtualButton")(pads[pad], Array.IndexOf(button_order, button), (byte)(down ? 1 : 0));
            }
        }

        /// <summary>
        /// x and y from -1 to 1, with y = 1 up as XNA has it (SDL's y axis points down).
        /// </summary>
        public static void Stick(int pad, bool left, float x, float y)
        {
            int first_axis = left ? 0 : 2;
            Function<SetVirtualAxis>("SDL_JoystickSetVirtualAxis")(pads[pad], first_axis, (short)(x * short.MaxValue));
            Function<SetVirtualAxis>("SDL_JoystickSetVirtualAxis")(pads[pad], first_axis + 1, (short)(-y * short.MaxValue));
        }

        /// <summary>
        /// Detaches the pad, as pulling its cable out would.
        /// </summary>
        public static void Unplug(int pad)
        {
            int instance = Function<InstanceId>("SDL_JoystickInstanceID")(pads[pad]);
            for (int i = 0; i < Function<NumJoysticks>("SDL_NumJoysticks")(); i++)
            {
                if (Function<DeviceInstanceId>("SDL_JoystickGetDeviceInstanceID")(i) == instance)
                    Function<DetachVirtual>("SDL_JoystickDetachVirtual")(i);
            }
        }

        /// <summary>
        /// Runs a script, one command a line: press BUTTON [ms held, 100 by default, then 100 ms
        /// released], hold BUTTON, release BUTTON, stick Left|Right X Y, pad N (the pad that the
        /// next lines drive, from 1), wait MS, unplug N. Buttons by their XNA names.
        /// </summary>
        public static void Run(TextReader script)
        {
            int pad = 0;
            string line;
            while ((line = script.ReadLine()) != null)
            {
                string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (word.Length == 0 || word[0].StartsWith("#"))
                    continue;
                switch (word[0])
                {
                    case "press":
                        Set(pad, Enum.Parse<Buttons>(word[1]), true);
                        Thread.Sleep(word.Length > 2 ? int.Parse(word[2]) : 100);
                        Set(pad, Enum.Parse<Buttons>(word[1]), false);
                        Thread.Sleep(100);
                        break;
                    case "hold":
                        Set(pad, Enum.Parse<Buttons>(word[1]), true);
                        break;
                    case "release":
                        Set(pad, Enum.Parse<Buttons>(word[1]), false);
                        break;
                    case "stick":
                        Stick(pad, word[1] == "Left", float.Parse(word[2], CultureInfo.InvariantCulture), float.Parse(word[3], CultureInfo.InvariantCulture));
                        break;
                    case "pad":
                        pad = int.Parse(word[1]) - 1;
                        break;
                    case "wait":
                        Thread.Sleep(int.Parse(word[1]));
                        break;
                    case "unplug":
                        Unplug(int.Parse(word[1]) - 1);
                        break;
                    default:
                        Console.Error.WriteLine("pads: unknown command: " + line);
                        break;
                }
            }
        }
    }
}
